/*
 * Holds license data exchanged with the native licensing calls and derives expiry and remaining
 * demo days from it. For non-retail licenses, both depend only on the sign of DemoRelativePeriod.
 */
namespace ER.Native.Lib.Interop.Licensing
{
    /// <summary>
    /// Struct fields are laid out sequentially and the struct is marshaled by ref, so reordering
    /// fields changes what the native side reads.
    /// </summary>
    public struct LicenseInfo
    {
        public string LicenseKey;
        public int    LicenseKeyLength;
        public LicenseType LicenseType;

        public uint SeatsCount;
        public int DemoRelativePeriod;   // 0 - always active; - N - days active

        public bool IsExpired()
        {
            if( LicenseType.LICENSE_TYPE_RETAIL == LicenseType )
            {
                // license key has no expire date
                return false;
            }

            // For non-retail licenses, a positive value means expired, while 0 or a negative value
            // is active; for example, -5 is not expired.
            return ( DemoRelativePeriod > 0 );
        }

        public long DemoDaysLeft()
        {
            if( LicenseType.LICENSE_TYPE_RETAIL == LicenseType )
            {
                // license key has no expire date
                return 0;
            }

            if( DemoRelativePeriod > 0 )
            {
                // license key expired
                return 0;
            }

            // -5 gives 5 days. 0 gives 0 yet is not expired, the same result as retail.
            return -DemoRelativePeriod;
        }

        public static LicenseInfo CreateEmpty()
        {
            // The key starts as 26 NUL characters with a matching length, and the type defaults to
            // demo.
            int iBufferLength = 26;

            return new LicenseInfo
            {
                LicenseKey = new string( '\0', iBufferLength ),
                LicenseKeyLength = iBufferLength,
                SeatsCount = 0,
                DemoRelativePeriod = 0,
                LicenseType = LicenseType.LICENSE_TYPE_DEMO
            };
        }
    }
}
