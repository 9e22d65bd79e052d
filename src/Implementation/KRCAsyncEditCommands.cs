/*
 * Provides the Begin/End asynchronous pattern for editing operations through one lazily created
 * COM edit service. Each Begin method creates a KRCEditAsyncResult tagged with its command and
 * passes it to the service, together with its jobID, as the callback object, then returns it at
 * once. The service later calls the matching On* callback, which stores any results and signals
 * completion. Each End method must receive the result of the matching Begin and be called only
 * once. It blocks until completion, rethrows an error reported through OnError, and then casts the
 * stored results.
 */
using System;

using CrossKrc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRCAsyncEditCommands
	{
		/// <summary>
		/// One object acts as both the caller's IAsyncResult and the COM callback sink, so the
		/// callback the service calls writes into the same instance that the caller later passes to
		/// End.
		/// </summary>
		private class KRCEditAsyncResult : KRCAsyncResult, CrossKrc.ICKCallbackEdit
		{
      /// <summary>
      /// One value per Begin/End pair, used only to reject an End call that is given the result of
      /// a different Begin.
      /// </summary>
      internal enum Commands
      {
        DeleteLines,
        GetLines,
        SelectLine,
        ReplaceLines,
        Open,
        Close,
        OpenCloseRedeclare,
        InsertLines,
        GetProperties,
        Redeclare
      }
		
			/// <summary>
			/// Fixed at construction and compared against the command an End method expects.
			/// </summary>
			private Commands command;

			public KRCEditAsyncResult(Commands command, AsyncCallback ac, object asyncState)
				: base(ac, asyncState)
			{
				this.command = command;
			}
			
			/// <summary>
			/// The as-cast comes first, but the null test on the original argument is checked
			/// before the cast result, so a null argument gives ArgumentNullException and a wrong
			/// type gives ArgumentException. For example, passing the result of BeginGetLines to
			/// EndClose fails because GetLines differs from Close. The flag is set before waiting,
			/// so a second End call throws even while the first is still blocked. Once the event is
			/// set, ThrowOnError rethrows the exception that OnError stored, and the caller's
			/// result casts run only on success.
			/// </summary>
			internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
			{
				KRCEditAsyncResult ar = asyncResult as KRCEditAsyncResult;
				if (asyncResult == null)
					throw new ArgumentNullException("asyncResult");
				if (ar == null)
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				if (ar.command != command)
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				if (ar.endXXXCalled)
					throw new InvalidOperationException("EndXXX called twice!");
				ar.endXXXCalled = true;
				if (!((IAsyncResult)ar).IsCompleted)
					ar.waitHandle.WaitOne();
				ar.ThrowOnError();
			}

			#region ICKCallbackEdit Members

      /// <summary>
      /// The lines variant becomes results[0], which EndGetLines casts to string[].
      /// </summary>
      public void OnGetLines(int nJobId, object varLines)
      {
        SetCompleted(varLines);
      }

      /// <summary>
      /// The handle becomes results[0], which EndOpen unboxes as int.
      /// </summary>
      public void OnOpen(int nJobId, int nHandle)
      {
        SetCompleted(nHandle);
      }

      /// <summary>
      /// Line count goes to results[0] and code type to results[1], in the order EndGetProperties
      /// reads them.
      /// </summary>
      public void OnGetProperties(int nJobId, int nLines, CrossKrc.EKCodeType eCodeType)
      {
        SetCompleted(nLines, eCodeType);
      }

      /// <summary>
      /// Commands without a return value only signal completion, so results stays null and their
      /// End methods read nothing from it.
      /// </summary>
      public void OnDeleteLines(int nJobId)
      {
        SetCompleted();
      }

      public void OnSelectLine(int nJobId)
      {
        SetCompleted();
      }

      public void OnReplaceLines(int nJobId)
      {
        SetCompleted();
      }

      public void OnClose(int nJobId)
      {
        SetCompleted();
      }

      public void OnOpenCloseRedeclare(int nJobId)
      {
        SetCompleted();
      }

      public void OnInsertLines(int nJobId)
      {
        SetCompleted();
      }

      public void OnRedeclare(int nJobId)
      {
        SetCompleted();
      }

			#endregion
		}

    /// <summary>
    /// Shared by every edit call in the process. It is created on first use and kept for the rest
    /// of the process.
    /// </summary>
    private static CrossKrc.ICKAsyncEdit2 _asyncEdit = null;

    /// <summary>
    /// On first access this creates a service factory, requests the edit service by name, and
    /// releases the factory's COM reference, because only the service is kept. This getter takes no
    /// lock.
    /// </summary>
    private static CrossKrc.ICKAsyncEdit2 AsyncEdit
    {
      get
      {
        if (_asyncEdit == null)
        {
          CrossKrc.KrcServiceFactory factory = new CrossKrc.KrcServiceFactoryClass();
          _asyncEdit = (CrossKrc.ICKAsyncEdit2)factory.GetService("WBC_KrcLib.AsyncEdit", "KrcFileLib");
          if (System.Runtime.InteropServices.Marshal.IsComObject(factory))
            System.Runtime.InteropServices.Marshal.ReleaseComObject(factory);
        }
        return _asyncEdit;
      }
    }

		#region For internal use only
		/// <summary>
		/// Only the static members are used, so no instance can be created.
		/// </summary>
		private KRCAsyncEditCommands()
		{
		}
		#endregion

		#region User API
    /// <summary>
    /// The result object is passed to the service twice: as the callback target and, through its
    /// jobID, as the job identifier. EndClose must follow with this same object.
    /// </summary>
    public static IAsyncResult BeginClose(int handle, bool save, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Close, callback, asyncState);
      AsyncEdit.Close(ar, ar.jobID, handle, save);
      return ar;
    }

    public static void EndClose(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Close, asyncResult);
    }

    public static IAsyncResult BeginDeleteLines(int handle, int start, int count, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.DeleteLines, callback, asyncState);
      AsyncEdit.DeleteLines(ar, ar.jobID, handle, start, count);
      return ar;
    }

    public static void EndDeleteLines(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.DeleteLines, asyncResult);
    }

    public static IAsyncResult BeginGetLines(int handle, int start, int count, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.GetLines, callback, asyncState);
      AsyncEdit.GetLines(ar, ar.jobID, handle, start, count);
      return ar;
    }

    /// <summary>
    /// The cast runs only after CheckEndCommand has confirmed completion without error.
    /// </summary>
    public static string[] EndGetLines(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.GetLines, asyncResult);
      return (string[])((KRCEditAsyncResult)asyncResult).results[0];
    }

    public static IAsyncResult BeginInsertLines(int handle, int start, string[] lines, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.InsertLines, callback, asyncState);
      AsyncEdit.InsertLines(ar, ar.jobID, handle, start, lines);
      return ar;
    }

    public static void EndInsertLines(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.InsertLines, asyncResult);
    }

    public static IAsyncResult BeginReplaceLines(int handle, int start, int count, string[] newLines, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.ReplaceLines, callback, asyncState);
      AsyncEdit.ReplaceLines(ar, ar.jobID, handle, start, count, newLines);
      return ar;
    }

    public static void EndReplaceLines(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.ReplaceLines, asyncResult);
    }

    public static IAsyncResult BeginRedeclare(int handle, string variableName, string variableType, string variableValue, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Redeclare, callback, asyncState);
      AsyncEdit.Redeclare(ar, ar.jobID, handle, variableName, variableType, variableValue);
      return ar;
    }

    public static void EndRedeclare(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Redeclare, asyncResult);
    }

    /// <summary>
    /// Takes a file name instead of a handle, so no Open or Close pair is needed around it.
    /// </summary>
    public static IAsyncResult BeginOpenCloseRedeclare(EditModes editMode, string fileName, string variableName, string variableType, string variableValue, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.OpenCloseRedeclare, callback, asyncState);
      AsyncEdit.OpenCloseRedeclare(ar, ar.jobID, editMode, fileName, variableName, variableType, variableValue);
      return ar;
    }

    public static void EndOpenCloseRedeclare(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.OpenCloseRedeclare, asyncResult);
    }

    /// <summary>
    /// The line number and options string are passed to the service without checks.
    /// </summary>
    public static IAsyncResult BeginSelectLine(int handle, int line, string options, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.SelectLine, callback, asyncState);
      AsyncEdit.SelectLine(ar, ar.jobID, handle, line, options);
      return ar;
    }

    public static void EndSelectLine(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.SelectLine, asyncResult);
    }

    public static IAsyncResult BeginGetProperties(int handle, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.GetProperties, callback, asyncState);
      AsyncEdit.GetProperties(ar, ar.jobID, handle);
      return ar;
    }

    /// <summary>
    /// Both out values come from the two results stored by OnGetProperties. The second is cast from
    /// the service's code type to CodeTypes.
    /// </summary>
    public static void EndGetProperties(IAsyncResult asyncResult, out int lineCount, out CodeTypes type)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.GetProperties, asyncResult);
      lineCount = (int)((KRCEditAsyncResult)asyncResult).results[0];
      type = (CodeTypes)((KRCEditAsyncResult)asyncResult).results[1];
    }

    /// <summary>
    /// openMode is converted to int for the COM call, while editMode is passed as its own type.
    /// </summary>
    public static IAsyncResult BeginOpen(string fullName, OpenModes openMode, EditModes editMode, string dbModule, string dbErrorKey, AsyncCallback callback, object asyncState)
    {
      KRCEditAsyncResult ar = new KRCEditAsyncResult(KRCEditAsyncResult.Commands.Open, callback, asyncState);
      AsyncEdit.Open(ar, ar.jobID, fullName, (int)openMode, editMode, dbModule, dbErrorKey);
      return ar;
    }

    /// <summary>
    /// Returns the handle delivered by OnOpen. The handle-based Begin methods in this class take an
    /// int handle of this kind.
    /// </summary>
    public static int EndOpen(IAsyncResult asyncResult)
    {
      KRCEditAsyncResult.CheckEndCommand(KRCEditAsyncResult.Commands.Open, asyncResult);
      return (int)((KRCEditAsyncResult)asyncResult).results[0];
    }
		#endregion
	}
}
