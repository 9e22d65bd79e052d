/*
 * Checks that MessageDataImpl hands back each constructor argument unchanged through the
 * MessageData properties, including both arrays (compared element by element) and the local time
 * stamp.
 */
using System;
using BelneVel.KRCModel.Messages;
using BelneVel.KrcFileLib.Messages;
using Xunit;

namespace KrcFileLib.Tests
{
	public class MessageTests
	{
		[Fact]
		public void MessageDataImplGivesBackWhatItWasBuiltFrom()
		{
			DateTime time = new DateTime(2026, 12, 10, 8, 30, 0, DateTimeKind.Local);
			// Held as MessageData so that the asserts read the properties as that type declares
			// them.
			MessageData message = new MessageDataImpl(MessageData.MessageTypes.Query, "KRC:\\R1\\PICK.src", 1234,
				"KrcFile", "file not found", new string[] { "PICK" }, new bool[] { false }, time);

			Assert.Equal(MessageData.MessageTypes.Query, message.Type);
			Assert.Equal("KRC:\\R1\\PICK.src", message.Source);
			Assert.Equal(1234, message.MessageNo);
			Assert.Equal("KrcFile", message.DBModuleName);
			Assert.Equal("file not found", message.DBMessage);
			Assert.Equal(new string[] { "PICK" }, message.Parameter);
			Assert.Equal(new bool[] { false }, message.AreParamsDB);
			Assert.Equal(time, message.DateTime);
		}
	}
}
