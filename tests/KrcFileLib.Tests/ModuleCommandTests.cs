/*
 * Exercises the module commands on files written into fresh KRC folders. Properties and header
 * lines are read and changed first through the synchronous commands, then through Begin/End pairs
 * of the asynchronous ones. Code error lists are checked for unbalanced blocks. Expected file text
 * is built with Environment.NewLine, matching the line ends of rewritten headers.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using BelneVel.KRCModel;
using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Implementation;
using Xunit;

namespace KrcFileLib.Tests
{
	public class ModuleCommandTests
	{
		private static readonly string nl = Environment.NewLine;
		/// <summary>
		/// Shared header with an &amp;ACCESS line, a release, a user and one user parameter; its
		/// length feeds the size checks below.
		/// </summary>
		private static readonly string header = "&ACCESS RVP2" + nl + "&REL 7" + nl + "&USER robot" + nl + "&PARAM TEMPLATE = C:\\KRC\\Vorgabe" + nl;

		[Fact]
		public void SyncModuleCommandsReadAndWriteTheHeader()
		{
			string folder = KrcFolder.Make("R1/ModuleSync");
			string src = KrcFolder.Write(folder, "PICK.src", header + "DEF PICK( )\nEND\n");
			KrcFolder.Write(folder, "PICK.dat", header + "DEFDAT PICK\nENDDAT\n");

			// Called with the module path without extension. The .src and .dat pair gives HasData,
			// a SonCounter of 2 and both sizes.
			ModuleProperties properties = KRCSyncModuleCommands.GetProperties(folder + "/PICK", ModuleInfoPropertyFlags.All);
			Assert.Equal(SourceTypes.Src, properties.SourceType);
			Assert.True(properties.Readable && properties.Visible && properties.Parent && properties.HasData);
			Assert.False(properties.Changed || properties.Errors || properties.Predefined || properties.OldParent);
			Assert.Equal(2, properties.SonCounter);
			Assert.Equal(7, properties.Release);
			Assert.Equal("robot", properties.User);
			Assert.Equal(ItemStates.Free, properties.ItemState0);
			// Each size is the header length plus the body. DEFDAT PICK\nENDDAT\n is 19 characters
			// and DEF PICK( )\nEND\n is 16, with each \n counted as one.
			Assert.Equal(new[] { header.Length + 19, header.Length + 16 }, new[] { properties.DataSize, properties.SourceSize });

			// Only the Visible and Comment flags apply, so Readable and User stay unchanged.
			// Turning Visible off drops the V from &ACCESS RVP2, giving RP2, and the comment
			// becomes a &COMMENT line after the params, also in the .dat file.
			KRCSyncModuleCommands.SetProperties(src, ModuleInfoPropertyFlags.Visible | ModuleInfoPropertyFlags.Comment, false, false, "ignored", "picks parts");
			properties = KRCSyncModuleCommands.GetProperties(src, ModuleInfoPropertyFlags.All);
			Assert.False(properties.Visible);
			Assert.True(properties.Readable);
			Assert.Equal("robot", properties.User);
			Assert.Equal("picks parts", properties.Comment);
			Assert.StartsWith("&ACCESS RP2" + nl + "&REL 7" + nl + "&USER robot" + nl + "&PARAM TEMPLATE = C:\\KRC\\Vorgabe" + nl + "&COMMENT picks parts" + nl + "DEFDAT", KrcFolder.Read(folder + "/PICK.dat"));

			// Changes made through this collection reach the module, as the later reads through
			// KRCSyncModuleCommands show.
			KRLUserAttributeCollection attributes = new KRCFileInfo(src).UserAttributes;
			Assert.Equal("C:\\KRC\\Vorgabe", attributes["TEMPLATE"]);
			attributes.Add("EDITMASK", "*");
			attributes["TEMPLATE"] = "none";
			Assert.Equal("*", KRCSyncModuleCommands.GetUserAttribute(src, "EDITMASK"));
			Hashtable list = KRCSyncModuleCommands.UserAttributesList(src);
			Assert.Equal(2, list.Count);
			Assert.Equal("none", list["TEMPLATE"]);

			// This module under R1 is listed for the robot interpreter but not for submit.
			Assert.Contains(folder + "/PICK.src", KRCSyncModuleCommands.ModuleDependenciesList(Interpreters.Robot));
			Assert.DoesNotContain(folder + "/PICK.src", KRCSyncModuleCommands.ModuleDependenciesList(Interpreters.Submit));
			// An absent attribute throws KRCException instead of returning null.
			Assert.Throws<KRCException>(() => KRCSyncModuleCommands.GetUserAttribute(src, "NONE"));
		}

		[Fact]
		public void AsyncModuleCommandsAnswerThroughEnd()
		{
			string folder = KrcFolder.Make("R1/ModuleAsync");
			// A .sub file with no .dat partner, so HasData comes back false.
			string sub = KrcFolder.Write(folder, "SPS.sub", "&ACCESS RV" + nl + "DEF SPS( )" + nl + "END" + nl);
			// Each Begin result goes straight to its End call with null callback and state. The
			// End call then returns the result or throws the command's error.
			ModuleProperties properties = KRCAsyncModuleCommands.EndGetProperties(KRCAsyncModuleCommands.BeginGetProperties(sub, ModuleInfoPropertyFlags.All, null, null));
			Assert.Equal(SourceTypes.Sub, properties.SourceType);
			Assert.False(properties.HasData);

			// Only the User flag applies, so the user becomes me while &ACCESS RV stays. New
			// header lines are placed after &ACCESS: the user first, then the params.
			KRCAsyncModuleCommands.EndSetProperties(KRCAsyncModuleCommands.BeginSetProperties(sub, ModuleInfoPropertyFlags.User, true, true, "me", null, null, null));
			KRCAsyncModuleCommands.EndSetUserAttribute(KRCAsyncModuleCommands.BeginSetUserAttribute(sub, "TEMPLATE", "SUBMIT", null, null));
			Assert.Equal("SUBMIT", KRCAsyncModuleCommands.EndGetUserAttribute(KRCAsyncModuleCommands.BeginGetUserAttribute(sub, "TEMPLATE", null, null)));
			NameValueCollection list = KRCAsyncModuleCommands.EndUserAttributesList(KRCAsyncModuleCommands.BeginUserAttributesList(sub, null, null));
			Assert.Equal("SUBMIT", list["TEMPLATE"]);
			Assert.Equal("&ACCESS RV" + nl + "&USER me" + nl + "&PARAM TEMPLATE = SUBMIT" + nl + "DEF SPS( )" + nl + "END" + nl, KrcFolder.Read(sub));
			Assert.Contains(sub, KRCAsyncModuleCommands.EndModuleDependenciesList(KRCAsyncModuleCommands.BeginModuleDependenciesList(Interpreters.Submit, null, null)));
			// A missing module's error surfaces from the End call as KRCException.
			Assert.Throws<KRCException>(() => KRCAsyncModuleCommands.EndGetProperties(KRCAsyncModuleCommands.BeginGetProperties(folder + "/NONE", ModuleInfoPropertyFlags.All, null, null)));
		}

		[Fact]
		public void CodeErrorsNameEachUnbalancedBlock()
		{
			string folder = KrcFolder.Make("CodeErrors");
			KrcFolder.Write(folder, "PICK.src", "DEF PICK( )" + nl + "  IF A THEN" + nl + "  ENDIF" + nl + "  FOR I = 1 TO 3" + nl + "  ENDFOR" + nl);
			ErrorItem[] errors = CodeError.GetList(folder + "/PICK.src");
			ErrorItem error = Assert.Single(errors);
			// KrlModule holds the file name without the folder.
			Assert.Equal("PICK.src", error.KrlModule);
			Assert.Equal(1, error.Line);
			Assert.Equal(1, error.Column);
			Assert.Equal("END", error.Parameter);

			KrcFolder.Write(folder, "PICK.src", "DEF PICK( )" + nl + "  WHILE TRUE" + nl + "  ENDLOOP" + nl + "END" + nl);
			KrcFolder.Write(folder, "PICK.dat", "DEFDAT PICK" + nl + "ENDDAT" + nl);
			// List takes the module path without extension, and the balanced .dat adds no errors
			// to the two.
			errors = KRCSyncCodeErrorCommands.List(folder + "/PICK");
			Assert.Equal(2, errors.Length);
			Assert.Equal(new object[] { 3, 3, "LOOP" }, new object[] { errors[0].Line, errors[0].Column, errors[0].Parameter });
			Assert.Equal(new object[] { 2, 3, "ENDWHILE" }, new object[] { errors[1].Line, errors[1].Column, errors[1].Parameter });
			// The two kinds of mismatch carry different error numbers.
			Assert.NotEqual(errors[0].ErrorNumber, errors[1].ErrorNumber);
		}
	}
}
