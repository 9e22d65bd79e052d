/*
 * Provides the Begin/End asynchronous pattern for file and directory operations through one lazily
 * created COM file service. The file service is guarded by a lock. Each Begin method creates a
 * KRCFileAsyncResult tagged with its command, passes it with its jobID to the service as the
 * callback object, and returns it without waiting. The service reports back through one of the
 * explicitly implemented callback methods, which stores any results and signals completion. An
 * error reported through the base class's OnError also completes the operation. Each End method
 * must receive the result of its own Begin, only once. It waits for completion, rethrows a stored
 * error, and then casts the results to the public types.
 */
using System;

using CrossKrc = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KrcFileLib.Implementation
{
  public sealed class KRCAsyncFileCommands
  {
    /// <summary>
    /// Combines the shared async-result state with the file callback interface, so the service's
    /// completion call lands on the object the caller holds.
    /// </summary>
    private class KRCFileAsyncResult : KRCAsyncResult, CrossKrc.ICKCallbackFile
    {
      /// <summary>
      /// One value per Begin/End pair. CheckEndCommand uses it to reject an End call given the
      /// result of a different Begin.
      /// </summary>
      internal enum Commands
      {
        Move,
        SetAttribute,
        Copy,
        Create,
        Delete,
        CopyFile2Mem,
        GetFullName,
        NameList,
        CopyMem2File,
        GetProperties,
        GetKrcName
      }
      
      /// <summary>
      /// Set once in the constructor and read only by CheckEndCommand.
      /// </summary>
      private Commands command;
    
      public KRCFileAsyncResult(Commands command, AsyncCallback ac, object asyncState)
        : base(ac, asyncState)
      {
        this.command = command;
      }

      #region ICKCallbackFile Members

      /// <summary>
      /// The callbacks are explicit interface implementations, so they are reachable only through
      /// the COM callback interface and not through the class itself. Commands with no result, like
      /// this one, just signal completion and leave results null.
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnMove(int nJobId)
      {
        SetCompleted();
      }

      void CrossKrc.ICKCallbackFile.OnSetAttribute(int nJobId)
      {
        SetCompleted();
      }

      void CrossKrc.ICKCallbackFile.OnCopy(int nJobId)
      {
        SetCompleted();
      }

      void CrossKrc.ICKCallbackFile.OnCreate(int nJobId)
      {
        SetCompleted();
      }

      void CrossKrc.ICKCallbackFile.OnDelete(int nJobId)
      {
        SetCompleted();
      }

      /// <summary>
      /// The contents variant becomes results[0], which EndCopyFile2Mem casts to byte[].
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnCopyFile2Mem(int nJobId,
                                                   object varContents)
      {
        SetCompleted(varContents);
      }

      /// <summary>
      /// The full name becomes results[0] for EndGetFullName.
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnGetFullName(int nJobId,
                                                  string bstrFullName)
      {
        SetCompleted(bstrFullName);
      }

      /// <summary>
      /// Stores two results, names at index 0 and infos at index 1. EndNameList returns the first
      /// and passes out the second.
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnNameList(int nJobId,
                                               object varNames,
                                               object varInfo)
      {
        SetCompleted(varNames, varInfo);
      }

      void CrossKrc.ICKCallbackFile.OnCopyMem2File(int nJobId)
      {
        SetCompleted();
      }

      /// <summary>
      /// Packs all fifteen values after the job ID into one ItemProperties as results[0]. These
      /// values are the type, name, split size, attributes, three time/bias triples and edit mode.
      /// The low and high halves are passed unchanged, so any joining of them happens inside
      /// ItemProperties.
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnGetProperties(int nJobId,
                                                    int nItemType,
                                                    string bstrName,
                                                    int nLowSize,
                                                    int nHighSize,
                                                    int nAttributes,
                                                    int nLowTimeCreated,
                                                    int nHighTimeCreated,
                                                    int nBiasCreated,
                                                    int nLowTimeAccess,
                                                    int nHighTimeAccess,
                                                    int nBiasAccess,
                                                    int nLowTimeModified,
                                                    int nHighTimeModified,
                                                    int nBiasModified,
                                                    int nEditMode)
      {
        SetCompleted(new ItemProperties(nItemType,
                                        bstrName,
                                        nLowSize,
                                        nHighSize,
                                        nAttributes,
                                        nLowTimeCreated,
                                        nHighTimeCreated,
                                        nBiasCreated,
                                        nLowTimeAccess,
                                        nHighTimeAccess,
                                        nBiasAccess,
                                        nLowTimeModified,
                                        nHighTimeModified,
                                        nBiasModified,
                                        nEditMode));
      }

      /// <summary>
      /// The KRC-form name becomes results[0] for EndGetKrcName.
      /// </summary>
      void CrossKrc.ICKCallbackFile.OnGetKrcName(int nJobId,
                                                 string bstrKrcName)
      {
        SetCompleted(bstrKrcName);
      }
      
      #endregion

      /// <summary>
      /// A null argument is reported before a wrong type, because the cast result is checked only
      /// after the argument itself. The End flag is set before any wait, so a second End call
      /// throws even while the first is still blocked. ThrowOnError then rethrows an error from
      /// OnError before any result cast runs in the caller.
      /// </summary>
      internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
      {
        KRCFileAsyncResult ar = asyncResult as KRCFileAsyncResult;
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
    }
    
    /// <summary>
    /// Shared by every file call in the process. It is created on first access and never replaced.
    /// </summary>
    private static CrossKrc.ICKAsyncFile _asyncFile = null;
    /// <summary>
    /// Makes concurrent first calls to AsyncFile create only one service instance.
    /// </summary>
    private static readonly object _asyncFileLock = new object();
    
    /// <summary>
    /// On first use this creates a factory, requests the file service by name, and releases the
    /// factory's COM reference, because only the service is kept.
    /// </summary>
    private static CrossKrc.ICKAsyncFile AsyncFile
    {
      get
      {
        // The lock covers only the following if statement, so the field is read for the return
        // after the lock has been released.
        lock (_asyncFileLock)
        if (_asyncFile == null)
        {
          CrossKrc.KrcServiceFactory factory = new CrossKrc.KrcServiceFactoryClass();
          _asyncFile = (CrossKrc.ICKAsyncFile)factory.GetService("WBC_KrcLib.AsyncFile", "KrcFileLib");
          if (System.Runtime.InteropServices.Marshal.IsComObject(factory))
            System.Runtime.InteropServices.Marshal.ReleaseComObject(factory);
        }
        return _asyncFile;
      }
    }
    
    #region For internal use only
      /// <summary>
      /// Only the static members are used, so no instance can be created.
      /// </summary>
      private KRCAsyncFileCommands()
    {
    }
    #endregion
    
    #region User API
      /// <summary>
      /// flags is converted to int for the COM call. The same result object serves as the callback
      /// target and supplies the jobID.
      /// </summary>
      public static IAsyncResult BeginCopy(string sourceName, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Copy, callback, asyncState);
      AsyncFile.Copy(ar, ar.jobID, sourceName, destinationName, (int)flags);
      return ar;
    }
    
    public static void EndCopy(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Copy, asyncResult);
    }
    
    /// <summary>
    /// Reads the whole source into memory. EndCopyFile2Mem returns the bytes.
    /// </summary>
    public static IAsyncResult BeginCopyFile2Mem(string sourceName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.CopyFile2Mem, callback, asyncState);
      AsyncFile.CopyFile2Mem(ar, ar.jobID, sourceName, (int)flags);
      return ar;
    }
    
    /// <summary>
    /// Returns results[0] from OnCopyFile2Mem, cast to byte[].
    /// </summary>
    public static byte[] EndCopyFile2Mem(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.CopyFile2Mem, asyncResult);
      return (byte[])((KRCFileAsyncResult)asyncResult).results[0];
    }
    
    /// <summary>
    /// Writes the given bytes to destinationName. flags is converted to int as in BeginCopy.
    /// </summary>
    public static IAsyncResult BeginCopyMem2File(byte[] contents, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.CopyMem2File, callback, asyncState);
      AsyncFile.CopyMem2File(ar, ar.jobID, contents, destinationName, (int)flags);
      return ar;
    }
    
    public static void EndCopyMem2File(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.CopyMem2File, asyncResult);
    }
    
    /// <summary>
    /// Takes the same CopyFlags type as the copy methods, converted to int.
    /// </summary>
    public static IAsyncResult BeginMove(string sourceName, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Move, callback, asyncState);
      AsyncFile.Move(ar, ar.jobID, sourceName, destinationName, (int)flags);
      return ar;
    }
    
    public static void EndMove(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Move, asyncResult);
    }
    
    /// <summary>
    /// type and modulePart are passed as their own enum types, not converted to int.
    /// </summary>
    public static IAsyncResult BeginCreate(string fullName, ItemTypes type, ModuleParts modulePart, string templateName, bool createAlways, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Create, callback, asyncState);
      AsyncFile.Create(ar, ar.jobID, fullName, type, modulePart, templateName, createAlways);
      return ar;
    }
    
    public static void EndCreate(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Create, asyncResult);
    }
    
    /// <summary>
    /// fullName and deleteAlways are passed to the service as given.
    /// </summary>
    public static IAsyncResult BeginDelete(string fullName, bool deleteAlways, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Delete, callback, asyncState);
      AsyncFile.Delete(ar, ar.jobID, fullName, deleteAlways);
      return ar;
    }
    
    public static void EndDelete(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Delete, asyncResult);
    }
    
    /// <summary>
    /// The mask is converted to int. The result arrives through OnGetProperties as one
    /// ItemProperties.
    /// </summary>
    public static IAsyncResult BeginGetProperties(string name, ItemPropertyFlags mask, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetProperties, callback, asyncState);
      AsyncFile.GetProperties(ar, ar.jobID, name, (int)mask);
      return ar;
    }
    
    /// <summary>
    /// Returns the single ItemProperties built in OnGetProperties.
    /// </summary>
    public static ItemProperties EndGetProperties(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetProperties, asyncResult);
      return (ItemProperties)((KRCFileAsyncResult)asyncResult).results[0];
    }
    
    /// <summary>
    /// type and flags are both converted to int for the COM call.
    /// </summary>
    public static IAsyncResult BeginNameList(string path, ItemTypes type, ItemListFlags flags, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.NameList, callback, asyncState);
      AsyncFile.NameList(ar, ar.jobID, path, (int)type, (int)flags);
      return ar;
    }
    
    /// <summary>
    /// infos is read from results[1] and the returned names from results[0], matching the order set
    /// in OnNameList.
    /// </summary>
    public static string[] EndNameList(IAsyncResult asyncResult, out string[] infos)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.NameList, asyncResult);
      infos = (string[])((KRCFileAsyncResult)asyncResult).results[1];
      return (string[])((KRCFileAsyncResult)asyncResult).results[0];
    }
    
    /// <summary>
    /// Converts a KRC-form name to a full name. BeginGetKrcName does the reverse.
    /// </summary>
    public static IAsyncResult BeginGetFullName(string krcName, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetFullName, callback, asyncState);
      AsyncFile.GetFullName(ar, ar.jobID, krcName);
      return ar;
    }
    
    public static string EndGetFullName(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetFullName, asyncResult);
      return (string)((KRCFileAsyncResult)asyncResult).results[0];
    }
    
    public static IAsyncResult BeginGetKrcName(string fullName, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetKrcName, callback, asyncState);
      AsyncFile.GetKrcName(ar, ar.jobID, fullName);
      return ar;
    }
    
    public static string EndGetKrcName(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetKrcName, asyncResult);
      return (string)((KRCFileAsyncResult)asyncResult).results[0];
    }
    
    /// <summary>
    /// Both the attributes and the mask are converted to int and passed together.
    /// </summary>
    public static IAsyncResult BeginSetAttribute(string fullName, ItemAttributes attibutes, ItemAttributes mask, AsyncCallback callback, object asyncState)
    {
      KRCFileAsyncResult ar = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.SetAttribute, callback, asyncState);
      AsyncFile.SetAttribute(ar, ar.jobID, fullName, (int)attibutes, (int)mask);
      return ar;
    }
    
    /// <summary>
    /// No result is read. Only completion and errors are checked.
    /// </summary>
    public static void EndSetAttribute(IAsyncResult asyncResult)
    {
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.SetAttribute, asyncResult);
    }
    #endregion
  }
}
