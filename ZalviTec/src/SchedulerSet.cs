/*
 * Models time ranges on a weekly clock (WeeklySet: day, hour and minute at each end) and within
 * one day (DailySet: hour and minute), each validated when constructed. Both types flatten a begin
 * time to one integer through their own ConvertTimeToValue. Every ordering they offer, CompareTo
 * and the ascending or descending IComparer objects, compares only those begin values and ignores
 * end times. GetDailySetFromWeeklySet cuts a weekly range down to the part falling on one chosen
 * day, including ranges that wrap past Saturday back to Sunday. Times are read-only after
 * construction; only WeeklySet's two flags can change.
 */
using System;
using System.Collections;

namespace ZalviTec
{
	public class WeeklySet : IComparable
	{
		private DayOfWeek m_BeginDayOfWeek;
		private int m_BeginHour;
		private int m_BeginMinute;
		private DayOfWeek m_EndDayOfWeek;
		private int m_EndHour;
		private int m_EndMinute;

		/// <summary>
		/// Both flags start false, are not set by the constructor, and take no part in validation,
		/// ordering or GetDailySetFromWeeklySet.
		/// </summary>
		private bool m_Flag1;
		private bool m_Flag2;


		/// <summary>
		///   建構函式
		/// </summary>
		public WeeklySet(DayOfWeek beginDayOfWeek, int beginHour, int beginMinute,
			DayOfWeek endDayOfWeek, int endHour, int endMinute)
		{
			// Because && binds tighter than ||, the begin time must lie within 0:00–23:59, while
			// the end may be in that range or exactly 24:00; Friday 22:00 to Friday 24:00 passes,
			// but a begin of 24:00 throws. Nothing requires the end to follow the begin, so a
			// range may wrap around the week.
			if (beginHour < 0 || beginHour > 23 || beginMinute < 0 || beginMinute > 59 ||
				(endHour < 0 || endHour > 23 || endMinute < 0 || endMinute > 59) && (endHour != 24 || endMinute != 0))
				throw new ArgumentException("invalidate time format");
				
			m_BeginDayOfWeek = beginDayOfWeek;
			m_BeginHour = beginHour;
			m_BeginMinute = beginMinute;
			m_EndDayOfWeek = endDayOfWeek;
			m_EndHour = endHour;
			m_EndMinute = endMinute;
		}


		public DayOfWeek BeginDayOfWeek {get { return m_BeginDayOfWeek;}}
		public int BeginHour	{get { return m_BeginHour;}}
		public int BeginMinute	{get { return m_BeginMinute;}}
		public DayOfWeek EndDayOfWeek	{get { return m_EndDayOfWeek;}}
		public int EndHour	{get { return m_EndHour;}}
		public int EndMinute	{get { return m_EndMinute;}}

		public bool Flag1	{get { return m_Flag1;}  set { m_Flag1 = value;}}
		public bool Flag2	{get { return m_Flag2;}  set { m_Flag2 = value;}}

		// 將 week, hour, minute 轉換成單一數值作為排序
		public static int ConvertTimeToValue(DayOfWeek dayOfWeek, int h24, int m60)
		{
			// Same bounds as the constructors: hour 0–23 with minute 0–59, or exactly 24:00;
			// anything else throws ArgumentException.
			if (h24 < 0 || h24 > 23 || m60 < 0 || m60 > 59)
				if (!(h24 == 24 && m60 == 0))
					throw new ArgumentException("invalidate time format");

			// Each day takes a block of 1441 values, so 24:00 of one day still sorts below 0:00 of
			// the next: Sunday 24:00 gives 1440, Monday 0:00 gives 1441, and Monday 9:30 gives
			// 1441+540+30 = 2011. The +1 and -1 cancel.
			return (int)dayOfWeek * 1441 + h24 * 60 + (m60 + 1) - 1;
		}


