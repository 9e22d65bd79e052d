/*
 * Wraps a lazily created COM file service in static methods that copy, move, create, delete, list
 * and describe controller files, and that map between full names and KRC names. Each method passes
 * its arguments on, converts flag and attribute enums to integers, and casts results returned as
 * object to typed arrays. GetProperties receives the file size and three timestamps as split
 * 32-bit parts plus bias values, which ItemProperties joins into a length and DateTime values. Any
 * COMException is rethrown as the exception ComError.Handling builds from the service's error
 * interface and the original error.
 */
using System.Runtime.InteropServices;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCSyncFileCommands
	{
		#region Copy-On-Write object instance
		private static Cross3Krc.ICKSyncFile _syncFile;
		#endregion

		#region ICKSyncFileCommon
		private static Cross3Krc.ICKSyncFile SyncFile
		{
			get
			{
				// The service is created on the first read only and kept in the static field; the
				// factory used to get it is released straight away.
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

		#region Constructors
		private KRCSyncFileCommands()
		{
		}
		#endregion

		#region Methods
		public static void Copy(string sourceName, string destinationName, CopyFlags flags)
		{
			try
			{
				SyncFile.Copy(sourceName, destinationName, (int)flags);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		/// <summary>
		/// Reads a whole file into memory; the service returns an object that is cast to a byte
		/// array.
		/// </summary>
		public static byte[] CopyFile2Mem(string sourceName, CopyFlags flags)
		{
			try
			{
				return (byte[])SyncFile.CopyFile2Mem(sourceName, (int)flags);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		/// <summary>
		/// Does the inverse of CopyFile2Mem, writing the given bytes to the destination name under
		/// the same kind of copy flags.
		/// </summary>
		public static void CopyMem2File(byte[] contents, string destinationName, CopyFlags flags)
		{
			try
			{
				SyncFile.CopyMem2File(contents, destinationName, (int)flags);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static void Move(string sourceName, string destinationName, CopyFlags flags)
		{
			try
			{
				SyncFile.Move(sourceName, destinationName, (int)flags);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static void CreateFile(string fullName, ItemTypes type, ModuleParts modulePart, string templateName, bool createAlways)
		{
			try
			{
				SyncFile.Create(fullName, type, modulePart, templateName, createAlways);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static void Delete(string fullName, bool deleteAlways)
		{
			try
			{
				SyncFile.Delete(fullName, deleteAlways);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static ItemProperties GetProperties(string name, ItemPropertyFlags mask)
		{
			try
			{
				// Each value starts at zero or empty because ref arguments must be definitely
				// assigned before the call; the service overwrites them.
				int		objType = 0;
				string	fileName = string.Empty;
				int		lowSize = 0;
				int		highSize = 0;
				int		attributes = 0;
				int		lowTimeCreated = 0;
				int		highTimeCreated = 0;
				int		biasCreated = 0;
				int		lowTimeAccess = 0;
				int		highTimeAccess = 0;
				int		biasAccess = 0;
				int		lowTimeModified = 0;
				int		highTimeModified = 0;
				int		biasModified = 0;
				int		editMode = 0;

				SyncFile.GetProperties(
					name,
					(int)mask,
					ref objType,
					ref fileName,
					ref lowSize,
					ref highSize,
					ref attributes,
					ref lowTimeCreated,
					ref highTimeCreated,
					ref biasCreated,
					ref lowTimeAccess,
					ref highTimeAccess,
					ref biasAccess,
					ref lowTimeModified,
					ref highTimeModified,
					ref biasModified,
					ref editMode);
				// The size and each timestamp come back as low and high 32-bit halves, with a bias
				// in minutes for each time, and the ItemProperties constructor recombines them:
				// lowSize -1 with highSize 0 becomes a length of 4294967295.
				return new ItemProperties(objType, fileName, lowSize, highSize, attributes, lowTimeCreated, highTimeCreated, biasCreated, lowTimeAccess, highTimeAccess, biasAccess, lowTimeModified, highTimeModified, biasModified, editMode);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static string GetFullName(string krcName)
		{
			try
			{
				// GetFullName and GetKrcName convert in opposite directions between a KRC name and
				// a full name, and each returns the service's string unchanged.
				return SyncFile.GetFullName(krcName);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static string GetKrcName(string fullName)
		{
			try
			{
				return SyncFile.GetKrcName(fullName);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static void SetAttribute(string fullName, ItemAttributes attibutes, ItemAttributes mask)
		{
			try
			{
				SyncFile.SetAttribute(fullName, (int)attibutes, (int)mask);
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}

		public static string[] NameList(string path, ItemTypes type, ItemListFlags flags, out string[] infos)
		{
			try
			{
				// Both start null and are filled by the service through ref; the names come back
				// as the return value and the matching infos through the out parameter, each cast
				// to a string array.
				object folders = null; object subInfos = null;
				SyncFile.NameList(path, (int)type, (int)flags, ref folders, ref subInfos);
				infos = (string[])subInfos;
				return (string[])folders;
			}
			catch (COMException err)
			{
				throw ComError.Handling((Cross3Krc.IKSyncError)SyncFile, err);
			}
		}
		#endregion
	}
}
