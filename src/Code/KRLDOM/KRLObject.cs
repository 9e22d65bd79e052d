namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;


	/// <summary>
	/// Object is the base class from which all other primary KRL document
	/// object types derive. The Object provides properties and methods for managing
	/// arbitrary user data.
	/// </summary>
	public class KRLObject {
		/// <summary>
		/// Created on first read of UserData, so objects never asked for user data carry no
		/// dictionary.
		/// </summary>
		private IDictionary userData;
		/// <summary>
		/// Get the optional user data collection, which allows users to attach extra 
		/// information to a CodeDom element.The collection implements a mapping from 
		/// arbitrary GUID objects to arbitrary values.
		/// </summary>
		/// <value>
		/// The optional user data collection.
		/// </value>
		public IDictionary UserData {
			get {
				if (userData == null) {
					// ListDictionary searches linearly, which suits the few entries a node
					// carries. Keys are matched with Equals.
					userData = new ListDictionary();
				}				
				return userData;
			}
		}
	}

	
	/// <summary>
	/// Represents a KRL application, which comprises a single KRL <see cref="KrcFileLib.Code.KRLDOM.KRLModule"/>.
	/// </summary>
	public class KRLApplication : KRLObject {

		private KRLModuleCollection    modules;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLApplication"/>  class.
		/// </summary>
		public KRLApplication() {
			// Created here with no setter, so Modules is never null and callers add to it rather
			// than replace it.
			modules       = new KRLModuleCollection();
		}

		/// <summary>
		/// Gets the collection of KRL KRLModule contained in the KRLApplication.
		/// </summary>
		/// <value>
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"/> that contains the 
		/// collection of KRL KRLModule contained in the KRLApplication.
		/// </value>
		public KRLModuleCollection Modules {
			get {
				return modules;
			}
		}
	}
	
	/// <summary>
	/// Represents a collection of KRLStatement instances.
	/// </summary>
	public class KRLStatementCollection : CollectionBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLStatementCollection"/> class.
		/// </summary>
		public KRLStatementCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLStatementCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// An array of KRLStatement objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLStatementCollection(KRLStatement[] value) {
			// A null array throws ArgumentNullException from AddRange. Statements are added by
			// reference, not cloned.
			AddRange(value);
		}
		
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLStatementCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLStatementCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A KRLStatementCollection with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLStatementCollection(KRLStatementCollection value) {
			// Shallow copy: both collections then share the same statement objects.
			AddRange(value);
		}

		/// <summary>
		/// Gets or sets the <see cref="KRLStatement"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLStatement"/>.</param>
		public KRLStatement this[int index] {
			get {
				// The cast throws InvalidCastException if a non-statement was put in through the
				// IList interface, which CollectionBase does not type-check.
				return (KRLStatement)List[index];
			}
			set {
				// CollectionBase rejects a null value with ArgumentNullException and an index
				// outside 0 to Count-1 with ArgumentOutOfRangeException.
				List[index] = value;
			}
		}
		
		/// <overload>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLStatement"/> object to the end of the collection.
		/// </overload>
		/// <summary>
		/// Adds a KRLExpression to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLExpression to 
		/// add to the collection.
		/// </param>
		public int Add(KRLExpression value) {
			// The expression is wrapped in a new KRLExpressionStatement. Contains, IndexOf and
			// Remove later need that wrapper, not the expression.
			return Add(new KRLExpressionStatement(value));
		}

		/// <summary>
		/// Adds a KRLStatement to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLStatement to 
		/// add to the collection.
		/// </param>
		public int Add(KRLStatement value) {
			// Returns the zero-based position of the new item. CollectionBase throws
			// ArgumentNullException for null.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another KRLStatementCollection to the end of the collection.
		/// </summary>
		/// <param name="value">A KRLStatementCollection containing the objects to add to the collection.
		/// </param>
		public void AddRange(KRLStatementCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Items go in one by one, so if an element is null the ones before it stay added.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an KRLStatement array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLStatement containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLStatement[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLStatement.
		/// </summary>
		/// <param name="value">The KRLStatement to locate in the collection.</param>
		public bool Contains(KRLStatement value) {
			// Matches with Equals through the inner list.
			return List.Contains(value);
		}
		
		/// <summary>
		/// Copies the KRLStatement values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLStatement[] array, int index) {
			List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Returns the index of a <see cref="KRLStatement"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLStatement"/> object to locate in the collection.</param>
		public int IndexOf(KRLStatement value) {
			return List.IndexOf(value);
		}
		
		/// <summary>
		/// Insert a KRLStatement into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLStatement"/> to insert.</param>
		public void Insert(int index, KRLStatement value) {
			// index may equal Count to append; anything larger or negative throws
			// ArgumentOutOfRangeException.
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes a specific <see cref="KRLStatement"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLStatement"/> to remove from the collection.</param>
		public void Remove(KRLStatement value) {
			// CollectionBase throws ArgumentException when the value is absent. Only the first
			// equal item is removed.
			List.Remove(value);
		}
	}
	
	/// <summary>
	/// Represents a collection of KRLCommentStatement instances.
	/// </summary>
	public class KRLCommentStatementCollection : CollectionBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"/> class.
		/// </summary>
		public KRLCommentStatementCollection() {
		}
	
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatement"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLCommentStatementCollection(KRLCommentStatement[] value) {
			// A null array throws ArgumentNullException. Comments are shared with the array, not
			// cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLCommentStatementCollection(KRLCommentStatementCollection value) {
			// Shallow copy: both collections hold the same comment statement objects.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLCommentStatement"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatement"/>.</param>
		public KRLCommentStatement this[int index] {
			get {
				// Throws InvalidCastException if a foreign object was added through the untyped
				// IList interface.
				return (KRLCommentStatement)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatement"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLCommentStatement to 
		/// add to the collection.
		/// </param>
		public int Add(KRLCommentStatement value) {
			// CollectionBase throws ArgumentNullException for null and returns the new item's
			// index otherwise.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatementCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLCommentStatementCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// A null element stops the loop with an exception, leaving earlier elements added.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}
		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLCommentStatement"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLCommentStatement containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLCommentStatement[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLCommentStatement.
		/// </summary>
		/// <param name="value">The KRLCommentStatement to locate in the collection.</param>
		public bool Contains(KRLCommentStatement value) {
			return List.Contains(value);
		}
	

		/// <summary>
		/// Copies the KRLCommentStatement values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLCommentStatement[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLCommentStatement"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLCommentStatement"/> object to locate in the collection.</param>
		public int IndexOf(KRLCommentStatement value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a KRLCommentStatement into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLCommentStatement"/> to insert.</param>
		public void Insert(int index, KRLCommentStatement value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLCommentStatement"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLCommentStatement"/> to remove from the collection.</param>
		public void Remove(KRLCommentStatement value) {
			// Throws ArgumentException if the comment is not in the collection.
			List.Remove(value);
		}     
	}
	
	/// <summary>
	/// Represents a collection of KRLExpression instances.
	/// </summary>
	public class KRLExpressionCollection : CollectionBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLExpressionCollection"/> class.
		/// </summary>
		public KRLExpressionCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLExpressionCollection"></see> class containing the
		/// provided expressions.
		/// </summary>
		/// <param name="value">
		/// An array of KRLExpression objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLExpressionCollection(KRLExpression[] value) {
			// A null array throws ArgumentNullException. The expressions are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLExpressionCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLExpressionCollection"></see> class containing the
		/// provided expressions.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLExpressionCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLExpressionCollection(KRLExpressionCollection value) {
			// Shallow copy: the same expression objects end up in both collections.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets theKRLExpression object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLExpression"/>.</param>
		public KRLExpression this[int index] {
			get {
				// Throws InvalidCastException if a non-expression was added through the untyped
				// IList interface.
				return (KRLExpression)List[index];
			}
			set {
				// A null value throws ArgumentNullException, so a slot cannot be cleared by
				// assigning null.
				List[index] = value;
			}
		}

		/// <summary>
		/// Adds an KRLExpression to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLExpression to 
		/// add to the collection.
		/// </param>
		public int Add(KRLExpression value) {
			// Null is rejected by CollectionBase with ArgumentNullException.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another KRLExpressionCollection to the end of the collection.
		/// </summary>
		/// <param name="value">A KRLExpressionCollection containing the objects to add to the collection.
		/// </param>
		public void AddRange(KRLExpressionCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements preceding a null element remain added when the exception is thrown.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an KRLExpression array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLExpression containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLExpression[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLExpression.
		/// </summary>
		/// <param name="value">The KRLExpression to locate in the collection.</param>
		public bool Contains(KRLExpression value) {
			// Matches with Equals, so two distinct but alike expressions are only found if their
			// type overrides Equals.
			return List.Contains(value);
		}
		
		/// <summary>
		/// Copies the KRLExpression values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLExpression[] array, int index) {
			List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Returns the index of a <see cref="KRLExpression"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLExpression"/> object to locate in the collection.</param>
		public int IndexOf(KRLExpression value) {
			return List.IndexOf(value);
		}
		
		/// <summary>
		/// Insert a KRLExpression into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLExpression"/> to insert.</param>
		public void Insert(int index, KRLExpression value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes a specific <see cref="KRLExpression"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLExpression"/> to remove from the collection.</param>
		public void Remove(KRLExpression value) {
			// Throws ArgumentException when the expression is absent. Only the first match goes.
			List.Remove(value);
		}
	}
	
	/// <summary>
	/// Represents a collection of KRLArrayElementAssignStatement instances.
	/// </summary>
	public class KRLArrayElementAssignStatementCollection : CollectionBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"/> class.
		/// </summary>
		public KRLArrayElementAssignStatementCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"></see> class containing the
		/// provided KRLArrayElementAssignStatements.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatement"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLArrayElementAssignStatementCollection(KRLArrayElementAssignStatement[] value) {
			// A null array throws ArgumentNullException. The statements are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLArrayElementAssignStatementCollection(KRLArrayElementAssignStatementCollection value) {
			// Shallow copy of the element references.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLArrayElementAssignStatement"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatement"/>.</param>
		public KRLArrayElementAssignStatement this[int index] {
			get {
				// Throws InvalidCastException if something else was added through the untyped
				// IList interface.
				return (KRLArrayElementAssignStatement)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatement"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLArrayElementAssignStatement to 
		/// add to the collection.
		/// </param>
		public int Add(KRLArrayElementAssignStatement value) {
			// CollectionBase throws ArgumentNullException for null.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatementCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLArrayElementAssignStatementCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements before a null one stay added when it throws.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}
		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLArrayElementAssignStatement"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLArrayElementAssignStatement containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLArrayElementAssignStatement[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLArrayElementAssignStatement.
		/// </summary>
		/// <param name="value">The KRLArrayElementAssignStatement to locate in the collection.</param>
		public bool Contains(KRLArrayElementAssignStatement value) {
			return List.Contains(value);
		}
		
		/// <summary>
		/// Copies the KRLArrayElementAssignStatement values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLArrayElementAssignStatement[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLArrayElementAssignStatement"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLArrayElementAssignStatement"/> object to locate in the collection.</param>
		public int IndexOf(KRLArrayElementAssignStatement value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a KRLArrayElementAssignStatement into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLArrayElementAssignStatement"/> to insert.</param>
		public void Insert(int index, KRLArrayElementAssignStatement value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLArrayElementAssignStatement"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLArrayElementAssignStatement"/> to remove from the collection.</param>
		public void Remove(KRLArrayElementAssignStatement value) {
			// Throws ArgumentException when the statement is not present.
			List.Remove(value);
		}

	}
	
	/// <summary>
	/// Represents a collection of KRLTypeDeclaration instances.
	/// </summary>
	public class KRLTypeDeclarationCollection : CollectionBase {


		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"/> class.
		/// </summary>
		public KRLTypeDeclarationCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"></see> class containing the
		/// provided KRLTypeDeclarations.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclaration"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLTypeDeclarationCollection(KRLTypeDeclaration[] value) {
			// A null array throws ArgumentNullException. Declarations are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLTypeDeclarationCollection(KRLTypeDeclarationCollection value) {
			// Shallow copy of the element references.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLTypeDeclaration"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zeo-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclaration"/>.</param>
		public KRLTypeDeclaration this[int index] {
			get {
				// Throws InvalidCastException if a foreign object came in through the untyped
				// IList interface.
				return (KRLTypeDeclaration)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <overload>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclaration"/> object to the end of the collection.
		/// </overload>
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclaration"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLTypeDeclaration to 
		/// add to the collection.
		/// </param>
		public int Add(KRLTypeDeclaration value) {
			// CollectionBase throws ArgumentNullException for null.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclarationCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLTypeDeclarationCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements before a null one stay added when it throws.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLTypeDeclaration"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLTypeDeclaration containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLTypeDeclaration[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLTypeDeclaration.
		/// </summary>
		/// <param name="value">The KRLTypeDeclaration to locate in the collection.</param>
		public bool Contains(KRLTypeDeclaration value) {
			return List.Contains(value);
		}
	
		/// <summary>
		/// Copies the KRLTypeDeclaration values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLTypeDeclaration[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLTypeDeclaration"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLTypeDeclaration"/> object to locate in the collection.</param>
		public int IndexOf(KRLTypeDeclaration value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a <see cref="KRLTypeDeclaration"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLTypeDeclaration"/> to insert.</param>
		public void Insert(int index, KRLTypeDeclaration value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLTypeDeclaration"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLTypeDeclaration"/> to remove from the collection.</param>
		public void Remove(KRLTypeDeclaration value) {
			// Throws ArgumentException when the declaration is not present.
			List.Remove(value);
		}

	}
	
	/// <summary>
	/// Represents a collection of KRLParameterDeclarationExpression instances.
	/// </summary>
	public class KRLParameterDeclarationExpressionCollection : CollectionBase {


		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"/> class.
		/// </summary>
		public KRLParameterDeclarationExpressionCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"></see> class containing the
		/// provided KRLParameterDeclarationExpression.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLParameterDeclarationExpressionCollection(KRLParameterDeclarationExpression[] value) {
			// A null array throws ArgumentNullException. Parameter objects are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLParameterDeclarationExpressionCollection(KRLParameterDeclarationExpressionCollection value) {
			// Shallow copy of the element references.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLParameterDeclarationExpression"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zeo-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>.</param>
		public KRLParameterDeclarationExpression this[int index] {
			get {
				// Throws InvalidCastException if a foreign object came in through the untyped
				// IList interface.
				return (KRLParameterDeclarationExpression)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <overload>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/> object to the end of the collection.
		/// </overload>
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLParameterDeclarationExpression to 
		/// add to the collection.
		/// </param>
		public int Add(KRLParameterDeclarationExpression value) {
			// CollectionBase throws ArgumentNullException for null. Position in this list is the
			// parameter order.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpressionCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLParameterDeclarationExpressionCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements before a null one stay added when it throws.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLParameterDeclarationExpression containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLParameterDeclarationExpression[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLParameterDeclarationExpression.
		/// </summary>
		/// <param name="value">The KRLParameterDeclarationExpression to locate in the collection.</param>
		public bool Contains(KRLParameterDeclarationExpression value) {
			return List.Contains(value);
		}
	
		/// <summary>
		/// Copies the KRLParameterDeclarationExpression values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLParameterDeclarationExpression[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLParameterDeclarationExpression"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLParameterDeclarationExpression"/> object to locate in the collection.</param>
		public int IndexOf(KRLParameterDeclarationExpression value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a <see cref="KRLParameterDeclarationExpression"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLParameterDeclarationExpression"/> to insert.</param>
		public void Insert(int index, KRLParameterDeclarationExpression value) {
			// index may equal Count to append. Inserting shifts the later parameters one place on.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLParameterDeclarationExpression"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLParameterDeclarationExpression"/> to remove from the collection.</param>
		public void Remove(KRLParameterDeclarationExpression value) {
			// Throws ArgumentException when the parameter is not present.
			List.Remove(value);
		}

	}
	
	/// <summary>
	/// Represents a collection of <see cref="KRLTypeMember"/> instances.
	/// </summary>
	public class KRLTypeMemberCollection : CollectionBase {

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"/> class.
		/// </summary>
		public KRLTypeMemberCollection() {
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"></see> class containing the
		/// provided KRLTypeMember.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMember"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLTypeMemberCollection(KRLTypeMember[] value) {
			// A null array throws ArgumentNullException. Members are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLTypeMemberCollection(KRLTypeMemberCollection value) {
			// Shallow copy of the element references.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLTypeMember"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zeo-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMember"/>.</param>
		public KRLTypeMember this[int index] {
			get {
				// Throws InvalidCastException if a foreign object came in through the untyped
				// IList interface.
				return (KRLTypeMember)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <overload>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMember"/> object to the end of the collection.
		/// </overload>
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMember"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLTypeMember to 
		/// add to the collection.
		/// </param>
		public int Add(KRLTypeMember value) {
			// CollectionBase throws ArgumentNullException for null.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMemberCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLTypeMemberCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements before a null one stay added when it throws.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLTypeMember"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLTypeMember containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLTypeMember[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLTypeMember.
		/// </summary>
		/// <param name="value">The KRLTypeMember to locate in the collection.</param>
		public bool Contains(KRLTypeMember value) {
			return List.Contains(value);
		}
	
		/// <summary>
		/// Copies the  <see cref="KRLTypeMember"/> values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLTypeMember[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLTypeMember"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLTypeMember"/> object to locate in the collection.</param>
		public int IndexOf(KRLTypeMember value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a <see cref="KRLTypeMember"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLTypeMember"/> to insert.</param>
		public void Insert(int index, KRLTypeMember value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLTypeMember"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLTypeMember"/> to remove from the collection.</param>
		public void Remove(KRLTypeMember value) {
			// Throws ArgumentException when the member is not present.
			List.Remove(value);
		}

	}
	
	/// <summary>
	/// Represents a collection of <see cref="KRLModule"/> instances.
	/// </summary>
	public class KRLModuleCollection : CollectionBase {


		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"/> class.
		/// </summary>
		public KRLModuleCollection() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"></see> class containing the
		/// provided KRLModules.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="KrcFileLib.Code.KRLDOM.KRLModule"/> objects with which to 
		/// initialize the collection.
		/// </param>
		public KRLModuleCollection(KRLModule[] value) {
			// A null array throws ArgumentNullException. Modules are shared, not cloned.
			AddRange(value);
		}
		///<overload>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"></see> class.
		///</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"></see> class containing the
		/// provided statements.
		/// </summary>
		/// <param name="value">
		/// A <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"/> with the 
		/// contents with which to initialize the collection.
		/// </param>
		public KRLModuleCollection(KRLModuleCollection value) {
			// Shallow copy of the element references.
			AddRange(value);
		}
		/// <summary>
		/// Gets or sets the <see cref="KRLModule"/> object at the specified index.
		/// </summary>
		/// <param name="index">The zeo-based index of the <see cref="KrcFileLib.Code.KRLDOM.KRLModule"/>.</param>
		public KRLModule this[int index] {
			get {
				// Throws InvalidCastException if a foreign object came in through the untyped
				// IList interface.
				return (KRLModule)List[index];
			}
			set {
				List[index] = value;
			}
		}
		/// <summary>
		/// Adds a <see cref="KrcFileLib.Code.KRLDOM.KRLModule"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The KRLModule to 
		/// add to the collection.
		/// </param>
		public int Add(KRLModule value) {
			// CollectionBase throws ArgumentNullException for null.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the contents of another <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"/> to the end of the collection.
		/// </summary>
		/// <param name="value">A <see cref="KrcFileLib.Code.KRLDOM.KRLModuleCollection"/> containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLModuleCollection value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			// Elements before a null one stay added when it throws.
			for (int i = 0; i < value.Count; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an <see cref="KrcFileLib.Code.KRLDOM.KRLModule"/> array to the end of the collection.
		/// </summary>
		/// <param name="value">An array of type KRLModule containing the objects
		/// to add to the collection.
		/// </param>
		public void AddRange(KRLModule[] value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			for (int i = 0; i < value.Length; i++) {
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the given KRLModule.
		/// </summary>
		/// <param name="value">The KRLModule to locate in the collection.</param>
		public bool Contains(KRLModule value) {
			return List.Contains(value);
		}
	
		/// <summary>
		/// Copies the KRLModule values to a one-dimensional <see cref="T:System.Array"/> instance at the 
		/// specified index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the values copied from <see cref="T:System.Collections.CollectionBase"/>.</param>
		/// <param name="index">The index in <paramref name="array"/> where copying begins.</param>
		/// <exception cref="T:System.ArgumentException">
		///   <paramref name="array"/> is multidimensional.
		///   <para>-or-</para>
		/// <paramref name="index"/> is equal to or greater than the length of <paramref name="array"/>.
		///   <para>-or-</para>
		/// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space between <paramref name="index"/> and the end of <paramref name="array"/>.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="array"/> is <see langword="null"/>. </exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		///   <paramref name="index"/> is less than zero.</exception>
		/// <exception cref="T:System.InvalidCastException">The <see cref="T:System.Type"/> of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.</exception>
		public void CopyTo(KRLModule[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Returns the index of a <see cref="KRLModule"/> object in the collection. Returns -1 if the value is not found in the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLModule"/> object to locate in the collection.</param>
		public int IndexOf(KRLModule value) {
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a <see cref="KRLModule"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The <see cref="KRLModule"/> to insert.</param>
		public void Insert(int index, KRLModule value) {
			// index may equal Count to append.
			List.Insert(index, value);
		}


		/// <summary>
		/// Removes a specific <see cref="KRLModule"/> object from the collection.
		/// </summary>
		/// <param name="value">The <see cref="KRLModule"/> to remove from the collection.</param>
		public void Remove(KRLModule value) {
			// Throws ArgumentException when the module is not present.
			List.Remove(value);
		}

	}
	
	/// <summary>
	/// Represents a comment.
	/// </summary>
	public class KRLComment : KRLObject {
		private bool isFold;
		private string text;
		public KRLComment() {
		}
		/// <summary>
		/// A comment built from text alone is not a fold.
		/// </summary>
		public KRLComment(string text) : 
				this(text, false) {
		}
		public KRLComment(string text, bool isFold) {
			this.text = text;
			this.isFold = isFold;
		}
		/// <summary>
		/// Is Fold
		/// </summary>
		public bool IsFold {
			get {
				return this.isFold;
			}
			set {
				this.isFold = value;
			}
		}

		/// <summary>
		/// Comment text.
		/// </summary>
		public string Text {
			get {
				return this.text;
			}
			set {
				this.text = value;
			}
		}
	}
	
	/// <summary>
	/// Base class used for expression objects.
	/// </summary>
	public abstract class KRLExpression : KRLObject {
	}

	/// <summary>
	/// Represents a reference to a variable.
	/// </summary>
	public class KRLVariableRefereneExpression : KRLExpression {
		private string variabledName;
		public KRLVariableRefereneExpression() {
		}
		public KRLVariableRefereneExpression(string variabledName) {
			this.VariabledName = variabledName;
		}
		/// <summary>
		/// Name of the variable.
		/// </summary>
		/// <value>The name of the variable</value>
		public string VariabledName { 
			get {
				// A stored null reads back as an empty string, so callers need no null check.
				if (this.variabledName != null) {
					return this.variabledName;
				}
				return (string.Empty);
			}
			set {
				this.variabledName = value;
			}
		}
	}
	
	/// <summary>
	/// Represents a reference to a type.
	/// </summary>
	public class KRLTypeReferenceExpression : KRLExpression {
		public KRLTypeReferenceExpression() {
		}
	}
	/// <summary>
	/// Represents a snippet of KRL text that is inserted directly
	/// into the output code.
	/// </summary>
	public class KRLSnippetExpression : KRLExpression {
		private string text;

		public KRLSnippetExpression() {
		}

		public KRLSnippetExpression(string text) {
			this.text = text;
		}

		/// <summary>
		/// Code text.
		/// </summary>
		/// <value>Code text. Same as Value, but in text format.</value>
		public string Text {
			get {
				// A stored null reads back as an empty string.
				if (this.text != null) {
					return this.text;
				}
				return (string.Empty);
			}
			set {
				this.text = value;
			}
		}
	}
	
	/// <summary>
	/// Represents a primitive data type value.
	/// </summary>
	public class KRLPrimitiveExpression : KRLExpression {

		private object value;

		/// <summary>
		/// Value may be null. There is no parameterless constructor, so a value is always given
		/// explicitly.
		/// </summary>
		public KRLPrimitiveExpression(object value) {
			this.Value = value;
		}

		/// <summary>
		/// Declared primitive value
		/// </summary>
		/// <value>Value of any type. The KRL code generator may use runtime type
		/// information to determine how to format this primitive value.</value>
		public object Value {
			get {
				return this.value;
			}
			set {
				this.value = value;
			}
		}
	}
	


	/// <summary>
	/// A declaration for a field.
	/// </summary>

	public class KRLParameterDeclarationExpression : KRLExpression {
		/// <summary>
		/// After the parameterless constructor Type and Name are null and Direction holds the
		/// enum's default. Unlike KRLMemberVariable, Type gets no placeholder.
		/// </summary>
		private KRLTypeReference type;
		private string name;
		private FieldDirections dir;
		private bool noDeclaration;

		/// <summary>
		/// Direction
		/// </summary>
		public FieldDirections Direction {
			get {
				return this.dir;
			}
			set {
				this.dir = value;
			}
		}

		public KRLTypeReference Type {
			get {
				return this.type;
			}
			set {
				this.type = value;
			}
		}

		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		/// <summary>
		/// If <c>true</c> <see cref="Type"/> and <see cref="Name"/> have
		/// already been declared earlier in the function. The declaration is not
		/// done again.
		/// <para>
		/// Normally <c>false</c>
		/// </para>
		/// </summary>
		public bool NoDeclaration {
			get {
				return this.noDeclaration;
			}
			set {
				this.noDeclaration = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		public KRLParameterDeclarationExpression() {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		public KRLParameterDeclarationExpression(string type, string name)
			: this(new KRLTypeReference(type), name) {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		/// <param name="dir">the <see cref="KrcFileLib.Code.KRLDOM.FieldDirections"/></param>
		public KRLParameterDeclarationExpression(string type, string name, FieldDirections dir)
			: this(new KRLTypeReference(type), name, dir) {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		public KRLParameterDeclarationExpression(System.Type type, string name)
			: this(new KRLTypeReference(type), name) {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		public KRLParameterDeclarationExpression(KRLTypeReference type, string name)
			: this(type, name, FieldDirections.Out) {
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/>  class.
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		/// <param name="dir">the <see cref="KrcFileLib.Code.KRLDOM.FieldDirections"/></param>
		public KRLParameterDeclarationExpression(KRLTypeReference type, string name, FieldDirections dir) {
			// Every constructor that takes no direction reaches here with FieldDirections.Out.
			this.type = type;
			this.name = name;
			this.dir = dir;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLParameterDeclarationExpression"/> 
		/// class
		/// </summary>
		/// <param name="type">type of this parameter</param>
		/// <param name="name">name of the this parameter</param>
		/// <param name="dir">the <see cref="KrcFileLib.Code.KRLDOM.FieldDirections"/></param>
		public KRLParameterDeclarationExpression(string type, string name, FieldDirections dir, bool noDeclaration) {
			// The only constructor that sets noDeclaration; all the others leave it false.
			this.type = new KRLTypeReference(type);
			this.name = name;
			this.dir = dir;
			this.noDeclaration = noDeclaration;
		}
	}
	
	/// <summary>
	/// Represents a reference to a method.
	/// </summary>
	public class KRLMethodReferenceExpression : KRLExpression {
		private string methodName;
		private KRLExpression targetObject;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLMethodReferenceExpression"/>  class.
		/// </summary>
		public KRLMethodReferenceExpression() {
		}
				
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLMethodReferenceExpression"/>  class using the specified target object and method name.
		/// </summary>
		public KRLMethodReferenceExpression(KRLExpression targetObject, string methodName) {
			this.targetObject = targetObject;
			this.methodName = methodName;
		}


		/// <summary>
		/// The name of the method.
		/// </summary>
		public string MethodName {
			get {
				// A stored null reads back as an empty string.
				if (this.methodName != null) {
					return this.methodName;
				}
				return (string.Empty);
			}
			set {
				this.methodName = value;
			}
		}

		/// <summary>
		/// The object on which the method is executed.
		/// </summary>
		public KRLExpression TargetObject {
			get {
				return this.targetObject;
			}
			set {
				this.targetObject = value;
			}
		}
	}
	
	/// <summary>
	/// Represents a method.
	/// </summary>
	public class KRLMethodInvokeExpression : KRLExpression {
		private KRLMethodReferenceExpression method;
		private KRLExpressionCollection parameters;


		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression"/>  class.
		/// </summary>
		public KRLMethodInvokeExpression() {
		}
	
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression"/>  using the specified method target object, method name, and parameters.
		/// </summary>
		public KRLMethodInvokeExpression(KRLExpression targetObject, string methodName, params KRLExpression[] parameters) {
			// With no trailing arguments the params array is empty. An explicit null array throws
			// ArgumentNullException from KRLExpressionCollection.
			method = new KRLMethodReferenceExpression(targetObject, methodName);
			this.parameters = new KRLExpressionCollection(parameters);
		}
	
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLMethodInvokeExpression"/>  using a target object reference and array of parameters.
		/// </summary>
		public KRLMethodInvokeExpression(KRLMethodReferenceExpression method, params KRLExpression[] parameters) {
			this.method = method;
			this.parameters = new KRLExpressionCollection(parameters);
		}


		/// <summary>
		/// Method which is to be invoked.
		/// </summary>
		public KRLMethodReferenceExpression Method {
			get {
				if (this.method != null) {
					return this.method;
				}
				// The fallback is a fresh object on each read and is not stored. Setting
				// MethodName or TargetObject on it leaves this expression unchanged; assign Method
				// first.
				return (new KRLMethodReferenceExpression());
			}
			set {
				this.method = value;
			}
		}

		/// <summary>
		/// Parameters to be passed to the Method.
		/// </summary>
		public KRLExpressionCollection Parameters {
			get {
				// Created on first read with no setter, so callers add to the returned collection.
				if (this.parameters == null) {
					this.parameters = new KRLExpressionCollection();
				}
				return this.parameters;
			}
		}
	}



	

	/// <summary>
	/// Represents an operator expression such as a comparison, assignment, or mathematical expression.
	/// </summary>
	public class KRLBinaryOperatorExpression : KRLExpression {
		private KRLExpression left;
		private KRLCodeBinaryOperatorType   op;
		private KRLExpression right;
	
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLBinaryOperatorExpression"/>  class using the specified operands and operator.
		/// </summary>
		public KRLBinaryOperatorExpression(KRLExpression left, KRLCodeBinaryOperatorType op, KRLExpression right) {
			// The setters only store, so this order has no effect. No operand is checked for null.
			this.Right = right;
			this.Operator = op;
			this.Left = left;
		}
		
		/// <summary>
		/// The expression on the left of a binary operation.
		/// </summary>
		public KRLExpression Left {
			get {
				return this.left;
			}
			set {
				this.left = value;
			}
		}
		
		/// <summary>
		/// The expression on the right of a binary operation.
		/// </summary>
		public KRLExpression Right {
			get {
				return this.right;
			}
			set {
				this.right = value;
			}
		}

		/// <summary>
		/// The CodeBinaryOperatorType operator value.
		/// </summary>
		public KRLCodeBinaryOperatorType Operator {
			get {
				return this.op;
			}
			set {
				this.op = value;
			}
		}
	}
	
	/// <summary>
	/// Represents an operator expression such as a comparison, assignment, or mathematical expression.
	/// </summary>
	public class KRLUnaryOperatorExpression : KRLExpression {
		private KRLCodeUnaryOperatorType   op;
		private KRLExpression right;
	
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLUnaryOperatorExpression"/>  class using the specified operand and operator.
		/// </summary>
		public KRLUnaryOperatorExpression(KRLCodeUnaryOperatorType op, KRLExpression right) {
			Right = right;
			Operator = op;
		}
		
		/// <summary>
		/// The expression on the right of a Unary operation.
		/// </summary>
		public KRLExpression Right {
			get {
				return this.right;
			}
			set {
				this.right = value;
			}
		}

		/// <summary>
		/// The CodeUnaryOperatorType operator value.
		/// </summary>
		public KRLCodeUnaryOperatorType Operator {
			get {
				return this.op;
			}
			set {
				this.op = value;
			}
		}
	}
	


	/// <summary>
	/// Represents an array indexer expression used as 
	/// target object for assignments.
	/// 
	/// </summary>
	     
	public class KRLArrayIndexerExpression : KRLExpression {

		private KRLExpression targetObject;
		private KRLExpressionCollection indices;


		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLArrayIndexerExpression"/>  class using the 
		/// specified target object and indices.
		/// </summary>
		/// <param name="targetObject">The array object to index.</param>
		/// <param name="indices">The index indices to apply.</param>
		public KRLArrayIndexerExpression(KRLExpression targetObject, KRLExpression[] indices) {
			this.targetObject = targetObject;
			// A null indices array throws ArgumentNullException; an empty one gives an empty
			// Indices collection.
			this.indices = new KRLExpressionCollection(indices);
		}
		/// <summary>
		/// Indices to array
		/// </summary>
		public KRLExpressionCollection Indices {
			get {
				if (this.indices == null) {
					this.indices = new KRLExpressionCollection();
				}
				return this.indices;
			}
		}

		/// <summary>
		/// The array object to index.
		/// </summary>
		public KRLExpression TargetObject {
			get {
				return this.targetObject;
			}
			set {
				this.targetObject = value;
			}
		}
	}

	public class KRLArgumentRefereneExpression : KRLExpression {
		private string parameterName;

		public KRLArgumentRefereneExpression(string parameterName) {
			// ParameterName has no setter, so the name is fixed here.
			this.parameterName = parameterName;
		}		

		public string ParameterName {
			get {
				if (this.parameterName != null) {
					return this.parameterName;
				}
				return (string.Empty);
			}
		}
	}

	/// <summary>
	/// The base class from which KRL language statements derive.
	/// </summary>
	public abstract class KRLStatement : KRLObject {
		/// <summary>
		/// Stays null unless assigned; nothing here sets it.
		/// </summary>
		private KRLLinePragma linePragma;
		public KRLLinePragma LinePragma {
			get {
				return this.linePragma;
			}
			set {
				this.linePragma = value;
			}
		}
	}

	/// <summary>
	/// Represents a fold that groups a collection of statements.
	/// </summary>
	public class KRLFoldStatement : KRLStatement {
		private FoldAttributes foldAttribute;
		private string foldParameter;
		private KRLStatementCollection statements;
		private string text;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLFoldStatement"/>  class.
		/// </summary>
		public KRLFoldStatement() {
			// Statements has no setter. Both constructors create it, so it starts empty and
			// non-null.
			this.statements = new KRLStatementCollection();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="KrcFileLib.Code.KRLDOM.KRLFoldStatement"/>
		/// </summary>
		/// <param name="text">Text of this fold</param>
		/// <param name="attributes">Attributes of this fold</param>
		/// <param name="parameter">Parameter of this fold</param>
		public KRLFoldStatement(string text, FoldAttributes attributes, string parameter) {
			this.text = text;
			this.statements = new KRLStatementCollection();
			this.foldAttribute = attributes;
			this.foldParameter = parameter;
		}
		
		/// <summary>
		/// Title of this fold, made of the text, the attributes and the parameter
		/// </summary>
		public virtual string FoldTitel {
			get {
				System.Text.StringBuilder text = new System.Text.StringBuilder();
				text.Append(this.Text);
				// Any nonzero flags add the block, so set bits matching none of the four letters
				// yield " ;%{}". Example: Text "INI", Parent | Hidden, null parameter gives "INI
				// ;%{PH}".
				if (this.FoldAttribute != 0) {
					text.Append(" ;%{");
					// Letters are always appended in the fixed order P, S, E, H.
					if ((this.FoldAttribute & FoldAttributes.Parent) == FoldAttributes.Parent) {
						text.Append("P");
					}
					if ((this.FoldAttribute & FoldAttributes.NoLineNumber) == FoldAttributes.NoLineNumber) {
						text.Append("S");
					}
					if ((this.FoldAttribute & FoldAttributes.Expert) == FoldAttributes.Expert) {
						text.Append("E");
					}
					if ((this.FoldAttribute & FoldAttributes.Hidden) == FoldAttributes.Hidden) {
						text.Append("H");
					}
					text.Append("}");
				}
				// A null FoldParameter or Text appends nothing.
				text.Append(this.FoldParameter);
				return text.ToString();
			}
		}
		
		/// <summary>
		/// Text of this fold
		/// </summary>
		public virtual string Text {
			get {
				return this.text;
			}
			set {
				this.text = value;
			}
		}
		
		/// <summary>
		/// Attributes of this fold
		/// </summary>
		public FoldAttributes FoldAttribute {
			get {
				return this.foldAttribute;
			}
			set {
				this.foldAttribute = value;
			}
		}
		
		/// <summary>
		/// Parameter of this fold (can be null)
		/// </summary>
		public virtual string FoldParameter {
			// Read-only. Set only by the three-argument constructor, and null after the
			// parameterless one.
			get {
				return this.foldParameter;
			}
		}
		
		/// <summary>
		/// Collection of statements that make up the body of the fold.
		/// </summary>
		public virtual KRLStatementCollection Statements {
			get {
				return this.statements;
			}
		}
	}	
}
