using System;

namespace BelneVel.KrcFileLib {
	/// <summary>Code types.</summary>
	public enum CodeTypes {
		/// <summary>Unknown code.</summary>
		Unknown,
		/// <summary>KRL source.</summary>
		Source,
		/// <summary>KRL data.</summary>
		Data,
		/// <summary>Raw KRL source.</summary>
		RawSource,
		/// <summary>Raw KRL data.</summary>
		RawData,
		/// <summary>Text source.</summary>
		Text
	};

	/// <summary>Flags for replacing existing files.</summary>
	[Flags]
	public enum CopyFlags {
		/// <summary>Default.</summary>
		None				= 0x0000,
		/// <summary>Only files newer than existing ones.</summary>
		Archive				= 0x0001,
		/// <summary>Only changed files.</summary>
		Modify				= 0x0003,
		/// <summary>Ignore already existing files.</summary>
		Continue			= 0x0004,
		/// <summary>Recursively copy d irectories.</summary>
		Recursive			= 0x0008,
		/// <summary>Recursively copy missing directories.</summary>
		Refresh				= 0x0010,
		/// <summary>Recursively copy outdated directories.</summary>
		Update				= 0x0030,
		/// <summary>Overwrite exisitng files.</summary>
		OverwriteExist		= 0x0040,
		/// <summary>Don't copy subdirectories.</summary>
		NoDirEntries		= 0x0080,
		/// <summary>Copy only source files.</summary>
		JunkDir				= 0x0100,
		/// <summary>Save source files as KRC data.</summary>
		ForceBinary			= 0x0200,
		/// <summary>Save KRC data as source files.</summary>
		ForceText			= 0x0400,
		/// <summary>Overwrite files regardless of their version.</summary>
		NoVersionCheck		= 0x0800,
		/// <summary>Overwrite read-only files.</summary>
		OverwriteReadonly	= 0x1000
	};

	/// <summary>Edit modes.</summary>
	public enum EditModes {
		/// <summary>Undefined.</summary>
		None		= -1,
		/// <summary>Full edit mode.</summary>
		FullEdit	= 0,
		/// <summary>Programmer correction mode.</summary>
		ProCor		= 2,
		/// <summary>Read only mode.</summary>
		ReadOnly	= 3
	};

	/// <summary>KRL error definition.</summary>
	public struct ErrorItem {
		/// <summary>KRL source module name or parameter of error.</summary>
		public string KrlModule;
		/// <summary>Code line number of error.</summary>
		public int Line;
		/// <summary>Code column number of error.</summary>
		public int Column;
		/// <summary>Error number.</summary>
		public int ErrorNumber;
		/// <summary>Parameter of error <see cref="KrlModule"/>.</summary>
		public string Parameter;
	};

	/// <summary>Interpreters type.</summary>
	public enum Interpreters {
		/// <summary>
		/// Submit and Robot are 0 and 1, and None = -1 lies outside that range.
		/// </summary>
		None = -1,
		Submit = 0,
		Robot = 1
	};


	/// <summary>File system item type attributes.</summary>
	[Flags]
	public enum ItemAttributes {
		/// <summary>Undefined.</summary>
		None		= 0,
		/// <summary>File is read only.</summary>
		ReadOnly	= 1<<0,
		/// <summary>Item is part of the operating system.</summary>
		System		= 1<<1,
		/// <summary>File is hidden.</summary>
		Hidden		= 1<<2,
		/// <summary>File should be backed up.</summary>
		Archive		= 1<<4,
		/// <summary>Item is a directory.</summary>
		Directory	= 1<<5
	};

	/// <summary>
	/// KRCDirectory passes None, so its listings are requested without the Recursive or Expand
	/// bits.
	/// </summary>
	[Flags]
	public enum ItemListFlags {
		/// <summary>Undefined.</summary>
		None			= 0,
		/// <summary>List subdirectories also.</summary>
		Recursive		= 1<<0,
		/// <summary>Expand directory structure.</summary>
		Expand			= 1<<1,
		/// <summary>List your results in long format.</summary>
		LongFormat		= 1<<2,
		/// <summary>List your results in old long format.</summary>
		OldLongFormat	= 1<<3
	}

