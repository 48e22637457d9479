using System;
using ER.Native.Lib.Interop.Licensing;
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
        public CRulesProcessorContext(CRegistryConfig registry, ADCache cache)
        {
            UserFilterOptions = registry.UserFilterOptions;
            HexHtmlEntities = registry.HexHtmlEntities;
            Cache = cache;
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

        public IDemoMarkers DemoMarkers { get; private set; }

        public ILicensedUsersContainer LicensedUsers { get; private set; }

        /// <summary>
        /// Asks the licence of the settings file: the trial markers are added unless a retail licence
        /// is validated, and the licence's seats are counted. A licensing call that fails leaves the
        /// product unlicensed.
        /// </summary>
        public void CheckLicence(string strSettingsFilePath)
        {
            LicenseInfo license;
            try
            {
                license = CLicensing.QueryLicenseInfo(strSettingsFilePath);
                if (license.LicenseType == LicenseType.LICENSE_TYPE_RETAIL)
                {
                    license = CLicensing.ValidateLicenseInfo(strSettingsFilePath);
                }
            }
            catch (Exception ex)
            {
                AgentLogFile.LogException(ex, "Failed to check the licence.");
                license = LicenseInfo.CreateEmpty();
            }
            DemoMarkers = new CDemoMarkers(license.LicenseType != LicenseType.LICENSE_TYPE_RETAIL);
            LicensedUsers = new CLicencedUsersContainer2(license.SeatsCount);
        }

        public bool HexHtmlEntities { get; private set; }
    }

    /// <summary>
    /// The product's trial markers. They are added as long as no licence has been validated.
    /// </summary>
    public class CDemoMarkers : IDemoMarkers
    {
        public CDemoMarkers(bool bAddMarkers)
        {
            AddMarkers = bAddMarkers;
        }

        public bool AddMarkers { get; private set; }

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
