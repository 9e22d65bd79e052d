/*
 * Wraps a module service, obtained over COM, in the Begin/End asynchronous pattern for module
 * properties, user attributes and dependency lists. Each Begin method creates a
 * KRCModuleAsyncResult tagged with its command and passes it to the service as the callback
 * object, along with its job id. The service later calls the matching On method, which stores the
 * result through SetCompleted. The End method checks that the result belongs to its command, waits
 * until it completes, rethrows any stored error and returns the value in results[0].
 */
namespace BelneVel.KrcFileLib.Implementation
{
	using System;
	using System.Collections.Specialized;
	using PrimaryInterOp.Cross3Krc;
	using System.Runtime.InteropServices;

	/// <summary>
	/// asyncronous specific commands on a krl module
	/// </summary>
	public sealed class KRCAsyncModuleCommands
	{
		/// <summary>
		/// Holds the service after the first access to AsyncModule; every Begin call afterwards
		/// reuses this one instance.
		/// </summary>
		private static ICKAsyncModule _asyncModule = null;

		private static ICKAsyncModule AsyncModule
		{
			get
			{
				if (_asyncModule == null)
				{
					KrcServiceFactory factory = new KrcServiceFactoryClass();
					// The service is kept while the factory is not, so the factory's COM reference
					// is released as soon as the service has been fetched.
					_asyncModule = (ICKAsyncModule)factory.GetService("WBC_KrcLib.AsyncModule", "KrcFileLib");
					if (Marshal.IsComObject(factory))
						Marshal.ReleaseComObject(factory);
				}
				return _asyncModule;
			}
		}

		/// <summary>
		/// The private constructor prevents instances; all access goes through the static Begin and
		/// End methods.
		/// </summary>
		private KRCAsyncModuleCommands()
		{ }

