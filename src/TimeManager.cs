/*
 * Keeps an estimate of server time in Unix seconds and turns it into offset dates and localized
 * countdown and period strings. OnInitialize subscribes SetServerTime to NetworkManager.TimeEvent,
 * and each call records the reported value together with the local clock reading at that moment.
 * GetCurrentTime then adds the local time elapsed since that reading. Date helpers add a fixed
 * offset to the epoch-based time, nine hours by default, and the string methods fill format texts
 * fetched from TextManager.
 */
using VELBEVEX.Network;	
using VELBEVEX.Text;
using Common = VELBEVEX.Text.Common;

using System;

namespace Marine
{
	public class TimeManager : SingletonClass<TimeManager>
	{
		#region "Property"
		/// <summary>
		/// Unix seconds from the last server report, or the device's UTC clock when the report was
		/// not positive.
		/// </summary>
		public long ServerTime { get; private set; }
		#endregion

		#region "Field"
		/// <summary>
		/// Local clock reading taken when ServerTime was set; GetCurrentTime measures elapsed time
		/// from here.
		/// </summary>
		private DateTime serverCheckTime;
		public static readonly TimeSpan UTCJapan = new TimeSpan(9, 0, 0);
		private static readonly TimeSpan DefaultUTC = UTCJapan;
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);
		#endregion

		#region "Method"

		public void OnInitialize()
		{
			NetworkManager.TimeEvent += SetServerTime;
		}

		/// <summary>
		/// Pairs with OnInitialize so the handler is removed from the static event.
		/// </summary>
		public void OnRelease()
		{
			NetworkManager.TimeEvent -= SetServerTime;
		}

		public void SetServerTime(long serverTime)
		{
			// Zero or negative reports fall back to the device clock, so elapsed-time counting
			// still has a base.
			if (0 < serverTime)
			{
				ServerTime = serverTime;
			}
			else
			{
				ServerTime = (long)(DateTime.Now.ToUniversalTime() - UnixEpoch).TotalSeconds;
			}
			serverCheckTime = DateTime.Now;
		}

		/// <summary>
		/// Expects SetServerTime to have run first. Elapsed seconds are truncated: if ServerTime
		/// 1000 was set 2.9 s ago, the result is 1002.
		/// </summary>
		public long GetCurrentTime()
		{
			var timeDiff = DateTime.Now - serverCheckTime;
			var retTime = ServerTime + (long)timeDiff.TotalSeconds;
			return retTime;
		}

		public DateTime GetCurrentDateTime()
		{
			return GetCurrentDateTime(DefaultUTC);
		}

		/// <summary>
		/// The offset is added to the epoch-based UTC value rather than converted through a time
		/// zone; 15:00 UTC with the default nine hours becomes 00:00 the next day.
		/// </summary>
		public DateTime GetCurrentDateTime(TimeSpan utc)
		{
			// 基本のタイムスタンプ
			var time = UnixEpoch.AddSeconds(GetCurrentTime());

			// 日本時間になおす
			return time + utc;
		}

		/// <summary>
		/// Targets already past clamp to zero, so the result is never negative.
		/// </summary>
		public TimeSpan GetTimeToTargetTime(long targetTime)
		{
			var diff = targetTime - GetCurrentTime();
			if (diff < 0) diff = 0;

			var f= TimeSpan.FromSeconds(diff);
			return f;
		}

		public static DateTime GetUnixDateTime(long unixTime)
		{
			return GetUnixDateTime(unixTime, DefaultUTC);
		}

		/// <summary>
		/// Same epoch-plus-offset conversion as GetCurrentDateTime, but for any timestamp: 0 with
		/// the default offset gives 09:00 on the epoch day.
		/// </summary>
		public static DateTime GetUnixDateTime(long unixTime, TimeSpan utc)
		{
			var time = UnixEpoch.AddSeconds(unixTime);
			return time + utc;
		}

