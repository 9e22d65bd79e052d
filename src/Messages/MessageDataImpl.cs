/*
 * Implements MessageData on top of a single TKMessage structure held in msgInternal. One
 * constructor wraps an existing TKMessage, and the other builds a new one from separate values
 * with handle 0. Type is converted once in a constructor and cached in msgType, while every other
 * property reads the structure on demand; DateTime is rebuilt from the stored halves and bias on
 * each read.
 */
using System;
using BelneVel.KRCModel.Messages;
using BelneVel.KrcFileLib.Implementation;
using Cross3Krc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Messages
{
	public class MessageDataImpl : MessageData
	{
		internal Cross3Krc.TKMessage msgInternal;
		/// <summary>
		/// IsConsumerProxy reports this field; nothing in this class sets it, so it stays false
		/// unless code elsewhere in the assembly sets it.
		/// </summary>
		internal bool isConsumerProxy;

		private MessageData.MessageTypes msgType;

		public override bool IsConsumerProxy
		{
			get { return isConsumerProxy; }
		}

		public MessageDataImpl(Cross3Krc.TKMessage msg)
		{
			// The interop enum is narrowed to Int16 for MessageConvert.ItemType, and an unknown
			// code becomes Acknowledge.
			msgType = MessageConvert.ItemType((Int16)msg.eMessageType);
			msgInternal = msg;
		}

		public MessageDataImpl(MessageData.MessageTypes msgType, string source, int messageNo, string dBModuleName, string dBMessage, string[] parameter, bool[] dbParameter, DateTime time)
		{
			this.msgType = msgType;

			// The type is kept in two forms: msgType serves the Type property and the interop code
			// sits inside the structure. bDBCause is not assigned here.
			msgInternal = new Cross3Krc.TKMessage();
			msgInternal.eMessageType = (Cross3Krc.EKMessageType)MessageConvert.ItemType(this.msgType);
			msgInternal.bstrCause = source;
			msgInternal.bstrDBModule = dBModuleName;
			msgInternal.bstrDBMessage = dBMessage;
			msgInternal.nMessage = messageNo;
			msgInternal.varDBParams = dbParameter;
			msgInternal.varParams = parameter;
			// The time is split into file-time halves with the current zone's bias, and the
			// DateTime property later rebuilds it from those parts.
			KRLConvert.DateTimeToKRLTime(time, out msgInternal.nHighTimeStamp, out msgInternal.nLowTimeStamp, out msgInternal.nBiasTimeStamp);
			msgInternal.nMessageHandle = 0;
		}

		#region Methods overrided

		public override void Confirm()
		{
		}

		public override void Remove()
		{
		}
		#endregion

		#region Properties
		public override MessageData.MessageTypes Type
		{
			get { return msgType; }
		}

		public override int Handle
		{
			get { return msgInternal.nMessageHandle; }
		}

		public override DateTime DateTime
		{
			// This is recomputed on every read: with a bias of -120, the stored UTC instant is
			// shifted forward two hours.
			get { return KRLConvert.KRLTimeToDateTime(msgInternal.nHighTimeStamp, msgInternal.nLowTimeStamp, msgInternal.nBiasTimeStamp); }
		}

		public override int Bias
		{
			get { return msgInternal.nBiasTimeStamp; }
		}

		public override bool IsSourceDB
		{
			get { return msgInternal.bDBCause != 0; }
		}

		public override string Source
		{
			get { return msgInternal.bstrCause; }
		}

		public override int MessageNo
		{
			get { return msgInternal.nMessage; }
		}

		public override string DBModuleName
		{
			get { return msgInternal.bstrDBModule; }
		}

		public override string DBMessage
		{
			get { return msgInternal.bstrDBMessage; }
		}

		public override bool[] AreParamsDB
		{
			// The stored object is cast on each read, so a value of another array type raises
			// InvalidCastException.
			get { return (bool[])msgInternal.varDBParams; }
		}

		public override string[] Parameter
		{
			get { return (string[])msgInternal.varParams; }
		}
		#endregion

		#region Events

		private MessageEventHandler confirmedHandlers;

		/// <summary>
		/// Handlers are stored in private delegate fields through explicit add and remove
		/// accessors.
		/// </summary>
		public override event MessageEventHandler Confirmed
		{
			add { confirmedHandlers += value; }
			remove { confirmedHandlers -= value; }
		}

		private MessageEventHandler removedHandlers;

		public override event MessageEventHandler Removed
		{
			add { removedHandlers += value; }
			remove { removedHandlers -= value; }
		}
		#endregion
	}
}
