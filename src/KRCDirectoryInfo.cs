using System.Globalization;
using System.IO;
using BelneVel.KrcFileLib.Implementation;
using System;
namespace BelneVel.KrcFileLib
{
	///<summary>Exposes instance methods for creating, moving, and enumerating 
	///through directories and subdirectories.</summary>
	/// <remarks>
	/// This class is the counterpart to the System.IO-Class DirectoryInfo.
	/// </remarks>
	public class KRCDirectoryInfo : FileSystemInfo
	{
        #region Fields and Properties


		/// <summary>
		/// See base class for documentation.
		/// </summary>
		public override bool Exists
		{
			// For KRC items FullPath is the mirror directory, so existence is checked on local
			// disk.
			get { return System.IO.Directory.Exists(FullPath); }
		}

	

		/// <summary>
		/// See base class for documentation.
		/// </summary>
		public override string FullName
		{
			get
			{
				// KRC items report their KRC:\ form. KRCDirectory and KRCSyncFileCommands route
				// that form to the controller, and it passes the mirror-path guard.
				if (isKrcFile)
					return krcPath;
				else
					return FullPath;
			}
		}

		string name;


		/// <summary>
		/// What is the name of this directory?
		/// </summary>
		public override string Name
		{
			get { return name; }
		}
		string krcPath;

		bool isKrcFile;


		/// <summary>
		/// Gets the parent directory.
		/// </summary>
		/// <returns>Returns the parent directory, or null if this is the root diretory.</returns>
		/// <remarks>
		/// This method does not guarantee that the parent directory exists.
		/// </remarks>
		public KRCDirectoryInfo Parent 
		{
			get 
			{
				// Built from FullName, so the parent of a KRC directory stays in KRC:\ form and
				// passes the constructor checks again.
				string strDirName = System.IO.Path.GetDirectoryName(FullName);
				if (strDirName == null)
					return null;

				return new KRCDirectoryInfo(strDirName);
			}
		}


		/// <summary>
		/// Returns a new instance of the DirectoryInfo class.
		/// </summary>
		/// <param name="path">The path.</param>
		public KRCDirectoryInfo(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }
            if (SystemInfo.IsAbsoluteKRCPath(path))
            {
                throw new ArgumentOutOfRangeException("path", path, "Direct mirror file Access Not allowed!");
            }

			this.OriginalPath = path;
			// The two-argument IsKRCPath also accepts slash syntax and names the controller
			// resolves. krcPath keeps the KRC:\ form, while FullPath holds the mirror location.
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

			// Trailing separators are trimmed so that C:\a\b\ yields the name b rather than an
			// empty string.
			this.name = Path.GetFileName(FullPath.TrimEnd(new char[] {'\\', '/'}));

		}


		/// <summary>
		/// Returns the root directory, if one exists.
		/// </summary>
		/// <returns>Returns the root directory, or null it the current directory has no parent.  This can 
		/// happen for a root directory, or for a UNC share.</returns>
		public KRCDirectoryInfo Root
		{
			get 
			{
				string strDirName;
				// Every KRC item has KRC:\ as its root, whatever its depth.
				if(isKrcFile)
				{
					strDirName= "KRC:\\";
				}
				else
                {
					strDirName = System.IO.Path.GetPathRoot(FullName);
				}
				if (strDirName == null)
					return null;

				return new KRCDirectoryInfo(strDirName);
			}
		}

		#endregion


		#region Methods


		/// <summary>
		/// Create a directory.
		/// </summary>
		public void Create()
		{
			// Creates under FullPath, that is in the mirror for KRC items, without going through
			// the controller.
			System.IO.Directory.CreateDirectory(FullPath);
		}


