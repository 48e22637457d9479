namespace ER.Shared.Common
{
    public static class CDateTimeHelpers
    {
        /// <summary>
        /// Date and time followed by the offset of their time zone from UTC.
        /// </summary>
        public const string DateTimeZoneWithUTCFormat = "MM/dd/yyyy HH:mm 'UTC'zzz";
    }
}
