namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    /// <para>
    ///    Represents a statement that consists solely of an expression.
    ///   </para>
    /// </summary>
    public class KRLExpressionStatement : KRLStatement
    {
        /// <summary>
        /// Null after the parameterless constructor until Expression is set.
        /// </summary>
        private KRLExpression expression;

        public KRLExpressionStatement()
        {
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLExpressionStatement'/>
        ///       class using the specified expression.
        ///    </para>
        /// </summary>
        public KRLExpressionStatement(KRLExpression expression)
        {
            // Stored as given. A null argument is kept, so Expression may return null.
            this.expression = expression;
        }

        /// <summary>
        ///    <para>
        ///       Gets or set the expression.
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
