using System.ServiceModel;
using ER.Engine.Settings;
using Settings;
using Settings.Advanced;
using Settings.Phrases;
using Settings.Security;

namespace ER.Engine.Common
{
    /// <summary>
    /// The engine's settings storage service: the rules and the settings that hold for all of
    /// them, per tenant (null: the default one).
    /// </summary>
    [ServiceContract(Namespace = "http://www.calnelia.com")]
    public interface ISettingsStorage
    {
        /// <summary>
        /// The service's version, which a caller compares with its own.
        /// </summary>
        [OperationContract]
        string Echo(string strData);

        [OperationContract]
        void AddRule(string strTenant, RuleDesc rule);

        [OperationContract]
        RuleDesc[] DownloadRules(string strTenant);

        [OperationContract]
        void UploadAdvancedSettings(AdvancedSettings settings);

        [OperationContract]
        void UploadRulesSecuritySettings(string strTenant, ItemsSnapshotT<SecurityRole> roles, bool bSecurityEnabled);

        [OperationContract]
        void UploadPhrases(string strTenant, PhrasesSettings phrases);
    }
}
