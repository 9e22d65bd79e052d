namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///    <para>
    ///       Represents a conditional statement.
    ///    </para>
    /// </summary>
    public class KRLConditionStatement : KRLStatement
    {
        /// <summary>
        /// Every constructor creates both statement collections, and neither has a setter, so they
        /// are never null. Branches are filled by adding to them.
        /// </summary>
        private KRLExpression condition;
        private KRLStatementCollection trueStatements;
        private KRLStatementCollection falseStatements;

        /// <summary>
        /// Condition stays null here; only the two empty branches are prepared.
        /// </summary>
        public KRLConditionStatement()
        {
            trueStatements = new KRLStatementCollection();
            falseStatements = new KRLStatementCollection();
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLConditionStatement'/> class using the specified condition and the statements
        ///       to use when condition is met.
        ///    </para>
        /// </summary>
        public KRLConditionStatement(KRLExpression condition, params KRLStatement[] trueStatements)
        {
            // With no trailing arguments the params array is empty, which gives an empty true
            // branch.
            this.condition = condition;
            this.trueStatements = new KRLStatementCollection(trueStatements);
            // The false branch starts empty rather than null, so FalseStatements can always be
            // added to.
            falseStatements = new KRLStatementCollection();
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLConditionStatement'/> class using the specified condition and the statements
        ///       to use when condition is met or not.
        ///    </para>
        /// </summary>
        public KRLConditionStatement(KRLExpression condition,
                                     KRLStatement[] trueStatements, KRLStatement[] falseStatements)
        {
            this.condition = condition;
            this.trueStatements = new KRLStatementCollection(trueStatements);
            this.falseStatements = new KRLStatementCollection(falseStatements);
        }

        /// <summary>
        /// 	<para>The condition to be evaluated.</para>
        /// </summary>
        public KRLExpression Condition
        {
            get
            {
                return condition;
            }
            set
            {
                condition = value;
            }
        }

        /// <summary>
        ///    <para>
        ///       The statements to execute when condition evaluates to <see langword='false'/>.
        ///    </para>
        /// </summary>
        public KRLStatementCollection FalseStatements
        {
            get
            {
                return falseStatements;
            }
        }

        /// <summary>
        ///    <para>
        ///       Statements to execute when meeting condition.
        ///    </para>
        /// </summary>
        public KRLStatementCollection TrueStatements
        {
            get
            {
                return trueStatements;
            }
        }

    }
}
