/*
 * Exercises the directory and file-info API on two kinds of path: a folder made by the KrcFolder
 * helper, whose entries are joined with forward slashes, and an ordinary temp folder whose results
 * are compared with System.IO. The first test creates, lists, deletes and recreates entries. It
 * also checks that the info constructors refuse the expanded absolute form of a path.
 */
using System;
using System.IO;
using BelneVel.KRCModel;
using BelneVel.KrcFileLib;
using Xunit;

namespace KrcFileLib.Tests
{
	public class DirectoryTests
	{
		[Fact]
		public void DirectoriesAndFilesOnTheController()
		{
			string folder = KrcFolder.Make("Dirs");
			KRCDirectoryInfo program = KRCDirectory.CreateDirectory(folder + "/Program");
			Assert.True(KRCDirectory.Exists(folder + "/Program"));
			Assert.Equal("Program", program.Name);
			KrcFolder.Write(folder + "/Program", "PICK.src", "DEF PICK( )\nEND\n");
			KrcFolder.Write(folder + "/Program", "PICK.dat", "DEFDAT PICK\nENDDAT\n");

			Assert.Equal(new[] { "Program" }, KRCDirectory.GetDirectories(folder));
			Assert.Equal(new[] { "PICK.src" }, KRCDirectory.GetFiles(folder + "/Program", "*.src"));
			// Program is the only subfolder, and its files are expected in name order, so PICK.dat
			// sits at index 0 ahead of PICK.src.
			KRCFileInfo[] files = new KRCDirectoryInfo(folder).GetDirectories()[0].GetFiles();
			Assert.Equal(2, files.Length);
			Assert.Equal("PICK.dat", files[0].Name);
			Assert.Equal(folder + "/Program/PICK.dat", files[0].FullName);
			Assert.True(files[0].Exists);
			files[0].Delete();
			Assert.False(new KRCFileInfo(folder + "/Program/PICK.dat").Exists);
			// Creation time is only checked against a five-minute bound, not an exact value.
			Assert.True(Math.Abs((DateTime.Now - KRCDirectory.GetCreationTime(folder + "/Program")).TotalMinutes) < 5);

			KRCDirectory.Delete(folder + "/Program");
			Assert.False(KRCDirectory.Exists(folder + "/Program"));
			// Listing a directory that has been deleted throws KRCException instead of returning
			// an empty array.
			Assert.Throws<KRCException>(() => KRCDirectory.GetFiles(folder + "/Program"));
			Assert.Equal(folder + "/C", new KRCDirectoryInfo(folder).CreateSubdirectory("C").FullName);
			Assert.True(KRCDirectory.Exists(folder + "/C"));
			// Both info constructors reject the absolute path that ExpandToAbsoluteKRCPath returns
			// for the same folder, so callers must pass the unexpanded form.
			string mirrorPath = BelneVel.KrcFileLib.Implementation.SystemInfo.ExpandToAbsoluteKRCPath(folder + "/C");
			Assert.Throws<ArgumentOutOfRangeException>(() => new KRCDirectoryInfo(mirrorPath));
			Assert.Throws<ArgumentOutOfRangeException>(() => new KRCFileInfo(mirrorPath));
		}

		[Fact]
		public void LocalDirectoriesAndFilesGoThroughSystemIO()
		{
			// A dashless GUID suffix gives each run its own temp folder, so repeated runs do not
			// collide.
			string local = Path.Combine(Path.GetTempPath(), "krcfilelib-" + Guid.NewGuid().ToString("N"));
			KRCDirectory.CreateDirectory(local);
			File.WriteAllText(Path.Combine(local, "A.src"), "DEF A( )\nEND\n");
			Assert.Equal(new[] { Path.Combine(local, "A.src") }, KRCDirectory.GetFiles(local));
			KRCFileInfo file = new KRCDirectoryInfo(local).GetFiles()[0];
			Assert.Equal(Path.Combine(local, "A.src"), file.FullName);
			// The write times must match exactly, so KRCFile must report the same value as
			// System.IO for a local path.
			Assert.Equal(File.GetLastWriteTime(file.FullName), KRCFile.GetLastWriteTime(file.FullName));
			file.Delete();
			KRCDirectory.Delete(local);
			Assert.False(Directory.Exists(local));
		}
	}
}
