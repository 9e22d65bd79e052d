/*
 * Exercises the file-command API through both the sync calls and the Begin/End async pairs:
 * creating modules and directories, copying, moving, attributes, properties, name translation and
 * listings. A refused command raises KRCException. Its Message puts "KrcFile#1: " in front of the
 * controller's text, and MessageData.DBMessage holds that text alone. The async test also checks
 * that the callback gets the same IAsyncResult and that the state object is kept.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using BelneVel.KRCModel;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Implementation;
using Xunit;

namespace KrcFileLib.Tests
{
	public class FileCommandTests
	{
		[Fact]
		public void SyncFileCommandsWorkOnTheController()
		{
			string folder = KrcFolder.Make("FileSync");
			// SRCDAT creates both parts, and the data part is a bare DEFDAT/ENDDAT pair named
			// after the module.
			KRCSyncFileCommands.CreateFile(folder + "/PICK", ItemTypes.Module, ModuleParts.SRCDAT, null, false);
			Assert.Equal("DEFDAT PICK" + Environment.NewLine + "ENDDAT" + Environment.NewLine, KrcFolder.Read(folder + "/PICK.dat"));
			KRCSyncFileCommands.CreateFile(folder + "/Sub", ItemTypes.Dir, ModuleParts.Unknown, null, false);

			// Write returns the full path of the file it wrote, which is reused below as a source
			// path and compared with GetFullName.
			string notes = KrcFolder.Write(folder, "NOTES.txt", "hello");
			KRCSyncFileCommands.Copy(notes, folder + "/Sub/COPY.txt", CopyFlags.None);
			// After the copy and move, Sub is empty again and MOVED.txt sits beside NOTES.txt.
			KRCSyncFileCommands.Move(folder + "/Sub/COPY.txt", folder + "/MOVED.txt", CopyFlags.None);
			Assert.Equal("hello", KrcFolder.Read(folder + "/MOVED.txt"));

			// Once ReadOnly is set, GetProperties reports it both as the attribute and as
			// EditModes.ReadOnly.
			KRCSyncFileCommands.SetAttribute(notes, ItemAttributes.ReadOnly, ItemAttributes.ReadOnly);
			ItemProperties properties = KRCSyncFileCommands.GetProperties(notes, ItemPropertyFlags.All);
			Assert.Equal(ItemTypes.TextFile, properties.ItemType);
			Assert.Equal("NOTES.txt", properties.Name);
			// 5 is the byte count of "hello".
			Assert.Equal(5, properties.Length);
			Assert.Equal(ItemAttributes.ReadOnly, properties.Attributes);
			Assert.Equal(EditModes.ReadOnly, properties.EditMode);
			Assert.True(Math.Abs((DateTime.Now - properties.LastWriteTime).TotalMinutes) < 5);

			// GetFullName maps the controller-relative name to the same full path the helper
			// returned, and GetKrcName maps it back. The async test shows the leading slash can be
			// left out.
			Assert.Equal(notes, KRCSyncFileCommands.GetFullName("/FileSync/NOTES.txt"));
			Assert.Equal("/FileSync/NOTES.txt", KRCSyncFileCommands.GetKrcName(notes));

			string[] infos;
			// PICK.* with ItemTypes.Module matches both parts in name order, with one info string
			// per name.
			Assert.Equal(new[] { "PICK.dat", "PICK.src" }, KRCSyncFileCommands.NameList(folder + "/PICK.*", ItemTypes.Module, ItemListFlags.None, out infos));
			Assert.Equal(2, infos.Length);
			// AllDirectories lists only Sub and leaves out the files beside it.
			Assert.Equal(new[] { "Sub" }, KRCSyncFileCommands.NameList(folder, ItemTypes.AllDirectories, ItemListFlags.None, out infos));

			// Deleting the module name without an extension removes both PICK parts. AllFiles then
			// lists only the two text files and leaves out Sub.
			KRCSyncFileCommands.Delete(folder + "/PICK", false);
			Assert.Equal(new[] { "MOVED.txt", "NOTES.txt" }, KRCSyncFileCommands.NameList(folder, ItemTypes.AllFiles, ItemListFlags.None, out infos));
		}

		[Fact]
		public void AsyncFileCommandsAnswerThroughEnd()
		{
			string folder = KrcFolder.Make("FileAsync");
			string path = folder + "/DATA.txt";
			// CopyMem2File writes the bytes as a new file, and CopyFile2Mem reads them back from
			// the copy.
			KRCAsyncFileCommands.EndCopyMem2File(KRCAsyncFileCommands.BeginCopyMem2File(Encoding.ASCII.GetBytes("abc"), path, CopyFlags.None, null, null));
			KRCAsyncFileCommands.EndCopy(KRCAsyncFileCommands.BeginCopy(path, folder + "/COPY.txt", CopyFlags.None, null, null));
			Assert.Equal("abc", Encoding.ASCII.GetString(KRCAsyncFileCommands.EndCopyFile2Mem(KRCAsyncFileCommands.BeginCopyFile2Mem(folder + "/COPY.txt", CopyFlags.None, null, null))));
			// Length 3 is the byte count of "abc".
			Assert.Equal(3, KRCAsyncFileCommands.EndGetProperties(KRCAsyncFileCommands.BeginGetProperties(path, ItemPropertyFlags.All, null, null)).Length);
			Assert.Equal(path, KRCAsyncFileCommands.EndGetFullName(KRCAsyncFileCommands.BeginGetFullName("FileAsync/DATA.txt", null, null)));

			IAsyncResult called = null;
			ManualResetEvent done = new ManualResetEvent(false);
			// The callback records the result and signals the event, because it may run after
			// EndNameList returns. The wait below caps this at five seconds.
			IAsyncResult list = KRCAsyncFileCommands.BeginNameList(folder, ItemTypes.All, ItemListFlags.None, result => { called = result; done.Set(); }, "state");
			string[] infos;
			// The folder holds only the two text files, so ItemTypes.All returns both names in
			// name order.
			Assert.Equal(new[] { "COPY.txt", "DATA.txt" }, KRCAsyncFileCommands.EndNameList(list, out infos));
			Assert.True(done.WaitOne(5000));
			Assert.Same(list, called);
			Assert.Equal("state", list.AsyncState);
		}

		[Fact]
		public void RefusedCommandsRaiseKRCExceptionWithTheControllersMessage()
		{
			string folder = KrcFolder.Make("FileErrors");
			string missing = folder + "/MISSING.src";

			KRCException error = Assert.Throws<KRCException>(() => KRCSyncFileCommands.CopyFile2Mem(missing, CopyFlags.None));
			Assert.Equal("KrcFile#1: " + missing + ": not found", error.Message);
			Assert.Equal(missing + ": not found", error.MessageData.DBMessage);

			// The async failure is raised at EndDelete, not at BeginDelete, with the same message.
			IAsyncResult result = KRCAsyncFileCommands.BeginDelete(missing, true, null, null);
			error = Assert.Throws<KRCException>(() => KRCAsyncFileCommands.EndDelete(result));
			Assert.Equal("KrcFile#1: " + missing + ": not found", error.Message);

			string text = KrcFolder.Write(folder, "A.txt", "a");
			// Copying a file onto itself is refused, and so is creating a file that already
			// exists.
			Assert.Throws<KRCException>(() => KRCSyncFileCommands.Copy(text, text, CopyFlags.None));
			Assert.Throws<KRCException>(() => KRCSyncFileCommands.CreateFile(text, ItemTypes.TextFile, ModuleParts.Unknown, null, false));
			KRCSyncFileCommands.CreateFile(folder + "/Sub", ItemTypes.Dir, ModuleParts.Unknown, null, false);
			// Copying a directory needs CopyFlags.Recursive, even when the directory is empty.
			Assert.Throws<KRCException>(() => KRCSyncFileCommands.Copy(folder + "/Sub", folder + "/Other", CopyFlags.None));
			KRCSyncFileCommands.Copy(folder + "/Sub", folder + "/Other", CopyFlags.Recursive);
			Assert.Throws<KRCException>(() => KRCSyncFileCommands.GetFullName("/FileErrors/NONE.src"));
			// A negative handle passed to GetLines throws KRCException, whereas Close with -1
			// throws ArgumentOutOfRangeException.
			Assert.Throws<KRCException>(() => KRCSyncEditCommands.GetLines(-5, 1, 1));
		}
	}
}
