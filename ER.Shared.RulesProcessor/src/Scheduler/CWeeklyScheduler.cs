using ER.Shared.Settings.Scheduler;
using System;

namespace ER.Shared.RulesProcessor.Scheduler
{
    /// <summary>
    /// Decides whether a weekly rule runs on a given date.
    /// </summary>
    class CWeeklyScheduler
    {
        #region Public methods

        public CWeeklyScheduler()
        {
        }

        public bool Result { get; private set; }

        //check whether we should/can run the rule
        public void Proceed(DateTime date, CScheduleWeeklyDesc desc)
        {
            this.Result = false;

            //First check the shedule - is today need to be run?
            bool bGo = false;
            foreach (DayOfWeek item in desc.DaysOfWeek)
            {
                if (date.DayOfWeek == item)
                {
                    bGo = true;
                    break;
                }
            }

            if (!bGo)
            {
                //no, the day is not set - nothing to do today!
                return;
            }

            //Now check weeks interval; weeks start on Monday and are counted from DateTime.MinValue
            //(a Monday), so the count runs on across years
            int iIntervalsBetweenDates = (int)((date.Date - DateTime.MinValue).TotalDays / 7);
            int iIntervalsBetweenStored = (int)((desc.LastDateCheck.Date - DateTime.MinValue).TotalDays / 7);
            if ((iIntervalsBetweenDates - iIntervalsBetweenStored) % desc.Interval != 0)
            {
                //no, not this the interval - nothing to do
                return;
            }

            // The last check date is moved forward only when the rule runs.
            desc.LastDateCheck = date;
            this.Result = true;
        }

        #endregion
    }
}
