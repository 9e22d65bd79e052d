using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using BelneVel.KrcFileLib.Code;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary> Provides data-files as stream of code lines.</summary>
	public class KRLDataReader:KRLReader
	{
		/// <summary> KRLReader constructor overload. Reads data lines from a Stream. </summary>
		/// <param name="stream">Stream to read from.</param>
		public KRLDataReader(Stream stream)
		{}

        /// <summary> KRLReader constructor overload. Reads data lines from a file. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLDataReader(string fileName)
		{}

		/// <summary> KRLReader constructor overload. Reads data lines from a file. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLDataReader(KRCFileContent fileName)
		{
		}

        public override bool Read()
        {
            return false;
        }

 
		/// <summary>Indicates the arry-rank of a type-declared expression.</summary>
		/// <returns>The arry-rank of a type-declared expression.</returns>
		public int ArrayRank {get{return 0;} }

		/// <summary>Indecates the length of each dimension of a type-declared array.</summary>
		/// <returns> The length of each dimension of a type-declared array.</returns>
		public int[] ArrayLength {get{return new int[0];} }
		
		/// <summary> Indicates the position of an element in a declared array</summary>
		/// <returns> The index of the element, starting at 0.</returns>
		public int ArrayIndex {get{return 0;} }
		
		/// <summary> Indicates the declared name of the current 'STRUC' or 'ENUM' type-declaration. </summary>
		/// <returns> The currently read name of the type-declaration.</returns>
		public string TypeDeclarationName {get{return "";} }

		/// <summary> Indicates the full declaration of the current 'STRUC' or 'ENUM' type-declaration. </summary>
		/// <returns> The currently read type-declaration.</returns>
		public string TypeDeclaration {get{return "";} }

		/// <summary> Indicates the declared type of a variable-decalaration. </summary>
		/// <returns> The declared type of the currently read variable-decalaration.</returns>
		public string VariableType {get{return "";} }

		/// <summary> Indicates the declared name of a variable-decalaration. </summary>
		/// <returns> The declared name of the currently read variable-decalaration.</returns>
		public string VariableName		{get{return "";} }
		
		/// <summary> Indicates the assigned initialiser code of a variable-decalaration. </summary>
		/// <returns> The kode that assignes a inital data to an aplicable type.</returns>
		public string VariableInitialisation	{get{return "";} }
	}
}