    public static DailySet GetDailySetFromWeeklySet(WeeklySet ws, DayOfWeek specifyDayOfWeek)
    {
      // WeeklySetCase : 
      //  1.  EndTime < BeginTime
      //		case 1.1: EndDayOfWeek == specifyDayOfWeek == BeginDayOfWeek then DailySet{BeginTime ~ EndTime}
      //		case 1.2: EndDayOfWeek < specifyDayOfWeek == BeginDayOfWeek then DailySet{BeginTime ~ 24:0}
      //		case 1.3: EndDayOfWeek == specifyDayOfWeek && BeginDayOfWeek>specifyDayOfWeek then DailySet{0:0 ~ EndTime}
      //		case 1.4: BeginDayOfWeek < specifyDayOfWeek || EndDayOfWeek > specifyDayOfWeek then DailySet{0:0 ~ 24:0}

      //  2.  BeginTime <= EndTime
      //		case 2.1: BeginDayOfWeek == specifyDayOfWeek== EndDayOfWeek then DailySet{BeginTime ~ EndTime}
      //		case 2.2: BeginDayOfWeek == specifyDayOfWeek <EndDayOfWeek then DailySet{BeginTime ~ 24:0}
      //		case 2.3: BeginDayOfWeek < specifyDayOfWeek && EndDayOfWeek==specifyDayOfWeek then DailySet{0:0 ~ EndTime}
      //		case 2.4: BeginDayOfWeek < specifyDayOfWeek < EndDayOfWeek then DailySet{0:0 ~ 24:0}
      DailySet result = null;
      // Comparing flattened values rather than day numbers decides whether the range runs forward
      // within the week or wraps past Saturday; equal values count as forward.
      int beginWeeklySetTimeNum = ConvertTimeToValue(ws.BeginDayOfWeek, ws.BeginHour, ws.BeginMinute);
      int endWeeklySetTimeNum = ConvertTimeToValue(ws.EndDayOfWeek, ws.EndHour, ws.EndMinute);

      if (endWeeklySetTimeNum >= beginWeeklySetTimeNum){
        // Forward range: a day strictly between begin and end is covered whole, the end day runs
        // from 0:00, the begin day runs to 24:00, and a one-day range keeps both times. A day
        // before the begin day or after the end day matches no branch and leaves result null.
        if (ws.BeginDayOfWeek < specifyDayOfWeek && ws.EndDayOfWeek > specifyDayOfWeek){
          result = new DailySet(0, 0, 24, 0);
        }
        else if (ws.BeginDayOfWeek < specifyDayOfWeek && ws.EndDayOfWeek == specifyDayOfWeek){
          result = new DailySet(0, 0, ws.EndHour, ws.EndMinute);
        }
        else if (ws.BeginDayOfWeek == specifyDayOfWeek && ws.EndDayOfWeek > specifyDayOfWeek){
          result = new DailySet(ws.BeginHour, ws.BeginMinute, 24, 0);
        }
        else if (ws.BeginDayOfWeek == specifyDayOfWeek && ws.EndDayOfWeek == specifyDayOfWeek){
          result = new DailySet(ws.BeginHour, ws.BeginMinute, ws.EndHour, ws.EndMinute);
        }
      }
      else   {
        // Wrapping range, e.g. Friday 22:00 to Monday 6:00: Friday gives 22:00–24:00, Monday gives
        // 0:00–6:00, Saturday and Sunday are whole days, and Tuesday through Thursday fail every
        // test, so null is returned. When begin and end share a day with the end earlier, that day
        // gets the raw times, giving a DailySet whose end precedes its begin.
        if (ws.EndDayOfWeek == specifyDayOfWeek && ws.BeginDayOfWeek == specifyDayOfWeek){
          result = new DailySet(ws.BeginHour, ws.BeginMinute, ws.EndHour, ws.EndMinute);
        }
        else if (ws.EndDayOfWeek < specifyDayOfWeek && ws.BeginDayOfWeek == specifyDayOfWeek){
          result = new DailySet(ws.BeginHour, ws.BeginMinute, 24, 0);
        }
        else if (ws.EndDayOfWeek == specifyDayOfWeek && ws.BeginDayOfWeek > specifyDayOfWeek){
          result = new DailySet(0, 0, ws.EndHour, ws.EndMinute);
        }
        else if (ws.BeginDayOfWeek < specifyDayOfWeek || ws.EndDayOfWeek > specifyDayOfWeek){
          // Days after the begin day or before the end day are fully covered.
          result = new DailySet(0, 0, 24, 0);
        }
      }
      // Callers must handle null whenever the chosen day lies outside the range.
      return result;
    }


		/// <summary>
		/// Returns a new comparer ordering WeeklySet objects by flattened begin time, earliest
		/// first, for use with Array.Sort or ArrayList.Sort; sets differing only in end time or
		/// flags compare equal.
		/// </summary>
		public static IComparer sortBeginTimeAscending()
		{	
			return (IComparer) new sortBeginTimeAscendingHelper();
		}

		/// <summary>
		/// Same key with the sign reversed, so the latest begin comes first.
		/// </summary>
		public static IComparer sortBeginTimeDescending()
		{	
			return (IComparer) new sortBeginTimeDescendingHelper();
		}

		/// <summary>
		/// Delegates to a fresh ascending comparer; obj must be a WeeklySet, or the cast throws
		/// InvalidCastException, and a null obj throws NullReferenceException on the property read.
		/// </summary>
		public int CompareTo(object obj)
		{
			IComparer bridgeIComparer = (IComparer) new sortBeginTimeAscendingHelper();
			return bridgeIComparer.Compare(this, obj);
		}


		private class sortBeginTimeAscendingHelper : IComparer
		{
			int IComparer.Compare(Object a, Object b)
			{
				// Both arguments are cast unchecked, so anything but a WeeklySet throws
				// InvalidCastException.
				WeeklySet WeeklySetA = (WeeklySet)a;
				WeeklySet WeeklySetB = (WeeklySet)b;

				int WeeklySetAArrivedValue = ConvertTimeToValue(WeeklySetA.BeginDayOfWeek, WeeklySetA.BeginHour, WeeklySetA.BeginMinute);
				int WeeklySetBArrivedValue = ConvertTimeToValue(WeeklySetB.BeginDayOfWeek, WeeklySetB.BeginHour, WeeklySetB.BeginMinute);

				if (WeeklySetAArrivedValue > WeeklySetBArrivedValue) return 1;
				else if (WeeklySetAArrivedValue < WeeklySetBArrivedValue) return -1;
				return 0;
			}
		}


