/*
 * Describes a weekly recurrence by a list of days of the week, an Interval and a LastDateCheck
 * time, plus the inherited window and range. Clone goes through the copy constructor, which copies
 * the days into a fresh list.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Common;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleWeeklyDesc : CScheduleTimeAndRangeDesc, IScheduleDesc, ICloneable, IDirtyIndicatorHost
    {
        #region Public members
        public List<DayOfWeek> DaysOfWeek { get; set; }
        public int Interval { get; set; }
        public DateTime LastDateCheck { get; set; }
        #endregion
        #region CTor
        public CScheduleWeeklyDesc() : base()
        {
            Init();
        }
        /// <summary>
        /// Init runs first, so LastDateCheck holds the current time until oth's value replaces it.
        /// oth.DaysOfWeek must not be null.
        /// </summary>
        public CScheduleWeeklyDesc(CScheduleWeeklyDesc oth)
            : base(oth)
        {
            Init();
            this.Interval = oth.Interval;
            this.LastDateCheck = oth.LastDateCheck;
            foreach (DayOfWeek d in oth.DaysOfWeek)
                this.DaysOfWeek.Add(d);
        }
        /// <summary>
        /// Interval starts at 1, and LastDateCheck starts at the local time of construction.
        /// </summary>
        private void Init()
        {
            DaysOfWeek = new List<DayOfWeek>();
            Interval = 1;
            LastDateCheck = DateTime.Now;
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return new CScheduleWeeklyDesc(this);
        }

        #endregion
        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Only stored; nothing here sets IsDirty. It is null after BinaryFormatter reads the
        /// object, until assigned.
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
