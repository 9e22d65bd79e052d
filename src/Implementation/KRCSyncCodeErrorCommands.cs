/*
 * Fetches the list of code errors for one file from a COM service and turns the parallel arrays it
 * returns into an array of ErrorItem values. The service object is created on first use and cached
 * in a static field for every later call, while the factory used to create it is released at once.
 * COM failures are rethrown through ComError.Handling together with the service's error interface.
 */
using System.Runtime.InteropServices;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCSyncCodeErrorCommands
	{
		#region Copy-On-Write object instance
		private static Cross3Krc.ICKSyncCodeError _syncCodeError;
		#endregion

		#region ICKSyncCodeError
		private static Cross3Krc.ICKSyncCodeError SyncCodeError 
		{	
			get
			{
				// The service is created only once; later reads return the cached object.
				if (_syncCodeError == null)
				{
					Cross3Krc.KrcServiceFactory factory = new Cross3Krc.KrcServiceFactoryClass();
					_syncCodeError = (Cross3Krc.ICKSyncCodeError) factory.GetService("WBC_KrcLib.SyncCodeError", "KrcFile");
					// The factory is only needed to obtain the service, so its COM reference is
					// released right away while the service object itself stays referenced.
					if (Marshal.IsComObject(factory))
						Marshal.ReleaseComObject(factory);
				}
				return _syncCodeError;
			}
		}
		#endregion

		#region Constructors
		private KRCSyncCodeErrorCommands(){}
		#endregion

		#region Methods
		public static ErrorItem[] List(string fullName)
		{
			object moduleName = null;
			object lines = null;
			object columns = null;
			object numbers = null;
			object paraText = null;
            
			try
			{
				// When no service could be obtained the call is skipped, moduleName stays null and
				// the method ends by returning an empty array.
				if (SyncCodeError != null)
					SyncCodeError.List(fullName, ref moduleName, ref lines, ref columns, ref numbers, ref paraText);
			}
			catch(COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncCodeError, err);
			}

			// The service fills five parallel arrays indexed alike, and the module name array sets
			// the count: two errors give two ErrorItem values, with error[1] built from element 1
			// of each array.
			if (moduleName != null)
			{

                string[] errModuleName;
				int[] errLine;
				int[] errColumn;
				int[] errNumber;
				string[] errParaText;

				errModuleName = (string[])moduleName;
				errParaText = (string[])paraText;
				errLine = (int[])lines;
				errColumn = (int[])columns;
				errNumber = (int[])numbers;

				ErrorItem[] error = new ErrorItem[errModuleName.Length];
				for(int i = 0; i < errModuleName.Length; i++)
				{
					error[i].KrlModule  = errModuleName[i];
					error[i].Line		= errLine[i];
					error[i].Column		= errColumn[i];
					error[i].ErrorNumber= errNumber[i];
					error[i].Parameter  = errParaText[i];				
				}
				return error;		
			}
			return new ErrorItem[0];
		}
		#endregion
	}
}
