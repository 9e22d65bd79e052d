using System.IO;
using BelneVel.KrcFileLib.Implementation;
using System;
namespace BelneVel.KrcFileLib
{
	///<summary>Exposes static methods for creating, moving, and enumerating 
	///through directories and subdirectories.</summary>
	/// <remarks>
	/// This class cannot be inherited and is at the same time the counterpart to the System.IO-Class Directory.
	/// </remarks>
	public sealed class KRCDirectory
	{
		#region Defult operator that avoids to create instances from the class.
		private KRCDirectory()	//private Construktor, no other parts can create an instance.
		{
		}
		#endregion

		#region Members

		/// <summary>
		/// Create works on the local path, which for a KRC path is its mirror directory.
		/// </summary>
		public static KRCDirectoryInfo CreateDirectory(string path)
		{
			KRCDirectoryInfo directory = new KRCDirectoryInfo(path);
			directory.Create();
			return directory;
		}
		
		/// <summary>
		/// Only the KRC:\ prefix routes to the controller. Other paths use Directory.Delete, which
		/// with false throws on a non-empty directory.
		/// </summary>
		public static void Delete(string path)
		{
			// Determine the system for the directory
			if (SystemInfo.IsKRCPath(path))
			{
				KRCSyncFileCommands.Delete(path, true);
			}
			else
			{
				Directory.Delete(path, false);
			}
		}

		///<summary>Determines whether the given path refers to an existing directory on disk.</summary>
		public static bool Exists(string path)
		{
			// KRC paths are checked through their local mirror copy. Null or empty input expands
			// to null or empty, for which Directory.Exists returns false.
			return Directory.Exists(SystemInfo.ExpandToAbsoluteKRCPath(path));
		}

		/// <summary> Gets the date and time the directory was created.</summary>
		public static DateTime GetCreationTime(string path)
		{
			// KRCFile already branches between controller and disk, so directories share its time
			// lookups.
			return KRCFile.GetCreationTime(path);
		}

		/// <summary> Gets the date and time the directory was last written to.</summary>
		public static DateTime GetLastWriteTime(string path)
		{
			return KRCFile.GetLastWriteTime(path);
		}

		/// <summary> Gets the date and time, in coordinated universal time (UTC), that the specified file or directory was last accessed.</summary>
		public static DateTime GetLastAccessTime(string path)
		{
			return KRCFile.GetLastAccessTime(path);
		}

		/// <summary> Gets all subdirectory names in the specified directory.</summary>
		public static string[] GetDirectories(string path)
		{
			return GetDirectories(path,"*");
		}

		/// <summary> Gets the names of subdirectories in names with a search pattern</summary>
		/// <remarks>The searchPattern-Argument is assed to the namePath. 
		/// The Windows wildCards Asterisk (*) and00 Question Mark (?) 
		/// can be used inside both path-arguments to form the search pattern.</remarks>
		public static string[] GetDirectories(string path, string searchPattern)
		{
			//Checks
			if ( path == null ) 
			{
				throw new ArgumentNullException("path");
			}
            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }
            if (searchPattern == null)
            {
                throw new ArgumentNullException("searchPattern");
            }
            if (searchPattern == string.Empty)
            {
                throw new ArgumentOutOfRangeException("searchPattern", searchPattern, "searchPattern is empty!");
            }
            // Mirror paths are refused so that controller files are reached only in KRC:\ form.
            if (SystemInfo.IsAbsoluteKRCPath(path))
            {
                throw new ArgumentOutOfRangeException("path", path, "Direct mirror file Access Not allowed!");
            }

			string[] names = null;

