// Stand-in for the robot controller's Cross3 COM interop (PrimaryInterOp.Cross3Krc).
// The real service runs on the controller's PC; this assembly only declares what
// KrcFileLib calls, with the signatures its callers use, and answers through
// the plain working services beside it (Services.cs).

namespace PrimaryInterOp.Cross3Krc
{
	public enum EKCodeType
	{
		eKCT_Unknown = 0,
		eKCT_Source = 1,
		eKCT_Data = 2,
		eKCT_RawSource = 3,
		eKCT_RawData = 4,
		eKCT_Text = 5
	}

	public enum EKSourceType
	{
		eKST_Undefined = -1,
		eKST_Src = 0,
		eKST_Sub = 1
	}

	public enum EKItemState
	{
		eKIS_Unknown = 0,
		eKIS_Free = 1,
		eKIS_Selected = 2,
		eKIS_Active = 3
	}

	public enum EKMessageType
	{
		eKMtAck,
		eKMtCancel,
		eKMtMsg,
		eKMtState,
		eKMtYn,
		eKMtWait
	}

	public struct TKMessage
	{
		public int nMessageHandle;
		public EKMessageType eMessageType;
		public int bDBCause;
		public string bstrCause;
		public int nMessage;
		public string bstrDBModule;
		public string bstrDBMessage;
		public object varParams;
		public object varDBParams;
		public int nLowTimeStamp;
		public int nHighTimeStamp;
		public int nBiasTimeStamp;
	}

	public struct TKDialog
	{
	}

	public interface IKServiceFactory
	{
		object GetService(string serviceName, string clientName);
	}

	public interface KrcServiceFactory : IKServiceFactory
	{
	}

	public interface IKSyncError
	{
		TKMessage GetLastError();
	}

	public interface IKCallbackError
	{
		void OnError(int nID, ref TKMessage pErrorData);
		void OnDialog(int nID, ref TKDialog pDialogData);
	}

	public interface ICKSyncFile
	{
		void Copy(string sourceName, string destinationName, int flags);
		object CopyFile2Mem(string sourceName, int flags);
		void CopyMem2File(object contents, string destinationName, int flags);
		void Move(string sourceName, string destinationName, int flags);
		void Create(string fullName, object itemType, object moduleParts, string templateName, bool createAlways);
		void Delete(string fullName, bool deleteAlways);
		void GetProperties(string name, int mask, ref int itemType, ref string itemName, ref int lowSize, ref int highSize,
			ref int attributes, ref int lowTimeCreated, ref int highTimeCreated, ref int biasCreated,
			ref int lowTimeAccess, ref int highTimeAccess, ref int biasAccess,
			ref int lowTimeModified, ref int highTimeModified, ref int biasModified, ref int editMode);
		string GetFullName(string krcName);
		string GetKrcName(string fullName);
		void SetAttribute(string fullName, int attributes, int mask);
		void NameList(string path, int itemTypes, int flags, ref object names, ref object infos);
	}

	public interface ICKSyncEdit2
	{
		int Open(string fullName, int openMode, object editMode, string dbModule, string dbErrorKey);
		void Close(int handle, bool save);
		void DeleteLines(int handle, int start, int count);
		object GetLines(int handle, int start, int count);
		void GetProperties(int handle, ref int lineCount, ref EKCodeType codeType);
		void InsertLines(int handle, int start, object lines);
		void Redeclare(int handle, string variableName, string variableType, string variableValue);
		void ReplaceLines(int handle, int start, int count, object lines);
		void SelectLine(int handle, int line, string options);
		void OpenCloseRedeclare(object editMode, string fileName, string variableName, string variableType, string variableValue);
	}

	public interface ICKSyncModule
	{
		void GetProperties(string fullName, int mask, ref EKSourceType sourceType, ref int dataSize, ref int sourceSize,
			ref int sonCounter, ref int release, ref bool predefined, ref bool oldParent, ref bool parent, ref bool visible,
			ref bool readable, ref bool errors, ref bool changed, ref bool hasData, ref string user, ref string comment,
			ref EKItemState itemState0, ref EKItemState itemState1);
		string GetUserAttribute(string fullName, string attribute);
		object ModuleDependenciesList(object interpreter);
		void SetProperties(string fullName, int mask, bool visible, bool readable, string user, string comment);
		void SetUserAttribute(string fullName, string attribute, string value);
		void UserAttributesList(string fullName, ref object attributes, ref object values);
	}

	public interface ICKSyncCodeError
	{
		void List(string fullName, ref object moduleNames, ref object lines, ref object columns, ref object numbers, ref object parameters);
	}

