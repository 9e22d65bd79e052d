/*
 * Turns a KRL code model into KRL text. The member, statement and expression hooks of the
 * KRLGenerator base each write their part to CurrentOutput, and nested parts go back through
 * GenerateExpression and GenerateStatements. Module start and end and variable declaration
 * statements write to OutputData instead, and module end also writes to OutputSource, so one model
 * feeds separate data and source streams. KRLReader uses the keyword table when it classifies
 * lines.
 */
using System;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>
	/// A KRLGenerator implementation that writes KRL code.
	/// </summary>
	internal class KRLGeneratorImplementation : KRLGenerator
	{
		#region Fields of the selected programming language elements

		/// <summary>
		/// Upper-case KRL keywords grouped by length: row i holds the words of i + 1 characters
		/// (row 1 the two-letter words, row 8 the nine-letter ones), row 0 is null, and each row is
		/// in ordinal order. KRLReader.Classify passes this table to FixedStringLookup.Contains
		/// with an upper-cased word to tell a keyword from a user type name.
		/// </summary>
		internal static string[][] keywords = new string[][]{
                                                       null,
                                                       new string[] { "CA", "DO", "IF", "IN", "OR", "TO" },
                                                       new string[] { "ADD", "AND", "DEF", "DIR", "END", "EXT", "FOR", "GET", "INT", "LIN", "NOT", "OUT", "POS", "PTP", "RUN", "SEC" },
                                                       new string[] { "ANIN", "AXIS", "BOOL", "B_OR", "CASE", "CHAR", "CIRC", "COPY", "DECL", "EDIT", "ELSE", "ENUM", "EXIT", "EXOR", "FIND", "GOTO", "HALT", "LINK", "LOOP", "MOVE", "OPEN", "REAL", "RSYS", "SHOW", "STOP", "THEN", "TRUE", "WAIT", "WHEN" },
                                                       new string[] { "ANOUT", "BRAKE", "BREAK", "B_AND", "B_NOT", "CLOSE", "C_DIS", "C_ORI", "C_PTP", "C_VEL", "DELAY", "DIGIN", "DRIFT", "ENDIF", "ERASE", "FALSE", "FRAME", "PRINT", "PULSE", "RESET", "START", "STRUC", "UNTIL", "WHILE" },
                                                       new string[] { "ADJUST", "B_EXOR", "CANCEL", "DEFDAT", "DEFFCT", "DELETE", "ENDDAT", "ENDFCT", "ENDFOR", "EXTFCT", "GLOBAL", "IMPORT", "INSERT", "PUBLIC", "RENAME", "REPEAT", "RESUME", "RETURN", "SIGNAL", "SWITCH", "SYNACT", "UNLINK", "UPLOAD" },
                                                       new string[] { "ANALYSE", "CHANNEL", "CONFIRM", "DEFAULT", "ENDEDIT", "ENDINST", "ENDLOOP", "INSTALL", "LIN_REL", "MOVEOFF", "PTP_REL", "XCHANGE" },
                                                       new string[] { "CIRC_REL", "CONTINUE", "DOWNLOAD", "ENDWHILE", "STARTOFF" },
                                                       new string[] { "CALIBRATE", "ENDSWITCH", "INTERRUPT" }
                                                   };
		
		#endregion

		#region Constructor

		internal KRLGeneratorImplementation()
		{
		}

		#endregion

		#region Overrided methods from KRLGenerator

		protected override string CreateValidIdentifier(string value)
		{
			return null;
		}

		protected override void GenerateSnippetMember(KRLSnippetTypeMember e)
		{
              // Snippet text is written unchanged as a whole line.
              CurrentOutput.WriteLine(e.Text);
		}

		protected override void GenerateVariable(KRLMemberVariable e)
		{
				// Access modifiers and the closing line break apply only at module level; enum
				// members and struct fields stay on the line that GenerateTypeStart opened.
				if (IsCurrentModule)
					OutputMemberAccessModifier(e.Attributes);

				if(IsCurrentEnum)
				{	
					// Enum members are written by name alone, with no type or value.
					CurrentOutput.Write(e.Name);
				}else
				{
					OutputTypeNamePair(e);

					// Struct fields get only their type and name, never an initialiser.
					if (!IsCurrentStruct)
					{
						// A scalar with an initialiser gets it inline, e.g. name = 5. An array, or
						// a scalar without an initialiser, falls through to its element
						// assignments if it has any.
						if(e.Type.ArrayRank == 0 && e.InitExpression != null)
						{
							CurrentOutput.Write(" = ");
							GenerateExpression(e.InitExpression);
						}

						else if(e.ArrayElementAssignments.Count > 0)
						{
							GenerateElementAssignStatements(e.ArrayElementAssignments);
						}
					}

					if(IsCurrentModule)
						CurrentOutput.WriteLine("");
				}	
		}

		protected override void GenerateComment(KRLComment e)
		{
            // The text follows "; ", so the text x becomes "; x" on its own line.
            CurrentOutput.WriteLine("; {0}", e.Text);
		}

		protected override void GenerateMethod(KRLMemberMethod e, KRLTypeDeclaration c)
		{
				OutputMemberAccessModifier(e.Attributes);
				// A null return type selects a procedure (DEF ... END) and any other type selects
				// a function (DEFFCT type name ... ENDFCT). The same check at the end makes the
				// closing keyword match the opening one.
				if (e.ReturnType == null)
				    CurrentOutput.Write("DEF ");
				else
				{	
				    CurrentOutput.Write("DEFFCT ");
				    CurrentOutput.Write(GetTypeOutput(e.ReturnType));
				    CurrentOutput.Write(" ");
				}
				CurrentOutput.Write(e.Name);
				CurrentOutput.Write("(");
				OutputParameters(e.Parameters);
				CurrentOutput.WriteLine(")");
				// Parameter declarations are indented one level under the header, and the level is
				// restored before the body statements.
				Indent++;
				OutputParameterDeclarations(e.Parameters);
				Indent--;

				GenerateStatements(e.Statements);

				if (e.ReturnType == null)
				   CurrentOutput.WriteLine("END");
				else
				   CurrentOutput.WriteLine("ENDFCT");
		}

		protected override void GenerateModuleStart(KRLModule e)
		{
			// The module marker goes only to the data stream, and only when one is set.
			if (OutputData != null)
				OutputData.WriteLine("DEFDAT {0}", e.Name);
		}

		protected override void GenerateModuleEnd(KRLModule e)
		{
			if (OutputData != null)
				OutputData.Write("ENDDAT");

			// ENDFOLD is used in Source-File to fold the entire module
			// (ENDDAT will occur in DataFold
			if (OutputSource != null)
				OutputSource.Write("; ENDFOLD");
		}

		protected override void GenerateTypeStart(KRLSimpleTypeDeclaration e)
		{
			// Writes the enum or struct keyword if there is one, then the name and a space, so the
			// members written next continue on the same line.
			if (e.IsEnum)
				CurrentOutput.Write("ENUM ");

			else if (e.IsStruct)
				CurrentOutput.Write("STRUC ");

			CurrentOutput.Write(e.Name);
			CurrentOutput.Write(" ");
		}

		protected override void GenerateTypeEnd(KRLSimpleTypeDeclaration e)
		{
			// Ends the line that GenerateTypeStart started; a type that is neither enum nor struct
			// leaves the line open.
			if (e.IsEnum)
				CurrentOutput.WriteLine("");
			else if (e.IsStruct)
				CurrentOutput.WriteLine("");
		}

		#endregion

		#region Overrided statement methods from KRLGenerator

		protected override void GenerateAssignStatement(KRLAssignStatement e)
		{
			GenerateExpression(e.Left);
			CurrentOutput.Write(" = ");
			GenerateExpression(e.Right);
			CurrentOutput.WriteLine();
		}

		protected override void GenerateCodeMethodReturnStatement(KRLCodeMethodReturnStatement stm)
		{
			// A return without a value is a bare RETURN. A return with a value is wrapped and
			// handed to GenerateMethodReturnStatement, so both paths write the same form.
			if (stm.Expression == null)
				CurrentOutput.WriteLine("RETURN");
			else
				GenerateMethodReturnStatement(new KRLMethodReturnStatement(stm.Expression));
		}

		protected override void GenerateFoldStatement(KRLFoldStatement stm)
		{	
			// Writes the ;FOLD and ;ENDFOLD lines that KRLReader classifies as Fold and FoldEnd,
			// with the body between them.
			CurrentOutput.Write(";FOLD ");
			CurrentOutput.WriteLine(stm.FoldTitel);
			this.GenerateStatements(stm.Statements);
			CurrentOutput.WriteLine(";ENDFOLD");

		}

		protected override void GenerateConditionStatement(KRLConditionStatement stm)
		{
			CurrentOutput.Write("IF ");
			GenerateExpression(stm.Condition);
			CurrentOutput.WriteLine(" THEN");

			GenerateStatements(stm.TrueStatements);				
			// ELSE is left out when the false branch is empty.
			if(stm.FalseStatements.Count > 0)
			{	
				CurrentOutput.WriteLine("ELSE");
				GenerateStatements(stm.FalseStatements);	
			}	

			CurrentOutput.WriteLine("ENDIF");

		}

		protected override void GenerateExpressionStatement(KRLExpressionStatement stm)
		{
			GenerateExpression(stm.Expression);
			CurrentOutput.WriteLine();
		}

		protected override void GenerateGotoStatement(KRLGotoStatement stm)
		{
            CurrentOutput.WriteLine("GOTO {0}", stm.Label);
		}

		protected override void GenerateIterationStatement(KRLIterationStatement stm)
		{
			// A counting loop becomes a WHILE. The init statement is written before the loop, and
			// the increment is written as the last body line, one level deeper, so it runs once
			// per pass after the body.
			if (stm.InitStatement != null)
				GenerateStatement(stm.InitStatement);
			CurrentOutput.Write("WHILE ");
			GenerateExpression(stm.TestExpression);
			CurrentOutput.WriteLine();
			GenerateStatements(stm.Statements);
			if (stm.IncrementStatement != null)
			{
				Indent++;
				GenerateStatement(stm.IncrementStatement);
				Indent--;
			}
			CurrentOutput.WriteLine("ENDWHILE");
		}

		protected override void GenerateLabelStatement(KRLLabelStatement stm)
		{
            CurrentOutput.WriteLine("{0}:", stm.Label);
		}

		protected override void GenerateMethodReturnStatement(KRLMethodReturnStatement stm)
		{
			CurrentOutput.Write("RETURN ");
			GenerateExpression(stm.Expression);
			CurrentOutput.WriteLine();
		}

		protected override void GenerateSwitchStatement(KRLSwitchStatement stm)
		{
			     CurrentOutput.Write("SWITCH ");
				 GenerateExpression(stm.Selection);
				 CurrentOutput.WriteLine();
                 GenerateStatements(stm.CaseStatements);
                 // DEFAULT is written even when it has no statements.
                 CurrentOutput.WriteLine("DEFAULT");
                 GenerateStatements(stm.DefaultStatements);
			     CurrentOutput.WriteLine("ENDSWITCH");
		}

		protected override void GenerateCaseStatement(KRLCaseStatement stm)
		{
				CurrentOutput.Write("CASE ");
				OutputCaseConstants(stm.CaseConstants);
				CurrentOutput.WriteLine();
				GenerateStatements(stm.Statements);
		}

		protected override void GenerateVariableDeclarationStatement(KRLVariableDeclarationStatement stm)
		{
			// Local declarations go to the data stream, not CurrentOutput. The expression methods
			// here write to CurrentOutput, so the init expression goes through
			// GenerateCodeFromExpression with OutputData instead.
			OutputData.Write("DECL ");
			OutputData.Write(GetTypeOutput(stm.Type));
			OutputData.Write(" ");
			OutputData.Write(stm.Name);
			if(stm.InitExpression != null)
			{
				OutputData.Write(" = ");
				GenerateCodeFromExpression(stm.InitExpression, OutputData, Options);
			}
			OutputData.WriteLine();
		}

		#endregion

		#region Overrided expression methods from KRLGenerator

		protected override void GenerateArgumentRefereneExpression(KRLArgumentRefereneExpression e)
		{
			CurrentOutput.Write(e.ParameterName);
		}


		protected override void GenerateArrayIndexerExpression(KRLArrayIndexerExpression e)
		{
			GenerateExpression(e.TargetObject);
			OutputVariableDimension(e.Indices);
			
		}

		protected override void GenerateBinaryOperatorExpression(KRLBinaryOperatorExpression e)
		{
				// Every binary expression is fully parenthesised, so the tree a + (b * c) becomes
				// (a + (b * c)) and keeps its grouping without a precedence table.
				CurrentOutput.Write("(");
				GenerateExpression(e.Left);
				CurrentOutput.Write(" ");
				OutputOperator(e.Operator);
				CurrentOutput.Write(" ");
				GenerateExpression(e.Right);
				CurrentOutput.Write(")");
		}

		protected override void GenerateUnaryOperatorExpression(KRLUnaryOperatorExpression e)
		{ 
				// The operator and the operand are written with no space or parentheses between
				// them.
				OutputUnaryOperator(e.Operator);
				GenerateExpression(e.Right);
		}

		protected override void GenerateMethodInvokeExpression(KRLMethodInvokeExpression e)
		{
			GenerateMethodReferenceExpression(e.Method);
			CurrentOutput.Write("(");
			OutputExpressionList(e.Parameters);
			CurrentOutput.Write(")");
		}

		protected override void GenerateMethodReferenceExpression(KRLMethodReferenceExpression e)
		{
			CurrentOutput.Write(e.MethodName);
		}

		protected override void GenerateSnippetExpression(KRLSnippetExpression e)
		{
			CurrentOutput.Write(e.Text);
		}

		protected override void GenerateTypeReferenceExpression(KRLTypeReferenceExpression e)
		{
		}

		protected override void GenerateVariableRefereneExpression(KRLVariableRefereneExpression e)
		{
            CurrentOutput.Write(e.VariabledName);
		}
		#endregion

		#region Helper methods for writing the table elements


		protected override string QuoteSnippetString(string value)
        {
            // Wraps the value in double quotes, e.g. abc becomes "abc".
            return String.Format("\"{0}\"", value);
		}

		protected override string GetTypeOutput(KRLTypeReference typeRef)
		{
			return GetBaseTypeOutput(typeRef.TypeName);
		}

		private string GetBaseTypeOutput(string baseType)
		{

			// The name is escaped first, and the comparisons below then match .NET type names
			// without regard to case, e.g. system.int32 becomes INT.
			string typeName = base.CreateEscapedIdentifier(baseType);

			// An empty name, or any name not listed below, is returned as escaped.
			if (typeName.Length > 0)
			{
				if (String.Compare(typeName, "System.Int16", true) == 0)
				{
					typeName = "INT";
				}
				else if (String.Compare(typeName, "System.Int32", true) == 0)
				{
					typeName = "INT";
				}
				else if (String.Compare(typeName, "System.Int64", true) == 0)
				{
					typeName = "INT";
				}
				else if (String.Compare(typeName, "System.String", true) == 0)
				{
					// A .NET string maps to a KRL character array with no fixed length.
					typeName = "CHAR[]";
				}
				else if (String.Compare(typeName, "System.Boolean", true) == 0)
				{
					typeName = "BOOL";
				}
				else if (String.Compare(typeName, "System.Char", true) == 0)
				{
					typeName = "CHAR";
				}
				else if (String.Compare(typeName, "System.Single", true) == 0)
				{
					typeName = "REAL";
				}
				else if (String.Compare(typeName, "System.Double", true) == 0)
				{
					typeName = "REAL";
				}

			}

            return typeName;
		}

		#endregion
	}
}
