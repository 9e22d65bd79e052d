/*
 * Turns a COM exception from the sync error interface into a KRCException built from the
 * interface's last error message, but only when the HRESULT is E_FAIL; any other code returns the
 * original exception unchanged.
 */
using System;
using System.Runtime.InteropServices;

using BelneVel.KRCModel.Messages;
using BelneVel.KrcFileLib.Messages;

using CrossKrc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
  internal sealed class ComError
  {
    public static readonly uint E_FAIL = 0x80004005;
    
    internal static Exception Handling(CrossKrc.IKSyncError err, COMException ex)
    {
      if (ex.ErrorCode != unchecked((int)E_FAIL))
        return ex;
      MessageData message = new MessageDataImpl(err.GetLastError());
			return new BelneVel.KRCModel.KRCException(message, String.Format("{0}#{1}: {2}", message.DBModuleName, message.MessageNo, message.DBMessage), ex);
    }
  }
}
