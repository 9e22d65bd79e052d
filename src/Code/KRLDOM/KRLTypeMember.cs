/*
 * Base for named module members, holding member attributes, attached comment statements, an
 * optional source location and a name. Every constructor ends in the name constructor, which sets
 * attributes to None and creates the comments list, so Comments is never null while LinePragma
 * stays null until assigned. Each subclass decides IsDataMember.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{

    /// <devdoc>
    ///     <para>
    ///       Represents a type member.
    ///       This is an abstract class.
    ///     </para>
    /// </devdoc>
    public abstract class KRLTypeMember
    {
        protected MemberAttributes attributes;
        protected KRLCommentStatementCollection comments;
        protected KRLLinePragma linePragma;
        protected string name;

        public KRLTypeMember() : this(String.Empty)
        {
        }

        public KRLTypeMember(string name)
        {
            this.name = name;
            attributes = MemberAttributes.None;
            comments = new KRLCommentStatementCollection();
        }

        public MemberAttributes Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                attributes = value;
            }

        }

        /// <summary>
        /// There is no setter; callers add to the one list created in the constructor.
        /// </summary>
        public KRLCommentStatementCollection Comments
        {
            get
            {
                return comments;
            }

        }

        public KRLLinePragma LinePragma
        {
            get
            {
                return linePragma;
            }
            set
            {
                linePragma = value;
            }

        }

        public string Name
        {
            get
            {
                // A null name reads as an empty string, so the parser's module.Name.Length check
                // works on unnamed modules.
                if (name != null)
                {
                    return name;
                }
                return String.Empty;
            }
            set
            {
                name = value;
            }

        }

        /// <devdoc>
        /// Whether the type is the data type of its members or not.
        /// </devdoc>
        public abstract bool IsDataMember { get; set; }

    }
}
