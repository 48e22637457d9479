using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.RulesProcessor;
using ER.Shared.RulesProcessor.Conditions;
using ExchangeRulesLib;
using ExchangeRulesSupport;

namespace Agent
{
    /// <summary>
    /// What the rules processor works with while the agent runs under the transport service.
    /// </summary>
    public class CRulesProcessorContext : IRulesProcessorContext
    {
        public CRulesProcessorContext(CRegistryConfig registry, ADCache cache, IAgentLogFile logFile)
        {
            UserFilterOptions = registry.UserFilterOptions;
            HexHtmlEntities = registry.HexHtmlEntities;
            Cache = cache;
            AgentLogFile = logFile;
            Services = new CServicesContainer();
            Services.AddService(new CServiceCommonConfig());
        }

        public ADCache Cache { get; private set; }

        public CUserFilterOptions UserFilterOptions { get; private set; }

        public IAgentLogFile AgentLogFile { get; set; }

        public IServicesContainer Services { get; private set; }

        public bool RunningUnderExchange
        {
            get { return true; }
        }

        public IDemoMarkers DemoMarkers { get; } = new CDemoMarkers();

        /// <summary>
        /// No licence has been validated, so no seat is licensed.
        /// </summary>
        public ILicensedUsersContainer LicensedUsers { get; } = new CLicencedUsersContainer2(0);

        public bool HexHtmlEntities { get; private set; }
    }

    /// <summary>
    /// The product's trial markers. They are added as long as no licence has been validated.
    /// </summary>
    public class CDemoMarkers : IDemoMarkers
    {
        public bool AddMarkers
        {
            get { return true; }
        }

        public string HtmlMarker
        {
            get { return CProductConfig.DemoMarkerHTML; }
        }

        public string RtfMarker
        {
            get { return CProductConfig.DemoMarkerRTF; }
        }

        public string PlainTextMarker
        {
            get { return CProductConfig.DemoMarkerPlainText; }
        }
    }
}
