namespace BelneVel.KrcFileLib
{
	/// <summary>
	/// The content of one file, as a reader reads it.
	/// </summary>
	public class KRCFileContent
	{
	}
}
