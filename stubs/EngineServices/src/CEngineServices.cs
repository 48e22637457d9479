// Stand-in for the engine's WCF services, which can't be had: hosts the SettingsStorage service at
// BASE/ER.Engine/SettingsStorage/NoAuth and the Sent Items Updater at BASE/ER.SentItemsUpdater
// over HTTP, both keeping what is uploaded in one folder.
using System;
using System.IO;
using System.ServiceModel;
using ER.Engine.Common;
using SettingsConverter.Loader.SentItemsUpdateService;

namespace EngineServices
{
    public class CEngineServices : IDisposable
    {
        public CEngineServices(string strFolder, string strBaseAddress, string strVersion)
        {
            Directory.CreateDirectory(strFolder);
            Uri baseAddress = new Uri(strBaseAddress);
            SettingsStorageHost = Open(new CSettingsStorageService(strFolder, strVersion), typeof(ISettingsStorage), new Uri(baseAddress, "ER.Engine/SettingsStorage/NoAuth"));
            SentItemsUpdaterHost = Open(new CSentItemsUpdaterService(strFolder, strVersion), typeof(ISentItemsUpdater), new Uri(baseAddress, "ER.SentItemsUpdater"));
        }

        public ServiceHost SettingsStorageHost { get; private set; }

        public ServiceHost SentItemsUpdaterHost { get; private set; }

        private static ServiceHost Open(object service, Type contract, Uri address)
        {
            ServiceHost host = new ServiceHost(service, address);
            host.AddServiceEndpoint(contract, new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, string.Empty);
            host.Open();
            return host;
        }

        public void Dispose()
        {
            foreach (ServiceHost host in new[] { SettingsStorageHost, SentItemsUpdaterHost })
            {
                if (host.State == CommunicationState.Opened)
                    host.Close();
            }
        }
    }
}
