using System;

namespace ER.Shared.Settings.Scheduler
{
    /// <summary>
    /// One kind of rule schedule (a date range, daily, weekly, monthly or yearly).
    /// </summary>
    public interface IScheduleDesc : ICloneable
    {
    }
}
