/*
 * Tests the line-based KRL readers and the parser built on them. KRLDataReader and KRLSourceReader
 * advance one node per Read and report its code type, line number and position. The data reader
 * also splits declarations and array assignments into their parts, while the source reader moves
 * over folds and joins lines continued by $. Parsed modules are run back through the generator,
 * and the read state is traced from Initial to Closed.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using Xunit;

namespace KrcFileLib.Tests
{
	public class ReaderTests
	{
		/// <summary>
		/// A data module with header lines, a comment, a global declaration with a trailing
		/// comment, a two-dimensional array with one element assignment, a global enum, a fold and
		/// a blank line.
		/// </summary>
		private const string Data = "&ACCESS RV\n&PARAM TEMPLATE = Vorgabe\nDEFDAT PICK\n; counters\n"
			+ "DECL GLOBAL INT COUNT=3 ; parts\nDECL INT TABLE[3,2]\nTABLE[2,1]=5\nGLOBAL ENUM COLOR RED, GREEN\n"
			+ ";FOLD POSITIONS\nE6POS HOME={X 0.0, Y 0.0}\n;ENDFOLD\n\nENDDAT\n";

		private const string Source = "&ACCESS RV\nDEF PICK(N :IN)\n  INT N\n  ; start\n  ;FOLD MOVE ;%{PE}\n    PTP HOME\n"
			+ "    ;FOLD INNER\n    LIN P1\n    ;ENDFOLD\n  ;ENDFOLD\n  COUNT = COUNT + $\n    N\nEND\n\nGLOBAL DEFFCT REAL HALF(V :OUT)\n  DECL REAL V\n  RETURN V / 2\nENDFCT\n";

		private static Stream Text(string text)
		{
			return new MemoryStream(Encoding.ASCII.GetBytes(text));
		}

		/// <summary>
		/// Formats a node as line:position, code type and array flags, plus the seven data fields
		/// separated by | for a data reader, so one string compares a whole node.
		/// </summary>
		private static string Node(KRLReader reader)
		{
			KRLDataReader data = reader as KRLDataReader;
			string details = data == null ? "" : string.Format(" {0}|{1}|{2}|{3}|{4}|{5}|{6}", data.VariableType, data.VariableName, data.VariableInitialisation,
				string.Join(",", data.ArrayLength), data.ArrayIndex, data.TypeDeclarationName, data.TypeDeclaration);
			return string.Format("{0}:{1} {2}{3}{4}{5}", reader.LineNumber, reader.LinePosition, reader.CodeType,
				reader.IsArrayDeclaration ? " array-declaration" : "", reader.IsArrayAssignment ? " array-element" : "", details);
		}

		[Fact]
		public void DataReaderReportsEachNode()
		{
			// A uniquely named temp file tests the file path constructor; it is deleted once the
			// reader is closed.
			string file = Path.Combine(Path.GetTempPath(), "krcfilelib-" + Guid.NewGuid().ToString("N") + ".dat");
			File.WriteAllText(file, Data);
			KRLDataReader reader = new KRLDataReader(file);
			string[] expected = {
				"1:1 Header ||||0||", "2:1 Header ||||0||", "3:1 Method ||||0||", "4:1 Comment ||||0||",
				"5:1 VariableDeclaration INT|COUNT|3||0||", "6:1 VariableDeclaration array-declaration INT|TABLE||3,2|0||",
				"7:1 Assignment array-element |TABLE|5|3,2|2||", "8:1 TypeDefinition ||||0|COLOR|GLOBAL ENUM COLOR RED, GREEN",
				"9:1 Fold ||||0||", "10:1 VariableDeclaration E6POS|HOME|{X 0.0, Y 0.0}||0||", "11:1 FoldEnd ||||0||",
				"12:1 WhiteSpace ||||0||", "13:1 MethodEnd ||||0||" };
			foreach (string node in expected)
			{
				Assert.True(reader.Read());
				Assert.Equal(node, Node(reader));
			}
			Assert.False(reader.Read());
			reader.Close();
			File.Delete(file);
		}

		[Fact]
		public void SourceReaderMovesThroughFoldsAndJoinsContinuedLines()
		{
			KRLSourceReader reader = new KRLSourceReader(Text(Source));
			// On a fresh reader MoveToContent returns Header for the first line.
			Assert.Equal(KRLCodeTypes.Header, reader.MoveToContent());
			reader.Read();
			Assert.Equal(KRLCodeTypes.Method, reader.CodeType);
			Assert.Equal("DEF PICK(N :IN)", reader.ReadKrlCode());
			reader.Read();
			Assert.Equal(KRLCodeTypes.VariableDeclaration, reader.CodeType);
			// Position is 1-based and counts the two leading spaces, so INT N starts at 3.
			Assert.Equal(3, reader.LinePosition);
			reader.Read();
			Assert.Equal(KRLCodeTypes.Fold, reader.MoveToContent());
			Assert.Equal(5, reader.LineNumber);
			Assert.Equal("    PTP HOME" + Environment.NewLine + "    LIN P1", reader.ReadInnerFold());
			Assert.Equal(9, reader.LineNumber);
			reader.Read();
			Assert.Equal(KRLCodeTypes.FoldEnd, reader.CodeType);
			reader.Read();
			Assert.Equal(KRLCodeTypes.Assignment, reader.CodeType);
			Assert.Equal("COUNT = COUNT + N", reader.ReadKrlCode());
			Assert.Equal(12, reader.LineNumber);
			reader.Read();
			Assert.Equal(KRLCodeTypes.MethodEnd, reader.CodeType);
			reader.Read();
			Assert.Equal(KRLCodeTypes.Method, reader.MoveToContent());
			reader.Skip();
			Assert.Equal(18, reader.LineNumber);
			Assert.Equal(KRLCodeTypes.MethodEnd, reader.CodeType);
			// With no fold left, MoveToFold runs to the end and returns WhiteSpace.
			Assert.Equal(KRLCodeTypes.WhiteSpace, reader.MoveToFold());
			Assert.True(reader.EOF);
		}

		[Fact]
		public void FoldsAreSkippedWholeOrReadToTheirOuterEnd()
		{
			KRLSourceReader reader = new KRLSourceReader(Text(Source));
			Assert.Equal(KRLCodeTypes.Fold, reader.MoveToFold());
			reader.Skip();
			Assert.Equal(10, reader.LineNumber);

			reader = new KRLSourceReader(Text(Source));
			reader.MoveToFold();
			// Unlike ReadInnerFold, ReadOuterFold keeps nested fold lines and leaves the reader on
			// the outer ;ENDFOLD.
			Assert.Equal(string.Join(Environment.NewLine, "    PTP HOME", "    ;FOLD INNER", "    LIN P1", "    ;ENDFOLD"), reader.ReadOuterFold());
			Assert.Equal(10, reader.LineNumber);
			Assert.Equal(KRLCodeTypes.FoldEnd, reader.CodeType);

			reader = new KRLSourceReader(Text(";FOLD INI\n  ;FOLD BASISTECH INI\n    BAS (#INITMOV,0 )\n  ;ENDFOLD\n  ;FOLD USER INI\n    $VEL.CP = SPEED\n  ;ENDFOLD\n;ENDFOLD\nPTP HOME\n"));
			reader.MoveToFold();
			Assert.Equal(6, reader.ReadOuterFold().Split(Environment.NewLine).Length);
			Assert.Equal(8, reader.LineNumber);
		}

		[Fact]
		public void ParsedModulesGenerateBackTheSameCode()
		{
			// A module without DEFDAT parses with HasData false.
			KRLModule source = KRLDomProvider.CreateParser().Parse(new StringReader(Source));
			Assert.Equal("PICK", source.Name);
			Assert.False(source.HasData);
			// HALF is the second member, after PICK. Its return type comes from DEFFCT REAL and
			// its parameter type from the DECL REAL V line in the body.
			KRLMemberMethod half = (KRLMemberMethod)source.Members[1];
			Assert.Equal(MemberAttributes.Global, half.Attributes);
			Assert.Equal("REAL", half.ReturnType.TypeName);
			Assert.Equal(FieldDirections.Out, half.Parameters[0].Direction);
			Assert.Equal("REAL", half.Parameters[0].Type.TypeName);
			Assert.True(half.Parameters[0].NoDeclaration);

			KRLModule data = KRLDomProvider.CreateParser().Parse(new StringReader(Data));
			Assert.Equal("PICK", data.Name);
			Assert.True(data.HasData);
			KRLMemberVariable count = (KRLMemberVariable)data.Members[1];
			// COUNT's initial value is kept as a snippet of text without its trailing comment, and
			// GLOBAL becomes the Global attribute.
			Assert.Equal(new object[] { "INT", "COUNT", "3", MemberAttributes.Global }, new object[] { count.Type.TypeName, count.Name, ((KRLSnippetExpression)count.InitExpression).Text, count.Attributes });

			StringWriter dataOut = new StringWriter();
			StringWriter sourceOut = new StringWriter();
			KRLDomProvider.CreateGenerator().GenerateCodeFromModule(source, new StringWriter(), sourceOut, null);
			// Regenerated source indents every body line by three spaces, so the nested fold lines
			// end up at one level, and the continued line comes out joined.
			Assert.Equal("&ACCESS RV\nDEF PICK(N :IN)\n   INT N\n   ; start\n   ;FOLD MOVE ;%{PE}\n   PTP HOME\n   ;FOLD INNER\n   LIN P1\n   ;ENDFOLD\n   ;ENDFOLD\n"
				+ "   COUNT = COUNT + N\nEND\nGLOBAL DEFFCT REAL HALF(V :OUT)\n   DECL REAL V\n   RETURN V / 2\nENDFCT\n; ENDFOLD", sourceOut.ToString().Replace("\r\n", "\n"));
			KRLDomProvider.CreateGenerator().GenerateCodeFromModule(data, dataOut, new StringWriter(), null);
			// Regenerated data is reordered: the comment, type declaration and fold come first,
			// then the variables. DECL and the trailing comment are dropped, and HOME is written
			// after the fold instead of inside it.
			Assert.Equal("&ACCESS RV\n&PARAM TEMPLATE = Vorgabe\nDEFDAT PICK\n; counters\nGLOBAL ENUM COLOR RED, GREEN\n;FOLD POSITIONS\n;ENDFOLD\n"
				+ "GLOBAL INT COUNT = 3\nINT TABLE[3, 2]\nTABLE[2,1]=5\nE6POS HOME = {X 0.0, Y 0.0}\nENDDAT", dataOut.ToString().Replace("\r\n", "\n"));

			// Covers a declaration of two names, a $-continued initialisation, a char array with
			// an empty-index assignment, two arrays on one line, and a plain assignment NAME=1.
			data = KRLDomProvider.CreateParser().Parse(new StringReader("DEFDAT CELL\nDECL REAL LOW, HIGH ; limits\nDECL FRAME TOOL1={X 10.0, Y 0.0, $\n  Z 150.0}\n"
				+ "DECL CHAR NAME[8]\nNAME[]=\"SEAM A\"\nDECL INT A[2], B[3,2]\nB[3,2]=9\nNAME=1\nENDDAT\n"));
			dataOut = new StringWriter();
			KRLDomProvider.CreateGenerator().GenerateCodeFromModule(data, dataOut, new StringWriter(), null);
			// The plain assignment is written first. Each multi-name declaration is split into one
			// line per name, and the continued FRAME value becomes a single line.
			Assert.Equal("&ACCESS RV\nDEFDAT CELL\nNAME=1\nREAL LOW\nREAL HIGH\nFRAME TOOL1 = {X 10.0, Y 0.0, Z 150.0}\nCHAR NAME[8]\nNAME[]=\"SEAM A\"\nINT A[2]\nINT B[3, 2]\nB[3,2]=9\nENDDAT",
				dataOut.ToString().Replace("\r\n", "\n"));

			// T[] keeps its brackets in the parameter name and takes REAL from REAL T[], and the
			// one INT A, B line types both A and B. Statements counts both declaration lines and
			// the assignment, giving 3.
			KRLMemberMethod move = (KRLMemberMethod)KRLDomProvider.CreateParser().Parse(new StringReader("DEF MOVE(A :IN, B :OUT, T[] :OUT)\n  INT A, B\n  REAL T[]\n  B = A * 2\nEND\n")).Members[0];
			Assert.Equal(new object[] { "INT", "INT", "T[]", "REAL", 3 }, new object[] { move.Parameters[0].Type.TypeName, move.Parameters[1].Type.TypeName,
				move.Parameters[2].Name, move.Parameters[2].Type.TypeName, move.Statements.Count });
		}

		[Fact]
		public void DataReaderReadsAControllerFileThroughItsContent()
		{
			string folder = KrcFolder.Make("Readers");
			KrcFolder.Write(folder, "PICK.dat", Data);
			KRLDataReader reader = new KRLDataReader(new KRCFileContent(folder + "/PICK.dat"));
			// Reads through KRCFileContent until the first variable declaration, which is COUNT.
			while (reader.Read() && reader.CodeType != KRLCodeTypes.VariableDeclaration)
			{
			}
			Assert.Equal("COUNT", reader.VariableName);
			// The KRC path string constructor reads the same file.
			reader = new KRLDataReader(folder + "/PICK.dat");
			Assert.Equal(KRLCodeTypes.Header, reader.MoveToContent());
		}

		[Fact]
		public void ReadStateFollowsTheFilesLife()
		{
			KRLDataReader reader = new KRLDataReader(Text("DEFDAT A\nENDDAT"));
			Assert.Equal(ReadState.Initial, reader.ReadState);
			Assert.False(reader.EOF);
			Assert.Equal(0, reader.LineNumber);
			Assert.True(reader.Read());
			Assert.Equal(ReadState.Interactive, reader.ReadState);
			reader.Read();
			// After the last node Read returns false, the state is EndOfFile, and ReadKrlCode then
			// gives an empty string.
			Assert.False(reader.Read());
			Assert.Equal(ReadState.EndOfFile, reader.ReadState);
			Assert.True(reader.EOF);
			Assert.Equal(string.Empty, reader.ReadKrlCode());
			reader.Close();
			Assert.Equal(ReadState.Closed, reader.ReadState);
			// After Close, Read returns false instead of throwing.
			Assert.False(reader.Read());

			// Closing the reader also disposes the stream the caller passed in.
			Stream stream = Text("A = 1\n");
			reader = new KRLDataReader(stream);
			reader.Read();
			reader.Close();
			Assert.Equal(ReadState.Closed, reader.ReadState);
			Assert.False(reader.Read());
			Assert.Throws<ObjectDisposedException>(() => stream.ReadByte());

			// An empty stream reaches EOF on the first Read. ReadInnerFold then returns an empty
			// string and MoveToContent reports WhiteSpace.
			KRLSourceReader empty = new KRLSourceReader(Text(""));
			Assert.False(empty.Read());
			Assert.True(empty.EOF);
			Assert.Equal(string.Empty, empty.ReadInnerFold());
			Assert.Equal(KRLCodeTypes.WhiteSpace, empty.MoveToContent());
		}
	}
}
