using System.Runtime.InteropServices;
using System.Text;

namespace EVVEREL.Interop
{
    /// <summary>
    /// Calls into Windows' secur32.dll.
    /// </summary>
    public static class Secur32
    {
        public enum EXTENDED_NAME_FORMAT
        {
            NameUserPrincipal = 8
        }

        [DllImport("secur32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetUserNameEx(EXTENDED_NAME_FORMAT nameFormat, StringBuilder userName, ref uint nSize);

        /// <summary>
        /// The current user's name in the given format; empty when Windows cannot give it (for
        /// example a local account has no user principal name).
        /// </summary>
        public static string GetUserNameEx(EXTENDED_NAME_FORMAT nameFormat)
        {
            uint nSize = 1024;
            var userName = new StringBuilder((int)nSize);
            if (!GetUserNameEx(nameFormat, userName, ref nSize))
            {
                return string.Empty;
            }

            return userName.ToString();
        }
    }
}