	public interface ICKCallbackFile
	{
		void OnMove(int nJobId);
		void OnSetAttribute(int nJobId);
		void OnCopy(int nJobId);
		void OnCreate(int nJobId);
		void OnDelete(int nJobId);
		void OnCopyFile2Mem(int nJobId, object varContents);
		void OnGetFullName(int nJobId, string bstrFullName);
		void OnNameList(int nJobId, object varNames, object varInfo);
		void OnCopyMem2File(int nJobId);
		void OnGetProperties(int nJobId, int nItemType, string bstrName, int nLowSize, int nHighSize, int nAttributes,
			int nLowTimeCreated, int nHighTimeCreated, int nBiasCreated, int nLowTimeAccess, int nHighTimeAccess, int nBiasAccess,
			int nLowTimeModified, int nHighTimeModified, int nBiasModified, int nEditMode);
		void OnGetKrcName(int nJobId, string bstrKrcName);
	}

	public interface ICKCallbackEdit
	{
		void OnGetLines(int nJobId, object varLines);
		void OnOpen(int nJobId, int nHandle);
		void OnGetProperties(int nJobId, int nLines, EKCodeType eCodeType);
		void OnDeleteLines(int nJobId);
		void OnSelectLine(int nJobId);
		void OnReplaceLines(int nJobId);
		void OnClose(int nJobId);
		void OnOpenCloseRedeclare(int nJobId);
		void OnInsertLines(int nJobId);
		void OnRedeclare(int nJobId);
	}

	public interface ICKCallbackModule
	{
		void OnGetProperties(int nJobId, EKSourceType eSourceType, int nDataSize, int nSourceSize, int nSonCounter, int nRelease,
			bool bPredefined, bool bOldParent, bool bParent, bool bVisible, bool bReadable, bool bErrors, bool bChanged, bool bHasData,
			string bstrUser, string bstrComment, EKItemState eItemState0, EKItemState eItemState1);
		void OnModuleDependenciesList(int nJobId, object varDependencies);
		void OnGetUserAttribute(int nJobId, string bstrValue);
		void OnUserAttributesList(int nJobId, object varNames, object varValues);
		void OnSetUserAttribute(int nJobId);
		void OnSetProperties(int nJobId);
	}

	public interface ICKAsyncFile
	{
		void Copy(ICKCallbackFile callback, int jobId, string sourceName, string destinationName, int flags);
		void CopyFile2Mem(ICKCallbackFile callback, int jobId, string sourceName, int flags);
		void CopyMem2File(ICKCallbackFile callback, int jobId, object contents, string destinationName, int flags);
		void Move(ICKCallbackFile callback, int jobId, string sourceName, string destinationName, int flags);
		void Create(ICKCallbackFile callback, int jobId, string fullName, object itemType, object moduleParts, string templateName, bool createAlways);
		void Delete(ICKCallbackFile callback, int jobId, string fullName, bool deleteAlways);
		void GetProperties(ICKCallbackFile callback, int jobId, string name, int mask);
		void NameList(ICKCallbackFile callback, int jobId, string path, int itemTypes, int flags);
		void GetFullName(ICKCallbackFile callback, int jobId, string krcName);
		void GetKrcName(ICKCallbackFile callback, int jobId, string fullName);
		void SetAttribute(ICKCallbackFile callback, int jobId, string fullName, int attributes, int mask);
	}

	public interface ICKAsyncEdit2
	{
		void Open(ICKCallbackEdit callback, int jobId, string fullName, int openMode, object editMode, string dbModule, string dbErrorKey);
		void Close(ICKCallbackEdit callback, int jobId, int handle, bool save);
		void DeleteLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count);
		void GetLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count);
		void GetProperties(ICKCallbackEdit callback, int jobId, int handle);
		void InsertLines(ICKCallbackEdit callback, int jobId, int handle, int start, object lines);
		void Redeclare(ICKCallbackEdit callback, int jobId, int handle, string variableName, string variableType, string variableValue);
		void ReplaceLines(ICKCallbackEdit callback, int jobId, int handle, int start, int count, object lines);
		void SelectLine(ICKCallbackEdit callback, int jobId, int handle, int line, string options);
		void OpenCloseRedeclare(ICKCallbackEdit callback, int jobId, object editMode, string fileName, string variableName, string variableType, string variableValue);
	}

	public interface ICKAsyncModule
	{
		void GetProperties(ICKCallbackModule callback, int jobId, string fullName, int mask);
		void GetUserAttribute(ICKCallbackModule callback, int jobId, string fullName, string attribute);
		void ModuleDependenciesList(ICKCallbackModule callback, int jobId, object interpreter);
		void SetProperties(ICKCallbackModule callback, int jobId, string fullName, int mask, bool visible, bool readable, string user, string comment);
		void SetUserAttribute(ICKCallbackModule callback, int jobId, string fullName, string attribute, string value);
		void UserAttributesList(ICKCallbackModule callback, int jobId, string fullName);
	}
}
