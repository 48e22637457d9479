/*
 * Wraps the native licensing exports: reading and validating license data from a settings file,
 * activating a key online or with a manual activation code and seat count, and fetching a
 * registration key. Every wrapper builds an ErrorInfo with 1024, calls the native routine, and
 * throws when the returned message length is above zero. The two license reads throw Exception and
 * the other wrappers throw InvalidOperationException, which matters to callers catching specific
 * types. The reads fill a LicenseInfo that CreateEmpty has prefilled.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using C2Common.ErrorInfo;

namespace ER.Native.Lib.Interop.Licensing
{
    public static class CLicensing
    {
        /// <summary>
        /// These imports set no CallingConvention, so the platform default applies; on x64 there is
        /// a single convention anyway.
        /// </summary>
        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "QueryLicenseInfo", CharSet = CharSet.Unicode )]
        private static extern void QueryLicenseInfo_x64
        (
            string      strSettingsFilePath,
            ref LicenseInfo license,
            ref ErrorInfo result
        );

        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "ValidateLicenseInfo", CharSet = CharSet.Unicode )]
        private static extern void ValidateLicenseInfo_x64
        (
            string      strSettingsFilePath,
            ref LicenseInfo license,
            ref ErrorInfo result
        );


        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "ActivateLicenseOnline", CharSet = CharSet.Unicode )]
        private static extern void ActivateLicenseOnline
        (
            string strLicenseKey,
            ref ErrorInfo error
        );

        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "ActivateLicenseManually", CharSet = CharSet.Unicode )]
        private static extern void ActivateLicenseManually
        (
            string strLicenseKey,
            string strActivationCode,
            int nSeatsCount,
            ref ErrorInfo error
        );

        [ DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "AcquireRegistrationKey", CharSet = CharSet.Unicode ) ]
        private static extern void AcquireRegistrationKey
        (
            StringBuilder buffer,
            ref int nBufferLength,
            ref ErrorInfo error
        );

        public static LicenseInfo QueryLicenseInfo( string strSettingsFilePath )
        {
            ErrorInfo             error   = new ErrorInfo( 1024 );
            LicenseInfo           license = LicenseInfo.CreateEmpty();

            // license is passed by ref so the native call can overwrite the empty record; on error
            // it is never returned.
            QueryLicenseInfo_x64( strSettingsFilePath, ref license, ref error );

            if( error.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( error.m_strErrorInfoMessage );
            }

            return license;
        }

        public static LicenseInfo ValidateLicenseInfo( string strSettingsFilePath )
        {
            ErrorInfo             error = new ErrorInfo( 1024 );
            LicenseInfo           license = LicenseInfo.CreateEmpty();

            // Same flow as QueryLicenseInfo; only the native entry point differs.
            ValidateLicenseInfo_x64( strSettingsFilePath, ref license, ref error );

            if( error.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( error.m_strErrorInfoMessage );
            }

            return license;
        }

        public static void ActivateLicenseOnline( string strLicenseKey )
        {
            ErrorInfo error = new ErrorInfo( 1024 );

            ActivateLicenseOnline( strLicenseKey, ref error );

            if( error.m_nErrorInfoMessageLength > 0 )
            {
                throw new InvalidOperationException( error.m_strErrorInfoMessage );
            }
        }

        public static void ActivateLicenseManually( string strLicenseKey, string strActivationCode, int nSeatsCount )
        {
            ErrorInfo error = new ErrorInfo( 1024 );

            ActivateLicenseManually( strLicenseKey, strActivationCode, nSeatsCount, ref error );

            if( error.m_nErrorInfoMessageLength > 0 )
            {
                throw new InvalidOperationException( error.m_strErrorInfoMessage );
            }
        }

        public static string AcquireRegistrationKey()
        {
            // nBufferLength goes in as the capacity and comes back by ref as the count to keep.
            // For example, if the native side sets it to 20, only the first 20 characters are
            // returned. A count past the builder's length makes ToString throw
            // ArgumentOutOfRangeException.
            int           nBufferLength = 256;
            StringBuilder buffer        = new StringBuilder( nBufferLength );
            ErrorInfo     error         = new ErrorInfo( 1024 );

            AcquireRegistrationKey( buffer, ref nBufferLength, ref error );

            if( error.m_nErrorInfoMessageLength > 0 )
            {
                throw new InvalidOperationException( error.m_strErrorInfoMessage );
            }

            return buffer.ToString( 0, nBufferLength );
        }
    }

    /// <summary>
    /// uint-backed with implicit values 0, 1 and 2. As LicenseInfo passes through the native calls,
    /// reordering or inserting members changes the numbers exchanged.
    /// </summary>
    public enum LicenseType : uint
    {
        LICENSE_TYPE_DEMO,
        LICENSE_TYPE_RETAIL,
        LICENSE_TYPE_TEMPORARY
    }
}
