using System.IO;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	/// <summary>
	/// The content of one file, as a reader reads it: KRC:\ paths are loaded from the controller,
	/// other paths from disk.
	/// </summary>
	public class KRCFileContent
	{
		private string text;

		public KRCFileContent(string fileName)
		{
			byte[] contents = SystemInfo.IsKRCPath(fileName)
				? KRCSyncFileCommands.CopyFile2Mem(fileName, CopyFlags.None)
				: File.ReadAllBytes(fileName);
			// The whole file is read in the constructor. StreamReader detects a byte order mark
			// and otherwise decodes as UTF-8.
			using (StreamReader reader = new StreamReader(new MemoryStream(contents)))
				text = reader.ReadToEnd();
		}

		/// <summary>
		/// The file's text.
		/// </summary>
		public string Text
		{
			get { return text; }
		}
	}
}
