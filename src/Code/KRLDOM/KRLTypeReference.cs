/*
 * Describes a data type either as a plain name or as an array with a rank and an element type
 * reference. Array references keep no name of their own; TypeName walks down the element chain to
 * the innermost plain name and returns it upper-cased. The string constructor parses a trailing
 * bracket suffix, and Dimensions holds separate size expressions created on first read.
 */
using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM {
    /// <summary>
    /// <para>
    /// Represents a reference to a data type.</para>
    /// </summary>
    public class KRLTypeReference : KRLObject {
        private KRLTypeReference arrayElementType;
        private int arrayRank;
        private string typeName;
        private KRLExpressionCollection dimensions;

        public KRLTypeReference(string typeName) { 
            // Null or empty names throw; this also makes an input such as "[]" throw, since the
            // part before the bracket is empty when parsed recursively.
            if (typeName == null || typeName.Length == 0) 
                throw new ArgumentException("Invalid type!", "typeName");

            int lastOpeningBracketIndex = typeName.LastIndexOf('[');
            int lastClosingBracketIndex = typeName.LastIndexOf(']');
    
            // Only a name that ends in ']' and contains '[' counts as an array. For "REAL[,]" the
            // last '[' is at 4 and ']' at 6, the one comma gives rank 2, and the element type is
            // parsed from "REAL". A name like "A[1]B" stays a plain name.
            bool typeInBrackets = lastOpeningBracketIndex >= 0 && lastClosingBracketIndex == typeName.Length - 1;
            
            if (typeInBrackets) {
                arrayRank = 1;
                for (int i = lastOpeningBracketIndex + 1; i < lastClosingBracketIndex; i++) {
                    if (typeName[i] == ',') 
                        arrayRank++;
                }
                this.typeName = null;
                arrayElementType  = new KRLTypeReference(typeName.Substring(0, lastOpeningBracketIndex));
            } else {
                this.typeName = typeName;
                arrayRank     = 0;
                arrayElementType    = null;
            }
        }
        
        /// <summary>
        /// Always builds an array reference; the element name goes through the string constructor,
        /// so it may itself become a nested array.
        /// </summary>
        public KRLTypeReference(string typeName, int rank) { 
            this.typeName = null;
            arrayRank       = rank;
            arrayElementType      = new KRLTypeReference(typeName);
        }

        public KRLTypeReference(Type type) {
            if (type.IsArray) {
                arrayRank   = type.GetArrayRank();
                arrayElementType  = new KRLTypeReference(type.GetElementType());
                typeName    = null;
            } else {
                arrayRank   = 0;
                arrayElementType  = null;
                // FullName includes the namespace, e.g. System.Int32, which TypeName then returns
                // upper-cased.
                typeName    = type.FullName;
            }
        }
        
        public KRLTypeReference(KRLTypeReference arrayType, int rank) { 
            typeName    = null;
            arrayRank   = rank;
            arrayElementType  = arrayType;
        }
        
        public KRLTypeReference ArrayElementType { 
            get {
                return arrayElementType;
            }
            set {
                arrayElementType = value;
            }
        }

        public int ArrayRank { 
            get {
                return arrayRank;
            }
            set {
                arrayRank = value;
            }
        }

        public KRLExpressionCollection Dimensions 
        { 
            get 
            {
                if (dimensions == null) 
                    dimensions = new KRLExpressionCollection();
                return dimensions;
            }
        }
        
        public string TypeName { 
            get {
                if (arrayRank > 0 && arrayElementType != null) {
                    return arrayElementType.TypeName;
                }
                if (typeName != null) 
                    return typeName.ToUpper();
                return String.Empty;
            }
            set {
                typeName = value;
            }
        }
    }
}
