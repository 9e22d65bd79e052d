namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a goto statement, causing the interpreter to jump to a labeled statement.
    ///    </para>
    /// </summary>
    public class KRLGotoStatement : KRLStatement
    {
        private string label;

        public KRLGotoStatement(string label)
        {
            // Goes through the property. The label is stored as given, with no check for null,
            // empty or an existing target.
            Label = label;
        }

        /// <summary>
        /// 	<para>The teaching-point name to be referred by the GO TO statement.</para>
        /// </summary>
        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
            }
        }
    }
}
