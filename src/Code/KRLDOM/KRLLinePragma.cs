/*
 * Holds a source location as a file name and a line number; both values are stored as given, with
 * no check for null, empty or negative input.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    /// A line is referenced by filename and linenumber.
    /// </summary>
    public class KRLLinePragma
    {
        private string fileName;
        private int lineNumber;

        /// <summary>
        /// This is the only constructor, so every instance starts with both values set.
        /// </summary>
        public KRLLinePragma(string fileName, int lineNumber)
        {
            this.FileName = fileName;
            this.LineNumber = lineNumber;
        }

        public int LineNumber
        {
            get
            {
                return lineNumber;
            }
            set
            {
                lineNumber = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
    }
}
