using System.Xml.Serialization;

namespace ER.Shared.Settings.Scheduler
{
    /// <summary>
    /// An enumeration to identify the type of a Scheduler type
    /// </summary>
    public enum EnumScheduleType
    {
        /// <summary>
        /// These numbers are explicit. Changing them would alter meaning for any stored numeric
        /// values.
        /// </summary>
        Simple = 0, 
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        Yearly = 4,
        None = 5
    };
}
