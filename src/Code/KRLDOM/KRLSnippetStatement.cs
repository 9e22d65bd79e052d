namespace BelneVel.KrcFileLib.Code.KRLDOM
{

    /// <summary>
    ///    <para>
    ///       Represents a textual statement. The statement cannot be interpreted or
    ///    </para>
    /// </summary>
    public class KRLSnippetStatement : KRLStatement
    {
        /// <summary>
        /// Raw statement text. The setter accepts null, which the getter turns into an empty
        /// string.
        /// </summary>
        private string text;

        public KRLSnippetStatement(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get
            {
                if (text != null)
                {
                    return text;
                }
                return System.String.Empty;
            }
            set
            {
                text = value;
            }
        }
    }
}
