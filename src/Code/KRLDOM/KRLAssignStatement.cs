namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents an assign statement.
    ///    </para>
    /// </summary>
    public class KRLAssignStatement : KRLStatement
    {
        /// <summary>
        /// Either side may be any expression. Nothing here checks that Left can be assigned to.
        /// </summary>
        private KRLExpression left;
        private KRLExpression right;

        /// <summary>
        /// Both sides stay null until they are set through the properties or the two-argument
        /// constructor.
        /// </summary>
        public KRLAssignStatement()
        {
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLAssignStatement'/>
        ///       class.
        ///    </para>
        /// </summary>
        public KRLAssignStatement(KRLExpression left, KRLExpression right)
        {
            // Stores the given expressions as they are, including null.
            this.left = left;
            this.right = right;
        }

        /// <summary>
        ///    <para>
        ///       The left part of the assign operation.
        ///    </para>
        /// </summary>
        public KRLExpression Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        /// <summary>
        ///    <para>
        ///       The right part of the assign operation.
        ///    </para>
        /// </summary>
        public KRLExpression Right
        {
            get
            {
                return right;
            }
            set
            {
                right = value;
            }
        }
    }
}
