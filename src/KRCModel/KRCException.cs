using System;
using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// Raised when the robot controller refuses a command; carries the controller's message.
	/// </summary>
	public class KRCException : Exception
	{
		private MessageData messageData;

		public KRCException(MessageData messageData)
			: this(messageData, String.Format("{0}#{1}: {2}", messageData.DBModuleName, messageData.MessageNo, messageData.DBMessage), null)
		{
		}

		public KRCException(MessageData messageData, string message, Exception innerException)
			: base(message, innerException)
		{
			this.messageData = messageData;
		}

		/// <summary>
		/// The controller's message.
		/// </summary>
		public MessageData MessageData
		{
			get { return messageData; }
		}
	}
}
