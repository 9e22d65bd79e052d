/*
 * Converts between 64-bit values and the high and low 32-bit halves the COM services use. It also
 * converts between those halves plus a bias in minutes and DateTime values.
 */
using System;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRLConvert
	{
		public static long HiLowToInt64(int high, int low)
		{
			// The signed halves are reinterpreted as unsigned so that a negative low half keeps
			// its bits: high 1 with low -1 gives 0x1FFFFFFFF, which is 8589934591.
			return HiLowToInt64((uint)high, (uint)low);
		}

		public static long HiLowToInt64(uint high, uint low)
		{
			ulong highValue = ((ulong)high << 32);
			ulong lowValue = ((ulong)low & 0xFFFFFFFF);
			long result = (long)(highValue | lowValue);

			return result;
		}

		public static void Int64ToHiLow(long value, out int hiValue, out int lowValue)
		{
			Int64ToHiLow((ulong)value, out hiValue, out lowValue);
		}

		public static void Int64ToHiLow(ulong value, out int hiValue, out int lowValue)
		{
			// The value is split by bit pattern; in the default unchecked context, 8589934591
			// yields high 1 and low -1.
			hiValue = (int)(value >> 32);
			lowValue = (int)(value & 0xFFFFFFFF);
		}

		public static DateTime KRLTimeToDateTime(int highTime, int lowTime, int bias)
		{
			// DateTime.FromFileTime reads the value as UTC ticks and returns local time, which is
			// turned back to UTC; subtracting the bias then shifts it, so a bias of -120 adds two
			// hours. A negative combined value makes FromFileTime throw
			// ArgumentOutOfRangeException.
			long lFileTime = KRLConvert.HiLowToInt64(highTime, lowTime);
			DateTime time = DateTime.FromFileTime(lFileTime);
			time = time.ToUniversalTime();
			time -= new TimeSpan(0, bias, 0);

			return time;
		}

		public static void DateTimeToKRLTime(DateTime time, out int highTime, out int lowTime, out int bias)
		{            
			KRLConvert.Int64ToHiLow(time.ToFileTime(), out highTime, out lowTime);

			// The bias is the negated UTC offset of the local zone at that moment, so a zone at
			// UTC+2 gives -120, which KRLTimeToDateTime reverses.
			TimeSpan timeOffset = TimeZone.CurrentTimeZone.GetUtcOffset(time);
			bias = -((int)timeOffset.TotalMinutes);
		}
		
	}
}
