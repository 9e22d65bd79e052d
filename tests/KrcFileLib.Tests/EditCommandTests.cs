/*
 * Drives the line-editing API on module and text files. Open returns an integer handle, each edit
 * call takes that handle, and Close with true writes the edited lines back to disk. Line numbers
 * are 1-based, and GetLines takes a start line and a count, as the expected contents show. The
 * tests cover the sync calls, Begin/End pairs, and refusals for bad lines, read-only saves and
 * closed or negative handles.
 */
using System;
using System.IO;
using BelneVel.KRCModel;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Implementation;
using Xunit;

namespace KrcFileLib.Tests
{
	public class EditCommandTests
	{
		/// <summary>
		/// Expected contents are built with Environment.NewLine, so saved files must use the
		/// platform line ending.
		/// </summary>
		private static readonly string nl = Environment.NewLine;

		[Fact]
		public void SyncEditChangesAModuleLineByLine()
		{
			string folder = KrcFolder.Make("EditSync");
			KrcFolder.Write(folder, "PICK.src", "DEF PICK( )" + nl + "END" + nl);
			// The path has no extension, so OpenModes.Source decides which part is edited, here
			// PICK.src.
			int handle = KRCSyncEditCommands.Open(folder + "/PICK", OpenModes.Source, EditModes.FullEdit, null, null);
			KRCSyncEditCommands.InsertLines(handle, 2, new[] { "A = 1", "B = 2", "C = 3" });
			KRCSyncEditCommands.ReplaceLines(handle, 3, 1, new[] { "B = 20" });
			KRCSyncEditCommands.DeleteLines(handle, 4, 1);
			KRCSyncEditCommands.SelectLine(handle, 2, null);
			Assert.Equal(new[] { "A = 1", "B = 20" }, KRCSyncEditCommands.GetLines(handle, 2, 2));
			int lines;
			CodeTypes type;
			KRCSyncEditCommands.GetProperties(handle, out lines, out type);
			Assert.Equal(4, lines);
			Assert.Equal(CodeTypes.Source, type);
			KRCSyncEditCommands.Close(handle, true);
			Assert.Equal("DEF PICK( )" + nl + "A = 1" + nl + "B = 20" + nl + "END" + nl, KrcFolder.Read(folder + "/PICK.src"));

			KrcFolder.Write(folder, "PICK.dat", "DEFDAT PICK" + nl + "DECL INT COUNT=0" + nl + "ENDDAT" + nl);
			handle = KRCSyncEditCommands.Open(folder + "/PICK", OpenModes.Data, EditModes.FullEdit, null, null);
			// Redeclare changes COUNT's value to 5 in place. OpenCloseRedeclare then adds SPEED,
			// which did not exist, as a new DECL before ENDDAT, without a handle of its own.
			KRCSyncEditCommands.Redeclare(handle, "COUNT", "INT", "5");
			KRCSyncEditCommands.Close(handle, true);
			KRCSyncEditCommands.OpenCloseRedeclare(EditModes.FullEdit, folder + "/PICK.dat", "SPEED", "REAL", "0.5");
			Assert.Equal("DEFDAT PICK" + nl + "DECL INT COUNT=5" + nl + "DECL REAL SPEED=0.5" + nl + "ENDDAT" + nl, KrcFolder.Read(folder + "/PICK.dat"));
		}

		[Fact]
		public void AsyncEditAnswersThroughEnd()
		{
			string folder = KrcFolder.Make("EditAsync");
			KrcFolder.Write(folder, "NOTES.txt", "one" + nl + "three" + nl);
			// Each Begin result goes straight into its End call, so the steps run one after
			// another in order.
			int handle = KRCAsyncEditCommands.EndOpen(KRCAsyncEditCommands.BeginOpen(folder + "/NOTES.txt", OpenModes.ReadWrite, EditModes.FullEdit, null, null, null, null));
			KRCAsyncEditCommands.EndInsertLines(KRCAsyncEditCommands.BeginInsertLines(handle, 2, new[] { "two" }, null, null));
			int lines;
			CodeTypes type;
			KRCAsyncEditCommands.EndGetProperties(KRCAsyncEditCommands.BeginGetProperties(handle, null, null), out lines, out type);
			Assert.Equal(3, lines);
			// A .txt file is reported as CodeTypes.Text.
			Assert.Equal(CodeTypes.Text, type);
			Assert.Equal(new[] { "one", "two", "three" }, KRCAsyncEditCommands.EndGetLines(KRCAsyncEditCommands.BeginGetLines(handle, 1, 3, null, null)));
			KRCAsyncEditCommands.EndClose(KRCAsyncEditCommands.BeginClose(handle, true, null, null));
			Assert.Equal("one" + nl + "two" + nl + "three" + nl, KrcFolder.Read(folder + "/NOTES.txt"));
		}

		[Fact]
		public void EditRefusesBadHandlesLinesAndReadOnlySaves()
		{
			string folder = KrcFolder.Make("EditErrors");
			KrcFolder.Write(folder, "PICK.src", "DEF PICK( )" + nl + "END" + nl);
			int handle = KRCSyncEditCommands.Open(folder + "/PICK.src", OpenModes.Read, EditModes.ReadOnly, null, null);
			Assert.Throws<KRCException>(() => KRCSyncEditCommands.GetLines(handle, 2, 2));
			Assert.Throws<KRCException>(() => KRCSyncEditCommands.Redeclare(handle, "X", "INT", "1"));
			// Deleting lines through a read-only handle does not throw; only saving it on Close
			// fails. Closing without saving then succeeds and leaves the file unchanged.
			KRCSyncEditCommands.DeleteLines(handle, 1, 2);
			Assert.Throws<KRCException>(() => KRCSyncEditCommands.Close(handle, true));
			KRCSyncEditCommands.Close(handle, false);
			// A handle that is already closed throws KRCException, while a negative handle throws
			// ArgumentOutOfRangeException.
			Assert.Throws<KRCException>(() => KRCSyncEditCommands.Close(handle, false));
			Assert.Throws<ArgumentOutOfRangeException>(() => KRCSyncEditCommands.Close(-1, false));
			Assert.Equal("DEF PICK( )" + nl + "END" + nl, KrcFolder.Read(folder + "/PICK.src"));
			// With AutoSelect, a name that matches no file fails at EndOpen, not at BeginOpen.
			Assert.Throws<KRCException>(() => KRCAsyncEditCommands.EndOpen(KRCAsyncEditCommands.BeginOpen(folder + "/NONE", OpenModes.AutoSelect, EditModes.FullEdit, null, null, null, null)));
		}
	}
}
