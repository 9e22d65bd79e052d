namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    ///      Represents a looping construct.
    /// </summary>
    public class KRLIterationStatement : KRLStatement
    {
        /// <summary>
        /// Init, test and increment parts are null after the parameterless constructor. Only the
        /// body collection is always created.
        /// </summary>
        private KRLStatement initStatement;
        private KRLExpression testExpression;
        private KRLStatement incrementStatement;
        /// <summary>
        /// The body has no setter, so it is never null, and statements are added to it.
        /// </summary>
        private KRLStatementCollection statements;

        public KRLIterationStatement()
        {
            statements = new KRLStatementCollection();
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLIterationStatement'/>
        ///       class.
        ///    </para>
        /// </summary>
        public KRLIterationStatement(KRLStatement initStatement,
                                     KRLExpression testExpression,
                                     KRLStatement incrementStatement,
                                     params KRLStatement[] statements)
        {
            // Any of the three loop parts may be passed as null; they are stored without checks.
            this.initStatement = initStatement;
            this.testExpression = testExpression;
            this.incrementStatement = incrementStatement;
            // With no trailing arguments the body is an empty collection.
            this.statements = new KRLStatementCollection(statements);
        }

        /// <summary>
        /// 	<para>
        /// Increment statement. This statement is executed at the end of each iteration.</para>
        /// </summary>
        public KRLStatement IncrementStatement
        {
            get
            {
                return incrementStatement;
            }
            set
            {
                incrementStatement = value;
            }
        }

        /// <summary>
        /// 	<para>
        /// Initialization statement.
        /// </para>
        /// </summary>
        public KRLStatement InitStatement
        {
            get
            {
                return initStatement;
            }
            set
            {
                initStatement = value;
            }

        }

        /// <summary>
        ///    <para>
        ///       Statements to be executed body.
        ///    </para>
        /// </summary>
        public KRLStatementCollection Statements
        {
            get
            {
                return statements;
            }
        }

        /// <summary>
        ///    <para>
        ///       Condition ellipse to be executed.
        ///    </para>
        /// </summary>
        public KRLExpression TestExpression
        {
            get
            {
                return testExpression;
            }
            set
            {
                testExpression = value;
            }

        }

    }

}
