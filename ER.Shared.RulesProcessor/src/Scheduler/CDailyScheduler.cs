/*
 * Decides whether a daily schedule fires on a given date. It fires either on weekdays, or when the
 * whole-day distance from the last firing is a multiple of the interval. A hit updates
 * LastDayCheck.
 */
using System;
using ER.Shared.Settings.Scheduler;

namespace ER.Shared.RulesProcessor.Scheduler
{
	internal class CDailyScheduler
	{
		public CDailyScheduler()
		{
		}

		public void Proceed(DateTime date, CScheduleDailyDesc desc)
		{
			Result = false;

			switch (desc.Trigger)
			{
				case CScheduleDailyDesc.EnumDailyTrigger.OnWeekdays:
					if ((date.DayOfWeek != DayOfWeek.Sunday) && (date.DayOfWeek != DayOfWeek.Saturday))
					{
						Result = true;
					}
					break;

				case CScheduleDailyDesc.EnumDailyTrigger.EveryXDays:

					// For example, with LastDayCheck on the 1st, date on the 7th and Interval 3,
					// the span is 6 days and 6 % 3 is 0, so the schedule fires and counting
					// restarts from the 7th. An Interval of 0 throws DivideByZeroException.
					TimeSpan span = date.Date - desc.LastDayCheck.Date;
					int interval = (Int32)span.TotalDays % desc.Interval;

					if (interval == 0)
					{
						desc.LastDayCheck = date;
						Result = true;
					}
					break;
			}
		}

		public bool Result { get; private set; }
	}
}