		/// <summary>
		/// Begins the asyncronous <see cref="KRCSyncModuleCommands.GetProperties"/>
		/// call. Use <see cref="EndGetProperties"/> to get the operation results
		/// </summary>
		public static IAsyncResult BeginGetProperties(string name, ModuleInfoPropertyFlags mask, AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.GetProperties, callback, asyncState);
			// The result object doubles as the callback sink, so the service reports completion
			// through OnGetProperties on this same instance.
			AsyncModule.GetProperties(res, res.jobID, name, (int)mask);
			return res;
		}
		public static ModuleProperties EndGetProperties(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.GetProperties, asyncResult);
			// By this point CheckEndCommand has waited for completion and rethrown any error, so
			// results[0] holds what OnGetProperties stored.
			return (ModuleProperties) ((KRCModuleAsyncResult) asyncResult).results[0];
		}

		/// <summary>
		/// Begins the asyncronous <see cref="KRCSyncModuleCommands.GetUserAttribute"/>
		/// call. Use <see cref="EndGetUserAttribute"/> to get the operation results
		/// </summary>
		public static IAsyncResult BeginGetUserAttribute(string fullName, string attribute,
															AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.GetUserAttribute, callback, asyncState);
			AsyncModule.GetUserAttribute(res, res.jobID, fullName, attribute);
			return res;
		}

		public static string EndGetUserAttribute(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.GetUserAttribute, asyncResult);
			return (string) ((KRCModuleAsyncResult) asyncResult).results[0];
		}

		public static IAsyncResult BeginModuleDependenciesList(Interpreters interpreter,
			AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.ModuleDependenciesList,callback, asyncState);
			AsyncModule.ModuleDependenciesList(res, res.jobID, interpreter);
			return res;
		}
		public static string[] EndModuleDependenciesList(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.ModuleDependenciesList, asyncResult);
			return (string[]) ((KRCModuleAsyncResult) asyncResult).results[0];
		}

		public static IAsyncResult BeginSetProperties(string fullName, ModuleInfoPropertyFlags mask,
			bool visible, bool readable, string user, string comment,
			AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.SetProperties, callback, asyncState);
			AsyncModule.SetProperties(res, res.jobID, fullName, (int)mask, visible, readable, user, comment);
			return res;
		}

		public static void EndSetProperties(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.SetProperties, asyncResult);
		}

		public static IAsyncResult BeginSetUserAttribute(string fullName,
			string attribute, string value,
			AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.SetUserAttribute, callback, asyncState);
			AsyncModule.SetUserAttribute(res, res.jobID, fullName, attribute, value);
			return res;
		}

		public static void EndSetUserAttribute(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.SetUserAttribute, asyncResult);
		}

		public static IAsyncResult BeginUserAttributesList(string fullName,
			AsyncCallback callback, object asyncState)
		{
			KRCModuleAsyncResult res = new KRCModuleAsyncResult(KRCModuleAsyncResult.Commands.UserAttributesList, callback, asyncState);
			AsyncModule.UserAttributesList(res, res.jobID, fullName);
			return res;
		}

		public static NameValueCollection EndUserAttributesList(IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult.CheckEndCommand(KRCModuleAsyncResult.Commands.UserAttributesList, asyncResult);
			return (NameValueCollection) ((KRCModuleAsyncResult) asyncResult).results[0];
		}

		/// <summary>
		/// Holds the state of one pending call and receives the service's callbacks for it. Each On
		/// method completes the object with its own value, or with no value for the two Set
		/// commands.
		/// </summary>
		private class KRCModuleAsyncResult : KRCAsyncResult, ICKCallbackModule
		{
			internal enum Commands
			{
				GetProperties,
				ModuleDependenciesList,
				GetUserAttribute,
				UserAttributesList,
				SetUserAttribute,
				SetProperties,
			}

		/// <summary>
		/// Fixed at construction; CheckEndCommand compares it to the caller's command so that, for
		/// example, EndSetProperties rejects a result started by BeginGetUserAttribute.
		/// </summary>
		private Commands command;

		public KRCModuleAsyncResult(Commands command, AsyncCallback ac, object asyncState) : base(ac, asyncState)
		{
			this.command = command;
		}

		internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
		{
			KRCModuleAsyncResult ar = asyncResult as KRCModuleAsyncResult;
			if (asyncResult == null)
				throw new ArgumentNullException(nameof(asyncResult));
			if (ar == null)
				throw new ArgumentException("Wrong AsyncResult", nameof(asyncResult));
			if (ar.command != command)
				throw new ArgumentException("Wrong AsyncResult", nameof(asyncResult));

			// A second End call on the same result throws here; the flag is set before waiting, so
			// a repeat call is refused even while the first one is still blocked.
			if (ar.endXXXCalled)
				throw new InvalidOperationException("EndXXX called twice!");

			ar.endXXXCalled = true;

			// Blocks the caller until the callback has called SetCompleted; an already completed
			// result returns at once.
			if (!((IAsyncResult)ar).IsCompleted)
				ar.waitHandle.WaitOne();

			//rethrow any occured exception
			ar.ThrowOnError();
		}

		#region ICKCallbackModule members

		public void OnGetProperties(int nJobId, EKSourceType eSourceType, int nDataSize,
			int nSourceSize,
			int nSonCounter,
			int nRelease,
			bool bPredefined,
			bool bOldParent,
			bool bParent,
			bool bVisible,
			bool bReadable,
			bool bErrors,
			bool bChanged,
			bool bHasData,
			string bstrUser,
			string bstrComment,
			EKItemState eItemState0,
			EKItemState eItemState1)
		{
			// Copies each callback argument into the struct field of the same meaning; the
			// source-type and item-state values are converted to the library's enums by numeric
			// value.
			ModuleProperties prop;
			prop.SourceType = (SourceTypes)eSourceType;
			prop.DataSize = nDataSize;
			prop.SourceSize = nSourceSize;
			prop.SonCounter = nSonCounter;
			prop.Release = nRelease;
			prop.Predefined = bPredefined;
			prop.OldParent = bOldParent;
			prop.Parent = bParent;
			prop.Visible = bVisible;
			prop.Readable = bReadable;
			prop.Errors = bErrors;
			prop.Changed = bChanged;
			prop.HasData = bHasData;
			prop.User = bstrUser;
			prop.Comment = bstrComment;
			prop.ItemState0 = (ItemStates)eItemState0;
			prop.ItemState1 = (ItemStates)eItemState1;

			this.SetCompleted(prop);
		}

		/// <summary>
		/// The dependency list arrives as an object; EndModuleDependenciesList later casts it to
		/// string[].
		/// </summary>
		public void OnModuleDependenciesList(int nJobId, object varDependencies)
		{
			SetCompleted(varDependencies);
		}

		public void OnGetUserAttribute(int nJobId, string bstrValue)
		{
			SetCompleted(bstrValue);
		}

		/// <summary>
		/// Pairs names[i] with values[i], so names {a, b} with values {x, y} give a=x and b=y;
		/// values needs at least as many entries as names.
		/// </summary>
		public void OnUserAttributesList(int nJobId, object varNames, Object varValues)
		{
			string[] names = (string[]) varNames;
			string[] values = (string[]) varValues;
			// Sizing the collection with names.Length reserves room for every pair before the loop
			// runs.
			NameValueCollection nameValuePair = new NameValueCollection(names.Length);

			for (int i = 0; i < names.Length; ++i)
			{
				// If a name repeats, NameValueCollection.Add keeps both values under that one key,
				// and Get returns them joined with a comma.
				nameValuePair.Add(names[i], values[i]);
			}
			SetCompleted(nameValuePair);
		}

		/// <summary>
		/// Carries no data, so the matching End method only checks the command and rethrows any
		/// error.
		/// </summary>
		public void OnSetUserAttribute(int nJobId)
		{
			SetCompleted();
		}
		public void OnSetProperties(int nJobId)
		{
			SetCompleted();
		}

		#endregion
	}
}
}
