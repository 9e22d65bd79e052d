// Stand-in for the robot controller's Cross3 service: the services that GetService hands out.
// Each does the real work on the files that Controller keeps; a sync command that fails throws
// COMException (E_FAIL) and keeps the message for GetLastError, an async one answers the
// caller's callback off its thread, or its IKCallbackError.OnError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace PrimaryInterOp.Cross3Krc
{
	public class KrcServiceFactoryClass : KrcServiceFactory
	{
		public object GetService(string serviceName, string clientName)
		{
			switch (serviceName)
			{
				case "WBC_KrcLib.SyncFile":
				case "WBC_KrcLib.AsyncFile":
					return new FileService();
				case "WBC_KrcLib.SyncEdit":
				case "WBC_KrcLib.AsyncEdit":
					return new EditService();
				case "WBC_KrcLib.SyncModule":
				case "WBC_KrcLib.AsyncModule":
					return new ModuleService();
				case "WBC_KrcLib.SyncCodeError":
					return new CodeErrorService();
				default:
					throw new COMException(serviceName + ": no such service", unchecked((int)0x80040154));
			}
		}
	}

	internal abstract class Service : IKSyncError
	{
		private TKMessage lastError;

		public TKMessage GetLastError()
		{
			return lastError;
		}

		protected T Sync<T>(Func<T> command)
		{
			try
			{
				return command();
			}
			catch (Exception error)
			{
				lastError = ControllerException.MessageOf(error);
				throw new COMException(lastError.bstrDBMessage, unchecked((int)0x80004005));
			}
		}

		protected void Sync(Action command)
		{
			Sync(() => { command(); return 0; });
		}

		protected static void Async<T>(object callback, int jobId, Func<T> command, Action<T> answer)
		{
			Task.Run(() =>
			{
				T result;
				try
				{
					result = command();
				}
				catch (Exception error)
				{
					TKMessage message = ControllerException.MessageOf(error);
					((IKCallbackError)callback).OnError(jobId, ref message);
					return;
				}
				answer(result);
			});
		}

		protected static void Async(object callback, int jobId, Action command, Action answer)
		{
			Async(callback, jobId, () => { command(); return 0; }, result => answer());
		}
	}

	internal class FileService : Service, ICKSyncFile, ICKAsyncFile
	{
		private static object[] Properties(string name)
		{
			string path = Controller.Existing(name);
			FileSystemInfo item = Directory.Exists(path) ? new DirectoryInfo(path) : new FileInfo(path);
			long size = item is FileInfo ? ((FileInfo)item).Length : 0;
			int[] times = new int[9];
			DateTime[] stamps = { item.CreationTime, item.LastAccessTime, item.LastWriteTime };
			for (int i = 0; i < 3; i++)
				Controller.ToKrlTime(stamps[i], out times[3 * i + 1], out times[3 * i], out times[3 * i + 2]);
			int attributes = Controller.Attributes(path);
			int editMode = (attributes & Controller.AttributeReadOnly) != 0 ? Controller.EditReadOnly : Controller.EditFullEdit;
			return new object[] { Controller.ItemType(path), item.Name, (int)(size & 0xFFFFFFFF), (int)(size >> 32), attributes,
				times[0], times[1], times[2], times[3], times[4], times[5], times[6], times[7], times[8], editMode };
		}

		#region ICKSyncFile
		public void Copy(string sourceName, string destinationName, int flags)
		{
			Sync(() => Controller.Copy(sourceName, destinationName, flags, false));
		}

		public object CopyFile2Mem(string sourceName, int flags)
		{
			return Sync(() => Controller.Read(sourceName));
		}

		public void CopyMem2File(object contents, string destinationName, int flags)
		{
			Sync(() => Controller.Write((byte[])contents, destinationName, flags));
		}

		public void Move(string sourceName, string destinationName, int flags)
		{
			Sync(() => Controller.Copy(sourceName, destinationName, flags, true));
		}

		public void Create(string fullName, object itemType, object moduleParts, string templateName, bool createAlways)
		{
			Sync(() => Controller.Create(fullName, Convert.ToInt32(itemType), Convert.ToInt32(moduleParts), createAlways));
		}

		public void Delete(string fullName, bool deleteAlways)
		{
			Sync(() => Controller.Delete(fullName));
		}

		public void GetProperties(string name, int mask, ref int itemType, ref string itemName, ref int lowSize, ref int highSize,
			ref int attributes, ref int lowTimeCreated, ref int highTimeCreated, ref int biasCreated,
			ref int lowTimeAccess, ref int highTimeAccess, ref int biasAccess,
			ref int lowTimeModified, ref int highTimeModified, ref int biasModified, ref int editMode)
		{
			object[] p = Sync(() => Properties(name));
			itemType = (int)p[0]; itemName = (string)p[1]; lowSize = (int)p[2]; highSize = (int)p[3]; attributes = (int)p[4];
			lowTimeCreated = (int)p[5]; highTimeCreated = (int)p[6]; biasCreated = (int)p[7];
			lowTimeAccess = (int)p[8]; highTimeAccess = (int)p[9]; biasAccess = (int)p[10];
			lowTimeModified = (int)p[11]; highTimeModified = (int)p[12]; biasModified = (int)p[13]; editMode = (int)p[14];
		}

		public string GetFullName(string krcName)
		{
			return Sync(() => Controller.FullName(krcName));
		}

		public string GetKrcName(string fullName)
		{
			return Sync(() => Controller.KrcName(fullName));
		}

		public void SetAttribute(string fullName, int attributes, int mask)
		{
			Sync(() => Controller.SetAttribute(fullName, attributes, mask));
		}

		public void NameList(string path, int itemTypes, int flags, ref object names, ref object infos)
		{
			string[] details = null;
			names = Sync(() => Controller.NameList(path, itemTypes, out details));
			infos = details;
		}
		#endregion

		#region ICKAsyncFile
		public void Copy(ICKCallbackFile callback, int jobId, string sourceName, string destinationName, int flags)
		{
			Async(callback, jobId, () => Controller.Copy(sourceName, destinationName, flags, false), () => callback.OnCopy(jobId));
		}

		public void CopyFile2Mem(ICKCallbackFile callback, int jobId, string sourceName, int flags)
		{
			Async(callback, jobId, () => Controller.Read(sourceName), contents => callback.OnCopyFile2Mem(jobId, contents));
		}

		public void CopyMem2File(ICKCallbackFile callback, int jobId, object contents, string destinationName, int flags)
		{
			Async(callback, jobId, () => Controller.Write((byte[])contents, destinationName, flags), () => callback.OnCopyMem2File(jobId));
		}

		public void Move(ICKCallbackFile callback, int jobId, string sourceName, string destinationName, int flags)
		{
			Async(callback, jobId, () => Controller.Copy(sourceName, destinationName, flags, true), () => callback.OnMove(jobId));
		}

		public void Create(ICKCallbackFile callback, int jobId, string fullName, object itemType, object moduleParts, string templateName, bool createAlways)
		{
			Async(callback, jobId, () => Controller.Create(fullName, Convert.ToInt32(itemType), Convert.ToInt32(moduleParts), createAlways),
				() => callback.OnCreate(jobId));
		}

		public void Delete(ICKCallbackFile callback, int jobId, string fullName, bool deleteAlways)
		{
			Async(callback, jobId, () => Controller.Delete(fullName), () => callback.OnDelete(jobId));
		}

		public void GetProperties(ICKCallbackFile callback, int jobId, string name, int mask)
		{
			Async(callback, jobId, () => Properties(name), p => callback.OnGetProperties(jobId, (int)p[0], (string)p[1], (int)p[2],
				(int)p[3], (int)p[4], (int)p[5], (int)p[6], (int)p[7], (int)p[8], (int)p[9], (int)p[10], (int)p[11], (int)p[12], (int)p[13], (int)p[14]));
		}

		public void NameList(ICKCallbackFile callback, int jobId, string path, int itemTypes, int flags)
		{
			string[] details = null;
			Async(callback, jobId, () => Controller.NameList(path, itemTypes, out details), names => callback.OnNameList(jobId, names, details));
		}

		public void GetFullName(ICKCallbackFile callback, int jobId, string krcName)
		{
			Async(callback, jobId, () => Controller.FullName(krcName), name => callback.OnGetFullName(jobId, name));
		}

		public void GetKrcName(ICKCallbackFile callback, int jobId, string fullName)
		{
			Async(callback, jobId, () => Controller.KrcName(fullName), name => callback.OnGetKrcName(jobId, name));
		}

		public void SetAttribute(ICKCallbackFile callback, int jobId, string fullName, int attributes, int mask)
		{
			Async(callback, jobId, () => Controller.SetAttribute(fullName, attributes, mask), () => callback.OnSetAttribute(jobId));
		}
		#endregion
	}

	internal class EditService : Service, ICKSyncEdit2, ICKAsyncEdit2
	{
		private class Buffer
		{
			public string Path;
			public List<string> Lines;
			public int EditMode;
			public int SelectedLine;
		}

		private static readonly Dictionary<int, Buffer> buffers = new Dictionary<int, Buffer>();
		private static int lastHandle;

		private static int OpenBuffer(string fullName, int openMode, object editMode)
		{
			string path = Controller.ToLocal(fullName);
			if (!Path.HasExtension(path))
			{
				string[] order = (openMode & Controller.OpenData) != 0 ? new string[] { ".dat" }
					: (openMode & Controller.OpenSource) != 0 ? new string[] { ".src", ".sub" }
					: (openMode & Controller.OpenAutoSelect) != 0 ? new string[] { ".src", ".sub", ".dat" } : new string[0];
				path = order.Select(extension => path + extension).FirstOrDefault(File.Exists) ?? path;
			}
			if (!File.Exists(path))
				throw new ControllerException(ControllerException.NotFound, fullName, "not found");
			lock (buffers)
			{
				buffers[++lastHandle] = new Buffer { Path = path, Lines = File.ReadAllLines(path).ToList(), EditMode = Convert.ToInt32(editMode) };
				return lastHandle;
			}
		}

		private static Buffer Get(int handle)
		{
			lock (buffers)
			{
				Buffer buffer;
				if (!buffers.TryGetValue(handle, out buffer))
					throw new ControllerException(ControllerException.InvalidHandle, "handle " + handle, "is not open");
				return buffer;
			}
		}

		/// <summary>The buffer, checked that lines start..start+count-1 (counted from 1) stand in it.</summary>
		private static Buffer Get(int handle, int start, int count)
		{
			Buffer buffer = Get(handle);
			if (start < 1 || count < 0 || start - 1 + count > buffer.Lines.Count)
				throw new ControllerException(ControllerException.Refused, buffer.Path, string.Format("lines {0} to {1} out of range", start, start + count - 1));
			return buffer;
		}

		private static void CloseBuffer(int handle, bool save)
		{
			Buffer buffer = Get(handle);
			if (save)
			{
				if (buffer.EditMode == Controller.EditReadOnly)
					throw new ControllerException(ControllerException.Refused, buffer.Path, "is open read-only");
				File.WriteAllLines(buffer.Path, buffer.Lines);
			}
			lock (buffers)
				buffers.Remove(handle);
		}

		private static int CodeType(int handle)
		{
			switch (Path.GetExtension(Get(handle).Path).ToLowerInvariant())
			{
				case ".src":
				case ".sub":
					return (int)EKCodeType.eKCT_Source;
				case ".dat":
					return (int)EKCodeType.eKCT_Data;
				default:
					return (int)EKCodeType.eKCT_Text;
			}
		}

		/// <summary>In a data part: replaces the variable's declaration, or adds it before ENDDAT.</summary>
		private static void RedeclareVariable(int handle, string name, string type, string value)
		{
			Buffer buffer = Get(handle);
			if (CodeType(handle) != (int)EKCodeType.eKCT_Data)
				throw new ControllerException(ControllerException.Refused, buffer.Path, "is not a data part");
			string declaration = string.Format("DECL {0} {1}={2}", type, name, value);
			Regex declares = new Regex(@"^\s*((DECL|GLOBAL|CONST)\s+)*\w+\s+" + Regex.Escape(name) + @"\s*(=|\[|$)", RegexOptions.IgnoreCase);
			int index = buffer.Lines.FindIndex(line => declares.IsMatch(line));
			if (index >= 0)
			{
				buffer.Lines[index] = declaration;
				return;
			}
			index = buffer.Lines.FindIndex(line => Regex.IsMatch(line, @"^\s*ENDDAT\b", RegexOptions.IgnoreCase));
			if (index < 0)
				throw new ControllerException(ControllerException.Refused, buffer.Path, "has no ENDDAT");
			buffer.Lines.Insert(index, declaration);
		}

		private static void OpenCloseRedeclareVariable(object editMode, string fileName, string name, string type, string value)
		{
			int handle = OpenBuffer(fileName, Controller.OpenData, editMode);
			try
			{
				RedeclareVariable(handle, name, type, value);
				CloseBuffer(handle, true);
			}
			finally
			{
				lock (buffers)
					buffers.Remove(handle);
			}
		}

		private static void Replace(int handle, int start, int count, object lines)
		{
			Buffer buffer = Get(handle, start, count);
			buffer.Lines.RemoveRange(start - 1, count);
			buffer.Lines.InsertRange(start - 1, (string[])lines);
		}

		private static void Select(int handle, int line)
		{
			Get(handle, line, 1).SelectedLine = line;
		}

		#region ICKSyncEdit2
		public int Open(string fullName, int openMode, object editMode, string dbModule, string dbErrorKey)
		{
			return Sync(() => OpenBuffer(fullName, openMode, editMode));
		}

		public void Close(int handle, bool save)
		{
			Sync(() => CloseBuffer(handle, save));
		}

		public void DeleteLines(int handle, int start, int count)
		{
			Sync(() => Get(handle, start, count).Lines.RemoveRange(start - 1, count));
		}

		public object GetLines(int handle, int start, int count)
		{
			return Sync(() => Get(handle, start, count).Lines.GetRange(start - 1, count).ToArray());
		}

		public void GetProperties(int handle, ref int lineCount, ref EKCodeType codeType)
		{
			lineCount = Sync(() => Get(handle).Lines.Count);
			codeType = (EKCodeType)CodeType(handle);
		}

		public void InsertLines(int handle, int start, object lines)
		{
			Sync(() => Replace(handle, start, 0, lines));
		}

		public void Redeclare(int handle, string variableName, string variableType, string variableValue)
		{
			Sync(() => RedeclareVariable(handle, variableName, variableType, variableValue));
		}

		public void ReplaceLines(int handle, int start, int count, object lines)
		{
			Sync(() => Replace(handle, start, count, lines));
		}

		public void SelectLine(int handle, int line, string options)
		{
			Sync(() => Select(handle, line));
		}

		public void OpenCloseRedeclare(object editMode, string fileName, string variableName, string variableType, string variableValue)
		{
			Sync(() => OpenCloseRedeclareVariable(editMode, fileName, variableName, variableType, variableValue));
		}
		#endregion

		#region ICKAsyncEdit2
		public void Open(ICKCallbackEdit callback, int jobId, string fullName, int openMode, object editMode, string dbModule, string dbErrorKey)
		{
			Async(callback, jobId, () => OpenBuffer(fullName, openMode, editMode), handle => callback.OnOpen(jobId, handle));
		}

		public void Close(ICKCallbackEdit callback, int jobId, int handle, bool save)
		{
			Async(callback, jobId, () => CloseBuffer(handle, save), () => callback.OnClose(jobId));
		}

		public void DeleteLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count)
		{
			Async(callback, jobId, () => Get(handle, start, count).Lines.RemoveRange(start - 1, count), () => callback.OnDeleteLines(jobId));
		}

		public void GetLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count)
		{
			Async(callback, jobId, () => Get(handle, start, count).Lines.GetRange(start - 1, count).ToArray(), lines => callback.OnGetLines(jobId, lines));
		}

		public void GetProperties(ICKCallbackEdit callback, int jobId, int handle)
		{
			Async(callback, jobId, () => Get(handle).Lines.Count, count => callback.OnGetProperties(jobId, count, (EKCodeType)CodeType(handle)));
		}

		public void InsertLines(ICKCallbackEdit callback, int jobId, int handle, int start, object lines)
		{
			Async(callback, jobId, () => Replace(handle, start, 0, lines), () => callback.OnInsertLines(jobId));
		}

		public void Redeclare(ICKCallbackEdit callback, int jobId, int handle, string variableName, string variableType, string variableValue)
		{
			Async(callback, jobId, () => RedeclareVariable(handle, variableName, variableType, variableValue), () => callback.OnRedeclare(jobId));
		}

		public void ReplaceLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count, object lines)
		{
			Async(callback, jobId, () => Replace(handle, start, count, lines), () => callback.OnReplaceLines(jobId));
		}

		public void SelectLine(ICKCallbackEdit callback, int jobId, int handle, int line, string options)
		{
			Async(callback, jobId, () => Select(handle, line), () => callback.OnSelectLine(jobId));
		}

		public void OpenCloseRedeclare(ICKCallbackEdit callback, int jobId, object editMode, string fileName, string variableName, string variableType, string variableValue)
		{
			Async(callback, jobId, () => OpenCloseRedeclareVariable(editMode, fileName, variableName, variableType, variableValue),
				() => callback.OnOpenCloseRedeclare(jobId));
		}
		#endregion
	}

	internal class ModuleService : Service, ICKSyncModule, ICKAsyncModule
	{
		// the values of KrcFileLib's ModuleInfoPropertyFlags that SetProperties writes, and of Interpreters
		private const int MaskVisible = 1 << 8, MaskReadable = 1 << 9, MaskUser = 1 << 13, MaskComment = 1 << 14;
		private const int InterpreterSubmit = 0, InterpreterRobot = 1;

		/// <summary>What GetProperties answers, read from the module's files.</summary>
		private class Properties
		{
			public EKSourceType SourceType = EKSourceType.eKST_Undefined;
			public int DataSize, SourceSize, SonCounter, Release;
			public bool Predefined, OldParent, Parent, Visible, Readable, Errors, Changed, HasData;
			public string User = string.Empty, Comment = string.Empty;

			public Properties(string fullName)
			{
				string[] parts = Controller.ExistingModule(fullName);
				foreach (string part in parts)
				{
					int size = (int)new FileInfo(part).Length;
					switch (Path.GetExtension(part).ToLowerInvariant())
					{
						case ".dat":
							HasData = true;
							DataSize = size;
							break;
						case ".sub":
							SourceType = EKSourceType.eKST_Sub;
							SourceSize = size;
							break;
						default:
							SourceType = EKSourceType.eKST_Src;
							SourceSize = size;
							break;
					}
				}
				string[] lines = File.ReadAllLines(parts[0]);
				string access = Controller.HeaderValue(lines, "ACCESS") ?? string.Empty;
				Readable = access.Contains('R');
				Visible = access.Contains('V');
				Errors = access.Contains('E');
				Changed = access.Contains('A');
				Predefined = access.Contains('$');
				Parent = access.Contains('P');
				OldParent = access.Contains('O');
				string digits = new string(access.Where(char.IsDigit).ToArray());
				SonCounter = digits.Length > 0 ? int.Parse(digits) : 0;
				int.TryParse(Controller.HeaderValue(lines, "REL"), out Release);
				User = Controller.HeaderValue(lines, "USER") ?? string.Empty;
				Comment = Controller.HeaderValue(lines, "COMMENT") ?? string.Empty;
			}

			/// <summary>The &amp;ACCESS letters in the order KRLModuleHeader writes them.</summary>
			public string AccessLine()
			{
				StringBuilder result = new StringBuilder();
				if (Changed) result.Append('A');
				if (Readable) result.Append('R');
				if (Visible) result.Append('V');
				if (Errors) result.Append('E');
				if (Predefined) result.Append('$');
				if (Parent) result.Append('P');
				if (OldParent) result.Append('O');
				if (SonCounter > 0) result.Append(SonCounter);
				return result.ToString();
			}
		}

		/// <summary>Rewrites the header lines of each part of a module.</summary>
		private static void EditHeaders(string fullName, Action<List<string>> edit)
		{
			foreach (string part in Controller.ExistingModule(fullName))
			{
				List<string> lines = File.ReadAllLines(part).ToList();
				edit(lines);
				File.WriteAllLines(part, lines);
			}
		}

		private static void WriteProperties(string fullName, int mask, bool visible, bool readable, string user, string comment)
		{
			Properties properties = new Properties(fullName);
			if ((mask & MaskVisible) != 0)
				properties.Visible = visible;
			if ((mask & MaskReadable) != 0)
				properties.Readable = readable;
			string access = "&ACCESS " + properties.AccessLine();
			EditHeaders(fullName, lines =>
			{
				if ((mask & (MaskVisible | MaskReadable)) != 0)
					Controller.SetHeaderLine(lines, line => Controller.HeaderKey(line) == "ACCESS", access);
				if ((mask & MaskUser) != 0)
					Controller.SetHeaderLine(lines, line => Controller.HeaderKey(line) == "USER", "&USER " + user);
				if ((mask & MaskComment) != 0)
					Controller.SetHeaderLine(lines, line => Controller.HeaderKey(line) == "COMMENT", "&COMMENT " + comment);
			});
		}

		private static List<KeyValuePair<string, string>> Attributes(string fullName)
		{
			return Controller.Params(File.ReadAllLines(Controller.ExistingModule(fullName)[0]));
		}

		private static string Attribute(string fullName, string attribute)
		{
			foreach (KeyValuePair<string, string> pair in Attributes(fullName))
				if (string.Equals(pair.Key, attribute, StringComparison.OrdinalIgnoreCase))
					return pair.Value;
			throw new ControllerException(ControllerException.NotFound, fullName, "has no user attribute " + attribute);
		}

		private static void WriteAttribute(string fullName, string attribute, string value)
		{
			EditHeaders(fullName, lines => Controller.SetHeaderLine(lines, line => Controller.IsParam(line, attribute), Controller.ParamLine(attribute, value)));
		}

		private static string[] Dependencies(object interpreter)
		{
			switch (Convert.ToInt32(interpreter))
			{
				case InterpreterRobot:
					return Controller.Modules(@"KRC:\R1", ".src");
				case InterpreterSubmit:
					return Controller.Modules(@"KRC:\R1", ".sub");
				default:
					throw new ControllerException(ControllerException.Refused, "interpreter " + interpreter, "unknown");
			}
		}

		#region ICKSyncModule
		public void GetProperties(string fullName, int mask, ref EKSourceType sourceType, ref int dataSize, ref int sourceSize,
			ref int sonCounter, ref int release, ref bool predefined, ref bool oldParent, ref bool parent, ref bool visible,
			ref bool readable, ref bool errors, ref bool changed, ref bool hasData, ref string user, ref string comment,
			ref EKItemState itemState0, ref EKItemState itemState1)
		{
			Properties p = Sync(() => new Properties(fullName));
			sourceType = p.SourceType; dataSize = p.DataSize; sourceSize = p.SourceSize; sonCounter = p.SonCounter; release = p.Release;
			predefined = p.Predefined; oldParent = p.OldParent; parent = p.Parent; visible = p.Visible; readable = p.Readable;
			errors = p.Errors; changed = p.Changed; hasData = p.HasData; user = p.User; comment = p.Comment;
			itemState0 = EKItemState.eKIS_Free;
			itemState1 = EKItemState.eKIS_Free;
		}

		public string GetUserAttribute(string fullName, string attribute)
		{
			return Sync(() => Attribute(fullName, attribute));
		}

		public object ModuleDependenciesList(object interpreter)
		{
			return Sync(() => Dependencies(interpreter));
		}

		public void SetProperties(string fullName, int mask, bool visible, bool readable, string user, string comment)
		{
			Sync(() => WriteProperties(fullName, mask, visible, readable, user, comment));
		}

		public void SetUserAttribute(string fullName, string attribute, string value)
		{
			Sync(() => WriteAttribute(fullName, attribute, value));
		}

		public void UserAttributesList(string fullName, ref object attributes, ref object values)
		{
			List<KeyValuePair<string, string>> pairs = Sync(() => Attributes(fullName));
			attributes = pairs.Select(pair => pair.Key).ToArray();
			values = pairs.Select(pair => pair.Value).ToArray();
		}
		#endregion

		#region ICKAsyncModule
		public void GetProperties(ICKCallbackModule callback, int jobId, string fullName, int mask)
		{
			Async(callback, jobId, () => new Properties(fullName), p => callback.OnGetProperties(jobId, p.SourceType, p.DataSize, p.SourceSize,
				p.SonCounter, p.Release, p.Predefined, p.OldParent, p.Parent, p.Visible, p.Readable, p.Errors, p.Changed, p.HasData,
				p.User, p.Comment, EKItemState.eKIS_Free, EKItemState.eKIS_Free));
		}

		public void GetUserAttribute(ICKCallbackModule callback, int jobId, string fullName, string attribute)
		{
			Async(callback, jobId, () => Attribute(fullName, attribute), value => callback.OnGetUserAttribute(jobId, value));
		}

		public void ModuleDependenciesList(ICKCallbackModule callback, int jobId, object interpreter)
		{
			Async(callback, jobId, () => Dependencies(interpreter), modules => callback.OnModuleDependenciesList(jobId, modules));
		}

		public void SetProperties(ICKCallbackModule callback, int jobId, string fullName, int mask, bool visible, bool readable, string user, string comment)
		{
			Async(callback, jobId, () => WriteProperties(fullName, mask, visible, readable, user, comment), () => callback.OnSetProperties(jobId));
		}

		public void SetUserAttribute(ICKCallbackModule callback, int jobId, string fullName, string attribute, string value)
		{
			Async(callback, jobId, () => WriteAttribute(fullName, attribute, value), () => callback.OnSetUserAttribute(jobId));
		}

		public void UserAttributesList(ICKCallbackModule callback, int jobId, string fullName)
		{
			Async(callback, jobId, () => Attributes(fullName), pairs => callback.OnUserAttributesList(jobId,
				pairs.Select(pair => pair.Key).ToArray(), pairs.Select(pair => pair.Value).ToArray()));
		}
		#endregion
	}

	internal class CodeErrorService : Service, ICKSyncCodeError
	{
		private const int MissingCloser = 2057, MissingOpener = 2058;

		private static readonly Dictionary<string, string> closers = new Dictionary<string, string>
		{
			{ "DEF", "END" }, { "DEFFCT", "ENDFCT" }, { "DEFDAT", "ENDDAT" }, { "IF", "ENDIF" },
			{ "FOR", "ENDFOR" }, { "WHILE", "ENDWHILE" }, { "LOOP", "ENDLOOP" }, { "SWITCH", "ENDSWITCH" }
		};

		private struct Opener
		{
			public string Keyword;
			public int Line, Column;
		}

		/// <summary>One error for each block opener without closer and each closer without opener in the module's parts.</summary>
		private static List<object[]> Check(string fullName)
		{
			List<object[]> errors = new List<object[]>();
			foreach (string part in Controller.ExistingModule(fullName))
			{
				string module = Path.GetFileName(part);
				Stack<Opener> open = new Stack<Opener>();
				string[] lines = File.ReadAllLines(part);
				for (int i = 0; i < lines.Length; i++)
				{
					Match match = Regex.Match(lines[i], @"^(\s*(GLOBAL\s+)?)([A-Za-z_]+)", RegexOptions.IgnoreCase);
					if (!match.Success)
						continue;
					string keyword = match.Groups[3].Value.ToUpperInvariant();
					int column = match.Groups[3].Index + 1;
					if (closers.ContainsKey(keyword))
						open.Push(new Opener { Keyword = keyword, Line = i + 1, Column = column });
					else if (closers.ContainsValue(keyword))
					{
						string opener = closers.First(pair => pair.Value == keyword).Key;
						if (!open.Any(o => o.Keyword == opener))
						{
							errors.Add(new object[] { module, i + 1, column, MissingOpener, opener });
							continue;
						}
						while (open.Peek().Keyword != opener)
						{
							Opener unclosed = open.Pop();
							errors.Add(new object[] { module, unclosed.Line, unclosed.Column, MissingCloser, closers[unclosed.Keyword] });
						}
						open.Pop();
					}
				}
				foreach (Opener unclosed in open.Reverse())
					errors.Add(new object[] { module, unclosed.Line, unclosed.Column, MissingCloser, closers[unclosed.Keyword] });
			}
			return errors;
		}

		public void List(string fullName, ref object moduleNames, ref object lines, ref object columns, ref object numbers, ref object parameters)
		{
			List<object[]> errors = Sync(() => Check(fullName));
			moduleNames = errors.Select(e => (string)e[0]).ToArray();
			lines = errors.Select(e => (int)e[1]).ToArray();
			columns = errors.Select(e => (int)e[2]).ToArray();
			numbers = errors.Select(e => (int)e[3]).ToArray();
			parameters = errors.Select(e => (string)e[4]).ToArray();
		}
	}
}
