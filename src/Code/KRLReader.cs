using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>Represents a reader that provides fast, non-cached, forward-only access to the reads 
	/// data in a data or source file that logically contains KRL modules.</summary>
    public abstract class KRLReader
    {
	   private static readonly Regex firstWord = new Regex(@"^(GLOBAL\s+)?([A-Za-z_]\w*)", RegexOptions.IgnoreCase);
	   /// <summary>
	   /// The first word may carry GLOBAL before or after DECL, CONST is optional, and a comma tail
	   /// allows further names. For example, "DECL INT counts[10] = 0" yields type INT, name
	   /// counts, dims [10] and init 0.
	   /// </summary>
	   private static readonly Regex declaration = new Regex(@"^(GLOBAL\s+)?(?<decl>DECL\s+)?(GLOBAL\s+)?(CONST\s+)?(?<type>[A-Za-z_$][\w$]*)\s+(?<name>[A-Za-z_$][\w$]*)\s*(?<dims>\[[^\]]*\])?\s*(=\s*(?<init>.*)|,.*)?$", RegexOptions.IgnoreCase);
	   /// <summary>
	   /// The lookahead (?!=) keeps a comparison such as "a == b" from counting as an assignment.
	   /// dims captures only the index written directly after the name, so "p[2].x = 1" gives dims
	   /// "[2]".
	   /// </summary>
	   private static readonly Regex assignment = new Regex(@"^(?<name>[A-Za-z_$][\w$]*)\s*(?<dims>\[[^\]]*\])?(\.[\w$]+(\[[^\]]*\])?)*\s*=(?!=)\s*(?<init>.*)$");
	   /// <summary>
	   /// These built-in types count as a declaration even without DECL, whatever the keyword list
	   /// below says.
	   /// </summary>
	   private static readonly string[] typeKeywords = { "AXIS", "BOOL", "CHAR", "FRAME", "INT", "POS", "REAL" };

	   private TextReader input;
	   private System.Xml.ReadState readState = System.Xml.ReadState.Initial;
	   private string line;
	   private int lineNumber;
	   private int linePosition;
	   private KRLCodeTypes codeType = KRLCodeTypes.WhiteSpace;
	   private Match match = Match.Empty;

	   /// <summary>Reads code lines from a text reader.</summary>
	   protected KRLReader(TextReader input)
	   {
		   this.input = input;
	   }

	   /// <summary>Moves to the next line and classifies it.</summary>
	   /// <returns>true if a line was read; false at the end of the file or after Close.</returns>
	   protected bool ReadLine()
	   {
		   if (readState == System.Xml.ReadState.EndOfFile || readState == System.Xml.ReadState.Closed)
			   return false;
		   // Line and CodeMatch are reset before the null check, so after the end of input Line is
		   // null and CodeMatch is empty.
		   string next = input.ReadLine();
		   line = next;
		   match = Match.Empty;
		   if (next == null)
		   {
			   readState = System.Xml.ReadState.EndOfFile;
			   codeType = KRLCodeTypes.WhiteSpace;
			   return false;
		   }
		   readState = System.Xml.ReadState.Interactive;
		   // LineNumber is 1-based and counts only lines actually read.
		   lineNumber++;
		   string code = next.TrimStart();
		   // This is the 1-based column of the first non-blank character: "   DEF" gives 6 - 3 + 1
		   // = 4. A blank line gives its length plus 1.
		   linePosition = next.Length - code.Length + 1;
		   codeType = Classify(code, ref match);
		   return true;
	   }

	   /// <summary>The text of the current line.</summary>
	   protected string Line
	   {
		   get { return line; }
	   }

	   /// <summary>The parts of the current declaration or assignment (groups type, name, dims, init).</summary>
	   protected Match CodeMatch
	   {
		   get { return match; }
	   }

	   /// <summary>The code of a line without its comment.</summary>
	   protected static string StripComment(string code)
	   {
		   // A double quote toggles string mode, so a ';' inside a string is kept. After an
		   // unclosed quote nothing further is stripped.
		   bool quoted = false;
		   for (int i = 0; i < code.Length; i++)
		   {
			   if (code[i] == '"')
				   quoted = !quoted;
			   else if (code[i] == ';' && !quoted)
				   return code.Substring(0, i).TrimEnd();
		   }
		   return code.TrimEnd();
	   }

	   private static KRLCodeTypes Classify(string code, ref Match match)
	   {
		   if (code.Length == 0)
			   return KRLCodeTypes.WhiteSpace;
		   string upper = code.ToUpperInvariant();
		   // Comment and fold lines are recognised before StripComment runs, since stripping would
		   // leave them empty.
		   if (code[0] == ';')
			   return upper.StartsWith(";FOLD") ? KRLCodeTypes.Fold : upper.StartsWith(";ENDFOLD") ? KRLCodeTypes.FoldEnd : KRLCodeTypes.Comment;
		   if (code[0] == '&')
			   return KRLCodeTypes.Header;
		   code = StripComment(code);
		   // The keyword is taken from the upper-cased text, so the cases compare in upper case.
		   // Without a match the value is empty and no case applies.
		   switch (firstWord.Match(upper).Groups[2].Value)
		   {
			   case "DEF":
			   case "DEFFCT":
			   case "DEFDAT":
				   return KRLCodeTypes.Method;
			   case "END":
			   case "ENDFCT":
			   case "ENDDAT":
				   return KRLCodeTypes.MethodEnd;
			   case "ENUM":
			   case "STRUC":
				   return KRLCodeTypes.TypeDefinition;
		   }
		   // match is handed back by ref so that CodeMatch exposes the groups of the current
		   // declaration or assignment.
		   match = declaration.Match(code);
		   if (match.Success)
		   {
			   string type = match.Groups["type"].Value.ToUpperInvariant();
			   // A line of the form "word name" is a declaration only if DECL is written, the type
			   // is in typeKeywords, or the type is not in KRLGeneratorImplementation.keywords.
			   if (match.Groups["decl"].Success || Array.IndexOf(typeKeywords, type) >= 0 || !FixedStringLookup.Contains(KRLGeneratorImplementation.keywords, type, false))
				   return KRLCodeTypes.VariableDeclaration;
		   }
		   match = assignment.Match(code);
		   if (match.Success)
			   return KRLCodeTypes.Assignment;
		   // Expressions leave CodeMatch empty, just as the earlier returns do, because ReadLine
		   // already reset it.
		   match = Match.Empty;
		   return KRLCodeTypes.Expression;
	   }

	   private KRLCodeTypes MoveWhile(Func<bool> skip)
	   {
		   // Nothing has been read yet, so the first line is read before skip is tested. The
		   // result is WhiteSpace if the input ends.
		   if (readState == System.Xml.ReadState.Initial)
			   Read();
		   while (readState == System.Xml.ReadState.Interactive && skip())
			   Read();
		   return codeType;
	   }

	   /// <summary>
	   /// The current line is never included: reading starts with the next line. The line that
	   /// satisfies atEnd is consumed but left out. At the end of input the lines gathered so far
	   /// are returned. An empty list gives an empty string.
	   /// </summary>
	   private string ReadUntil(Func<bool> atEnd, bool withFolds)
	   {
		   List<string> lines = new List<string>();
		   while (Read() && !atEnd())
		   {
			   // Without withFolds only the ';FOLD' lines are dropped, and the closing line ends
			   // the loop.
			   if (withFolds || codeType != KRLCodeTypes.Fold)
				   lines.Add(line);
		   }
		   return string.Join(Environment.NewLine, lines);
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
       /// <summary>Reads the next node from the data or source file.</summary>
       /// <returns>true if the next node was read successfully; false if there are no more nodes to read.</returns>
	   public abstract bool Read();

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
       /// <summary>Gets the state of the reader.</summary>
       /// <value>One of the <see cref="System.Xml.ReadState"/> values.</value>
	   /// <remarks>
	   ///  Use to determine the state of the reader. This is useful after catching
	   /// exceptions thrown while reading, as the read-state may continue to be 
	   /// esstable.
	   /// </remarks>
	   public System.Xml.ReadState ReadState	{get {return readState;} }
	   
	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   public int LineNumber  {get {return lineNumber;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   public int LinePosition  {get {return linePosition;} }
 
       //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Gets a value indicating whether the reader is positioned at the end of the reader itself.</summary>
	   /// <value> true if the reader is positioned at the end of the reader; false otherwise.</value>
	   public bool EOF	{get {return readState == System.Xml.ReadState.EndOfFile;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Indicates whether the 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> value equals 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayAssignment"/></summary>
	   /// <returns> true if <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> 
	   /// equals <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayAssignment"/>; false otherwise.</returns>
	   public  bool IsArrayAssignment { get {return codeType == KRLCodeTypes.Assignment && match.Groups["dims"].Success;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Indicates whether the 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> value equals 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayDeclaration"/></summary>
	   /// <returns> true if <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> 
	   /// equals <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayDeclaration"/>; false otherwise.</returns>
	   public  bool IsArrayDeclaration { get {return codeType == KRLCodeTypes.VariableDeclaration && match.Groups["dims"].Success;} }
	   
	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
       /// <summary> Gets the type of the current node.</summary>
	   /// <value>One of the <see cref="KRLCodeTypes"/> values.</value>
	   public KRLCodeTypes CodeType	{get {return codeType;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Closes the data or source file reader. The file is closed as well.</summary>
	   public void Close()
	   {
		   // After this, ReadLine always returns false and Line is null.
		   input.Close();
		   readState = System.Xml.ReadState.Closed;
		   line = null;
		   match = Match.Empty;
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the code between the line ';FOLD' and the next line ':ENDFOLD'. 
	   /// The result does not include any fold-specific code. </summary>
	   /// <returns>The text between a ';FOLD'- and a ';ENDFOLD'-line.</returns>
	   public virtual string ReadInnerFold()
	   {
		   // The current line counts if it is already a fold. If no fold is found the input is
		   // exhausted.
		   if (MoveToFold() != KRLCodeTypes.Fold)
			   return string.Empty;
		   // Reading stops at the first ';ENDFOLD', whatever the nesting.
		   return ReadUntil(() => codeType == KRLCodeTypes.FoldEnd, false);
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the code between the current read position and the first line 
	   /// matching the ';ENDFOLD'-line that is not directly followed by a second ';ENDFOLD'-line.
	   /// The result may contain some fold-specific inner code. </summary>
	   /// <returns>The text between the current read position and the first unmatched 'ENDFOLD' 
	   /// not followed by an other 'ENDFOLD'.</returns>
       public virtual string ReadOuterFold()
       {
		   // opened is compared before it is decremented. So FOLD, ENDFOLD, ENDFOLD ends on the
		   // second ENDFOLD: 0 -> 1 -> 0, and then 0 matches. Fold lines are kept.
		   int opened = 0;
		   return ReadUntil(delegate
		   {
			   if (codeType == KRLCodeTypes.Fold)
				   opened++;
			   else if (codeType == KRLCodeTypes.FoldEnd && opened-- == 0)
				   return true;
			   return false;
		   }, true);
       }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the next complete KRL-Command, Assignment or function. KRL uses a line break as command seperator.
	   /// This method can read more than one line if the line-continuation character '$' is used.
	   /// The returned code does not contain the line-continuation characters. </summary>
	   /// <returns>The next complete KRL-Code.</returns>
	   public virtual string ReadKrlCode()
	   {
		   if (readState == System.Xml.ReadState.Initial)
			   Read();
		   // Line is null on empty input, at the end of input and after Close.
		   if (line == null)
			   return string.Empty;
		   StringBuilder code = new StringBuilder(line.Trim());
		   // A trailing '$' is removed and the next trimmed line is appended directly. "A = 1 + $"
		   // followed by "2" gives "A = 1 + 2". A line ending in a comment is never continued. The
		   // reader stays on the last line used.
		   while (code.Length > 0 && code[code.Length - 1] == '$')
		   {
			   code.Length--;
			   if (!Read())
				   break;
			   code.Append(line.Trim());
		   }
		   return code.ToString();
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Skips reading the rest of the current node, without returning the 
	   ///  content of the node.</summary>
	   public virtual void Skip()
	   {
		   if (codeType == KRLCodeTypes.Fold)
		   {
			   // depth counts nested folds. The reader stops on the matching ';ENDFOLD', or at the
			   // end of input.
			   int depth = 1;
			   while (depth > 0 && Read())
			   {
				   if (codeType == KRLCodeTypes.Fold)
					   depth++;
				   else if (codeType == KRLCodeTypes.FoldEnd)
					   depth--;
			   }
		   }
		   else if (codeType == KRLCodeTypes.Method)
		   {
			   // The reader stops on the first END, ENDFCT or ENDDAT; nested methods are not
			   // counted.
			   while (Read() && codeType != KRLCodeTypes.MethodEnd)
			   {
			   }
		   }
		   else
			   ReadKrlCode();
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads code lines until the code contains a vaild Content.
	   /// Lines that contain no Code. They can
	   /// contains only comments or whitespace.</summary>
	   /// <returns>The type of the new read position.</returns>
	   public virtual KRLCodeTypes MoveToContent()
	   {
		   // Header, fold and all code lines count as content.
		   return MoveWhile(() => codeType == KRLCodeTypes.Comment || codeType == KRLCodeTypes.WhiteSpace);
	   }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads data lines until the line is ';FOLD...'.</summary>
	   /// <returns>The type of the new read position.</returns>
	   public virtual KRLCodeTypes MoveToFold()
	   {
		   return MoveWhile(() => codeType != KRLCodeTypes.Fold);
	   }
    }
}
