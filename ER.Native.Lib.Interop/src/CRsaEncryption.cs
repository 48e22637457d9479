/*
 * Wraps two native x64 string routines, one encoding and one decoding. Each public method returns
 * early on null or empty input. Otherwise it preallocates an error record, calls the native entry
 * point, and throws the reported message when one comes back.
 */
using System;
using System.Runtime.InteropServices;
using C2Common.ErrorInfo;

namespace ER.Native.Lib.Interop
{
    public class CRsaEncryption
    {
        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "RSAEncodeString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern String RSAEncodeString_x64( String str, ref ErrorInfo result );

        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "RSADecodeString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern String RSADecodeString_x64( String str, ref ErrorInfo result );

        public static String Encode( String strData )
        {
            // Null and empty both yield String.Empty with no native call, so Decode(Encode("")) is
            // "".
            if( String.IsNullOrEmpty( strData ) )
            {
                return String.Empty;
            }

            ErrorInfo errorInfo = new ErrorInfo();
            // The length starts at 1024 beside 1024 NUL characters. The call only counts as
            // successful if the native side lowers the length to zero or below; otherwise the
            // message text is thrown.
            errorInfo.m_nErrorInfoMessageLength = 1024;
            errorInfo.m_strErrorInfoMessage = new String( '\0', 1024 );

            String strEncodedData = RSAEncodeString_x64( strData, ref errorInfo );
            if( errorInfo.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( errorInfo.m_strErrorInfoMessage );
            }

            return strEncodedData;
        }

        public static String Decode( String strData )
        {
            if( String.IsNullOrEmpty( strData ) )
            {
                return String.Empty;
            }

            ErrorInfo errorInfo = new ErrorInfo();
            errorInfo.m_nErrorInfoMessageLength = 1024;
            errorInfo.m_strErrorInfoMessage = new String( '\0', 1024 );

            String strDecodedData = RSADecodeString_x64( strData, ref errorInfo );
            if( errorInfo.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( errorInfo.m_strErrorInfoMessage );
            }

            return strDecodedData;
        }
    }
}
