using System.IO;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>Provides sources-files as stream of code lines.</summary>
	public class KRLSourceReader : KRLReader
	{
		/// <summary> KRLReader constructor overload. Reads source lines from a Stream. </summary>
		/// <param name="stream">Stream to read from.</param>
		public KRLSourceReader(Stream stream)
			: base(new StreamReader(stream))
		{
		}

		/// <summary> KRLReader constructor overload. Reads source lines from a file. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLSourceReader(string fileName)
			: this(new KRCFileContent(fileName))
		{
		}

		/// <summary> KRLReader constructor overload. Reads source lines from a file's content. </summary>
		/// <param name="fileName">File to read from.</param>
		public KRLSourceReader(KRCFileContent fileName)
			: base(new StringReader(fileName.Text))
		{
		}

		//= = = = = = = = = = = = = = = = = = = = = = = = = =
		/// <summary>Reads the next node from the source file.</summary>
		/// <returns>true if the next node was read successfully; false if there are no more nodes to read.</returns>
		public override bool Read() 
		{
			// Each node is a single line; ReadLine does the classification.
			return ReadLine();
		}
	}
}
