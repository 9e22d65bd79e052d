/*
 * Returns the code error items that KRCSyncCodeErrorCommands lists for a full name.
 */
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	public sealed class CodeError
	{
		public static ErrorItem[] GetList(string fullName)
		{
			return KRCSyncCodeErrorCommands.List(fullName);
		}
	}
}
