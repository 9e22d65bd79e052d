namespace BelneVel.KrcFileLib.Code.KRLDOM
{
    /// <summary>
    /// A Case statement. 
    /// </summary>
    public class KRLCaseStatement : KRLStatement
    {
        /// <summary>
        /// Chains with a fresh, empty statement collection.
        /// </summary>
        public KRLCaseStatement(params KRLPrimitiveExpression[] caseConstants)
            :
            this(new KRLStatementCollection(), caseConstants)
        {
        }

        /// <summary>
        /// These initializers run before either constructor body, which then replaces both. The
        /// second constructor keeps the caller's collection object itself, not a copy.
        /// </summary>
        private KRLStatementCollection statements = new KRLStatementCollection();
        private KRLExpressionCollection caseConstants = new KRLExpressionCollection();

        public KRLCaseStatement(KRLStatementCollection statements, params KRLPrimitiveExpression[] caseConstants)
        {
            this.statements = statements;
            // The parameter type limits case constants to primitive expressions. With no arguments
            // the list is empty.
            this.caseConstants = new KRLExpressionCollection(caseConstants);
        }

        public KRLExpressionCollection CaseConstants
        {
            get
            {
                return caseConstants;
            }
        }

        public KRLStatementCollection Statements
        {
            get
            {
                return statements;
            }
        }
    }

    /// <summary>
    ///    <para>
    ///       Represents a switch statement.
    ///    </para>
    /// </summary>
    public class KRLSwitchStatement : KRLStatement
    {
        /// <summary>
        /// Typed as a general statement collection, so nothing here enforces that it holds only
        /// KRLCaseStatement items.
        /// </summary>
        private KRLStatementCollection caseStatements;
        private KRLStatementCollection defaultStatements;
        private KRLExpression selection;

        /// <summary>
        /// Selection stays null, but both collections are created.
        /// </summary>
        public KRLSwitchStatement()
        {
            defaultStatements = new KRLStatementCollection();
            caseStatements = new KRLStatementCollection();
        }

        /// <summary>
        ///    <para>
        ///       Initializes a new instance of <see cref='KRLSwitchStatement'/> class using the specified expression,
        ///       a collection of <see cref='KRLCaseStatement'/> objects, and a collection of
        ///       default <see cref='KRLStatement'/>s.
        ///    </para>
        /// </summary>
        public KRLSwitchStatement(KRLExpression selection, KRLStatementCollection caseStatements,
                                  KRLStatementCollection defaultStatements)
        {
            // Both collections are kept by reference without checks, so passing null makes the
            // matching getter return null.
            this.selection = selection;
            this.defaultStatements = defaultStatements;
            this.caseStatements = caseStatements;
        }

        /// <summary>
        ///    <para>
        ///       Gets or sets the collection of <see cref='KRLCaseStatement'/> objects.
        ///    </para>
        /// </summary>
        public KRLStatementCollection CaseStatements
        {
            get
            {
                return caseStatements;
            }
        }

        /// <summary>
        ///    <para>
        ///       The default statements to define. These statements will be executed if no
        ///       case statements are selected.
        ///    </para>
        /// </summary>
        public KRLStatementCollection DefaultStatements
        {
            get
            {
                return defaultStatements;
            }
        }

        /// <summary>
        ///    <para>
        ///       The integer expression used to determine which of the case statements to selected.
        ///    </para>
        /// </summary>
        public KRLExpression Selection
        {
            get
            {
                return selection;
            }
            set
            {
                selection = value;
            }
        }
    }
}
