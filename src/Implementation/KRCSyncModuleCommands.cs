/*
 * Reads and writes module properties and user attributes through a lazily created COM module
 * service. GetProperties lets the service write straight into the fields of a new
 * ModuleProperties, then converts the three values the interop layer returns in its own enum
 * types. UserAttributesList turns two parallel arrays of names and values into a Hashtable, which
 * KRLUserAttributeCollection keeps as its cache. Every COMException is rethrown through
 * ComError.Handling with the service's error interface.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCSyncModuleCommands
	{
		#region Copy-On-Write object instance
		private static Cross3Krc.ICKSyncModule _syncModule;
		#endregion

		#region ICKSyncModule
		/// <summary>
		/// The first read creates the service through a fresh factory, releases the factory and
		/// caches the service for all later calls.
		/// </summary>
		private static Cross3Krc.ICKSyncModule SyncModule 
		{	
			get
			{
				if (_syncModule == null)
				{
					Cross3Krc.KrcServiceFactory factory = new Cross3Krc.KrcServiceFactoryClass();
					_syncModule = (Cross3Krc.ICKSyncModule) factory.GetService("WBC_KrcLib.SyncModule", "KrcFile");
					if (Marshal.IsComObject(factory))
						Marshal.ReleaseComObject(factory);
				}
				return _syncModule;
			}
		}
		#endregion

		#region Constructors
		private KRCSyncModuleCommands() {}
		#endregion

		#region Methods
		public static ModuleProperties GetProperties(string fullName, ModuleInfoPropertyFlags mask)
		{
			try
			{
				// Most outputs go straight into prop's members by ref, which the language allows
				// only for fields; the source type and both item states come back as interop enum
				// types, so they pass through locals and are cast afterwards.
				ModuleProperties prop = new ModuleProperties();
				Cross3Krc.EKItemState itemState0 = 0;
				Cross3Krc.EKItemState itemState1 = 0;
				Cross3Krc.EKSourceType type = Cross3Krc.EKSourceType.eKST_Undefined;
				SyncModule.GetProperties(
					fullName,
					(int)mask,
					ref type, ref prop.DataSize, ref prop.SourceSize, 
					ref prop.SonCounter, ref prop.Release, ref prop.Predefined, 
					ref prop.OldParent, ref prop.Parent, ref prop.Visible, 
					ref prop.Readable, ref prop.Errors, ref prop.Changed, 
					ref prop.HasData, ref prop.User, ref prop.Comment, ref itemState0, ref itemState1);
				prop.SourceType = (SourceTypes)type;
				prop.ItemState0 = (ItemStates)itemState0;
				prop.ItemState1 = (ItemStates)itemState1;
				return prop;
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}
		
		public static string GetUserAttribute(string fullName, string attribute)
		{
			try
			{
				return SyncModule.GetUserAttribute(fullName,attribute);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}

		public static string[] ModuleDependenciesList(Interpreters interpreter)
		{
			try
			{
				// The dependency list comes back as an object and is cast to a string array.
				return (string[])SyncModule.ModuleDependenciesList(interpreter);				
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}

		public static void SetProperties(string fullName, ModuleInfoPropertyFlags mask, bool visible, bool readable, string user, string comment)
		{
			try
			{
				SyncModule.SetProperties(fullName, (int)mask, visible, readable, user, comment);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}

		public static void SetUserAttribute(string fullName, string attribute, string value)
		{
			try
			{
				SyncModule.SetUserAttribute(fullName, attribute, value);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}

		public static Hashtable UserAttributesList(string fullName)
		{
			try
			{
				object attributes = null; object values = null;
				// The service fills two parallel arrays and element i of the names is paired with
				// element i of the values, so names {"a","b"} with values {"1","2"} give a table
				// holding a→1 and b→2.
				SyncModule.UserAttributesList(fullName, ref attributes, ref values);
				string[] attr = (string[])attributes;
				string[] vals = (string[])values;
				Hashtable result = new Hashtable(attr.Length);
				for (int i = 0; i < attr.Length; i++)
				{
					// Hashtable.Add throws ArgumentException on a duplicate name, so a repeated
					// attribute name ends the method with that exception, which the COMException
					// handler does not catch.
					result.Add(attr[i], vals[i]);
				}
				return result;
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncModule, err);
			}
		}
		#endregion
	}
}
