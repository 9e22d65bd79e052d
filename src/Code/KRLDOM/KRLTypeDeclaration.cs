using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{

    /// <summary>
    ///    <para>
    ///       Represents a type declaration for a
    ///       class, enums or structures.
    ///    </para>
    /// </summary>
    public abstract class KRLTypeDeclaration : KRLTypeMember
    {

        /// <summary>
        /// The stored flags are kept even for modules, but IsEnum and IsStruct then report false.
        /// </summary>
        private bool isEnum;
        private bool isStruct;
        private KRLTypeMemberCollection members;

        private bool populatedMembers;

        public KRLTypeDeclaration()
        {
            members = new KRLTypeMemberCollection();
        }

        /// <devdoc>
        /// Whether the type is an enum or not.
        /// </devdoc>
        public bool IsEnum
        {
            get
            {
                if (IsModule)
                    return false; // you can't be an enum and a module
                return isEnum;
            }
            set
            {
                isEnum = value;
            }

        }

        /// <devdoc>
        /// Whether the type is a struct or not.
        /// </devdoc>
        public bool IsStruct
        {
            get
            {
                if (IsModule)
                    return false; // you can't be a struct and a module
                return isStruct;
            }
            set
            {
                isStruct = value;
            }

        }

        /// <devdoc>
        /// Whether the type is a module or not.
        /// </devdoc>
        public bool IsModule
        {
            get
            {
                // Decided by runtime type, so every KRLModule subclass counts as a module, and
                // there is no setter.
                return (this is KRLModule);
            }

        }

        public event EventHandler PopulateMembers;

        public KRLTypeMemberCollection Members
        {
            get
            {
                if (!populatedMembers)
                {
                    // Set before raising the event so that a handler reading Members does not
                    // recurse. The event fires at most once, and handlers attached after the first
                    // read never run.
                    populatedMembers = true;
                    if (PopulateMembers != null)
                    {
                        PopulateMembers(this, EventArgs.Empty);
                    }
                }
                return members;
            }

        }

    }

}
