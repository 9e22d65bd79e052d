/*
 * Holds the properties of one controller item as returned by KRCSyncFileCommands.GetProperties.
 * The service's split size and time values are already joined into a long length and three
 * DateTime values.
 */
using System;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
	public struct ItemProperties
    {
        public ItemTypes	ItemType;
        public string		Name;
        public long			Length;
        public ItemAttributes Attributes;
        public DateTime		CreationTime;
        public DateTime		LastAccessTime;
        public DateTime		LastWriteTime;
        public EditModes	EditMode;

		/// <summary>
		/// Takes the raw values from the file service and lets KRLConvert recombine sizes and
		/// timestamps, so highSize 1 with lowSize 0 gives a length of 4294967296. Each time uses
		/// its own bias, and each DateTime keeps the Utc kind that KRLTimeToDateTime produces.
		/// </summary>
		internal ItemProperties(
			int itemType,
			string name,
			int lowSize,
			int highSize,
			int attributes,
			int lowTimeCreated,
			int highTimeCreated,
			int biasCreated,
			int lowTimeAccess,
			int highTimeAccess,
			int biasAccess,
			int lowTimeModified,
			int highTimeModified,
			int biasModified,
			int editMode)
		{
			ItemType = (ItemTypes)itemType;
			Name     = name;			
			Length   = KRLConvert.HiLowToInt64((uint)highSize, (uint)lowSize);
			Attributes  = (ItemAttributes)attributes;
			CreationTime   = KRLConvert.KRLTimeToDateTime(highTimeCreated, lowTimeCreated, biasCreated);
			LastAccessTime = KRLConvert.KRLTimeToDateTime(highTimeAccess,  lowTimeAccess,  biasAccess);
			LastWriteTime  = KRLConvert.KRLTimeToDateTime(highTimeModified,lowTimeModified,biasModified);
			EditMode       = (EditModes)editMode;
		}
    }
}
