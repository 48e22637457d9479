/*
 * Exposes three native archive operations: compressing a file, compressing a directory, and
 * expanding an archive into a directory. Each method preallocates the same error record with a
 * 1024 length and a NUL-padded message, then calls its native entry point. Success is decided only
 * from that record, which must come back with a length of zero or below, and anything above zero
 * is thrown as an Exception carrying the message.
 */
using System;
using System.Runtime.InteropServices;
using C2Common.ErrorInfo;

namespace ER.Native.Lib.Interop
{
    public static class CZipper
    {
        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "CompressFile", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern Int32 CompressFile_x64( String strSourceFilePath, String strTargetFilePath, ref ErrorInfo result );

        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "CompressDirectory", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern Int32 CompressDirectory_x64( String strSoruceDirectoryPath, String strTargetFilePath, ref ErrorInfo result );

        [DllImport( "Er.Native.Lib.x64.dll", EntryPoint = "UncompressDirectory", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl )]
        private static extern Int32 UncompressDirectory_x64( String strTargetDirectoryPath, String strSourceFilePath, ref ErrorInfo result );

        public static void CompressFile( String strSourceFilePath, String strTargetFilePath )
        {
            ErrorInfo errorInfo = new ErrorInfo();
            // If the native code leaves this preset 1024 unchanged, the call is treated as failed
            // and the NUL-padded message is thrown as it stands.
            errorInfo.m_nErrorInfoMessageLength = 1024;
            errorInfo.m_strErrorInfoMessage = new String( '\0', 1024 );

            CompressFile_x64( strSourceFilePath, strTargetFilePath, ref errorInfo );

            if( errorInfo.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( errorInfo.m_strErrorInfoMessage );
            }
        }

        public static void CompressDirectory( String strSourceDirectoryPath, String strTargetFilePath )
        {
            ErrorInfo errorInfo = new ErrorInfo();
            errorInfo.m_nErrorInfoMessageLength = 1024;
            errorInfo.m_strErrorInfoMessage = new String( '\0', 1024 );

            CompressDirectory_x64( strSourceDirectoryPath, strTargetFilePath, ref errorInfo );

            if( errorInfo.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( errorInfo.m_strErrorInfoMessage );
            }
        }

        /// <summary>
        /// The public parameters run source archive then target directory, but the native import
        /// takes the target directory first, so the call below swaps them. Keep that order if
        /// either signature changes.
        /// </summary>
        public static void UncompressDirectory( String strSourceFilePath, String strTargetDirPath )
        {
            ErrorInfo errorInfo = new ErrorInfo();
            errorInfo.m_nErrorInfoMessageLength = 1024;
            errorInfo.m_strErrorInfoMessage = new String( '\0', 1024 );

            UncompressDirectory_x64( strTargetDirPath, strSourceFilePath, ref errorInfo );

            if( errorInfo.m_nErrorInfoMessageLength > 0 )
            {
                throw new Exception( errorInfo.m_strErrorInfoMessage );
            }
        }
    }
}
