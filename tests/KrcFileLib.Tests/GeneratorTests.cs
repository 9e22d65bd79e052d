/*
 * Checks the KRL code generator from KRLDomProvider.CreateGenerator. Whole modules are built as
 * DOM trees and written to a data writer and a source writer, and single statements, types,
 * expressions and identifiers are also checked on their own. Generate and Expression hide the
 * writer plumbing and return plain text. Generate folds CRLF to LF so the expected strings can use
 * \n on any platform. Each test makes its own generator, so no generator state is shared between
 * tests.
 */
using System;
using System.IO;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;
using Xunit;

namespace KrcFileLib.Tests
{
	public class GeneratorTests
	{
		/// <summary>
		/// Used where a test compares raw writer output without normalising, so the expected text
		/// matches the platform's line break.
		/// </summary>
		private static readonly string nl = Environment.NewLine;

		/// <summary>
		/// Writes the module with a fresh generator and returns the data part at index 0 and the
		/// source part at index 1, each with CRLF replaced by LF.
		/// </summary>
		private static string[] Generate(KRLModule module)
		{
			StringWriter data = new StringWriter();
			StringWriter source = new StringWriter();
			KRLDomProvider.CreateGenerator().GenerateCodeFromModule(module, data, source, null);
			return new[] { data.ToString().Replace("\r\n", "\n"), source.ToString().Replace("\r\n", "\n") };
		}

		/// <summary>
		/// Renders one expression with no line-break normalising, since every expected expression
		/// fits on a single line.
		/// </summary>
		private static string Expression(KRLExpression e)
		{
			StringWriter writer = new StringWriter();
			KRLDomProvider.CreateGenerator().GenerateCodeFromExpression(e, writer, null);
			return writer.ToString();
		}

		private static KRLExpression Var(string name)
		{
			return new KRLVariableRefereneExpression(name);
		}

