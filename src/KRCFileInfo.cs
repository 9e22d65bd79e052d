/*
 * Wraps one path as a FileSystemInfo for either the controller or local disk. The constructor
 * decides once which it is. For KRC:\ paths it keeps the expanded KRC:\ form in krcPath and an
 * absolute form in FullPath. Later members choose between these by isKrcFile.
 */
using System;
using System.IO;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	/// <summary>
	/// A file on the controller (KRC:\ path) or on local disk.
	/// </summary>
	public class KRCFileInfo : FileSystemInfo
	{
		private string name;
		private string krcPath;
		private bool isKrcFile;

		public KRCFileInfo(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (path == string.Empty)
				throw new ArgumentOutOfRangeException("path", path, "path is empty!");
			// A path already in absolute KRC form is refused here, so callers must pass a KRC:\ or
			// local path.
			if (SystemInfo.IsAbsoluteKRCPath(path))
				throw new ArgumentOutOfRangeException("path", path, "Direct mirror file Access Not allowed!");

			this.OriginalPath = path;
			if (SystemInfo.IsKRCPath(path, true))
			{
				this.krcPath = SystemInfo.ExpandToKRCPath(path);
				FullPath = SystemInfo.ExpandToAbsoluteKRCPath(krcPath);
				isKrcFile = true;
			}
			else
			{
				FullPath = Path.GetFullPath(path);
			}
			this.name = Path.GetFileName(FullPath);
		}

		public override bool Exists
		{
			// Both kinds of path are checked with File.Exists on FullPath, so a folder gives
			// false.
			get { return File.Exists(FullPath); }
		}

		public override string FullName
		{
			get
			{
				if (isKrcFile)
					return krcPath;
				else
					return FullPath;
			}
		}

		public override string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The module's user attributes (&amp;PARAM header lines).
		/// </summary>
		public KRLUserAttributeCollection UserAttributes
		{
			// Each read builds a new collection from FullName, which for controller files is the
			// KRC:\ form, not FullPath.
			get { return new KRLUserAttributeCollection(FullName); }
		}

		public override void Delete()
		{
			if (isKrcFile)
				KRCSyncFileCommands.Delete(FullName, true);
			else
				File.Delete(FullName);
		}

		public override string ToString()
		{
			// Gives the path exactly as passed to the constructor, not its expanded form.
			return OriginalPath;
		}
	}
}
