/*
 * Presents the user attributes of one module file as a readable and writable collection. The
 * name/value table is fetched from the module service once, on the first use of any member, and is
 * kept in memory for the object's lifetime. Reads use only that cached table, while Add and the
 * indexer setter change the cache and then write the same value to the module through the service.
 */
using System;
using System.Collections;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	public class KRLUserAttributeCollection : IEnumerable
	{
		private Hashtable parameters;
		private string fileName;

		#region Constructors
		internal KRLUserAttributeCollection(string fileName)
		{
			this.fileName = fileName;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The table loads only while it is still null, so this instance never reloads it after the
		/// first fetch.
		/// </summary>
		private void InitHashtable()
		{
			if (parameters == null)
				parameters = KRCSyncModuleCommands.UserAttributesList(fileName);
		}
		#endregion
	
		#region Collection Members
		public virtual int Count
		{
			get 
			{ 
				InitHashtable();
				return parameters.Count; 
			}
		}

		public virtual bool IsSynchronized
		{
			get 
			{ 
				InitHashtable();
				return parameters.IsSynchronized; 
			}
		}

		public virtual ICollection Names
		{
			get 
			{ 
				InitHashtable();
				return parameters.Keys; 
			}
		}

		public virtual object SyncRoot
		{
			get 
			{ 
				InitHashtable();
				return parameters.SyncRoot; 
			}
		}

		public virtual ICollection Values
		{
			get 
			{ 
				InitHashtable();
				return parameters.Values; 
			}
		}

		public virtual void CopyTo(Array array, int index)
		{
			InitHashtable();
			parameters.CopyTo(array,index);
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// The enumerator walks the cached Hashtable, so its items are DictionaryEntry values
		/// holding a name and a value.
		/// </summary>
		public virtual IEnumerator GetEnumerator()
		{
			InitHashtable();
			return parameters.GetEnumerator();
		}
		#endregion

		#region Indexer
		public virtual string this[string name] 
		{
			get 
			{
				InitHashtable();
				// Hashtable returns null for an unknown key, so a missing attribute reads as null
				// rather than throwing.
				return (string)parameters[name];
			}
			set 
			{
				InitHashtable();
				// Setting an unknown name adds it and setting an existing one replaces it, first
				// in the cache and then in the module.
				parameters[name] = value;
				KRCSyncModuleCommands.SetUserAttribute(fileName, name, value);
			}
		}
		#endregion

		#region Methods
		public virtual void Add(string name, string value)
		{
			InitHashtable();
			// Hashtable.Add throws ArgumentException when the name already exists, which happens
			// before the service is called; overwriting goes through the indexer instead.
			parameters.Add(name, value);
			KRCSyncModuleCommands.SetUserAttribute(fileName, name, value);
		}

		public virtual bool ContainsName(string name)
		{
			InitHashtable(); 
			return parameters.ContainsKey(name);
		}

		public virtual bool ContainsValue(string value)
		{
			InitHashtable();
			return parameters.ContainsValue(value);
		}

		#endregion
	}
}
