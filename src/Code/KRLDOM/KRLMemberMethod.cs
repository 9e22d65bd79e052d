/*
 * Models a method as a type member with a parameter list, a statement list and an optional return
 * type. Both lists are created empty and can be filled lazily: the first read of Parameters or
 * Statements raises the matching Populate event once, so a handler can add items before the list
 * is returned. Handlers must be attached before that first read, because later reads skip the
 * event.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a method.
    ///    </para>
    /// </summary>
    public class KRLMemberMethod : KRLTypeMember
    {
        private KRLParameterDeclarationExpressionCollection parameters;
        private KRLStatementCollection statements;
        private KRLTypeReference returnType;
        private bool populatedParameters;
        private bool populatedStatements;

        /// <summary>
        /// Passes an empty name to the name constructor, so both lists still exist.
        /// </summary>
        public KRLMemberMethod()
            :
            this(string.Empty)
        {
        }

        public KRLMemberMethod(string name) : base (name)
        {
            parameters = new KRLParameterDeclarationExpressionCollection();
            statements = new KRLStatementCollection();
        }

        public event EventHandler PopulateParameters;

        public KRLParameterDeclarationExpressionCollection Parameters
        {
            get
            {
                // The flag is set before the event is raised, so a handler that reads Parameters
                // itself gets the list back without raising the event again.
                if (!populatedParameters)
                {
                    populatedParameters = true;
                    if (PopulateParameters != null)
                    {
                        PopulateParameters(this, EventArgs.Empty);
                    }
                }
                return parameters;
            }
        }

        public event EventHandler PopulateStatements;

        public KRLStatementCollection Statements
        {
            get
            {
                if (!populatedStatements)
                {
                    populatedStatements = true;
                    if (PopulateStatements != null)
                    {
                        PopulateStatements(this, EventArgs.Empty);
                    }
                }
                return statements;
            }

        }

        public KRLTypeReference ReturnType
        {
            get
            {
                return returnType;
            }
            set
            {
                returnType = value;
            }

        }

        public override bool IsDataMember
        {
            get
            {
                // A method counts as a data member only when its Attributes equal Extern exactly;
                // the setter always throws.
                return (Attributes == MemberAttributes.Extern);
            }
            set
            {
                throw new NotSupportedException("IsDataMember can\'t be set for a KRLMemberMethod");
            }
        }
    }
}
