/*
 * Gives each test its own empty KRC folder and moves ASCII text in and out of it through the
 * synchronous file commands. Make deletes any left-over local copy with its contents and recreates
 * it, then returns the KRC form that Write and Read take.
 */
using System.IO;
using System.Text;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Implementation;

namespace KrcFileLib.Tests
{
	/// <summary>A fresh KRC:\ folder of a test's own, kept by the controller stand-in.</summary>
	internal static class KrcFolder
	{
		public static string Make(string name)
		{
			string local = SystemInfo.ExpandToAbsoluteKRCPath(@"KRC:\" + name);
			if (Directory.Exists(local))
				Directory.Delete(local, true);
			Directory.CreateDirectory(local);
			return @"KRC:\" + name;
		}

		public static string Write(string folder, string name, string text)
		{
			// Joined with a forward slash; tests compare returned paths in exactly this form.
			string path = folder + "/" + name;
			KRCSyncFileCommands.CopyMem2File(Encoding.ASCII.GetBytes(text), path, CopyFlags.OverwriteExist);
			return path;
		}

		public static string Read(string path)
		{
			return Encoding.ASCII.GetString(KRCSyncFileCommands.CopyFile2Mem(path, CopyFlags.None));
		}
	}
}