		[Fact]
		public void ModuleGivesValidDataAndSource()
		{
			// As the expected text below shows, this header gives &ACCESS RV and &USER robot, and
			// the added param becomes &PARAM TEMPLATE = Vorgabe at the top of both outputs.
			KRLModule module = new KRLModule("PICK", SourceTypes.Src, new KRLModuleHeader("robot", null, true));
			module.Header.AddParam("TEMPLATE", "Vorgabe");
			// Enum members carry only a name, and the generator joins them with a comma and a
			// space after ENUM COLOR.
			KRLSimpleTypeDeclaration color = new KRLSimpleTypeDeclaration { Name = "COLOR", IsEnum = true };
			color.Members.Add(new KRLMemberVariable { Name = "RED" });
			color.Members.Add(new KRLMemberVariable { Name = "GREEN" });
			module.Members.Add(color);
			// Struct members are written as TYPE NAME pairs, separated by commas on a single STRUC
			// line.
			KRLSimpleTypeDeclaration point = new KRLSimpleTypeDeclaration { Name = "PNT", IsStruct = true };
			point.Members.Add(new KRLMemberVariable("INT", "X"));
			point.Members.Add(new KRLMemberVariable("REAL", "Y"));
			module.Members.Add(point);
			module.Members.Add(new KRLMemberVariable("INT", "COUNT") { InitExpression = new KRLPrimitiveExpression(1) });
			// The CLR double type becomes REAL, and the Global attribute becomes a GLOBAL prefix
			// in the data output.
			module.Members.Add(new KRLMemberVariable(typeof(double), "SPEED") { Attributes = MemberAttributes.Global, InitExpression = new KRLPrimitiveExpression(0.5) });
			// One dimension of 2 gives INT ARR[2]. The element assignment goes on its own line as
			// ARR[1]=7, without the spaces an ordinary assignment gets.
			KRLMemberVariable table = new KRLMemberVariable("INT", "ARR");
			table.Dimensions.Add(new KRLPrimitiveExpression(2));
			table.ArrayElementAssignments.Add(new KRLArrayElementAssignStatement(new KRLArrayIndexerExpression(Var("ARR"), new KRLExpression[] { new KRLPrimitiveExpression(1) }), new KRLPrimitiveExpression(7)));
			module.Members.Add(table);

			// The parameter list is written as N :IN, followed by a separate INT N declaration as
			// the first body line.
			KRLMemberMethod pick = new KRLMemberMethod("PICK") { Attributes = MemberAttributes.Global };
			pick.Parameters.Add(new KRLParameterDeclarationExpression("INT", "N", FieldDirections.In));
			// The binary operator output wraps the condition in parentheses, and the second
			// statement array becomes the ELSE block.
			pick.Statements.Add(new KRLConditionStatement(new KRLBinaryOperatorExpression(new KRLArgumentRefereneExpression("N"), KRLCodeBinaryOperatorType.GreaterThan, new KRLPrimitiveExpression(0)),
				new KRLStatement[] { new KRLAssignStatement(Var("COUNT"), new KRLArgumentRefereneExpression("N")) },
				new KRLStatement[] { new KRLGotoStatement("DONE") }));
			// The case and default collections start empty and are filled below. A case with two
			// values lists them as CASE 1, 2.
			KRLSwitchStatement choose = new KRLSwitchStatement(Var("COUNT"), new KRLStatementCollection(), new KRLStatementCollection());
			KRLCaseStatement one = new KRLCaseStatement(new KRLPrimitiveExpression(1), new KRLPrimitiveExpression(2));
			one.Statements.Add(new KRLMethodInvokeExpression(null, "GRIP", new KRLPrimitiveExpression(1)));
			choose.CaseStatements.Add(one);
			// A comment statement is written as a semicolon, a space and the text.
			choose.DefaultStatements.Add(new KRLCommentStatement("nothing to grip"));
			pick.Statements.Add(choose);
			// A fold with no attributes and a null parameter string gives a bare ;FOLD MOVE title,
			// and its statements are indented one level deeper.
			KRLFoldStatement fold = new KRLFoldStatement("MOVE", FoldAttributes.None, null);
			// The iteration statement has no FOR form in the output. It becomes the init
			// assignment, then a WHILE on the test, then the body, with the increment as the last
			// line inside the loop.
			fold.Statements.Add(new KRLIterationStatement(new KRLAssignStatement(Var("I"), new KRLPrimitiveExpression(1)),
				new KRLBinaryOperatorExpression(Var("I"), KRLCodeBinaryOperatorType.LessThanOrEqual, new KRLArgumentRefereneExpression("N")),
				new KRLAssignStatement(Var("I"), new KRLBinaryOperatorExpression(Var("I"), KRLCodeBinaryOperatorType.Add, new KRLPrimitiveExpression(1))),
				new KRLExpressionStatement(new KRLMethodInvokeExpression(null, "STEP", Var("I")))));
			pick.Statements.Add(fold);
			// As the expected data text shows, this declaration is written into the data output as
			// DECL INT TOTAL = 0 with method indentation, and nothing for it appears in the
			// source.
			pick.Statements.Add(new KRLVariableDeclarationStatement("INT", "TOTAL", new KRLPrimitiveExpression(0)));
			// A label is written as its name followed by a colon.
			pick.Statements.Add(new KRLLabelStatement("DONE"));
			module.Members.Add(pick);

			// A return type turns the routine into DEFFCT INT ... ENDFCT instead of DEF ... END,
			// and int maps to INT.
			KRLMemberMethod twice = new KRLMemberMethod("TWICE") { ReturnType = new KRLTypeReference(typeof(int)) };
			twice.Parameters.Add(new KRLParameterDeclarationExpression(new KRLTypeReference(typeof(int)), "V", FieldDirections.In));
			twice.Statements.Add(new KRLCodeMethodReturnStatement(new KRLBinaryOperatorExpression(new KRLArgumentRefereneExpression("V"), KRLCodeBinaryOperatorType.Multiply, new KRLPrimitiveExpression(2))));
			module.Members.Add(twice);

			// The source output ends with a ; ENDFOLD line after the last routine, while the data
			// output ends with ENDDAT.
			string[] code = Generate(module);
			string header = "&ACCESS RV\n&USER robot\n&PARAM TEMPLATE = Vorgabe\n";
			Assert.Equal(header + "DEFDAT PICK\nENUM COLOR RED, GREEN\nSTRUC PNT INT X, REAL Y\nINT COUNT = 1\nGLOBAL REAL SPEED = 0.5\n"
				+ "INT ARR[2]\nARR[1]=7\n   DECL INT TOTAL = 0\nENDDAT", code[0]);
			Assert.Equal(header + "GLOBAL DEF PICK(N :IN)\n   INT N\n   IF (N > 0) THEN\n      COUNT = N\n   ELSE\n      GOTO DONE\n   ENDIF\n"
				+ "   SWITCH COUNT\n      CASE 1, 2\n         GRIP(1)\n   DEFAULT\n      ; nothing to grip\n   ENDSWITCH\n"
				+ "   ;FOLD MOVE\n      I = 1\n      WHILE (I <= N)\n         STEP(I)\n         I = (I + 1)\n      ENDWHILE\n   ;ENDFOLD\n   DONE:\nEND\n"
				+ "DEFFCT INT TWICE(V :IN)\n   INT V\n   RETURN (V * 2)\nENDFCT\n; ENDFOLD", code[1]);

			// The module is reused with all its earlier valid members. Adding one assignment with
			// a null right-hand side makes generating the whole module throw
			// ArgumentNullException.
			KRLMemberMethod broken = new KRLMemberMethod("BROKEN");
			broken.Statements.Add(new KRLAssignStatement(Var("COUNT"), null));
			module.Members.Add(broken);
			Assert.Throws<ArgumentNullException>(() => Generate(module));
		}

