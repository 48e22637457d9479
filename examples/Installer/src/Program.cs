using System;
using ExchangeRulesCA;
using WixToolset.Dtf.WindowsInstaller;

namespace Installer
{
    /// <summary>
    /// Plays Windows Installer's part: Installer.exe NAME=VALUE... sets the session's properties
    /// as msiexec's command line does, calls each custom action and prints the session's log.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Session session = new Session(Console.Out);
            foreach (string strArg in args)
            {
                int nEquals = strArg.IndexOf('=');
                session[strArg.Substring(0, nEquals)] = strArg.Substring(nEquals + 1);
            }

            Console.WriteLine("RewriteAppConfig: " + CustomActions.RewriteAppConfig(session));
            Console.WriteLine("RewriteRulesSettings: " + CRewriteSettings.RewriteRulesSettings(session));
            Console.WriteLine("HelplHyperLinkNavigator: " + CustomActions.HelplHyperLinkNavigator(session));
            Console.WriteLine("UninstallHyperLinkNavigator: " + CustomActions.UninstallHyperLinkNavigator(session));
        }
    }
}
