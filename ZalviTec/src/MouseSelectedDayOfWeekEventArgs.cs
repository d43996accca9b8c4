/*
 * Wraps one DayOfWeek, set once in the constructor and afterwards exposed read-only through
 * NewSelectedDayOfWeek.
 */
using System;

namespace ZalviTec
{
	/// <summary>
	/// MouseSelectedDayOfWeekEventArgs 的摘要描述。
	/// </summary>
	public class MouseSelectedDayOfWeekEventArgs
	{
		private DayOfWeek mDayOfWeek;

		public MouseSelectedDayOfWeekEventArgs(DayOfWeek newDayOfWeek)
		{
			mDayOfWeek = newDayOfWeek;
		}

		public DayOfWeek NewSelectedDayOfWeek
		{
			get { return mDayOfWeek;}
		}

	}
}
