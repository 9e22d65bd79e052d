namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a source code comment statement.
    ///    </para>
    /// </summary>
    public class KRLCommentStatement : KRLStatement
    {
        /// <summary>
        /// Null after the parameterless constructor. The other constructors always set it.
        /// </summary>
        private KRLComment comment;

        public KRLCommentStatement()
        {
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLCommentStatement'/> class.
        ///    </para>
        /// </summary>
        public KRLCommentStatement(KRLComment comment)
        {
            // Keeps the given comment object, so later changes to it show through this statement.
            this.comment = comment;
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLCommentStatement'/>.
        ///    </para>
        /// </summary>
        public KRLCommentStatement(string text)
            :
            this(text, false)
        {
        }

        /// <summary>
        /// Builds a new KRLComment from the text. The single-string constructor passes false for
        /// isFold.
        /// </summary>
        public KRLCommentStatement(string text, bool isFold)
        {
            comment = new KRLComment(text, isFold);
        }

        public KRLComment Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }
    }
}
