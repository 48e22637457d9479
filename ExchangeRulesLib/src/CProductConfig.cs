/*
 * Supplies fixed product-wide strings as static read-only properties: the product name and names
 * built from it, a registry path, log archive file names, help and web links, a command-line
 * switch, and a demo marker in HTML, plain-text and RTF forms. No state is kept, and the composed
 * values are formatted again on every read. The three demo markers build on the same private
 * constants and ProductName, so their wording stays in step.
 */
using System;

namespace ExchangeRulesLib
{
    public class CProductConfig
    {
        /// <summary>
        /// Also names the data folder under the common application data directory, in
        /// CSettingsRootFolderPath and the notifications loader, so changing it moves where
        /// settings files are read and written.
        /// </summary>
        public static string ProductName
        {
            get { return "CalneLia Exchange Rules 2007"; }
        }

        public static string ProductNameSuffix
        {
            get { return ""; }
        }

        /// <summary>
        /// Derived rather than stored, so it follows any change to ProductName.
        /// </summary>
        public static string SettingsServerServiceName
        {
            get { return string.Format("{0} Settings Server", ProductName); }
        }

        /// <summary>
        /// A subkey path with no hive; the doubled backslashes are C# escapes, so the real key has
        /// three levels.
        /// </summary>
        public static string RegistryPath
        {
            get { return "Software\\CalneLia\\CalneLia Exchange Rules 2007"; }
        }

        public static string LogFilesZipName
        {
            get { return "ExchangeRules2007LogFiles.zip"; }
        }

        public static string LogFilesZipNameSentItemsUpdater
        {
            get { return "ExchangeRules2007SentItemsUpdaterLogFiles.zip"; }
        }

        /// <summary>
        /// The Url properties below are constant links that each carry a query parameter; the help
        /// links share one value of it, and the three notification links further down share
        /// another.
        /// </summary>
        public static string UrlProductPage
        {
            get { return "http://www.vendor.example/exchange-rules-2007?sts=1736"; }
        }

        public static string UrlHelpMainPage
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/intro.htm?sts=1736"; }
        }

