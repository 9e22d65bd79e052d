using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace BelneVel.KrcFileLib.Implementation {
	/// <summary>
	/// Provides services for registry dependent system information.
	/// </summary>
	public sealed class SystemInfo {
		/// <summary>
		/// Regular expression for resolving paths containing meta info.
		/// </summary>
		private static Regex regex = new Regex( @"%(?<Meta>\S+)%[\\/](?<Path>.+)" , RegexOptions.Compiled );
		
		/// <summary>
		/// Do not instantiate.
		/// </summary>
		private SystemInfo() {}

		/// <summary>
		/// Gets the robot controllers installation directory.
		/// Fall back is <c>C:\\KRC</c>.
		/// </summary>
		/// <value>The robot controllers installation directory as short path name.</value>
		public static string InstallationPath {
			get {
				string result = "";
				try
					{
					// OpenSubKey returns null for a missing key, so the next OpenSubKey call, or
					// ToString on a missing value, throws NullReferenceException. Catching it
					// turns any missing step into the C:\KRC fallback. A using over a null key
					// skips Dispose. Only NullReferenceException is caught; other registry errors
					// propagate.
					using (RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE"))
					using (RegistryKey makerKey = softwareKey.OpenSubKey("LANDALIA Roboter GmbH"))
					using (RegistryKey machineKey = makerKey.OpenSubKey("Version"))
						result = machineKey.GetValue("InstallationDir").ToString();
					}
				catch (NullReferenceException) {}
				// Also covers a registry value that exists but is empty.
				if (result.Length == 0)
					result =  @"C:\KRC";
				return result;
			}
		}

		/// <summary>
		/// Gets the fully qualified path to the local file system 0 unit on the robot controllers mirror drive.
		/// Fall back is <c>C:\KRC\ROBOTER\KRC</c>.
		/// </summary>
		/// <value>
		/// The fully qualified path to the local file system 0 unit on the robot controllers mirror drive as short path name,
		/// e.g. <c>C:\\KRC\\ROBOTER\\KRC</c> without trailing directory separator.
		/// </value>
		public static string KRCMirrorPath {
			get {
				string result = "";
				try
					{
					// Same null chain as InstallationPath: any missing key or value leaves result
					// empty.
					using (RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("SOFTWARE"))
					using (RegistryKey makerKey = softwareKey.OpenSubKey("LANDALIA Roboter GmbH"))
					using (RegistryKey cross3Key = makerKey.OpenSubKey("Cross3"))
					using (RegistryKey managerKey = cross3Key.OpenSubKey("Manager"))
					using (RegistryKey machineKey = managerKey.OpenSubKey("File"))
						result = machineKey.GetValue("MirrorPath").ToString();
					}
				catch (NullReferenceException) {}
				// The registry value goes through this class's GetFullPath, not Path.GetFullPath.
				// With InstallationPath C:\KRC, %InstallationDir%\ROBOTER becomes C:\KRC\ROBOTER,
				// and a plain relative value is placed under InstallationPath.
				if (result == String.Empty)
					result = Path.GetFullPath(@"C:\KRC\ROBOTER");
				else
					result = GetFullPath(result);

				// KRC is always appended, so both branches yield for example C:\KRC\ROBOTER\KRC.
				// IsAbsoluteKRCPath compares against this value.
				return Path.Combine(result, @"KRC");
			}
		}
		
		
		/// <summary>
		/// Gets the absolute directory path.
		/// </summary>
		/// <param name="pathName">The path to expand.</param>
		/// <returns>The full path of the directory.</returns>
		public static string GetFullPath(string pathName) {
			// The pattern is %Meta% followed by one backslash or slash and the rest. For example,
			// %InstallationDir%/ROBOTER gives Meta InstallationDir and Path ROBOTER.
			Match match = regex.Match(pathName);
			string result = pathName;
			// Without a match the path is combined with InstallationPath. Path.Combine returns a
			// rooted pathName as is, so C:\X stays C:\X.
			if (match.Success) {
    			string metaStr = match.Groups["Meta"].Value;
				string pathStr = match.Groups["Path"].Value;
				// The meta name is compared ignoring case. Any other meta name returns pathName as
				// given, percent signs included.
				if (String.Compare(metaStr, "InstallationDir", true) == 0)
					result = Path.Combine(InstallationPath, pathStr);
			}
			else
				result = Path.Combine(InstallationPath, pathName);
			return result;
		}

		/// <summary>
		/// Valid extensions of KRL source modules.
		/// </summary>
		public static readonly string[] ValidKRLModuleExtensions = new string[] {".dat", ".src", ".sub"};

		/// <summary>
		/// Converts any file name to an absolute KRC file name with macros expanded for the local Mirror paths
		/// and syncpro path syntax.
		/// </summary>
		/// <param name="pathName">Path to convert.</param>
		/// <returns>KRC formated file path or null if the pathName is null, an empty String is returned if the pathName is an empty String.</returns>
		public static string ExpandToAbsoluteKRCPath(string pathName) {
			return ExpandToAbsoluteKRCPath(pathName, false);
		}
		
		/// <summary>
		/// Converts any file name to an absolute KRC file name with macros expanded for the local Mirror paths
		/// and syncpro path syntax.
		/// </summary>
		/// <param name="pathName">The pathName to convert to a KRC path.</param>
		/// <param name="addExtension">Whether to add a KRL extention such as <c>.src</c> or <c>.dat</c>.</param>
		/// <returns>KRC formated file path or null if the pathName is null, an empty String is returned if the pathName is an empty String.</returns>
		public static string ExpandToAbsoluteKRCPath(string pathName, bool addExtension) {
			// Null and empty are passed through before any registry or controller access.
			if (pathName == null)
				return null;
			if (pathName == String.Empty)
				return String.Empty;

			pathName = ExpandToKRCPath(pathName, addExtension);
			// Substring(5) drops the five characters KRC:\. With the fallback mirror,
			// KRC:\R1\a.src becomes C:\KRC\ROBOTER\KRC\R1\a.src.
			if (IsKRCPath(pathName))
				pathName = Path.Combine(KRCMirrorPath, pathName.Substring(5));
			// A path not in KRC:\ form after expansion is resolved against the current directory.
			return System.IO.Path.GetFullPath(pathName);
		}
		
		/// <summary>
		/// Converts any file name to an absolute KRC path made up with <i>KRC:\\</i> and syncpro path syntax.
		/// </summary>
		/// <param name="pathName">Path to convert.</param>
		/// <returns>KRC formated path or null if the pathName is null, an empty String is returned if the pathName is an empty String.</returns>
		public static string ExpandToKRCPath(string pathName) {
			return ExpandToKRCPath(pathName, false);
		}
		
		/// <summary>
		/// Converts any file name to an absolute KRC path made up with <i>KRC:\\</i> and syncpro path syntax.
		/// </summary>
		/// <param name="pathName">Path to be converted.</param>
		/// <param name="addExtension">Whether to add a KRL extention such as <c>.src</c> or <c>.dat</c>.</param>
		/// <returns>KRC formated file path or null if the pathName is null, an empty String is returned if the pathName is an empty String.</returns>
		public static string ExpandToKRCPath(string pathName, bool addExtension) {
			if (pathName == null)
				return null;
			if (pathName == String.Empty)
				return String.Empty;

			// Extensions are added only to names that have none, so an existing extension is never
			// replaced.
			bool moduleExtentionAvailable = Path.HasExtension(pathName);
			addExtension = addExtension && !moduleExtentionAvailable;
			
			// if we pass a KRC file with at specified extension, we don't do anything
			if (IsKRCPath(pathName) && !addExtension)
				return pathName;

			// check if this is an existing system file
			try {
				// KRC:\ paths (colon at index 3) and drive paths count as rooted, so only relative
				// names are looked up on the controller. If GetFullName throws, the name falls
				// back to the slash syntax below.
				if (!IsPathRooted(pathName))
					pathName = KRCSyncFileCommands.GetFullName( pathName );
			} catch {
				// otherwise convert it to KRC style as syncpro syntax
				if (IsKSPathSyntax(pathName)) {
					// The leading slash is removed before prefixing, so /R1/a.src becomes
					// KRC:\R1\a.src rather than KRC:\\R1\a.src. Names without any slash stay
					// unchanged.
					if (pathName[0] == '/')
						pathName = pathName.Substring(1);

					// replace / by \\
					pathName = @"KRC:\" + pathName.Replace('/', Path.DirectorySeparatorChar);
				}
			}
			
			// try to add KRL extensions if needed
			if (addExtension)
				pathName = AddKRLExtension(pathName);
			return pathName;
		}

		/// <summary>
		/// Gets absolute KRL module name with extension string
		/// </summary>
		/// <param name="pathName">The path to analyze.</param>
		/// <returns>Absolute KRL path with requested extension.</returns>
		/// <remarks>It is not checked whether the file exists.</remarks>
		private static string AddKRLExtension(string pathName) {
			// Any exception from the module query leaves the name without an extension.
			try {
				// module properties will be needed for thorough analysis
				ModuleProperties properties = KRCSyncModuleCommands.GetProperties(pathName, ModuleInfoPropertyFlags.SourceType | ModuleInfoPropertyFlags.HasData);
				// Src and Sub map directly. Any other source type gets .dat only when the module
				// has a data part, and otherwise no extension.
				switch (properties.SourceType) {
					case SourceTypes.Src:
						pathName = Path.ChangeExtension(pathName, ".src");
						break;
					case SourceTypes.Sub:
						pathName = Path.ChangeExtension(pathName, ".sub");
						break;
					default:
						if (properties.HasData)
							pathName = Path.ChangeExtension(pathName, ".dat");
						break;
				}
			} catch {}
			return pathName;
		}

		/// <summary>
		/// Tests whether a path indicates an absolute KRC path in KRC style.
		/// </summary>
		/// <param name="pathName">The path to test.</param>
		/// <returns>Whether the path indicates an absolute path in KRC standard.</returns>
		public static bool IsKRCPath(string pathName) {
			// Compares only the first five characters, ignoring case, so krc:\ and KRC:\ both
			// match. A string shorter than five characters does not match.
			return String.Compare(pathName, 0, @"krc:\", 0, 5, true, CultureInfo.InvariantCulture) == 0;
		}
		
		/// <summary>
		/// Tests whether a path indicates an absolute KRC path in KRC or syncpro style.
		/// </summary>
		/// <param name="pathName">The path to test.</param>
		/// <param name="allowKSPathSyntax">Whether to allow syncpro syntax.</param>
		/// <returns>Whether the path indicates an absolute path in KRC or syncpro standard.</returns>
		public static bool IsKRCPath(string pathName, bool allowKSPathSyntax) {
			if (pathName == null)
				return false;
			if (pathName == String.Empty)
				return false;

			if (IsKRCPath(pathName))
				return true;

			try {
				// A relative name the controller resolves counts as a KRC path even without a
				// slash. When the lookup throws, only slash syntax qualifies. Rooted paths other
				// than KRC:\ never qualify.
				if (allowKSPathSyntax && !IsPathRooted(pathName)) {
					KRCSyncFileCommands.GetFullName( pathName );
					return true;
				}
			} catch {
				return allowKSPathSyntax && IsKSPathSyntax(pathName);
			}
			return false;
		}
		
		/// <summary>
		/// Tests whether a path indicates an absolute KRC path in KS style.
		/// </summary>
		/// <param name="pathName">The path to test.</param>
		/// <returns>Whether the path indicates an absolute path in KS standard.</returns>
		private static bool IsKSPathSyntax(string pathName) {
			if (IsPathRooted(pathName))
				return false;
			
			string path = pathName.ToLower();
			// Any slash anywhere makes the name slash syntax, so R1/a.src and x/y both qualify; a
			// bare name such as a.src does not.
			if (path.StartsWith("/r1") || path.StartsWith("r1/") || path.StartsWith("/") || path.IndexOf('/') > -1)
				return true;
			
			return false;
		}
		
		/// <summary>
		/// Tests whether the path indicates an absolute path including the KRC Mirror path in the file system of this machine.
		/// </summary>
		/// <param name="pathName">The path to test.</param>
		/// <returns>Whether the path points to the KRC Mirror directory.</returns>
		public static bool IsAbsoluteKRCPath(string pathName) {
			string mirror =	KRCMirrorPath;
			// This is a prefix comparison ignoring case, and it reads the registry on each call.
			return String.Compare(pathName, 0, mirror, 0, mirror.Length, true, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>
		/// Tests whether a path is a valid module name.
		/// </summary>
		/// <param name="pathName">The path to test.</param>
		/// <returns>Whether the extension of the string is one of the valid module extensions (<c>.dat, .src, sub</c>).</returns>
		public static bool IsValidKRLModuleName(string pathName) {
			string extension = Path.GetExtension(pathName);
			// Case is ignored, so A.SRC is valid. A name without an extension yields an empty
			// extension and never matches.
			for (int index = 0; index < ValidKRLModuleExtensions.Length; ++index)
				if (String.Compare(extension, ValidKRLModuleExtensions[index], true, CultureInfo.InvariantCulture) == 0)
					return true;
			return false;
		}

		/// <summary>
		/// Tests whether a path contains root information - e.g. <c>C:\</c>.
		/// </summary>
		/// <param name="path">The path to test.</param>
		/// <returns>Whether the path contains root information.</returns>
		internal static bool IsPathRooted(string path) {
			if (path != null) {
				int length = path.Length;
				// && binds tighter than ||. A leading backslash (the Windows separator), a drive
				// colon as in C:, or a colon at index 3 as in KRC: makes a path rooted. A leading
				// forward slash does not, which keeps /R1/a.src on the slash-syntax branch.
				if (length >= 1 && path[0] == Path.DirectorySeparatorChar || length >= 2 && path[1] == ':' || length >= 4 && path[3] == ':')
					return true;
			}
			return false;
		}
	}
}