		[Fact]
		public void StatementTypeAndExpressionOnTheirOwn()
		{
			StringWriter data = new StringWriter();
			StringWriter source = new StringWriter();
			// One generator and one pair of writers are reused for the calls below. This lets the
			// later asserts check that type and expression output adds nothing to the source
			// writer.
			KRLGenerator generator = KRLDomProvider.CreateGenerator();
			// A single statement goes to the source writer and ends in Environment.NewLine, not
			// LF.
			generator.GenerateCodeFromStatement(new KRLAssignStatement(Var("A"), new KRLPrimitiveExpression(2)), data, source, null);
			Assert.Equal("A = 2" + nl, source.ToString());

			KRLSimpleTypeDeclaration color = new KRLSimpleTypeDeclaration { Name = "COLOR", IsEnum = true };
			color.Members.Add(new KRLMemberVariable { Name = "RED" });
			color.Members.Add(new KRLMemberVariable { Name = "BLUE" });
			// Types go to the data writer, which was still empty after the statement.
			generator.GenerateCodeFromType(color, data, source, null);
			Assert.Equal("ENUM COLOR RED, BLUE" + nl, data.ToString());

			KRLMemberVariable x = new KRLMemberVariable { Name = "X" };
			// A lower-case int set directly on the type name is still written as INT.
			x.Type.TypeName = "int";
			KRLSimpleTypeDeclaration point = new KRLSimpleTypeDeclaration { Name = "PNT", IsStruct = true };
			point.Members.Add(x);
			StringWriter pointData = new StringWriter();
			// A separate data writer keeps the enum line out of this comparison.
			generator.GenerateCodeFromType(point, pointData, new StringWriter(), null);
			Assert.Equal("STRUC PNT INT X" + nl, pointData.ToString());

			// The method is set through the Method property rather than a constructor, and the
			// output is the same call form as in the module test.
			KRLMethodInvokeExpression grip = new KRLMethodInvokeExpression { Method = new KRLMethodReferenceExpression(null, "GRIP") };
			grip.Parameters.Add(new KRLPrimitiveExpression(1));
			Assert.Equal("GRIP(1)", Expression(grip));

			Assert.Equal("(X + 1)", Expression(new KRLBinaryOperatorExpression(Var("X"), KRLCodeBinaryOperatorType.Add, new KRLPrimitiveExpression(1))));
			// The source writer still holds only the first statement, so the expression calls
			// wrote nothing to it.
			Assert.Equal("A = 2" + nl, source.ToString());

			StringWriter data2 = new StringWriter();
			StringWriter source2 = new StringWriter();
			// A GOTO on fresh writers shows that this statement writes nothing to the data side.
			generator.GenerateCodeFromStatement(new KRLGotoStatement("DONE"), data2, source2, null);
			Assert.Equal("GOTO DONE" + nl, source2.ToString());
			Assert.Equal("", data2.ToString());
		}

		[Fact]
		public void KeywordsAreNoIdentifiers()
		{
			KRLGenerator generator = KRLDomProvider.CreateGenerator();
			// Keywords are rejected in any letter case shown here. Null, the empty string, a
			// leading digit, a hyphen and a trailing newline are rejected too, and each rejected
			// name also makes ValidateIdentifier throw ArgumentException.
			foreach (string keyword in new[] { "do", "IN", "Def", "AND", "B_OR", "circ", "TRUE", "B_AND", "b_not", "CLOSE", "Global", "REPEAT", "ENDLOOP", "ENDWHILE", "EndSwitch", null, "", "1ABC", "A-B", "X\n" })
			{
				Assert.False(generator.IsValidIdentifier(keyword), keyword);
				Assert.Throws<ArgumentException>(() => generator.ValidateIdentifier(keyword));
			}
			// A leading underscore, an inner underscore and a leading $ are all accepted, and
			// ValidateIdentifier returns without throwing.
			foreach (string name in new[] { "X", "PICK", "COUNTER", "MY_FRAME", "_P1", "$OV_PRO" })
			{
				Assert.True(generator.IsValidIdentifier(name), name);
				generator.ValidateIdentifier(name);
			}
		}

