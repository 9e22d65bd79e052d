/*
 * Builds a KRL module in memory with an INT variable COUNT and a global method PICK, generates its
 * data and source text, and stores both as PICK.src and PICK.dat in a controller folder. It then
 * reads the module back in three ways: its properties and compile errors by module path, the .dat
 * through a node-by-node reader, and the .src through the parser. The order matters, because every
 * lookup after the copy finds the module only by that folder path.
 */
using System;
using System.IO;
using System.Text;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using BelneVel.KrcFileLib.Implementation;

// Builds a KRL module, puts it on the controller (KRC:\, kept by the Cross3 stand-in),
// and reads it back.
class Program
{
	static void Main()
	{
		// 1. a module built with the DOM, generated to .src and .dat
		KRLModule module = new KRLModule("PICK", SourceTypes.Src, new KRLModuleHeader("robot", "picks a part", true));
		module.Members.Add(new KRLMemberVariable("INT", "COUNT") { InitExpression = new KRLPrimitiveExpression(0) });
		KRLMemberMethod pick = new KRLMemberMethod("PICK") { Attributes = MemberAttributes.Global };
		pick.Parameters.Add(new KRLParameterDeclarationExpression("INT", "N", FieldDirections.In));
		// The condition N > 0 guards the assignment: with N = 3, COUNT becomes 3; with N = 0,
		// COUNT keeps its value.
		pick.Statements.Add(new KRLConditionStatement(
			new KRLBinaryOperatorExpression(new KRLArgumentRefereneExpression("N"), KRLCodeBinaryOperatorType.GreaterThan, new KRLPrimitiveExpression(0)),
			new KRLAssignStatement(new KRLVariableRefereneExpression("COUNT"), new KRLArgumentRefereneExpression("N"))));
		module.Members.Add(pick);
		StringWriter data = new StringWriter();
		StringWriter source = new StringWriter();
		// The data writer comes before the source writer; swapping these two arguments would print
		// each text under the wrong heading and copy it to the wrong file.
		KRLDomProvider.CreateGenerator().GenerateCodeFromModule(module, data, source, null);
		Console.WriteLine("== PICK.src\n" + source + "\n== PICK.dat\n" + data);

		// 2. both parts on the controller, and the folder's listing
		string folder = @"KRC:\R1/Program";
		// The folder is created first so that the two copies below have a place to go.
		KRCDirectory.CreateDirectory(folder);
		// Encoding.ASCII turns any non-ASCII character into '?', so the header and comment text
		// should stay ASCII.
		KRCSyncFileCommands.CopyMem2File(Encoding.ASCII.GetBytes(source.ToString()), folder + "/PICK.src", CopyFlags.OverwriteExist);
		KRCSyncFileCommands.CopyMem2File(Encoding.ASCII.GetBytes(data.ToString()), folder + "/PICK.dat", CopyFlags.OverwriteExist);
		Console.WriteLine("\n== " + folder);
		foreach (string name in KRCDirectory.GetFiles(folder))
			Console.WriteLine(name);

		// 3. the module's properties and compile errors
		ModuleProperties properties = KRCSyncModuleCommands.GetProperties(folder + "/PICK", ModuleInfoPropertyFlags.All);
		Console.WriteLine("\n== properties\nuser {0}, comment {1}, visible {2}, source {3} bytes, data {4} bytes",
			properties.User, properties.Comment, properties.Visible, properties.SourceSize, properties.DataSize);
		ErrorItem[] errors = CodeError.GetList(folder + "/PICK");
		Console.WriteLine("{0} compile errors", errors.Length);
		foreach (ErrorItem error in errors)
			Console.WriteLine("{0} line {1}: {2} expected", error.KrlModule, error.Line, error.Parameter);

		// 4. the .dat read back node by node, the .src parsed
		Console.WriteLine("\n== declarations");
		KRLDataReader reader = new KRLDataReader(folder + "/PICK.dat");
		// Read advances one node until it returns false, and only variable declarations are
		// printed.
		while (reader.Read())
			if (reader.CodeType == KRLCodeTypes.VariableDeclaration)
				Console.WriteLine("{0} {1} = {2}", reader.VariableType, reader.VariableName, reader.VariableInitialisation);
		reader.Close();
		Console.WriteLine("\n== methods");
		// The source is read back from the controller, not taken from the in-memory module.
		KRLModule parsed = KRLDomProvider.CreateParser().Parse(new StringReader(new KRCFileContent(folder + "/PICK.src").Text));
		foreach (KRLTypeMember member in parsed.Members)
			if (member is KRLMemberMethod)
				Console.WriteLine(member.Name);
	}
}
