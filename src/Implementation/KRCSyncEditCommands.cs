/*
 * Exposes static pass-through methods for opening a file for editing, reading and changing its
 * lines, and closing it again, all through one lazily created COM edit service. Open returns an
 * integer handle, and the line methods, GetProperties, Redeclare, SelectLine and Close take that
 * handle, so callers open first, work with the handle and close last. OpenCloseRedeclare works by
 * file name and takes no handle. Each COMException is rethrown as the exception ComError.Handling
 * builds from the edit service's error interface and the original error.
 */
using System;
using System.Runtime.InteropServices;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCSyncEditCommands
	{

		#region Copy-On-Write object instance
		private static Cross3Krc.ICKSyncEdit2 _syncEdit;
		#endregion

		#region ICKSyncFileCommon
		private static Cross3Krc.ICKSyncFile _syncFile;
		/// <summary>
		/// On the first read this is created from the factory and then cached in the static field;
		/// the factory's COM reference is released once the service is obtained.
		/// </summary>
		private static Cross3Krc.ICKSyncFile SyncFile
		{
			get
			{
				if (_syncFile == null)
				{
					Cross3Krc.KrcServiceFactory factory = new Cross3Krc.KrcServiceFactoryClass();
					_syncFile = (Cross3Krc.ICKSyncFile) factory.GetService("WBC_KrcLib.SyncFile", "KrcFile");
					if (Marshal.IsComObject(factory))
						Marshal.ReleaseComObject(factory);
				}
				return _syncFile;
			}
		}
		#endregion

		#region ICKSyncEdit
		/// <summary>
		/// On the first read a new factory supplies the edit service, which is cast to ICKSyncEdit2
		/// and cached for all later calls; the factory is released at once.
		/// </summary>
		private static Cross3Krc.ICKSyncEdit2 SyncEdit 
		{	
			get
			{
				if (_syncEdit == null)
				{
					Cross3Krc.KrcServiceFactory factory = new Cross3Krc.KrcServiceFactoryClass();
					_syncEdit = (Cross3Krc.ICKSyncEdit2) factory.GetService("WBC_KrcLib.SyncEdit", "KrcFile");
					if (Marshal.IsComObject(factory))
						Marshal.ReleaseComObject(factory);
				}
				return _syncEdit;
			}
		}
		#endregion
	
		#region Ctor
		/// <summary>
		/// The constructor is private so the class cannot be instantiated; all members are static.
		/// </summary>
		private KRCSyncEditCommands(){}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the handle the service hands out, which is the value Close and the line methods
		/// expect; the open mode is passed as its integer value.
		/// </summary>
		public static int Open(string fullName, BelneVel.KrcFileLib.OpenModes openMode, BelneVel.KrcFileLib.EditModes editMode, string dbModule, string dbErrorKey)
		{
			try
			{
				return SyncEdit.Open(fullName, (int)openMode, editMode, dbModule, dbErrorKey);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void Close(int handle, bool save)
		{
			// A handle of -1 is rejected before the service is called, so the caller gets an
			// ArgumentOutOfRangeException instead of a COM error.
			if (handle == -1) 
				throw new ArgumentOutOfRangeException("handle", handle, "Handle is invalid!");

			try
			{
				SyncEdit.Close(handle, save);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void DeleteLines(int handle, int start, int count)
		{
			try
			{
				SyncEdit.DeleteLines(handle, start, count);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static string[] GetLines(int handle, int start, int count)
		{
			try
			{
				// The service returns the lines as an object that is cast to a string array; any
				// other runtime type raises InvalidCastException, which the catch does not
				// convert.
				return (string[])SyncEdit.GetLines(handle, start, count);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void GetProperties(int handle, out int lineCount, out CodeTypes type)
		{
			try
			{
				// Both values start at zero because ref arguments must be assigned before the
				// call; the service overwrites them, and the code type is then cast to the
				// library's CodeTypes.
				Cross3Krc.EKCodeType codeType = 0;
				lineCount = 0;
				SyncEdit.GetProperties(handle, ref lineCount, ref codeType);
				type = (CodeTypes)codeType;
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void InsertLines(int handle, int start, string[] lines)
		{
			try
			{
				SyncEdit.InsertLines(handle, start, lines);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void Redeclare(int handle, string variableName, string variableType, string variableValue)
		{
			try
			{
				SyncEdit.Redeclare(handle, variableName, variableType, variableValue);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void ReplaceLines(int handle, int start, int count, string[] lines)
		{
			try
			{
				SyncEdit.ReplaceLines(handle, start, count, lines);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

		public static void SelectLine(int handle, int line, string options)
		{
			try
			{
				SyncEdit.SelectLine(handle, line, options);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
			}
		}

        public static void OpenCloseRedeclare(EditModes editMode, string fileName, string variableName, string variableType, string variableValue)
        {
            try
            {
                // No handle is involved here, so this call works without Open or Close from this
                // class.
                SyncEdit.OpenCloseRedeclare(editMode, fileName, variableName, variableType, variableValue);
            }
            catch (COMException err)
            {
                throw ComError.Handling((Cross3Krc.IKSyncError)SyncEdit, err);
            }
        }

		#endregion
	}
}
