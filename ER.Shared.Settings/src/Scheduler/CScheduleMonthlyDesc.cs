/*
 * Describes a monthly recurrence by a list of months and a list of days, plus the inherited time
 * window and date range. Clone uses the copy constructor, which fills new lists, so a clone never
 * shares lists with its source.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Common;
using C2Common;

namespace ER.Shared.Settings.Scheduler
{
    [Serializable]
    public class CScheduleMonthlyDesc : CScheduleTimeAndRangeDesc, IScheduleDesc, ICloneable, IDirtyIndicatorHost
    {
        #region public members
        public List<EnumMonths> Months { get; set; }
        public List<EnumDays> Days { get; set; }
        #endregion
        #region CTor
        public CScheduleMonthlyDesc() : base()
        {
            Init();
        }
        /// <summary>
        /// oth.Months and oth.Days must not be null, or these loops throw.
        /// </summary>
        public CScheduleMonthlyDesc(CScheduleMonthlyDesc oth)
            : base(oth)
        {
            Init();
            foreach (EnumMonths m in oth.Months)
                Months.Add(m);
            foreach (EnumDays day in oth.Days)
                Days.Add(day);
        }
        private void Init()
        {
            Months = new List<EnumMonths>();
            Days = new List<EnumDays>();
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return new CScheduleMonthlyDesc(this);
        }

        #endregion
        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Only stored; nothing in this class sets IsDirty. It is null after BinaryFormatter reads
        /// the object, until a host assigns one.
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
