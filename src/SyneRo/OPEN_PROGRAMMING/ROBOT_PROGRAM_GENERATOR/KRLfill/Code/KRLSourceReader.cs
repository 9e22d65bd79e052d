using System.IO.Compression;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>Provides sources-files as stream of code lines.</summary>
	public class KRLSourceReader : KRLReader
	{

		//= = = = = = = = = = = = = = = = = = = = = = = = = =
		/// <summary>Reads the next node from the source file.</summary>
		/// <returns>true if the next node was read successfully; false if there are no more nodes to read.</returns>
		public override bool Read() 
		{
			return false;
		}
	}
}
