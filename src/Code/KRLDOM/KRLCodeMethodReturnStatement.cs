namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a method return statement.
    ///    </para>
    /// </summary>
    public class KRLCodeMethodReturnStatement : KRLStatement
    {
        /// <summary>
        /// Null after the parameterless constructor until Expression is set.
        /// </summary>
        private KRLExpression expression;

        public KRLCodeMethodReturnStatement()
        {
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLCodeMethodReturnStatement'/> class
        ///       using the specified expression.
        ///    </para>
        /// </summary>
        public KRLCodeMethodReturnStatement(KRLExpression expression)
        {
            // Stored without a null check, so Expression may still return null after this
            // constructor.
            this.expression = expression;
        }

        /// <summary>
        ///    <para>
        ///       Gets or sets the value to be returned.
        ///    </para>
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