	/// <summary>
	/// Bits 0 to 7 are used. All = (EditMode&lt;&lt;1)-1 = (128&lt;&lt;1)-1 = 255 covers exactly
	/// these, so a new flag above EditMode must also change All.
	/// </summary>
	[Flags]
	public enum ItemPropertyFlags {
		/// <summary>Undefined.</summary>
		None		= 0,
		/// <summary>Item type.</summary>
		Type		= 1<<0,
		/// <summary>Item name.</summary>
		Name		= 1<<1,
		/// <summary>Item size.</summary>
		Size		= 1<<2,
		/// <summary>Item attributes.</summary>
		Attributes	= 1<<3,
		/// <summary>Time of item creation.</summary>
		TimeCreated	= 1<<4,
		/// <summary>Time of last access.</summary>
		TimeAccess	= 1<<5,
		/// <summary>Time of last modification.</summary>
		TimeModified= 1<<6,
		/// <summary>Item edit mode.</summary>
		EditMode	= 1<<7,
		/// <summary>All properties</summary>
		All			= (EditMode<<1)-1
	}

	/// <summary>Item state.</summary>
	public enum ItemStates {
		/// <summary>Undefined.</summary>
		Unknown,
		/// <summary>Free.</summary>
		Free,
		/// <summary>Selected (in pre-run).</summary>
		Selected,
		/// <summary>Active (pre-run and main).</summary>
		Active
	};


	/// <summary>File system item flags.</summary>
	[Flags]
	public enum ItemTypes {
		/// <summary>Undefined.</summary>
		Unknown			= 0,
		/// <summary>A directory of the file system.</summary>
		Dir				= 1,
		/// <summary>A directory of the KRL file system.</summary>
		VirtualDir		= Dir<<1,
		/// <summary>An archiv file.</summary>
		Archiv			= Dir<<2,
		/// <summary>A binary file.</summary>
		BinFile			= Dir<<3,
		/// <summary>A text file.</summary>
		TextFile		= Dir<<4,
		/// <summary>The header of a KRL source module.</summary>
		Module			= Dir<<5,
		/// <summary>
		/// AllDirectories = 1|2|4 = 7, so archives count as directories. AllFiles = 8|16|32 = 56,
		/// and All = 63. KRCDirectory lists with these two sets.
		/// </summary>
		AllDirectories	= Dir|VirtualDir|Archiv,
		AllFiles		= BinFile|TextFile|Module,
		/// <summary>All item types.</summary>
		All				= AllDirectories|AllFiles
	};

	/// <summary>Module property selection flags.</summary>
	[Flags]
	public enum ModuleInfoPropertyFlags {
		/// <summary>
		/// AddKRLExtension requests SourceType|HasData = 1|4096 = 4097.
		/// </summary>
		SourceType		= 1<<0,
		DataSize		= 1<<1,
		SourceSize		= 1<<2,
		SonCounter		= 1<<3,
		Release			= 1<<4,
		Predefined		= 1<<5,
		OldParent		= 1<<6,
		Parent			= 1<<7,
		Visible			= 1<<8,
		Readable		= 1<<9,
		Errors		 	= 1<<10,
		Changed			= 1<<11,
		HasData			= 1<<12,
		User			= 1<<13,
		Comment			= 1<<14,
		ItemState0		= 1<<15,
		ItemState1		= 1<<16,
		/// <summary>
		/// (1&lt;&lt;20)-1 = 0xFFFFF sets bits 0 to 19, while the named members use bits 0 to 16.
		/// </summary>
		All				= (1<<20)-1
	}

