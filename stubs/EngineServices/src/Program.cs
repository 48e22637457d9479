// Stand-in for the engine's WCF services, which can't be had: runs them until the process is ended.
//   EngineServices.exe FOLDER [BASE_ADDRESS [VERSION]]
// BASE_ADDRESS defaults to http://127.0.0.1:18731/ (the loader's stand-alone addresses), VERSION to
// the product version (ER.Configuration.VersionChecker).
using System;
using System.Threading;
using ER.Configuration;

namespace EngineServices
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: EngineServices.exe FOLDER [BASE_ADDRESS [VERSION]]");
                return 1;
            }
            string strBaseAddress = args.Length > 1 ? args[1] : "http://127.0.0.1:18731/";
            string strVersion = args.Length > 2 ? args[2] : VersionChecker.GetVersion();
            using (CEngineServices services = new CEngineServices(args[0], strBaseAddress, strVersion))
            {
                Console.WriteLine("SettingsStorage at {0}, Sent Items Updater at {1}, version {2}, data in {3}", services.SettingsStorageHost.BaseAddresses[0], services.SentItemsUpdaterHost.BaseAddresses[0], strVersion, args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
