using System;
using System.Diagnostics;

namespace EVVEREL.Interop
{
    /// <summary>
    /// Opens links with the system's opener.
    /// </summary>
    public static class HyperlinkNavigator
    {
        /// <summary>
        /// Hands the URL to Windows' shell, elsewhere to xdg-open (Mono's shell execute does not
        /// open URLs), which open it in the user's browser.
        /// </summary>
        public static void Open(string strUrl)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + strUrl + "\"");
            else
                Process.Start(strUrl);
        }
    }
}
