namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a jump target label which could be referred by the GO TO statement.
    ///    </para>
    /// </summary>
    public class KRLLabelStatement : KRLStatement
    {
        private string label;

        public KRLLabelStatement(string label)
        {
            // Stored as given through the property, with no check for null, empty or duplicate
            // labels.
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
