using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.IO.Compression;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>Represents a reader that provides fast, non-cached, forward-only access to the reads 
	/// data in a data or source file that logically contains KRL modules.</summary>
    public abstract class KRLReader
    {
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
	   public System.Xml.ReadState ReadState	{get {return System.Xml.ReadState.Closed;} }
	   
	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   public int LineNumber  {get {return -1;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   public int LinePosition  {get {return -1;} }
 
       //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Gets a value indicating whether the reader is positioned at the end of the reader itself.</summary>
	   /// <value> true if the reader is positioned at the end of the reader; false otherwise.</value>
	   public bool EOF	{get {return true;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Indicates whether the 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> value equals 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayAssignment"/></summary>
	   /// <returns> true if <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> 
	   /// equals <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayAssignment"/>; false otherwise.</returns>
	   public  bool IsArrayAssignment { get {return false;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Indicates whether the 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> value equals 
	   /// <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayDeclaration"/></summary>
	   /// <returns> true if <see cref="BelneVel.KrcFileLib.Code.KRLReader.CodeType"/> 
	   /// equals <see cref="BelneVel.KrcFileLib.Code.KRLCodeTypes.ArrayDeclaration"/>; false otherwise.</returns>
	   public  bool IsArrayDeclaration { get {return false;} }
	   
	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
       /// <summary> Gets the type of the current node.</summary>
	   /// <value>One of the <see cref="KRLCodeTypes"/> values.</value>
	   public KRLCodeTypes CodeType	{get {return KRLCodeTypes.Comment;} }

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Closes the data or source file reader. The file is closed as well.</summary>
	   public void Close() {}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the code between the line ';FOLD' and the next line ':ENDFOLD'. 
	   /// The result does not include any fold-specific code. </summary>
	   /// <returns>The text between a ';FOLD'- and a ';ENDFOLD'-line.</returns>
	   public virtual string ReadInnerFold() {return "";}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the code between the current read position and the first line 
	   /// matching the ';ENDFOLD'-line that is not directly followed by a second ';ENDFOLD'-line.
	   /// The result may contain some fold-specific inner code. </summary>
	   /// <returns>The text between the current read position and the first unmatched 'ENDFOLD' 
	   /// not followed by an other 'ENDFOLD'.</returns>
       public virtual string ReadOuterFold() {return "";}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads the next complete KRL-Command, Assignment or function. KRL uses a line break as command seperator.
	   /// This method can read more than one line if the line-continuation character '$' is used.
	   /// The returned code does not contain the line-continuation characters. </summary>
	   /// <returns>The next complete KRL-Code.</returns>
	   public virtual string ReadKrlCode() {return "";}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Skips reading the rest of the current node, without returning the 
	   ///  content of the node.</summary>
	   public virtual void Skip() {}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads code lines until the code contains a vaild Content.
	   /// Lines that contain no Code. They can
	   /// contains only comments or whitespace.</summary>
	   /// <returns>The type of the new read position.</returns>
	   public virtual KRLCodeTypes MoveToContent() {return KRLCodeTypes.Expression;}

	   //= = = = = = = = = = = = = = = = = = = = = = = = = =
	   /// <summary> Reads data lines until the line is ';FOLD...'.</summary>
	   /// <returns>The type of the new read position.</returns>
	   public virtual KRLCodeTypes MoveToFold() {return KRLCodeTypes.Fold;}
    }
}
