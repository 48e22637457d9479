/*
 * Calls a native logon routine with a user name, password and domain, and returns the text it
 * writes into a 1024-character buffer. A nonzero return code is raised as a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace ER.Native.Lib.Interop
{
    public static class CUserLogon
    {
        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "ExchangeRulesLogonUser", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern Int32 ExchangeRulesLogonUser_x64( String strUserName, String strPassword, String strDomainName, StringBuilder pszResultHexString, Int64 iResultBufferSize );

        public static String LogonUser( String strUserName, String strPassword, String strDomainName )
        {
            StringBuilder sb = new StringBuilder( 1024 );

            Int32 iResult = ExchangeRulesLogonUser_x64( strUserName, strPassword, strDomainName, sb, sb.Capacity );
            if( iResult != 0 )
            {
                // Win32Exception takes its message from the system text for this error code.
                throw new Win32Exception( iResult );
            }

            return sb.ToString();
        }
    }
}
