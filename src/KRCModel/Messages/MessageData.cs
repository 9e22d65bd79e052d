using System;

namespace BelneVel.KRCModel.Messages
{
	/// <summary>
	/// Handles the confirmation or removal of a controller message.
	/// </summary>
	public delegate void MessageEventHandler(object sender, EventArgs e);

	/// <summary>
	/// A message of the robot controller.
	/// </summary>
	public abstract class MessageData
	{
		/// <summary>
		/// The kinds of controller messages.
		/// </summary>
		public enum MessageTypes
		{
			Acknowledge,
			Cancel,
			Message,
			Logbook,
			Query,
			StateLogbook
		}

		public abstract bool IsConsumerProxy { get; }
		public abstract MessageTypes Type { get; }
		public abstract int Handle { get; }
		public abstract DateTime DateTime { get; }
		public abstract int Bias { get; }
		public abstract bool IsSourceDB { get; }
		public abstract string Source { get; }
		public abstract int MessageNo { get; }
		public abstract string DBModuleName { get; }
		public abstract string DBMessage { get; }
		public abstract bool[] AreParamsDB { get; }
		public abstract string[] Parameter { get; }

		public abstract void Confirm();
		public abstract void Remove();

		public abstract event MessageEventHandler Confirmed;
		public abstract event MessageEventHandler Removed;
	}
}