			// Only the KRC:\ prefix routes to the controller. Slash syntax and all other paths go
			// to Directory.GetDirectories.
			if(SystemInfo.IsKRCPath(path))
			{
				// An empty pattern makes Path.Combine return path unchanged, so the controller is
				// asked for the directory itself rather than for a literal *.
				if(searchPattern == "*")
				{
					searchPattern = string.Empty;
				}
				string[] dirs;
				names = KRCSyncFileCommands.NameList(Path.Combine(path, searchPattern)
													  , ItemTypes.AllDirectories
													  , ItemListFlags.None
													  , out dirs);
			}
			else
			{
				names = Directory.GetDirectories(path, searchPattern);
			}
			return names;
		}
		
		#region GetFiles()
		/// <summary> Gets the names of files in the specified path.
		/// <para>If the any part in the file-path does not exist the funktion returns an empty string array.</para></summary>
		/// <param name="path">The complete search path for analyzing one or more files.</param>
		/// <example><code>Example code can be found in the 
		/// <see cref="BelneVel.KrcFileLib.Implementation.KRCInfo"/> Class.
		/// </code></example>
		/// <returns>A string array containing the names of the files in the specified directory matching the path.</returns>
		public static string[] GetFiles(string path)
		{ 
			return GetFiles(path, "*"); 
		}

		/// <summary> Gets the names of files in the specified path.
		/// <para>GetFiles returns an empty string array if the directory path does not exist</para></summary>
		/// <returns>A string array containing the names of the files in the 
		/// specified directory matching the filter.</returns>
		/// <param name="path">The complete search path for analyzing one or more files.
		/// <para>Path-wildcard characters are only allowed in the last Directory-Section of the path.</para></param>
		/// <param name="searchPattern">The search pattern used for filtering the result-list.
		/// We found this to be quite usefull for KRC, because sourc- and pak-files are not found 
		/// with simple an extension-wildcard like "*.*" (and so on).</param>
		/// <example><code>Example code can be found in the <see cref="BelneVel.KrcFileLib.Implementation.KRCInfo"/> Class.</code></example>
		public static string[] GetFiles(string path, string searchPattern)
		{			
			//Check if the file path is anywise valid.
			if ( path == null ) 
			{
				throw new ArgumentNullException("path");
			}
            if (path == string.Empty)
            {
                throw new ArgumentOutOfRangeException("path", path, "path is empty!");
            }
            if (searchPattern == null)
            {
                throw new ArgumentNullException("searchPattern");
            }
            if (searchPattern == string.Empty)
            {
                throw new ArgumentOutOfRangeException("searchPattern", searchPattern, "searchPattern is empty!");
            }
            if (SystemInfo.IsAbsoluteKRCPath(path))
			{
				throw new ArgumentOutOfRangeException("path", path, "Direct mirror file Access Not allowed!");
			}
			
			string[] names;
			if(SystemInfo.IsKRCPath(path))
			{
				// Same * handling as GetDirectories. AllFiles selects binary, text and module
				// items.
				if(searchPattern == "*")
				{
					
					searchPattern = string.Empty;
				}
				string[] dirs;
				names = KRCSyncFileCommands.NameList(Path.Combine(path, searchPattern)
					, ItemTypes.AllFiles
					, ItemListFlags.None
					, out dirs);
			}
			else
			{
				names = Directory.GetFiles(path, searchPattern);
			}
			return names;
		}
		#endregion GetFiles()

		/// <summary> Gets all file system entries in the specified directory.</summary>
		public static string[] GetFileSystemEntries(string path)
		{
			return GetFileSystemEntries(path, "*");
		}

		/// <summary> Gets an array of all file system entries that match a search pattern in the specified path.</summary>
		public static string[] GetFileSystemEntries(string path, string searchPattern)
		{
			// Directories come first, then files. Both calls apply the same argument checks and
			// pattern, and an exception from either propagates.
			string[] dirs = GetDirectories(path, searchPattern);
			string[] files = GetFiles(path, searchPattern);
			
			string[] result = new string[dirs.Length + files.Length];

			dirs.CopyTo(result,0);
			files.CopyTo(result, dirs.Length);

			return result;
		}
        #endregion
    }
}
