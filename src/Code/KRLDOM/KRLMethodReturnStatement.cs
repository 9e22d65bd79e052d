namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a statement return.
    ///    </para>
    /// </summary>
    public class KRLMethodReturnStatement : KRLStatement
    {
        private KRLExpression expression;

        public KRLMethodReturnStatement(KRLExpression expression)
        {
            // Set through the property. Null is accepted and is then returned by Expression.
            Expression = expression;
        }

        /// <summary>
        /// 	<para>Return value expression.</para>
        /// </summary>
        public KRLExpression Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }

    }
}