		/// <summary>
		/// Create a sub directory.
		/// </summary>
		/// <param name="path">The relative path.</param>
		/// <returns>Returns the DirectoryInfo of the created directory.</returns>
		/// <exception cref="ArgumentNullException">If <paramref name="path"/> is null.</exception>
		/// <exception cref="ArgumentException">If <paramref name="path"/> is an absolute path or would 
		/// create a directory outside the current directory.</exception>
		public KRCDirectoryInfo CreateSubdirectory(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			string strFullName = System.IO.Path.Combine(FullPath, path);
			strFullName = System.IO.Path.GetFullPath(strFullName);
			
			// The combined, normalized path must start with FullPath and continue with a
			// separator. From C:\a, ..\ab gives C:\ab: the prefix C:\a matches, but the next
			// character b is no separator, so it is refused. A rooted path fails the prefix test.
			if (string.Compare(FullPath, 0, strFullName, 0, FullPath.Length, true, CultureInfo.InvariantCulture) != 0
				|| (strFullName.Length > FullPath.Length && "\\/".IndexOf(FullPath[FullPath.Length - 1]) < 0 && "\\/".IndexOf(strFullName[FullPath.Length]) < 0))
				throw new ArgumentException("Argument_InvalidSubPath", path);				

			System.IO.Directory.CreateDirectory(strFullName);

			// Built from FullName, so a child of a KRC directory keeps KRC:\ routing.
			return new KRCDirectoryInfo(System.IO.Path.Combine(FullName, path));
		}


		/// <summary>Deletes this DirectoryInfo.</summary>
		public override void Delete()
		{
			if (isKrcFile)
				KRCSyncFileCommands.Delete(FullName, true);
			else
				System.IO.Directory.Delete(FullName, false);
		}


		/// <summary>Moves a DirectoryInfo and its contents to a new path.</summary>
		public void MoveTo(string destDirName) 
		{
			if (isKrcFile)
				KRCSyncFileCommands.Move(FullName, destDirName, CopyFlags.Recursive);
			else
				System.IO.Directory.Move(FullName, destDirName);
		}


		/// <summary> Returns the subdirectories of the current directory.</summary>
		public KRCDirectoryInfo[] GetDirectories() 
		{
			return GetDirectories("*");
		}


		/// <summary> Returns an array of subdirectories that match the given search criteria.</summary>
		public KRCDirectoryInfo[] GetDirectories(string searchPattern) 
		{
			string[] result = KRCDirectory.GetDirectories(FullName, searchPattern);
			KRCDirectoryInfo[] dirs = new KRCDirectoryInfo[result.Length];
			for(int i=0; i<result.Length; ++i)
			{
				// Path.Combine returns result[i] unchanged when it is rooted, so both bare names
				// and full paths from the listing work.
				dirs[i] = new KRCDirectoryInfo( System.IO.Path.Combine(FullName, result[i]) );
			}
			return dirs;
		}


		/// <summary> Returns a file list from the current directory. </summary>
		public KRCFileInfo[] GetFiles() 
		{
			return GetFiles("*");
		}


		/// <summary> Returns a file list from the current directory matching the given search criteria.</summary>
		public KRCFileInfo[] GetFiles(string searchPattern) 
		{
			string[] result = KRCDirectory.GetFiles(FullName, searchPattern);
			KRCFileInfo[] files = new KRCFileInfo[result.Length];
			for(int i=0; i<result.Length; ++i)
			{
				files[i] = new KRCFileInfo( System.IO.Path.Combine(FullName, result[i]) );
			}
			return files;
		}


		/// <summary> Returns an array of strongly typed FileSystemInfo items representing all the files 
		/// and subdirectories in the current directory.</summary>
		public FileSystemInfo[] GetFileSystemInfos() 
		{
			return GetFileSystemInfos("*");
		}


		/// <summary> Returns an array of strongly typed FileSystemInfo items representing all the files 
		/// and subdirectories in the current directory.</summary>
		public FileSystemInfo[] GetFileSystemInfos(string searchPattern) 
		{
			KRCDirectoryInfo[] subDirs = GetDirectories(searchPattern);
			KRCFileInfo[] files = GetFiles(searchPattern);

			FileSystemInfo[] retval = new FileSystemInfo[subDirs.Length + files.Length];
			for(int i=0; i<subDirs.Length; ++i)
			{
				retval[i] = subDirs[i];
			}
			for(int i=0; i<files.Length; ++i)
			{
				retval[i+subDirs.Length] = files[i];
			}
			return retval;
		}


		/// <summary>
		/// See base class for documentation.
		/// </summary>
		public override string ToString() 
		{
			// Returns the path as passed to the constructor, not the normalized one.
			return OriginalPath;
		}
		#endregion
	}
}
