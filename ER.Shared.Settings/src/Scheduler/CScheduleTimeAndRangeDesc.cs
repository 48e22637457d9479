/*
 * Holds the time-of-day window and the overall date range that the daily, weekly, monthly and
 * yearly descriptions inherit. Their copy constructors call this copy constructor first.
 */
using System;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleTimeAndRangeDesc : ICloneable
    {
        #region Public enumerators
        public enum EnumTimeType { AllDay, Range }
        public enum EnumRangeType { NoEndDate, EndBy }
        #endregion
        #region public Members
        public EnumTimeType TimeType { get; set; }
        public EnumRangeType RangeType { get; set; }
        public TimeSpan TimeStart { get; set; }
        public TimeSpan TimeEnd { get; set; }
        public DateTime RangeStart { get; set; }
        public DateTime RangeEnd { get; set; }
        #endregion
        #region CTor
        /// <summary>
        /// Defaults: all day, a 09:00 to 17:00 window, no end date, and a range from
        /// DateTime.MinValue to DateTime.MaxValue.
        /// </summary>
        public CScheduleTimeAndRangeDesc()
        {
            TimeType = EnumTimeType.AllDay;
            TimeStart = new TimeSpan(9, 0, 0);
            TimeEnd = new TimeSpan(17, 0, 0);
            RangeType = EnumRangeType.NoEndDate;
            RangeStart = DateTime.MinValue;
            RangeEnd = DateTime.MaxValue;
        }
        public CScheduleTimeAndRangeDesc(CScheduleTimeAndRangeDesc oth)
        {
            RangeEnd = oth.RangeEnd;
            RangeStart = oth.RangeStart;
            RangeType = oth.RangeType;
            TimeEnd = oth.TimeEnd;
            TimeStart = oth.TimeStart;
            TimeType = oth.TimeType;
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Derived classes declare their own Clone and list ICloneable again. An ICloneable call
        /// reaches their version, while a call through a CScheduleTimeAndRangeDesc reference runs
        /// this one and copies only these fields.
        /// </summary>
        public object Clone()
        {
            return new CScheduleTimeAndRangeDesc(this);
        }

        #endregion
    }
}
