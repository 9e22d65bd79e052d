using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary> Provides data-files as stream of code lines.</summary>
	public class KRLDataReader:KRLReader
	{
		/// <summary>
		/// Kept across Read calls so that element assignment lines can find lengths declared on
		/// earlier lines. Names match case-insensitively.
		/// </summary>
		private Dictionary<string, int[]> declaredLengths = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
		private int[] arrayLength = new int[0];
		private int arrayIndex;
		private string typeDeclarationName = "";
		private string typeDeclaration = "";
		private string variableType = "";
		private string variableName = "";
		private string variableInitialisation = "";

		/// <summary> Reads data lines from a text reader. </summary>
		internal KRLDataReader(TextReader reader)
			: base(reader)
		{
		}

		/// <summary> The numbers in the brackets of an array declaration or element, or null if one is no number.</summary>
		private static int[] Numbers(string dims)
		{
			// "[3, 4]" gives {3, 4}. "[]" or "[N]" gives null, because a part fails to parse.
			string[] parts = dims.Trim('[', ']').Split(',');
			int[] result = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				// One non-numeric part makes the whole result null rather than a partial array.
				if (!int.TryParse(parts[i].Trim(), out result[i]))
					return null;
			}
			return result;
		}
		/// <summary> KRLReader constructor overload. Reads data lines from a Stream. </summary>
		/// <param name="stream">Stream to read from.</param>
		public KRLDataReader(Stream stream)
			: base(new StreamReader(stream))
		{}

        /// <summary> KRLReader constructor overload. Reads data lines from a file. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLDataReader(string fileName)
			: this(new KRCFileContent(fileName))
		{}

		/// <summary> KRLReader constructor overload. Reads data lines from a file. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLDataReader(KRCFileContent fileName)
			: base(new StringReader(fileName.Text))
		{
		}

        /// <summary>
        /// Advances one line and refreshes every property below from it; returns what ReadLine
        /// returned.
        /// </summary>
        public override bool Read()
        {
            bool read = ReadLine();
            // Reset on every line, so the properties describe only the line just read, even when
            // it is neither a type nor a variable.
            arrayLength = new int[0];
            arrayIndex = 0;
            typeDeclarationName = typeDeclaration = variableType = variableName = variableInitialisation = "";
            Match code = CodeMatch;
            if (CodeType == KRLCodeTypes.TypeDefinition)
            {
                typeDeclaration = StripComment(Line.Trim());
                // Group 2 is the name after ENUM or STRUC; without a match it is an empty string.
                typeDeclarationName = Regex.Match(typeDeclaration, @"(ENUM|STRUC)\s+(\w+)", RegexOptions.IgnoreCase).Groups[2].Value;
            }
            else if (code.Success)
            {
                variableName = code.Groups["name"].Value;
                variableInitialisation = code.Groups["init"].Value;
                // No dims group means a scalar; null means the brackets held something other than
                // plain numbers.
                int[] numbers = code.Groups["dims"].Success ? Numbers(code.Groups["dims"].Value) : new int[0];
                if (CodeType == KRLCodeTypes.VariableDeclaration)
                {
                    variableType = code.Groups["type"].Value;
                    // Non-numeric lengths are stored as an empty array, so such a variable reports
                    // rank 0 from then on.
                    arrayLength = numbers == null ? new int[0] : numbers;
                    // A later declaration of the same name replaces the stored lengths.
                    declaredLengths[variableName] = arrayLength;
                }
                else if (IsArrayAssignment)
                {
                    int[] lengths;
                    declaredLengths.TryGetValue(variableName, out lengths);
                    arrayLength = lengths == null ? new int[0] : lengths;
                    // Row-major, zero-based index from one-based subscripts. With A[3,4] declared,
                    // A[2,3] gives (2-1)*4 + (3-1) = 6. Non-numeric subscripts give -1.
                    arrayIndex = numbers == null ? -1 : numbers[0] - 1;
                    for (int i = 1; numbers != null && i < numbers.Length; i++)
                        arrayIndex = arrayIndex * (i < arrayLength.Length ? arrayLength[i] : 0) + numbers[i] - 1;
                }
            }
            return read;
        }

 
		/// <summary>Indicates the arry-rank of a type-declared expression.</summary>
		/// <returns>The arry-rank of a type-declared expression.</returns>
		public int ArrayRank {get{return arrayLength.Length;} }

		/// <summary>Indecates the length of each dimension of a type-declared array.</summary>
		/// <returns> The length of each dimension of a type-declared array.</returns>
		public int[] ArrayLength {get{return arrayLength;} }
		
		/// <summary> Indicates the position of an element in a declared array</summary>
		/// <returns> The index of the element, starting at 0.</returns>
		public int ArrayIndex {get{return arrayIndex;} }
		
		/// <summary> Indicates the declared name of the current 'STRUC' or 'ENUM' type-declaration. </summary>
		/// <returns> The currently read name of the type-declaration.</returns>
		public string TypeDeclarationName {get{return typeDeclarationName;} }

		/// <summary> Indicates the full declaration of the current 'STRUC' or 'ENUM' type-declaration. </summary>
		/// <returns> The currently read type-declaration.</returns>
		public string TypeDeclaration {get{return typeDeclaration;} }

		/// <summary> Indicates the declared type of a variable-decalaration. </summary>
		/// <returns> The declared type of the currently read variable-decalaration.</returns>
		public string VariableType {get{return variableType;} }

		/// <summary> Indicates the declared name of a variable-decalaration. </summary>
		/// <returns> The declared name of the currently read variable-decalaration.</returns>
		public string VariableName		{get{return variableName;} }
		
		/// <summary> Indicates the assigned initialiser code of a variable-decalaration. </summary>
		/// <returns> The kode that assignes a inital data to an aplicable type.</returns>
		public string VariableInitialisation	{get{return variableInitialisation;} }
	}
}