		/// <summary>
		/// Returns only one unit, testing days, hours, minutes and seconds in that order. A unit is
		/// chosen when its component is positive and max ranks at or before it by GetHashCode of
		/// the enum values, or when min equals it. The first test compares min with the enum's zero
		/// value instead of with Days.
		/// </summary>
		public string GetTimeToTargetTimeString(long targetTime, TimeStringType max = TimeStringType.Days, TimeStringType min = TimeStringType.Seconds, string format = "{0}{1}")
		{
			var time = GetTimeToTargetTime(targetTime);
			if ((time.Days > 0 && max.GetHashCode() <= TimeStringType.Days.GetHashCode()) || min == 0)
			{
				return string.Format(format, time.Days, "日");
			}
			if ((time.Hours > 0 && max.GetHashCode() <= TimeStringType.Hours.GetHashCode()) || min == TimeStringType.Hours)
			{
				return string.Format(format, time.Hours, "時間");
			}
			if ((time.Minutes > 0 && max.GetHashCode() <= TimeStringType.Minutes.GetHashCode()) || min == TimeStringType.Minutes)
			{
				return string.Format(format, time.Minutes, "分");
			}
			if ((time.Seconds > 0 && max.GetHashCode() <= TimeStringType.Seconds.GetHashCode()) || min == TimeStringType.Seconds)
			{
				return string.Format(format, time.Seconds, "秒");
			}

			// Reached only when no component qualified and min matched none of the tests.
			return string.Empty;
		}

		public string GetDurationString(long startTime, long endTime)
		{
			// The date shown is today's date at the default offset, not the start date; only the
			// clock times come from startTime and endTime.
			var year = GetCurrentDateTime().ToString("yyyy/MM/dd");

			var start = GetUnixDateTime(startTime).ToString("HH:mm");
			var end = GetUnixDateTime(endTime).ToString("HH:mm");
			
			return string.Format(TextManager.Get(VELBEVEX.Text.Competition.CompetitionDuration), year, start, end);
		}

		public string GetLongDurationString(long startTime, long endTime)
		{
			var startDt = GetUnixDateTime(startTime);
			var endDt = GetUnixDateTime(endTime);

			// DayOfWeek casts to 0 for Sunday through 6 for Saturday, which matches
			// GetDayOfWeekString's cases.
			var startWeek = GetDayOfWeekString((int)startDt.DayOfWeek);
			var endWeek = GetDayOfWeekString((int)endDt.DayOfWeek);

			var startDate = startDt.ToString("yyyy/MM/dd");
			var endDate = GetUnixDateTime(endTime).ToString("yyyy/MM/dd");

			// Arguments are passed as start date, start weekday, end date, end weekday.
			return string.Format(TextManager.Get(PvP.PvPDuration), startDate, startWeek, endDate, endWeek);
		}

		public string GetLongDurationStringInShort(long startTime, long endTime)
		{
			var startDt = GetUnixDateTime(startTime);
			var endDt = GetUnixDateTime(endTime);

			var start = startDt.ToString("MM/dd");
			var end = endDt.ToString("MM/dd");

			return string.Format(TextManager.Get(PvP.OpenPeriod), start, end);
		}

		public string GetLongDetailDurationString(long startTime, long endTime)
		{
			var startDt = GetUnixDateTime(startTime);
			var endDt = GetUnixDateTime(endTime);

			var startD = startDt.ToString("MM/dd");
			var endD = endDt.ToString("MM/dd");

			var start = GetUnixDateTime(startTime).ToString("HH:mm");
			var end = GetUnixDateTime(endTime).ToString("HH:mm");

			// Arguments interleave each month/day with its own hour and minute: start date, start
			// time, end date, end time.
			return string.Format(TextManager.Get(PvP.PvPDetailDuration), startD, start, endD, end);
		}

		public string GetStartTimeString(long startTime)
		{
			// "M/d" drops leading zeros, so a 7 March date prints as 3/7; it is paired with the
			// start's hour and minute.
			var currentMMdd = GetCurrentDateTime().ToString("M/d");
			var start = GetUnixDateTime(startTime).ToString("HH:mm");

			return string.Format(TextManager.Get(EventSelect.CompetitionDuration), currentMMdd, start);
		}

		public string GetEndTimeString(long endTime)
		{
			var currentMMdd = GetCurrentDateTime().ToString("M/d");
			var end = GetUnixDateTime(endTime).ToString("HH:mm");

			return string.Format(TextManager.Get(EventSelect.EndTime), currentMMdd, end);
		}

		public string GetDayOfWeekString(int dayofWeek)
		{
			switch (dayofWeek)
			{
				case 0:  return TextManager.Get(Common.Sunday);
				case 1:  return TextManager.Get(Common.Monday);
				case 2:  return TextManager.Get(Common.Tuesday);
				case 3:  return TextManager.Get(Common.Wednesday);
				case 4:  return TextManager.Get(Common.Thursday);
				case 5:  return TextManager.Get(Common.Friday);
				case 6:  return TextManager.Get(Common.Saturday);
			}
			// Values outside 0–6 fall back to Sunday.
			return TextManager.Get(Common.Sunday);
		}
		#endregion

	}
}
