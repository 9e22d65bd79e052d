/*
 * Translates message data between the library's MessageData model and the COM TKMessage structure.
 * ToTKMessage copies each field across, turning the source flag into 1 or 0, the message type into
 * the interop enum, and the DateTime into file-time halves with a bias. The two ItemType overloads
 * map message types in opposite directions.
 */
using System;
using BelneVel.KRCModel.Messages;
using BelneVel.KrcFileLib.Implementation;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Messages
{
	internal sealed class MessageConvert
	{
		public static Cross3Krc.TKMessage ToTKMessage(MessageData msg)
		{
			Cross3Krc.TKMessage msgInternal = new Cross3Krc.TKMessage();
			// The flag is stored as an integer; MessageDataImpl reads any non-zero value back as
			// true.
			msgInternal.bDBCause = msg.IsSourceDB ? 1 : 0;
			msgInternal.bstrCause = msg.Source;
			msgInternal.bstrDBMessage = msg.DBMessage;
			msgInternal.bstrDBModule = msg.DBModuleName;
			// The type is first converted to an Int16 code by ItemType and then cast to the
			// interop enum.
			msgInternal.eMessageType = (Cross3Krc.EKMessageType)ItemType(msg.Type);
			KRLConvert.DateTimeToKRLTime(msg.DateTime, out msgInternal.nHighTimeStamp, out msgInternal.nLowTimeStamp, out msgInternal.nBiasTimeStamp);
			msgInternal.nMessage = msg.MessageNo;
			msgInternal.nMessageHandle = msg.Handle;
			msgInternal.varDBParams = msg.AreParamsDB;
			msgInternal.varParams = msg.Parameter;

			return msgInternal;
		}

		/// <summary>
		/// The pairs here match those in the other overload, so each of the six listed types
		/// survives a round trip, and any unknown code becomes Acknowledge.
		/// </summary>
		public static MessageData.MessageTypes ItemType(Int16 type)
		{
			switch (type)
			{
				case (Int16)Cross3Krc.EKMessageType.eKMtAck:
					return MessageData.MessageTypes.Acknowledge;
				case (Int16)Cross3Krc.EKMessageType.eKMtCancel:
					return MessageData.MessageTypes.Cancel;
				case (Int16)Cross3Krc.EKMessageType.eKMtMsg:
					return MessageData.MessageTypes.Message;
				case (Int16)Cross3Krc.EKMessageType.eKMtState:
					return MessageData.MessageTypes.Logbook;
				case (Int16)Cross3Krc.EKMessageType.eKMtYn:
					return MessageData.MessageTypes.Query;
				case (Int16)Cross3Krc.EKMessageType.eKMtWait:
					return MessageData.MessageTypes.StateLogbook;
				default:
					return MessageData.MessageTypes.Acknowledge;
			}
		}

		/// <summary>
		/// Any type outside the six listed falls back to eKMtAck, so it reads back as Acknowledge.
		/// </summary>
		public static Int16 ItemType(MessageData.MessageTypes type)
		{
			switch (type)
			{
				case MessageData.MessageTypes.Acknowledge:
					return (Int16)Cross3Krc.EKMessageType.eKMtAck;
				case MessageData.MessageTypes.Cancel:
					return (Int16)Cross3Krc.EKMessageType.eKMtCancel;
				case MessageData.MessageTypes.Message:
					return (Int16)Cross3Krc.EKMessageType.eKMtMsg;
				case MessageData.MessageTypes.Logbook:
					return (Int16)Cross3Krc.EKMessageType.eKMtState;
				case MessageData.MessageTypes.Query:
					return (Int16)Cross3Krc.EKMessageType.eKMtYn;
				case MessageData.MessageTypes.StateLogbook:
					return (Int16)Cross3Krc.EKMessageType.eKMtWait;
				default:
					return (Int16)Cross3Krc.EKMessageType.eKMtAck;
			}
		}
	}
}