		[Fact]
		public void FoldTitlesCarryAttributesAndTechParameters()
		{
			KRLModule module = new KRLModule("F");
			KRLMemberMethod method = new KRLMemberMethod("F");
			// The four attribute flags end up as the letters PSEH inside ;%{...}%, and the
			// parameter string %X follows directly after them.
			method.Statements.Add(new KRLFoldStatement("INI", FoldAttributes.Parent | FoldAttributes.NoLineNumber | FoldAttributes.Expert | FoldAttributes.Hidden, "%X"));
			// A tech fold writes %M, %C and %V for the first three strings, then a %P list of
			// index:value pairs. The null fifth argument is skipped, so P1 gets index 1 and 100
			// gets index 3.
			method.Statements.Add(new KRLTechFoldStatement("PTP P1", FoldAttributes.Parent, "TPBASIS", "MOVE", "PTP", "P1", null, "100"));
			// With no title and only the first string given, the title is just %MTPBASIS and no
			// attribute marker is written.
			method.Statements.Add(new KRLTechFoldStatement(FoldAttributes.None, "TPBASIS", null, null));
			module.Members.Add(method);
			// Module F has no user or params, so only &ACCESS RV comes before DEF F().
			Assert.Equal("&ACCESS RV\nDEF F()\n   ;FOLD INI ;%{PSEH}%X\n   ;ENDFOLD\n"
				+ "   ;FOLD PTP P1 ;%{P}%MTPBASIS,%CMOVE,%VPTP,%P 1:P1, 3:100\n   ;ENDFOLD\n   ;FOLD %MTPBASIS\n   ;ENDFOLD\nEND\n; ENDFOLD", Generate(module)[1]);
		}

		[Fact]
		public void PrimitivesAndOperatorsAreWrittenAsKrl()
		{
			// Strings get double quotes, chars get single quotes, and booleans get upper-case
			// names.
			Assert.Equal("\"PART\"", Expression(new KRLPrimitiveExpression("PART")));
			Assert.Equal("'A'", Expression(new KRLPrimitiveExpression('A')));
			Assert.Equal("TRUE", Expression(new KRLPrimitiveExpression(true)));
			Assert.Equal("FALSE", Expression(new KRLPrimitiveExpression(false)));
			// Both double and float are written with a dot as decimal separator. A value type the
			// generator does not map, here DateTime, throws ArgumentException.
			Assert.Equal("0.25", Expression(new KRLPrimitiveExpression(0.25)));
			Assert.Equal("1.5", Expression(new KRLPrimitiveExpression(1.5f)));
			Assert.Throws<ArgumentException>(() => Expression(new KRLPrimitiveExpression(DateTime.Now)));

			// The cast op + 1 relies on the binary operator enum following this order from 1. For
			// example, index 0 is value 1 (=) and index 16 is value 17 (:).
			string[] binary = { "=", "!=", "<", "<=", ">", ">=", "OR", "B_OR", "EXOR", "B_EXOR", "AND", "B_AND", "+", "-", "*", "/", ":" };
			for (int op = 0; op < binary.Length; op++)
				Assert.Equal("(A " + binary[op] + " B)", Expression(new KRLBinaryOperatorExpression(Var("A"), (KRLCodeBinaryOperatorType)(op + 1), Var("B"))));
			// Unary operators are written without parentheses, and an indexer lists several
			// indices separated by a comma and a space.
			Assert.Equal("NOT A", Expression(new KRLUnaryOperatorExpression(KRLCodeUnaryOperatorType.BooleanNot, Var("A"))));
			Assert.Equal("B_NOT A", Expression(new KRLUnaryOperatorExpression(KRLCodeUnaryOperatorType.BitwiseNot, Var("A"))));
			Assert.Equal("-A[1, 2]", Expression(new KRLUnaryOperatorExpression(KRLCodeUnaryOperatorType.Subtract,
				new KRLArrayIndexerExpression(Var("A"), new KRLExpression[] { new KRLPrimitiveExpression(1), new KRLPrimitiveExpression(2) }))));
		}
	}
}
