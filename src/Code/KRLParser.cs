/*
 * Turns the text of a module into a KRLModule, line by line through KRLDataReader. Header lines
 * are gathered into one snippet header, and a DEFDAT line names the module and opens data mode.
 * DEF or DEFFCT lines go to ParseMethod, which consumes the body up to its end line. In data mode
 * declarations become member variables, later assignments to single elements of a known array are
 * attached to it, and other non-blank lines are kept as raw snippet members.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
    public class KRLParser
    {
        /// <summary>
        /// For "GLOBAL DEFFCT INT Sum(A:IN, B:OUT)" the groups give type INT, name Sum and
        /// parameters "A:IN, B:OUT".
        /// </summary>
        private static readonly Regex methodLine = new Regex(@"^(?<global>GLOBAL\s+)?(DEFFCT\s+(?<type>\S+)|DEF)\s+(?<name>\w+)\s*\((?<parameters>[^)]*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex moduleLine = new Regex(@"^DEFDAT\s+(?<name>\w+)", RegexOptions.IgnoreCase);
        private static readonly Regex globalLine = new Regex(@"^(DECL\s+)?GLOBAL\s", RegexOptions.IgnoreCase);
        /// <summary>
        /// For "DECL GLOBAL INT A, B[3]" the names group is "A, B[3]", which declaredName then
        /// splits into A, and B with dims "[3]".
        /// </summary>
        private static readonly Regex nameList = new Regex(@"^((DECL|GLOBAL|CONST)\s+)*[\w$]+\s+(?<names>[^=;]*)(;.*)?$", RegexOptions.IgnoreCase);
        private static readonly Regex declaredName = new Regex(@"(?<name>[A-Za-z_$][\w$]*)\s*(?<dims>\[[^\]]*\])?");
        private static readonly Regex elementIndex = new Regex(@"^[\w$]+\s*\[(?<index>[^\]]*)\]");

        internal KRLParser() { }

        /// <summary>
        /// Builds a KRLModule from the text of a .src or .dat file.
        /// </summary>
        public KRLModule Parse(TextReader codeStream)
        {
            KRLDataReader reader = new KRLDataReader(codeStream);
            KRLModule module = new KRLModule(string.Empty);
            StringBuilder header = new StringBuilder();
            bool inData = false;
            // Keyed case-insensitively, so an element line "b[2]=..." finds the array declared as
            // "B".
            Dictionary<string, KRLMemberVariable> arrays = new Dictionary<string, KRLMemberVariable>(System.StringComparer.OrdinalIgnoreCase);
            while (reader.Read())
            {
                KRLCodeTypes type = reader.CodeType;
                string variableType = reader.VariableType;
                string variableName = reader.VariableName;
                string initialisation = reader.VariableInitialisation;
                bool element = reader.IsArrayAssignment;
                int lineNumber = reader.LineNumber;
                string code = reader.ReadKrlCode();
                // A changed LineNumber means ReadKrlCode took more than one line; the returned
                // text is read again so the initial value covers all of it.
                if (reader.LineNumber != lineNumber)
                {
                    KRLDataReader joined = new KRLDataReader(new StringReader(code));
                    joined.Read();
                    initialisation = joined.VariableInitialisation;
                }
                Match moduleStart = moduleLine.Match(code);
                if (type == KRLCodeTypes.Header)
                {
                    header.Append(code).Append("\r\n");
                }
                else if (type == KRLCodeTypes.Method && moduleStart.Success)
                {
                    // A DEFDAT line comes with the method code type, so this test has to come
                    // before the general method branch.
                    module.Name = moduleStart.Groups["name"].Value;
                    module.HasData = true;
                    inData = true;
                }
                else if (type == KRLCodeTypes.Method)
                {
                    KRLMemberMethod method = ParseMethod(reader, code);
                    if (module.Name.Length == 0)
                        module.Name = method.Name;
                    module.Members.Add(method);
                }
                else if (type == KRLCodeTypes.MethodEnd)
                {
                    // Method bodies are consumed by ParseMethod, so an end line seen here closes
                    // the data part.
                    inData = false;
                }
                else if (type == KRLCodeTypes.VariableDeclaration && inData)
                {
                    MatchCollection names = declaredName.Matches(nameList.Match(code).Groups["names"].Value);
                    // Runs at least once, so a declaration the regex cannot split still yields one
                    // variable named by the reader; "DECL INT A, B[3]" gives two variables, B with
                    // size "3".
                    for (int i = 0; i < System.Math.Max(1, names.Count); i++)
                    {
                        KRLMemberVariable variable = new KRLMemberVariable(variableType, names.Count == 0 ? variableName : names[i].Groups["name"].Value);
                        if (globalLine.IsMatch(code))
                            variable.Attributes = MemberAttributes.Global;
                        // Each comma-separated size becomes its own expression; "[2,5]" gives "2"
                        // and "5".
                        if (names.Count > 0 && names[i].Groups["dims"].Success)
                            foreach (string length in names[i].Groups["dims"].Value.Trim('[', ']').Split(','))
                                variable.Dimensions.Add(new KRLSnippetExpression(length.Trim()));
                        if (initialisation.Length > 0)
                            variable.InitExpression = new KRLSnippetExpression(initialisation);
                        if (variable.Dimensions.Count > 0)
                            arrays[variable.Name] = variable;
                        module.Members.Add(variable);
                    }
                }
                else if (element && inData && arrays.ContainsKey(variableName))
                {
                    // The whole index text is kept as one snippet, so "A[1,2]=5" stores "1,2" as a
                    // single index.
                    KRLArrayIndexerExpression left = new KRLArrayIndexerExpression(new KRLVariableRefereneExpression(variableName), new KRLExpression[] { new KRLSnippetExpression(elementIndex.Match(code).Groups["index"].Value) });
                    arrays[variableName].ArrayElementAssignments.Add(new KRLArrayElementAssignStatement(left, new KRLSnippetExpression(initialisation)));
                }
                else if (type != KRLCodeTypes.WhiteSpace)
                {
                    // Also catches element assignments to undeclared arrays and lines outside the
                    // data part, each tagged with the current data mode.
                    module.Members.Add(new KRLSnippetTypeMember(code, inData));
                }
            }
            // Without header lines the default header from the KRLModule constructor stays.
            if (header.Length > 0)
                module.Header = new KRLSnippetModuleHeader(header.ToString());
            return module;
        }

        /// <summary>
        /// A method from its DEF or DEFFCT line and its body up to END or ENDFCT.
        /// </summary>
        private static KRLMemberMethod ParseMethod(KRLDataReader reader, string code)
        {
            // Expects the reader positioned after the DEF line; it keeps each body line as a
            // snippet statement and records declared names with their types for typing the
            // parameters afterwards.
            Match match = methodLine.Match(code);
            KRLMemberMethod method = new KRLMemberMethod(match.Groups["name"].Value);
            if (match.Groups["global"].Success)
                method.Attributes = MemberAttributes.Global;
            if (match.Groups["type"].Success)
                method.ReturnType = new KRLTypeReference(match.Groups["type"].Value);

            Dictionary<string, string> declared = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            while (reader.Read() && reader.CodeType != KRLCodeTypes.MethodEnd)
            {
                bool declaration = reader.CodeType == KRLCodeTypes.VariableDeclaration;
                string variableType = reader.VariableType;
                string line = reader.ReadKrlCode();
                if (declaration)
                    foreach (Match name in declaredName.Matches(nameList.Match(line).Groups["names"].Value))
                        declared[name.Groups["name"].Value] = variableType;
                method.Statements.Add(new KRLSnippetStatement(line));
            }

            // "ARR[]:OUT" gives name "ARR[]" with direction Out and takes its type from a body
            // declaration of ARR; any other direction text gives In, no colon leaves Direction
            // unset, and an undeclared name gets no type.
            foreach (string parameter in match.Groups["parameters"].Value.Split(','))
            {
                string[] parts = parameter.Split(':');
                string name = parts[0].Trim();
                // Empty pieces, as from "()" or a trailing comma, are skipped.
                if (name.Length == 0)
                    continue;
                KRLParameterDeclarationExpression declaration = new KRLParameterDeclarationExpression();
                declaration.Name = name;
                declaration.NoDeclaration = true;
                if (parts.Length > 1)
                    declaration.Direction = parts[1].Trim().ToUpperInvariant() == "OUT" ? FieldDirections.Out : FieldDirections.In;
                string declaredAs = name.TrimEnd('[', ']').Trim();
                if (declared.ContainsKey(declaredAs))
                    declaration.Type = new KRLTypeReference(declared[declaredAs]);
                method.Parameters.Add(declaration);
            }
            return method;
        }
    }
}
