using System.Collections.Specialized;
using System.Text;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    /// A technology package fold statement. Shows basic TP commands in a more or less formatted manner.
    /// </summary>
    public class KRLTechFoldStatement : KRLFoldStatement
    {
        /// <summary>
        /// Name of the technology package.
        /// </summary>
        public string Module;

        /// <summary>
        /// Basic TP command, e.g. 
        /// </summary>
        public string Command;

        /// <summary>
        /// Variant of  a basic TP command, e.g. Tasks, Drives etc.
        /// </summary>
        public string Variant;

        /// <summary>
        /// Collection of TP parameters
        /// </summary>
        protected StringCollection parameters = new StringCollection();

        /// <summary>
        /// Creates a technology package fold statement without command, variant and parameters.
        /// This constructor will probably never be used except as an internal type of the parser.
        /// </summary>
        /// <param name="attributes">Fold attributes. The technology package fold is
        /// always open. You therefore need to set at least MInvisble.</param>
        /// <param name="module">Name of the technology package.</param>
        /// <param name="command">Name of the TP command.</param>
        /// <param name="variant">Variantof the TP command, e.g. Tasks, Drives, ...</param>
        public KRLTechFoldStatement(FoldAttributes attributes, string module, string command, string variant)
            :
            base(string.Empty, attributes, string.Empty)
        {
            // This constructor passes an empty text to the base and adds no parameters.
            this.Module = module;
            this.Command = command;
            Variant = variant;
        }

        /// <summary>
        /// Creates a technology package fold statement with a text and an initial command, variant,
        /// and list of parameters.
        /// </summary>
        /// <param name="text">Text to be shown at the start of the fold statement.</param>
        /// <param name="attributes">Fold attributes. The technology package fold is
        /// always open. You therefore need to set at least MInvisble.</param>
        /// <param name="module">Name of the technology package.</param>
        /// <param name="command">Name of the initial TP command.</param>
        /// <param name="variant">Variant of the basic TP command</param>
        /// <param name="parameters">A list of TP parameters for the command</param>
        public KRLTechFoldStatement(string text, FoldAttributes attributes,
                                    string module, string command, string variant,
                                    params string[] parameters)
            : base(text, attributes, string.Empty)
        {
            this.Module = module;
            Command = command;
            Variant = variant;
            // A params call with no extra arguments gives an empty array. An explicit null array
            // throws NullReferenceException here.
            foreach (string param in parameters)
            {
                this.parameters.Add(param);
            }
        }

        /// <summary>
        /// Collection of TP parameters
        /// </summary>
        public StringCollection Parameters
        {
            get
            {
                return parameters;
            }
        }

        /// <summary>
        /// Returns the parameters for the fold start like a Cross iT G4 expect.
        /// </summary>
        public override string FoldParameter
        {
            get
            {
                // Builds "%M<module>,%C<command>,%V<variant>" followed by the parameter list,
                // skipping null parts. If Module is null, the result starts with a comma.
                StringBuilder result = new StringBuilder();
                if (Module != null)
                {
                    result.AppendFormat("%M{0}", Module);
                }

                if (Command != null)
                {
                    result.AppendFormat(",%C{0}", Command);
                }

                if (Variant != null)
                {
                    result.AppendFormat(",%V{0}", Variant);
                }

                bool firstParameter = true;
                // Parameter numbers are 1-based positions in the collection, and null entries are
                // skipped without renumbering. Module "A", Command "B", a null variant and
                // parameters "x", null, "z" give "%MA,%CB,%P 1:x, 3:z".
                for (int i = 0; i < parameters.Count; i++)
                {
                    // Only the first non-null parameter carries the "%P" prefix; later ones are
                    // separated by ", ".
                    if (firstParameter)
                    {
                        if (parameters[i] != null)
                        {
                            result.AppendFormat(",%P {0}:{1}", i + 1, parameters[i]);
                            firstParameter = false;
                        }
                    }
                    else
                    {
                        if (parameters[i] != null)
                        {
                            result.AppendFormat(", {0}:{1}", i + 1, parameters[i]);
                        }
                    }
                }

                // With nothing set, the result is an empty string.
                return result.ToString();
            }
        }
    }
}