		private class sortBeginTimeDescendingHelper : IComparer
		{
			int IComparer.Compare(Object a, Object b)
			{
				WeeklySet WeeklySetA = (WeeklySet)a;
				WeeklySet WeeklySetB = (WeeklySet)b;
				
				int WeeklySetAArrivedValue = ConvertTimeToValue(WeeklySetA.BeginDayOfWeek, WeeklySetA.BeginHour, WeeklySetA.BeginMinute);
				int WeeklySetBArrivedValue = ConvertTimeToValue(WeeklySetB.BeginDayOfWeek, WeeklySetB.BeginHour, WeeklySetB.BeginMinute);

				// Signs are the opposite of the ascending helper, so a later begin sorts first.
				if (WeeklySetAArrivedValue < WeeklySetBArrivedValue) return 1;
				else if (WeeklySetAArrivedValue > WeeklySetBArrivedValue) return -1;
				return 0;
			}
		}
	}


 public class DailySet : IComparable
 {
  private int m_BeginHour;
  private int m_BeginMinute;
  private int m_EndHour;
  private int m_EndMinute;

  /// <summary>
  ///   建構函式
  /// </summary>
  public DailySet(int beginHour, int beginMinute, int endHour, int endMinute)
  {
   // Same rule as WeeklySet: begin within 0:00–23:59, end in that range or exactly 24:00, which
   // lets GetDailySetFromWeeklySet build whole-day 0:00–24:00 results; no check that end follows
   // begin.
   if (beginHour < 0 || beginHour > 23 || beginMinute < 0 || beginMinute > 59 ||
    (endHour < 0 || endHour > 23 || endMinute < 0 || endMinute > 59) && (endHour != 24 || endMinute != 0))
    throw new ArgumentException("invalidate time format");
   m_BeginHour = beginHour;
   m_BeginMinute = beginMinute;
   m_EndHour = endHour;
   m_EndMinute = endMinute;
  }

  public int BeginHour  {get { return m_BeginHour;}}
  public int BeginMinute  {get { return m_BeginMinute;}}
  public int EndHour  {get { return m_EndHour;}}
  public int EndMinute  {get { return m_EndMinute;}}

  // 將 hour, minute 轉換成單一數值作為排序
  public static int ConvertTimeToValue(int h24, int m60){
   if (h24 < 0 || h24 > 23 || m60 < 0 || m60 > 59) if (!(h24 == 24 && m60 == 0)) throw new ArgumentException("invalidate time format");
   // Minutes since midnight: 8:15 gives 495 and 24:00 gives 1440, so only an end time can reach
   // 1440.
   return h24 * 60 + (m60 + 1) - 1;
  }


  private class sortBeginTimeAscendingHelper : IComparer
  {
   int IComparer.Compare(Object a, Object b)
   {
    // The arguments must be DailySet instances; any other type throws InvalidCastException at the
    // cast.
    DailySet WeeklySetA = (DailySet)a;
    DailySet WeeklySetB = (DailySet)b;

    int WeeklySetAArrivedValue = ConvertTimeToValue(WeeklySetA.BeginHour, WeeklySetA.BeginMinute);
    int WeeklySetBArrivedValue = ConvertTimeToValue(WeeklySetB.BeginHour, WeeklySetB.BeginMinute);

    if (WeeklySetAArrivedValue > WeeklySetBArrivedValue) return 1;
    else if (WeeklySetAArrivedValue < WeeklySetBArrivedValue) return -1;
    return 0;
   }
  }


  private class sortBeginTimeDescendingHelper : IComparer
  {
   int IComparer.Compare(Object a, Object b)
   {
    DailySet WeeklySetA = (DailySet)a;
    DailySet WeeklySetB = (DailySet)b;
    
    int WeeklySetAArrivedValue = ConvertTimeToValue(WeeklySetA.BeginHour, WeeklySetA.BeginMinute);
    int WeeklySetBArrivedValue = ConvertTimeToValue(WeeklySetB.BeginHour, WeeklySetB.BeginMinute);

    // Reversed signs give the latest begin first.
    if (WeeklySetAArrivedValue < WeeklySetBArrivedValue) return 1;
    else if (WeeklySetAArrivedValue > WeeklySetBArrivedValue) return -1;
    return 0;
   }
  }

  /// <summary>
  /// Returns a new comparer each call, earliest begin first.
  /// </summary>
  public static IComparer sortBeginTimeAscending()
  { 
   return (IComparer) new sortBeginTimeAscendingHelper();
  }

  public static IComparer sortBeginTimeDescending()
  { 
   return (IComparer) new sortBeginTimeDescendingHelper();
  }

  /// <summary>
  /// Orders by begin time only through a new ascending helper, so two sets with the same begin
  /// compare equal whatever their ends.
  /// </summary>
  public  int CompareTo(object obj)
  {
   IComparer bridgeIComparer = (IComparer) new sortBeginTimeAscendingHelper();
   return bridgeIComparer.Compare(this, obj);
  }
 }
}
