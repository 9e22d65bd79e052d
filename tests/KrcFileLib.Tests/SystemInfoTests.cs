/*
 * Checks the SystemInfo path helpers: telling KRC paths apart, expanding relative or KRC paths to
 * the KRC form or to the local mirror folder, resolving extension-less module names to existing
 * files, checking module names and resolving installation paths.
 */
using System.IO;
using BelneVel.KrcFileLib.Implementation;
using Xunit;

namespace KrcFileLib.Tests
{
	public class SystemInfoTests
	{
		[Fact]
		public void PathHelpersTellAndExpandKrcPaths()
		{
			// The KRC prefix is matched regardless of letter case.
			Assert.True(SystemInfo.IsKRCPath(@"krc:\R1\PICK.src"));
			Assert.False(SystemInfo.IsKRCPath("/tmp/PICK.src"));
			Assert.False(SystemInfo.IsKRCPath("/tmp/PICK.src", true));

			Assert.Equal(@"KRC:\R1\PICK.src", SystemInfo.ExpandToKRCPath(@"KRC:\R1\PICK.src"));
			// The expected mirror is the KRC folder under C:\KRC\ROBOTER, normalised by
			// GetFullPath.
			string mirror = Path.GetFullPath(Path.Combine(@"C:\KRC\ROBOTER", "KRC"));
			Assert.Equal(Path.Combine(mirror, "R1/PICK.src"), SystemInfo.ExpandToAbsoluteKRCPath(@"KRC:\R1/PICK.src"));

			// A relative path gets the KRC prefix and keeps its forward slashes.
			Assert.Equal(@"KRC:\R1/Sys/NEW.src", SystemInfo.ExpandToKRCPath("R1/Sys/NEW.src"));
			Assert.Equal(Path.Combine(mirror, "R1/Sys/NEW.src"), SystemInfo.ExpandToAbsoluteKRCPath("R1/Sys/NEW.src"));
			string folder = KrcFolder.Make("Paths");
			foreach (string module in new[] { "PICK.src", "CELL.sub", "VARS.dat" })
			{
				KrcFolder.Write(folder, module, module.EndsWith(".dat") ? "DEFDAT VARS\nENDDAT\n" : "DEF X( )\nEND\n");
				// With true as the second argument, a name without extension resolves to the
				// existing .src, .sub or .dat file in the folder.
				Assert.Equal(folder + "/" + module, SystemInfo.ExpandToKRCPath(folder + "/" + Path.GetFileNameWithoutExtension(module), true));
			}

			Assert.True(SystemInfo.IsAbsoluteKRCPath(Path.Combine(SystemInfo.KRCMirrorPath, "R1")));
			Assert.False(SystemInfo.IsAbsoluteKRCPath(@"KRC:\R1"));

			// Extensions match regardless of case, but longer endings such as .data or .srcx are
			// rejected.
			Assert.True(SystemInfo.IsValidKRLModuleName("PICK.SRC"));
			Assert.True(SystemInfo.IsValidKRLModuleName("PICK.dat"));
			Assert.False(SystemInfo.IsValidKRLModuleName("PICK.txt"));
			Assert.False(SystemInfo.IsValidKRLModuleName("PICK.data"));
			Assert.False(SystemInfo.IsValidKRLModuleName("PICK.srcx"));

			// %InstallationDir% and a bare relative name both resolve under C:\KRC.
			Assert.Equal(Path.Combine(@"C:\KRC", "BIN"), SystemInfo.GetFullPath(@"%InstallationDir%\BIN"));
			Assert.Equal(Path.Combine(@"C:\KRC", "DATA"), SystemInfo.GetFullPath("DATA"));
		}
	}
}
