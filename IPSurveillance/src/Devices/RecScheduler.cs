/*
 * Immutable holder for one channel's schedule settings, filled entirely by the constructor and
 * read through get-only properties.
 */
using System;

namespace IPSurveillance.Devices
{
	/// <summary>
	/// A channel's weekly recording schedule: the primary mode starts at the begin of each weekly
	/// set and the secondary mode at its end (ScheduleScaner).
	/// </summary>
	public class RecScheduler
	{
		public enum ScheduleRecMode
		{
			/// <summary>
			/// Disable is zero, so a default-initialised mode means no recording.
			/// </summary>
			Disable = 0,
			ContinuousMode,
			EventMode
		}

		private bool m_DisableSchedule;
		private ScheduleRecMode m_PrimaryRecMode;
		/// <summary>
		/// Each mode has its own pair of motion and sensor alarm flags, kept apart for primary and
		/// secondary.
		/// </summary>
		private bool m_PrimaryMotionAlarm;
		private bool m_PrimarySensorAlarm;
		private ScheduleRecMode m_SecondaryRecMode;
		private bool m_SecondaryMotionAlarm;
		private bool m_SecondarySensorAlarm;
		/// <summary>
		/// The array is stored as passed, not copied, so later changes made by the caller show
		/// through WeeklySets.
		/// </summary>
		private ZalviTec.WeeklySet[] m_WeeklySets;

		public RecScheduler(bool disableSchedule, ScheduleRecMode primaryRecMode,
			bool primaryMotionAlarm, bool primarySensorAlarm,
			ScheduleRecMode secondaryRecMode,
			bool secondaryMotionAlarm, bool secondarySensorAlarm,
			ZalviTec.WeeklySet[] weeklySets)
		{
			m_DisableSchedule = disableSchedule;
			m_PrimaryRecMode = primaryRecMode;
			m_PrimaryMotionAlarm = primaryMotionAlarm;
			m_PrimarySensorAlarm = primarySensorAlarm;
			m_SecondaryRecMode = secondaryRecMode;
			m_SecondaryMotionAlarm = secondaryMotionAlarm;
			m_SecondarySensorAlarm = secondarySensorAlarm;
			m_WeeklySets = weeklySets;
		}

		public bool DisableSchedule { get { return m_DisableSchedule; } }
		public ScheduleRecMode PrimaryRecMode { get { return m_PrimaryRecMode; } }
		public bool PrimaryMotionAlarm { get { return m_PrimaryMotionAlarm; } }
		public bool PrimarySensorAlarm { get { return m_PrimarySensorAlarm; } }
		public ScheduleRecMode SecondaryRecMode { get { return m_SecondaryRecMode; } }
		public bool SecondaryMotionAlarm { get { return m_SecondaryMotionAlarm; } }
		public bool SecondarySensorAlarm { get { return m_SecondarySensorAlarm; } }
		/// <summary>
		/// Returns the same array instance, which is null if null was passed to the constructor.
		/// </summary>
		public ZalviTec.WeeklySet[] WeeklySets { get { return m_WeeklySets; } }
	}
}
