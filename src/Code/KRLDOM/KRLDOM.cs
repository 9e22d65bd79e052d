using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM {

	/// <summary>
	/// Field directions of KRL definitions.
	/// </summary>
	public enum FieldDirections {
		/// <summary>Undefined</summary>
		None = 0
		/// <summary>Input field</summary>
		, In
		/// <summary>Output field</summary>
		, Out
	}
	
	/// <summary>
	/// Flags for KRL folds.
	/// </summary>
	[Flags]
	public enum FoldAttributes {
		/// <summary>Undefined</summary>
		None		= 0
		/// <summary>Expert mode fold</summary>
		, Expert	= (1<<0)
		/// <summary>Hidden fold in the teaching pendant</summary>
		, Hidden	= (1<<1)
		/// <summary>KRL method of module KRL</summary>
		, Parent	= (1<<2)
		/// <summary>No KRL directive <c>;fold</c> required.</summary>
		, NoLineNumber	= (1<<3)
	}
	
	/// <summary>
	/// KRL access modifiers
	/// </summary>
	public enum MemberAttributes {
		/// <summary>
		/// Public is 0 and is the default value. None combines all three values, 0 | 1 | 2 = 3, so
		/// it equals Extern | Global rather than zero.
		/// </summary>
		Public			= 0
		, Extern		= (1<<0)
		, Global		= (1<<1)
		, None			= Public | Extern | Global
	}
}
