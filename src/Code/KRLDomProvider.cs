namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    /// Builds the interface of a KRL module.
    /// </summary>
    public class KRLGeneratorOptions
    {
        /// <summary>
        /// True creates blank lines between KRL type members, 
        /// false does not create these blank lines.
        /// Not used yet.
        /// </summary>
        public bool BlankLinesBetweenMembers;

        /// <summary>
        /// True places ELSE... blocks on its own, otherwise on the same line as the closing brace.
        /// Not used yet.
        /// </summary>
        public bool ElseOnClosing;

        /// <summary>
        /// The default for indenting is three blanks.
        /// If something else is wanted change it here.
        /// </summary>
        public string IndentString = "   ";
    }

    /// <summary>
    /// This class is used to create the parser and the code generator 
    /// for a KRL module inerface description.
    /// </summary>
    public sealed class KRLDomProvider 
    {
        /// <summary>
        ///    <para>
        ///       Creates a new <see cref='BelneVel.KrcFileLib.Code.KRLParser'/> instance.
        ///    </para>
        /// </summary>
        public static KRLParser CreateParser()
        {
            // Each call returns a new parser.
            return new KRLParser();
        }


        /// <summary>
        ///    <para>
        ///       Creates a new <see cref='BelneVel.KrcFileLib.Code.KRLGenerator'/> instance.
        ///    </para>
        /// </summary>
        public static KRLGenerator CreateGenerator()
        {
            // Each call returns a new instance. The generator keeps its writers, options and
            // current member in fields, so an instance serves one generation at a time.
            return new KRLGeneratorImplementation();
        }

    }
}
