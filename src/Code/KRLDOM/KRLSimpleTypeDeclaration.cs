namespace BelneVel.KrcFileLib.Code.KRLDOM {
    /// <summary>
    /// LANDALIA Roboter Sprache supports C-like enums and structs. Since KRL is not an object oriented
    /// language this class derives from KRLTypeDeclaration. Therefore it could also contain methods,
    /// too. The KRC will only evaluate IsEnum = true and IsStruct = true.
    /// </summary>
    public class KRLSimpleTypeDeclaration : KRLTypeDeclaration 
    {
        public KRLSimpleTypeDeclaration() {
        }

        /// <summary>
        /// Type declarations belong to the data part.
        /// </summary>
        public override bool IsDataMember { 
            // Always true, so the generator's CurrentOutput sends every enum or struct declaration
            // to the data writer.
            get {
                return true;
            }
            set {
                // A type declaration is always a data member, so any assignment throws.
                throw new System.NotSupportedException("IsDataMember can\'t be set for a KRLSimpleTypeDeclaration");
            }
        }
    }
}
