/*
 * Holds the async-result state shared by the edit and file command wrappers, serving both as the
 * caller's IAsyncResult and as the COM error callback. SetCompleted finishes an operation and is
 * reached either from a derived class's success callback with results or from OnError with a
 * stored KRCException. It sets the flag, releases the manual-reset event, then runs the user
 * callback. Derived End methods wait on the event, then call ThrowOnError.
 */
using System;
using System.Threading;

using CrossKrc = PrimaryInterOp.Cross3Krc;

using BelneVel.KRCModel;
using BelneVel.KrcFileLib.Messages;

namespace BelneVel.KrcFileLib.Implementation
{
  internal class KRCAsyncResult : IAsyncResult, CrossKrc.IKCallbackError
  {
    private bool isCompleted;
    protected bool endXXXCalled;
    private KRCException exception;
    private object asyncState;
    private AsyncCallback userCallback;
    /// <summary>
    /// The tick count cast to int keeps only its low 32 bits.
    /// </summary>
    internal int jobID = (int)DateTime.Now.Ticks;
    protected ManualResetEvent waitHandle = new ManualResetEvent(false);
    internal object[] results;
    
    protected KRCAsyncResult(AsyncCallback userCallback, object asyncState)
    {
      this.userCallback = userCallback;
      this.asyncState = asyncState;
    }
    
    protected void CallUserCallback()
    {
      if (userCallback != null)
        userCallback(this);
    }

    protected void SetCompleted(params object[] results)
    {
      this.results = results;
      this.SetCompleted();
    }

    /// <summary>
    /// The event is set before the user callback runs, so the callback can call the End method
    /// without blocking.
    /// </summary>
    protected void SetCompleted()
    {
      this.isCompleted = true;
      this.waitHandle.Set();
      this.CallUserCallback();
    }

    internal void ThrowOnError()
    {
      if (exception != null)
        throw exception;
    }

    #region System.IAsyncResult Members

    object IAsyncResult.AsyncState
    {
      get { return this.asyncState; }
    }
    
    bool IAsyncResult.CompletedSynchronously
    {
      get { return false; }
    }
    
    System.Threading.WaitHandle IAsyncResult.AsyncWaitHandle
    {
      get { return this.waitHandle; }
    }
    
    bool IAsyncResult.IsCompleted
    {
      get { return this.isCompleted; }
    }
    
    #endregion

    #region IKCallbackError Members

    public void OnError(int nID,
                        ref CrossKrc.TKMessage pErrorData)
    {
      exception = new KRCException(new MessageDataImpl(pErrorData));
      SetCompleted();
    }

    public void OnDialog(int nID,
                         ref CrossKrc.TKDialog pDialogData)
    {
      return; // no dialogs allowed
    }

    #endregion
  }
}