        /// <summary>
        /// Returns the same link as UrlHelpDisclaimerForcingSupressing.
        /// </summary>
        public static string UrlHelpSuppressDisclaimer
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/sig-suppress.htm?sts=1736"; }
        }

        public static string UrlHelpArchiving
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/archive.htm?sts=1736"; }
        }

        public static string UrlHelpLogFiles
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/log-files.htm?sts=1736"; }
        }

        public static string UrlHelpPersonalSignatures
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/signatures/personal.htm?sts=1736"; }
        }

        public static string UrlHelpSIUUserMailobexes
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/sent-items-update.htm#mailboxes?sts=1736"; }
        }

        public static string UrlHelpSIUProgramSettings
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/sent-items-update.htm?sts=1736"; }
        }

        public static string UrlHelpSplitMessage
        {
            get { return "http://www.vendor.example/kb/127?sts=1736"; }
        }

        public static string UrlHelpConnectToRemoteServer
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/connect-to.htm?sts=1736"; }
        }

        public static string UrlHelpRemoteAccessCredentials
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/credentials.htm?sts=1736"; }
        }

        public static string UrlHelpRemoteAccessDefineExternalUser
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access.htm#external-user?sts=1736"; }
        }

        public static string UrlHelpRemoteAccessDefinePermissions
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access.htm#permissions?sts=1736"; }
        }

        public static string UrlHelpRemoteAccessOptions
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access.htm?sts=1736"; }
        }

        public static string UrlHelpPropagateSettings
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/replicate.htm?sts=1736"; }
        }

        public static string UrlHelpPropagationStatus
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/replicate.htm#status?sts=1736"; }
        }

        public static string UrlHelpPropagateSettingsManageComputerGroups
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/replicate.htm#manage-groups?sts=1736"; }
        }

        public static string UrlHelpReplicateSettingsErrorReadMore
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/remote-access/replicate.htm#error?sts=1736"; }
        }

        public static string UrlHelpEventSink
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/transport-agent.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerGeneral
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerScopeOfSenders
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/senders-scope.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerScopeOfRecipients
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/recipients-scope.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerForcingSupressing
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/sig-suppress.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerTemplates
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/sig-insertion.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerScheduler
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/scheduler.htm?sts=1736"; }
        }

        public static string UrlHelpDisclaimerSubsequentRules
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/rules/proceed.htm?sts=1736"; }
        }

        public static string UrlLogFilesExplorerHelpLink
        {
            get { return "http://www.vendor.example/exchange-rules-2007/userguide/settings/log-files.htm#explorer?sts=1736"; }
        }

        public static string UrlNotificationOrderTheProgram
        {
            get { return "https://www.vendor.example/order/exchange-rules-2007/buy/?sts=2442"; }
        }

        public static string UrlNotificationContactSupport
        {
            get { return "http://vendor.example/company/contact/?sts=2442"; }
        }

        public static string UrlNotificationProgramWebsite
        {
            get { return "http://www.vendor.example/exchange-rules-2007/?sts=2442"; }
        }

        public static string CommandLineArgDefaultSettings
        {
            get { return "-startup"; }
        }

        /// <summary>
        /// Fills the slots in argument order: the label, the product name in bold, then a link
        /// whose target is m_urlCalneLiaComForDemoMarker and whose visible text is the bare host in
        /// m_urlCalneLiaCom, all in a small grey block.
        /// </summary>
        public static string DemoMarkerHTML
        {
            get
            {
                return string.Format(
                    "<div style=\"color:#999999;font-size:11px;font-family:verdana\">"
                    + "<br>{0} <b>{1}</b><br><a href=\"{2}\">{3}</a></div>",
                    m_disclaimerAddedBy,
                    ProductName,
                    m_urlCalneLiaComForDemoMarker,
                    m_urlCalneLiaCom);
            }
        }

        /// <summary>
        /// Two line breaks separate the marker from the text before it. Then come the label with
        /// the product name, and the host with an http prefix. Each line ends with a tab before
        /// CRLF, and a final tab-only line closes the block.
        /// </summary>
        public static string DemoMarkerPlainText
        {
            get
            {
                return string.Format(
                    "\r\n\r\n{0} {1}\t\r\n{2}\t\r\n\t\r\n",
                    m_disclaimerAddedBy,
                    ProductName,
                    m_urlHttpCalneLiaCom);
            }
        }

        public static string DemoMarkerRTF
        {
            get
            {
                // Uses Replace instead of string.Format because RTF markup is full of braces,
                // which Format would read as format items and reject with a FormatException. The
                // slots differ from the HTML version: here {2} gets the bare host and {3} the full
                // link. If the template lacks a placeholder, Replace leaves the text unchanged.
                string rtf =
                    Properties.Resources.IDS_DEMO_MARKER_TEMPLATE_RTF.Replace("{0}", m_disclaimerAddedBy)
                    .Replace("{1}", ProductName)
                    .Replace("{2}", m_urlCalneLiaCom)
                    .Replace("{3}", m_urlCalneLiaComForDemoMarker);

                return rtf;
            }
        }

        #region " Private Members "

        /// <summary>
        /// The label text shared by all three demo markers.
        /// </summary>
        private const string m_disclaimerAddedBy = "Disclaimer added by";
        private const string m_urlCalneLiaCom = "www.vendor.example";
        /// <summary>
        /// Concatenated at compile time, so it can stay const; the result is the host with an http
        /// scheme in front.
        /// </summary>
        private const string m_urlHttpCalneLiaCom = "http://" + m_urlCalneLiaCom;
        private const string m_urlCalneLiaComForDemoMarker = "http://www.vendor.example/?sts=1047";

        #endregion
    }
}
