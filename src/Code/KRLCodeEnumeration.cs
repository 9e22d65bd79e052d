namespace BelneVel.KrcFileLib.Code {
	/// <summary>
	/// Binary operator types for KRL source code
	/// </summary>
	public enum KRLCodeBinaryOperatorType {
		/// <summary>
		/// Numbering starts at 1, so the default value 0 matches no operator; the rest follow in
		/// order, ending with Concatenation at 17.
		/// </summary>
		Equality = 1
		, Inequality
		, LessThan
		, LessThanOrEqual
		, GreaterThan
		, GreaterThanOrEqual
		, BooleanOr
		, BitwiseOr
		, BooleanExOr
		, BitwiseExOr
		, BooleanAnd
		, BitwiseAnd
		, Add
		, Subtract
		, Multiply
		, Divide
		, Concatenation
	}
	
	/// <summary>
	/// Unary operator types for KRL source code.
	/// </summary>
	public enum KRLCodeUnaryOperatorType {
		/// <summary>
		/// Also starts at 1, so 0 is no operator.
		/// </summary>
		Add = 1
		, Subtract
		, BooleanNot
		, BitwiseNot
	}
	
	/// <summary>
	/// KRL code language elements
	/// </summary>
	public enum KRLCodeTypes {
		Comment
		, Fold
		, FoldEnd
		, Header
		, Method
		, MethodEnd
		, TypeDefinition
		, VariableDeclaration
		, WhiteSpace
		, Expression
		, Assignment
	}
}
