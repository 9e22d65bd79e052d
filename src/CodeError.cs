using BelneVel.KrcFileLib.Implementation;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;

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
