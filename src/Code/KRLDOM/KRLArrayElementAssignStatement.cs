namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents an assign statement.
    ///    </para>
    /// </summary>
    public class KRLArrayElementAssignStatement : KRLStatement
    {
        /// <summary>
        /// Left is typed as an array indexer, so this statement only describes assignment to a
        /// single element. Plain variable targets use KRLAssignStatement.
        /// </summary>
        private KRLArrayIndexerExpression left;
        private KRLExpression right;

        /// <summary>
        /// Both sides stay null until Left and Right are set.
        /// </summary>
        public KRLArrayElementAssignStatement()
        {
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLArrayElementAssignStatement'/>
        ///       class.
        ///    </para>
        /// </summary>
        public KRLArrayElementAssignStatement(KRLArrayIndexerExpression left,
                                              KRLExpression right)
        {
            // Both expressions are stored as given, including null, with no check that they fit
            // together.
            this.left = left;
            this.right = right;
        }

        /// <summary>
        ///    <para>
        ///       The left part of the assign operation.
        ///    </para>
        /// </summary>
        public KRLArrayIndexerExpression Left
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
