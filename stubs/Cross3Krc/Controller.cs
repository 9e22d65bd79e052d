// Stand-in for the robot controller's Cross3 service: the controller side of its work.
// KRC:\ is kept in a folder on this machine (the mirror that KrcFileLib's SystemInfo names
// without a registry); paths without the KRC:\ prefix are local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrimaryInterOp.Cross3Krc
{
	/// <summary>A refused controller command, with the message the controller keeps for it.</summary>
	internal class ControllerException : Exception
	{
		public const int NotFound = 1, Exists = 2, Refused = 3, InvalidHandle = 4, Failed = 5;

		public ControllerException(int number, string path, string reason)
			: base(path + ": " + reason)
		{
			Number = number;
		}

		public int Number { get; }

		public TKMessage ToMessage()
		{
			TKMessage message = new TKMessage();
			message.eMessageType = EKMessageType.eKMtAck;
			message.bstrCause = "Cross3Krc";
			message.nMessage = Number;
			message.bstrDBModule = "KrcFile";
			message.bstrDBMessage = Message;
			message.varParams = new string[0];
			message.varDBParams = new bool[0];
			Controller.ToKrlTime(DateTime.Now, out message.nHighTimeStamp, out message.nLowTimeStamp, out message.nBiasTimeStamp);
			return message;
		}

		/// <summary>The controller's message for any failure of a command.</summary>
		public static TKMessage MessageOf(Exception error)
		{
			ControllerException refusal = error as ControllerException;
			return (refusal ?? new ControllerException(Failed, "Cross3Krc", error.Message)).ToMessage();
		}
	}

	/// <summary>The controller's file system and its KRL modules.</summary>
	internal static class Controller
	{
		// the values of KrcFileLib's ItemTypes, ModuleParts, CopyFlags, ItemAttributes, OpenModes and EditModes
		public const int Dir = 1, BinFile = 8, TextFile = 16, Module = 32;
		public const int PartSub = 1, PartSrc = 2, PartDat = 4;
		public const int CopyRecursive = 0x08, CopyOverwriteExist = 0x40;
		public const int AttributeReadOnly = 1, AttributeDirectory = 32;
		public const int OpenData = 0x08, OpenSource = 0x10, OpenAutoSelect = 0x400;
		public const int EditFullEdit = 0, EditReadOnly = 3;

		private const string Prefix = @"KRC:\";
		public static readonly string[] ModuleExtensions = { ".src", ".sub", ".dat" };
		private static readonly Dictionary<string, int> attributes = new Dictionary<string, int>();

		public static string Mirror
		{
			get { return Path.GetFullPath(Path.Combine(@"C:\KRC\ROBOTER", "KRC")); }
		}

		public static bool IsKrcPath(string name)
		{
			return name != null && name.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The local path of a KRC:\ path ('\' and '/' both separate folders) or of a local file.</summary>
		public static string ToLocal(string name)
		{
			if (!IsKrcPath(name))
				return Path.GetFullPath(name);
			string[] parts = name.Substring(Prefix.Length).Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
			return Path.Combine(new string[] { Mirror }.Concat(parts).ToArray());
		}

		/// <summary>The KRC:\ path of a local path in the mirror.</summary>
		public static string ToKrc(string localPath)
		{
			string relative = Path.GetRelativePath(Mirror, localPath);
			return relative == "." ? Prefix : Prefix + relative;
		}

		public static bool Exists(string localPath)
		{
			return File.Exists(localPath) || Directory.Exists(localPath);
		}

		public static string Existing(string name)
		{
			string path = ToLocal(name);
			if (!Exists(path))
				throw new ControllerException(ControllerException.NotFound, name, "not found");
			return path;
		}

		public static void ToKrlTime(DateTime time, out int high, out int low, out int bias)
		{
			long fileTime = time.ToFileTime();
			high = (int)(fileTime >> 32);
			low = (int)(fileTime & 0xFFFFFFFF);
			bias = -(int)TimeZoneInfo.Local.GetUtcOffset(time).TotalMinutes;
		}

		public static int ItemType(string localPath)
		{
			if (Directory.Exists(localPath))
				return Dir;
			if (ModuleExtensions.Contains(Path.GetExtension(localPath).ToLowerInvariant()))
				return Module;
			return Array.IndexOf(File.ReadAllBytes(localPath), (byte)0) >= 0 ? BinFile : TextFile;
		}

		public static int Attributes(string localPath)
		{
			int result;
			lock (attributes)
				attributes.TryGetValue(localPath, out result);
			return Directory.Exists(localPath) ? result | AttributeDirectory : result;
		}

		public static void SetAttribute(string name, int value, int mask)
		{
			string path = Existing(name);
			lock (attributes)
				attributes[path] = (Attributes(path) & ~mask | value & mask) & ~AttributeDirectory;
		}

		#region Files
		public static void Copy(string source, string destination, int flags, bool move)
		{
			string from = Existing(source);
			string to = ToLocal(destination);
			if (Exists(to))
			{
				if ((flags & CopyOverwriteExist) == 0)
					throw new ControllerException(ControllerException.Exists, destination, "already exists");
				Remove(to);
			}
			if (Directory.Exists(from))
			{
				if ((flags & CopyRecursive) == 0)
					throw new ControllerException(ControllerException.Refused, source, "is a folder; copy it recursively");
				if (move)
					Directory.Move(from, to);
				else
					CopyFolder(from, to);
			}
			else if (move)
				File.Move(from, to);
			else
				File.Copy(from, to);
		}

		private static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string folder in Directory.GetDirectories(from))
				CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
		}

		private static void Remove(string localPath)
		{
			if (Directory.Exists(localPath))
				Directory.Delete(localPath, true);
			else
				File.Delete(localPath);
		}

		public static void Create(string name, int itemType, int parts, bool createAlways)
		{
			string path = ToLocal(name);
			if (itemType == Dir)
			{
				if (Directory.Exists(path) && !createAlways)
					throw new ControllerException(ControllerException.Exists, name, "already exists");
				Directory.CreateDirectory(path);
				return;
			}
			Dictionary<string, string> files = new Dictionary<string, string>();
			if (itemType == Module)
			{
				string module = Path.GetFileNameWithoutExtension(path);
				string stem = ModuleStem(path);
				string nl = Environment.NewLine;
				if ((parts & PartSrc) != 0)
					files[stem + ".src"] = "DEF " + module + "( )" + nl + "END" + nl;
				if ((parts & PartSub) != 0)
					files[stem + ".sub"] = "DEF " + module + "( )" + nl + "END" + nl;
				if ((parts & PartDat) != 0)
					files[stem + ".dat"] = "DEFDAT " + module + nl + "ENDDAT" + nl;
			}
			else
				files[path] = string.Empty;
			foreach (string file in files.Keys)
				if (File.Exists(file) && !createAlways)
					throw new ControllerException(ControllerException.Exists, name, "already exists");
			foreach (KeyValuePair<string, string> file in files)
				File.WriteAllText(file.Key, file.Value);
		}

		public static void Delete(string name)
		{
			string path = ToLocal(name);
			if (Exists(path))
			{
				Remove(path);
				return;
			}
			string[] parts = ModuleParts(path);
			if (parts.Length == 0)
				throw new ControllerException(ControllerException.NotFound, name, "not found");
			foreach (string part in parts)
				File.Delete(part);
		}

		public static byte[] Read(string name)
		{
			string path = Existing(name);
			if (Directory.Exists(path))
				throw new ControllerException(ControllerException.Refused, name, "is a folder");
			return File.ReadAllBytes(path);
		}

		public static void Write(byte[] contents, string name, int flags)
		{
			string path = ToLocal(name);
			if (File.Exists(path) && (flags & CopyOverwriteExist) == 0)
				throw new ControllerException(ControllerException.Exists, name, "already exists");
			if (!Directory.Exists(Path.GetDirectoryName(path)))
				throw new ControllerException(ControllerException.NotFound, name, "its folder does not exist");
			File.WriteAllBytes(path, contents);
		}

		/// <summary>The KRC:\ path of a name in KS syntax (/R1/Program/PICK.src or R1/Program/PICK.src).</summary>
		public static string FullName(string krcName)
		{
			string name = IsKrcPath(krcName) ? krcName : Prefix + krcName.TrimStart('/', '\\');
			return ToKrc(Existing(name));
		}

		/// <summary>The name in KS syntax of a KRC:\ path.</summary>
		public static string KrcName(string fullName)
		{
			string path = Existing(fullName);
			string relative = Path.GetRelativePath(Mirror, path);
			if (!IsKrcPath(fullName) && (relative.StartsWith("..") || Path.IsPathRooted(relative)))
				throw new ControllerException(ControllerException.Refused, fullName, "is not on KRC:\\");
			return "/" + relative.Replace('\\', '/');
		}

		/// <summary>The names in a folder, of the item types asked for and matching a wildcard in the last part.</summary>
		public static string[] NameList(string path, int itemTypes, out string[] infos)
		{
			string folder = path;
			string pattern = "*";
			string last = Path.GetFileName(ToLocal(path));
			if (last.IndexOfAny(new char[] { '*', '?' }) >= 0)
			{
				pattern = last;
				folder = path.Substring(0, path.Length - last.Length);
			}
			string local = Existing(folder);
			List<string> names = new List<string>();
			List<string> details = new List<string>();
			foreach (string entry in Directory.GetFileSystemEntries(local, pattern).OrderBy(e => e, StringComparer.OrdinalIgnoreCase))
			{
				int type = ItemType(entry);
				if ((type & itemTypes) == 0)
					continue;
				names.Add(Path.GetFileName(entry));
				long size = type == Dir ? 0 : new FileInfo(entry).Length;
				details.Add(string.Format("{0};{1};{2};{3:s}", type, size, Attributes(entry), File.GetLastWriteTime(entry)));
			}
			infos = details.ToArray();
			return names.ToArray();
		}
		#endregion

		#region Modules
		/// <summary>A module's path without its KRL extension.</summary>
		public static string ModuleStem(string localPath)
		{
			return ModuleExtensions.Contains(Path.GetExtension(localPath).ToLowerInvariant())
				? Path.ChangeExtension(localPath, null) : localPath;
		}

		/// <summary>The existing parts (.src, .sub, .dat) of a module.</summary>
		public static string[] ModuleParts(string localPath)
		{
			string stem = ModuleStem(localPath);
			return ModuleExtensions.Select(extension => stem + extension).Where(File.Exists).ToArray();
		}

		public static string[] ExistingModule(string name)
		{
			string[] parts = ModuleParts(ToLocal(name));
			if (parts.Length == 0)
				throw new ControllerException(ControllerException.NotFound, name, "module not found");
			return parts;
		}

		/// <summary>The value of a header line (&amp;KEY value) in a module part, or null.</summary>
		public static string HeaderValue(IList<string> lines, string key)
		{
			foreach (string line in lines.TakeWhile(IsHeader))
				if (HeaderKey(line) == key)
					return line.Trim().Substring(key.Length + 1).Trim();
			return null;
		}

		/// <summary>Sets a header line: replaces the line that <paramref name="matches"/>, or adds it after the header.</summary>
		public static void SetHeaderLine(List<string> lines, Func<string, bool> matches, string line)
		{
			int header = lines.TakeWhile(IsHeader).Count();
			int index = lines.Take(header).ToList().FindIndex(l => matches(l));
			if (index >= 0)
				lines[index] = line;
			else
				lines.Insert(header, line);
		}

		public static bool IsHeader(string line)
		{
			return line.TrimStart().StartsWith("&");
		}

		public static string HeaderKey(string line)
		{
			Match match = Regex.Match(line, @"^\s*&(\w+)");
			return match.Success ? match.Groups[1].Value.ToUpperInvariant() : null;
		}

		/// <summary>The &amp;PARAM key = value lines of a module part.</summary>
		public static List<KeyValuePair<string, string>> Params(IList<string> lines)
		{
			List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
			foreach (string line in lines.TakeWhile(IsHeader))
			{
				Match match = Regex.Match(line, @"^\s*&PARAM\s+(\S+)\s*=\s*(.*?)\s*$", RegexOptions.IgnoreCase);
				if (match.Success)
					result.Add(new KeyValuePair<string, string>(match.Groups[1].Value, match.Groups[2].Value));
			}
			return result;
		}

		public static string ParamLine(string key, string value)
		{
			return string.Format("&PARAM {0} = {1}", key, value);
		}

		public static bool IsParam(string line, string key)
		{
			return Regex.IsMatch(line, @"^\s*&PARAM\s+" + Regex.Escape(key) + @"\s*=", RegexOptions.IgnoreCase);
		}

		/// <summary>The modules under a folder with the given extension, as KRC:\ paths.</summary>
		public static string[] Modules(string folder, string extension)
		{
			string local = ToLocal(folder);
			if (!Directory.Exists(local))
				return new string[0];
			return Directory.GetFiles(local, "*" + extension, SearchOption.AllDirectories)
				.Where(file => string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
				.OrderBy(file => file, StringComparer.OrdinalIgnoreCase).Select(ToKrc).ToArray();
		}
		#endregion
	}
}
