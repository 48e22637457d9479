namespace ER.Shared.Settings.Scheduler
{
    /// <summary>
    /// None is declared last, so the default value of this enum is Simple, not None.
    /// </summary>
    public enum EnumScheduleType
    {
        Simple,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        None
    }
}
