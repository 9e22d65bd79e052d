/*
 * Describes a global data variable: its type, name, optional initial value, array size expressions
 * and assignments to single array elements. Dimensions and ArrayElementAssignments are created on
 * first read, so neither returns null, and Type falls back to a placeholder reference when none
 * was set. It always reports itself as a data member.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM {
    /// <summary>
    /// LANDALIA Roboter Sprache supports global data variables.
    /// </summary>
    public class KRLMemberVariable : KRLTypeMember {
        private KRLExpression initExpression;
        private KRLTypeReference type;
        private KRLExpressionCollection dimensions;
        private KRLArrayElementAssignStatementCollection arrayElementAssignments;


        /// <summary>
        /// Leaves the type null; the Type getter then supplies the fallback.
        /// </summary>
        public KRLMemberVariable() {
        }

        /// <summary>
        ///  Initializes a new instance of <see cref='KRLMemberVariable'/> class
        ///  using the specified name and type.
        /// </summary>
        public KRLMemberVariable(Type type, string name) { 
            this.Type = new KRLTypeReference(type);
            this.Name = name;
        }

        /// <summary>
        ///  Initializes a new instance of <see cref='KRLMemberVariable'/> class
        ///  using the specified name and type.
        /// </summary>
        public KRLMemberVariable(string type, string name) { 
            // Building the reference from a string throws ArgumentException for a null or empty
            // type name, before the name is stored.
            this.Type = new KRLTypeReference(type);
            this.Name = name;
        }

        public KRLMemberVariable(KRLTypeReference type, string name) { 
            this.Type = type;
            this.Name = name;
        }

        public KRLExpression InitExpression { 
            get {
                return initExpression;
            }
            set {
                initExpression = value;
            }
        }
        public KRLTypeReference Type { 
            get  {
                // The fallback has rank 0 and no element or name, so its TypeName reads as an
                // empty string; it is stored, so later reads return the same object.
                if (type == null)  type = new KRLTypeReference((KRLTypeReference)null, 0);
                return type;
            }
            set {
                type = value;
            }
        }

        public KRLExpressionCollection Dimensions 
        { 
            get 
            {
                // Created only when first asked for, so a variable without sizes holds no list.
                if (dimensions == null) 
                    dimensions = new KRLExpressionCollection();
                return dimensions;
            }
        }

        public KRLArrayElementAssignStatementCollection ArrayElementAssignments
        { 
            get 
            {
                if (arrayElementAssignments == null) 
                    arrayElementAssignments = new KRLArrayElementAssignStatementCollection();
                return arrayElementAssignments;
            }
        }

        public override bool IsDataMember { 
            get {
                return true;
            }
            set {
                throw new NotSupportedException("IsDataMember can\'t be set for a KRLMemberVariable");
            }
        }
    }
}
