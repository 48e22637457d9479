using System;
using System.Runtime.InteropServices;

namespace C2Common.ErrorInfo
{
    /// <summary>
    /// Error report passed by ref to the native library: the caller sets the message buffer and
    /// its capacity; the native side writes the message and its length, or sets the length to 0.
    /// </summary>
    [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
    public struct ErrorInfo
    {
        public Int32 m_nErrorInfoMessageLength;
        public String m_strErrorInfoMessage;

        public ErrorInfo( Int32 nCapacity )
        {
            m_nErrorInfoMessageLength = nCapacity;
            m_strErrorInfoMessage = new String( '\0', nCapacity );
        }
    }
}
