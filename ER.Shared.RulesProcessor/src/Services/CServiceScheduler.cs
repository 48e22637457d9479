/*
 * Decides whether a rule schedule matches a given moment. Proceed stores the moment in
 * m_dateToCheck and applies the shared date-range and time-of-day checks when the descriptor
 * carries them. It then passes the descriptor to a multimethod container whose registered
 * overloads read m_dateToCheck and set Result for their schedule type. Result is reset to false on
 * every call, so callers read it after Proceed returns. Daily and weekly checks are delegated to
 * scheduler objects that are created on first use and reused afterwards.
 */
using System;
using ER.Shared.RulesProcessor.Scheduler;
using ER.Shared.Settings.Scheduler;
using ER.Shared.Settings;
using C2Common.Multimethods;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Services
{
    public class CServiceScheduler : IService
    {
        #region Members
        private CDailyScheduler m_dailyScheduler;
        private CWeeklyScheduler m_weeklyScheduler;
        private IServicesContainer m_parentContainer;
        /// <summary>
        /// Maps each schedule descriptor type to the private Proceed overload registered for it in
        /// the constructor.
        /// </summary>
        private CMethodsContainer<IScheduleDesc> m_multimethods = new CMethodsContainer<IScheduleDesc>();
        private DateTime m_dateToCheck = DateTime.Now;
        #endregion

        #region Construction
        public CServiceScheduler()
        {
            // The private overloads are reached only through these registrations, not called by
            // name elsewhere in the class.
            m_multimethods.Add(new CMethodPtr<CScheduleSimpleFromToDesc, IScheduleDesc>(Proceed));
            m_multimethods.Add(new CMethodPtr<CScheduleDailyDesc, IScheduleDesc>        (Proceed));
            m_multimethods.Add(new CMethodPtr<CScheduleMonthlyDesc, IScheduleDesc>      (Proceed));
            m_multimethods.Add(new CMethodPtr<CScheduleWeeklyDesc, IScheduleDesc>       (Proceed));
            m_multimethods.Add(new CMethodPtr<CScheduleYearlyDesc, IScheduleDesc>       (Proceed));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        public bool Result { get; private set; }
        #endregion

        #region Operations
        /// <summary>
        /// Decelares whether the given desc fits the given time spot.
        /// </summary>
        /// <param name="desc">Desc</param>
        /// <param name="dateToCheck">Date and time to check.</param>
        public void Proceed (IScheduleDesc desc, DateTime dateToCheck)
        {
            // Reset first so that every early return, and any overload that sets Result only on a
            // match, leaves false.
            Result = false;
            m_dateToCheck = dateToCheck;

            // A descriptor that is not a CScheduleTimeAndRangeDesc gives null here, and the check
            // treats null as passing.
            if (!CheckTimeAndRange(desc as CScheduleTimeAndRangeDesc))
                return;

            m_multimethods.Invoke(desc);
        }

        private bool CheckTimeAndRange (CScheduleTimeAndRangeDesc desc)
        {
            // The range tests below compare calendar days only, so any time on the RangeStart day
            // passes. RangeEnd is checked only for the EndBy range type.
            if (desc == null)
                return true;

            // Check range type

            // From-To
            if (m_dateToCheck.Date < desc.RangeStart.Date)
                return false;
            
            // From
            if (desc.RangeType == CScheduleTimeAndRangeDesc.EnumRangeType.EndBy)
            {
                // To
                if (m_dateToCheck.Date > desc.RangeEnd.Date)
                    return false;
            }
            
            // Check time type

            if (desc.TimeType == CScheduleTimeAndRangeDesc.EnumTimeType.Range)
            {
                // Both ends are inclusive: with a 09:00 to 17:00 window, 17:00:00 passes and
                // 17:00:01 fails.
                if (m_dateToCheck.TimeOfDay < desc.TimeStart || m_dateToCheck.TimeOfDay > desc.TimeEnd)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        /// <param name="desc">Desc</param>
        private void Proceed(CScheduleSimpleFromToDesc desc)
        {
            // The first range that contains the moment sets Result; with no matching range it
            // stays false from Proceed.
            foreach (CRuleDateRange range in desc)
            {
                if (range.ContainsTimePoint(m_dateToCheck))
                {
                    Result = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        /// <param name="desc">Desc</param>
        private void Proceed(CScheduleDailyDesc desc)
        {
            if (m_dailyScheduler == null)
                m_dailyScheduler = new CDailyScheduler();
            
            m_dailyScheduler.Proceed(m_dateToCheck, desc);
            Result = m_dailyScheduler.Result;
        }

        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        /// <param name="desc">Desc</param>
        private void Proceed(CScheduleMonthlyDesc desc)
        {
            // Check month:
            bool bMonthCorrect = false;
            // The month and day tests are independent, so Result needs both: the moment's month
            // must be listed, and one of the listed days must match.
            foreach (C2Common.EnumMonths month in desc.Months)
            {
                if (m_dateToCheck.Month == (int)month)
                {
                    bMonthCorrect = true;
                    break;
                }
            }
            // Check day:
            bool bDayCorrect = false;
            foreach (C2Common.EnumDays day in desc.Days)
            {
                // Values other than LastDay are compared as numbers with the day of the month.
                if (day != C2Common.EnumDays.LastDay)
                {
                    if (m_dateToCheck.Day == (int)day)
                    {
                        bDayCorrect = true;
                        break;
                    }
                }
                else
                {
                    // Get the number of days in the month
                    int iDaysOfMonth = 31;
                    // LastDay matches the month's final day: 30 for April, June, September and
                    // November, and 31 for the other months except February.
                    if ((m_dateToCheck.Month == 4) || (m_dateToCheck.Month == 6) || (m_dateToCheck.Month == 9) || (m_dateToCheck.Month == 11))
                    {
                        iDaysOfMonth = 30;
                    }
                    if (m_dateToCheck.Month == 2)
                    {
                        // February gets 29 days when the year is divisible by 4 and not by 100, or
                        // divisible by 400, so a year divisible by 100 but not by 400 gives 28.
                        if ((m_dateToCheck.Year % 4) == 0 && ((m_dateToCheck.Year % 100) != 0) || ((m_dateToCheck.Year % 400) == 0))
                            iDaysOfMonth = 29;
                        else
                            iDaysOfMonth = 28;
                    }
                    if (m_dateToCheck.Day == iDaysOfMonth)
                    {
                        bDayCorrect = true;
                    }
                }
            }

            Result = bDayCorrect && bMonthCorrect;
        }

        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        /// <param name="desc">Desc</param>
        private void Proceed (CScheduleWeeklyDesc desc)
        {
            if (m_weeklyScheduler == null)
                m_weeklyScheduler = new CWeeklyScheduler();
            
            m_weeklyScheduler.Proceed(m_dateToCheck, desc);
            Result = m_weeklyScheduler.Result;
        }

        /// <summary>
        /// Decelares whether the given desc fits the m_dateToCheck.
        /// </summary>
        /// <param name="desc">Desc</param>
        private void Proceed(CScheduleYearlyDesc desc)
        {
            // Only the month is checked, so any day of a listed month matches.
            foreach (C2Common.EnumMonths month in desc.Months)
            {
                if (m_dateToCheck.Month == (int)month)
                {
                    Result = true;
                    break;
                }
            }
        }
        #endregion

        #region IService interface implementation
        // IService interface implementation
        public void Create(IServicesContainer parentContainer)
        {
            m_parentContainer = parentContainer;
        }
        public void Reset()
        {
        }

        public bool KillAfterSettingsChange
        {
            get { return false; }
        }
        #endregion
    }
}
