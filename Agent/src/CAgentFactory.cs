/*
 * Builds once, in its constructor, the state every agent shares. The order matters. Registry comes
 * before Context, because Context reads its options. The logs folder is created and Context built
 * before LoadSettings, which sets Context's log file and then checks the licence, whose failure is
 * written to that log. Settings reloads under a lock whenever the change key reports a change.
 * CreateAgent just hands this factory to each new agent.
 */
using System.IO;
using ER.Shared.AD;
using ER.Shared.ExchangeServerProvider;
using ER.Shared.Settings;
using ExchangeRulesLib;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;

namespace Agent
{
    /// <summary>
    /// Created once by the transport service; holds what its agents share: the agent's and the
    /// registry's options, the rules settings (read again whenever their change key moves), the
    /// processing context and the server's type library.
    /// </summary>
    public class CAgentFactory : RoutingAgentFactory
    {
        private readonly object m_syncRoot = new object();
        /// <summary>
        /// The change key is keyed by the product name; Settings asks it whether the stored
        /// settings moved.
        /// </summary>
        private readonly CSettingsChangeKey m_changeKey = new CSettingsChangeKey(CProductConfig.ProductName);
        private readonly string m_strLogsFolder;
        private CSettingsContainer m_settings;

        public CAgentFactory()
        {
            Config config = Config.Load();
            Registry = new CRegistryConfig();
            // The type library is loaded from the folder holding this assembly; the CodeBase URI
            // is turned into a local path first.
            TypeActivator = new TypeActivator(Path.GetDirectoryName(new System.Uri(typeof(CAgentFactory).Assembly.CodeBase).LocalPath));
            m_strLogsFolder = Path.Combine(new CSettingsRootFolderPath(EnumSettingsFolderLocation.locationDefault).Value, "Logs");
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(m_strLogsFolder);
            Context = new CRulesProcessorContext(Registry,
                string.IsNullOrEmpty(config.LdapPath) ? new ADCache() : new ADCache(config.LdapPath));
            LoadSettings();
        }

        public CRegistryConfig Registry { get; private set; }

        public TypeActivator TypeActivator { get; private set; }

        public CRulesProcessorContext Context { get; private set; }

        /// <summary>
        /// The rules settings as they are now.
        /// </summary>
        public CSettingsContainer Settings
        {
            get
            {
                // The lock keeps concurrent workers from reloading at once. Callers still holding
                // an older container keep using it.
                lock (m_syncRoot)
                {
                    if (m_changeKey.CheckIfKeysChanged())
                    {
                        LoadSettings();
                    }
                    return m_settings;
                }
            }
        }

        public override RoutingAgent CreateAgent(SmtpServer server)
        {
            return new CAgent(server, this);
        }

        private void LoadSettings()
        {
            CSettingsLoaderLocal loader = new CSettingsLoaderLocal();
            m_settings = loader.Load();
            // Each reload replaces the log file with the new level and count, and constructing it
            // prunes old daily files.
            Context.AgentLogFile = new CAgentLogFile(m_strLogsFolder, m_settings.LogFile.LogLevel, m_settings.LogFile.MaxLogCount);
            // The licence is checked again on every reload, against the settings file just loaded.
            Context.CheckLicence(loader.GetConfFilePath());
        }
    }
}
