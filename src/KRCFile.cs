/*
 * Returns a file's creation, last-write or last-access time. A KRC:\ path is asked of the
 * controller's file commands with a flag for just that one time, and any other path goes to
 * System.IO.File.
 */
using System;
using System.IO;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	/// <summary>
	/// Static methods for files on the controller (KRC:\ paths) and on local disk.
	/// </summary>
	public sealed class KRCFile
	{
		/// <summary>
		/// The private constructor stops instances from being made, so the class is used only
		/// through its static methods.
		/// </summary>
		private KRCFile()
		{
		}

		public static DateTime GetCreationTime(string path)
		{
			if (SystemInfo.IsKRCPath(path))
				return KRCSyncFileCommands.GetProperties(path, ItemPropertyFlags.TimeCreated).CreationTime;
			return File.GetCreationTime(path);
		}

		public static DateTime GetLastWriteTime(string path)
		{
			if (SystemInfo.IsKRCPath(path))
				return KRCSyncFileCommands.GetProperties(path, ItemPropertyFlags.TimeModified).LastWriteTime;
			return File.GetLastWriteTime(path);
		}

		public static DateTime GetLastAccessTime(string path)
		{
			if (SystemInfo.IsKRCPath(path))
				return KRCSyncFileCommands.GetProperties(path, ItemPropertyFlags.TimeAccess).LastAccessTime;
			return File.GetLastAccessTime(path);
		}
	}
}
