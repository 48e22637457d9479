/*
 * Describes a daily recurrence, chosen by Trigger and Interval, on top of the time window and date
 * range inherited from CScheduleTimeAndRangeDesc. Copies and clones carry every field but get
 * their own dirty indicator. No property here marks anything dirty.
 */
using System;
using ER.Shared.Common;
using C2Common;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleDailyDesc : CScheduleTimeAndRangeDesc, IScheduleDesc, ICloneable, IDirtyIndicatorHost
    {
        public enum EnumDailyTrigger { EveryXDays, OnWeekdays };

        #region Public Members
        public EnumDailyTrigger Trigger { get; set; }
        public Int32 Interval { get; set; }
        /// <summary>
        /// Left at DateTime.MinValue by the other constructors; only the copy constructor sets it.
        /// </summary>
        public DateTime LastDayCheck { get; set; }
        #endregion
        #region CTor
        public CScheduleDailyDesc() : base()
        {
            Init(EnumDailyTrigger.EveryXDays, 1);
        }
        /// <summary>
        /// base(oth) copies the inherited window and range before Init copies trigger and interval.
        /// </summary>
        public CScheduleDailyDesc(CScheduleDailyDesc oth) : base(oth)
        {
            Init(oth.Trigger, oth.Interval);
            LastDayCheck = oth.LastDayCheck;
        }
        public CScheduleDailyDesc(EnumDailyTrigger trigger, int interval) : base()
        {
            Init(trigger, interval);
        }
        #endregion
        #region private methods
        private void Init(EnumDailyTrigger trigger, int interval)
        {
            Interval = interval;
            Trigger = trigger;
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return new CScheduleDailyDesc(this);
        }

        #endregion
        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Not serialized, and BinaryFormatter runs no initializers here, so it is null after a
        /// read until a host assigns one.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirty = new CDirtyIndicator();
        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirty;
            }
            set
            {
                m_dirty = value;
            }
        }

        #endregion
    }
}
