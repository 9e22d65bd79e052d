using System.IO;
using System.Resources;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    ///    <para>The static methods and properties on this class provide a mechanism to
    ///       parse KRL source code and use common KRL code generators.</para>
    /// </summary>
    public class KRLParser
    {
        internal KRLParser() { }

        public KRLModule Parse(TextReader codeStream) { return null; }
    }
}