	/// <summary>
	/// Combined values are SUBDAT = 5 and SRCDAT = 6. Template = 8 and Motion = 16 sit above the
	/// part bits.
	/// </summary>
	[Flags]
	public enum ModuleParts {
		/// <summary>Undefined.</summary>
		Unknown			= 0,
		/// <summary>Submit part of the module.</summary>
		SUB				= 1,
		/// <summary>Source part of the module.</summary>
		SRC				= 2,
		/// <summary>Data part of the module.</summary>
		DAT				= 4,
		/// <summary>Submit and data part of the module.</summary>
		SUBDAT			= SUB|DAT,
		/// <summary>Source and data part of the module.</summary>
		SRCDAT			= SRC|DAT,
		/// <summary>Module template.</summary>
		Template		= DAT<<1,
		/// <summary>Motion states.</summary>
		Motion			= DAT<<2
	}

	/// <summary>KRL source module properties.</summary>
	public struct ModuleProperties {
		/// <summary>Source type (<see cref="SourceTypes"/>).</summary>
		public SourceTypes SourceType;
		/// <summary>Size in bytes of the data part of the KRL module.</summary>
		public int DataSize;
		/// <summary>Size in bytes of the source part of the KRL module.</summary>
		public int SourceSize;
		/// <summary>Number of subdirectories and modules of a directory.</summary>
		public int SonCounter;
		/// <summary>Release survey number.</summary>
		public int Release;
		/// <summary>Predefined submit module.</summary>
		public bool Predefined;
		/// <summary>KRL module is in old parent mode.</summary>
		public bool OldParent;
		/// <summary>KRL module is in the mode parent.</summary>
		public bool Parent;
		/// <summary>KRL pre-run source is visible.</summary>
		public bool Visible;
		/// <summary>KRL source files are readable.</summary>
		public bool Readable;
		/// <summary>Compile errors in KRL source module.</summary>
		public bool Errors;
		/// <summary>KRL source module has changed since last prerun.</summary>
		public bool Changed;
		/// <summary>KRL data part exists.</summary>
		public bool HasData;
		/// <summary>Name of the last editor of the KRL module.</summary>
		public string User;
		/// <summary>Comment for the last modification of the KRL module.</summary>
		public string Comment;
		/// <summary>Item status main run.</summary>
		public ItemStates ItemState0;
		/// <summary>Item status pre-run.</summary>
		public ItemStates ItemState1;
	};

	[Flags]
	public enum OpenModes {
		/// <summary>
		/// None = 0 sets no bit, so it cannot be detected with &amp;.
		/// </summary>
		None		=	0x00,
		/// <summary>Open only for reading.</summary>
		Read		=	0x01,
		/// <summary>Open only for writing.</summary>
		Write		=	0x02,
		/// <summary>
		/// ReadWrite = 3. Test for it with (mode &amp; ReadWrite) == ReadWrite, since a nonzero
		/// mask also holds for Read or Write alone.
		/// </summary>
		ReadWrite	=	Read|Write,
		/// <summary>Open for exclusive use.</summary>
		Exclusive	=	0x04,
		/// <summary>Open KRL data.</summary>
		Data		=	0x08,
		/// <summary>Open KRL source.</summary>
		Source		=	0x10,
		/// <summary>Open raw KRL source.</summary>
		Raw			=	0x20,
		/// <summary>Cancel open interpreter, be aware of side effect when using this flag.</summary>
		Cancel0		=	0x40,
		/// <summary>Cancel edit interpreter, be aware of side effect when using this flag.</summary>
		Cancel1		=	0x80,
		/// <summary>The state for open interpreter will be set to active after opening the module.</summary>
		ReSelect0	=	0x100,
		/// <summary>The state for edit interpreter will be set to active after opening the module.</summary>
		ReSelect1	=	0x200,
		/// <summary>Automaticaly open KRL source or data if not specified.</summary>
		AutoSelect	= 0x400
	};

	/// <summary>KRL source types.</summary>
	public enum SourceTypes {
		/// <summary>
		/// None = -1 is not a flag value. AddKRLExtension treats it like any type other than Src
		/// and Sub, adding .dat only when the module has data.
		/// </summary>
		None = -1,
		/// <summary>KRL source.</summary>
		Src = 0,
		/// <summary>Submit KRL source.</summary>
		Sub = 1
	};
}
