/*
 * Backs the connection form, where the user chooses autodiscover or a manual server. Typing a
 * server name rebuilds the Exchange Web Services URL from it and rechecks whether the name is a
 * dotted IPv4 address. The manual flag and the server name both feed IpAddressInUse, so each
 * setter recomputes it from the current value of the other. ValidateInput checks the URL only in
 * manual mode and reports problems through the message box service.
 */
namespace SolraBex.Connections.OnPremises.ViewModels
{
    using System;
    using System.Text.RegularExpressions;

    using EVVEREL.Patterns;
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;

    public class CtrlOnPremisesConnectionViewModel : ViewModelBase
    {
        private readonly IMessageBoxService m_messageBoxService;

        /// <summary>
        /// Shown as the URL while no server name is set; the getter also falls back to it when the
        /// stored URL is null or whitespace.
        /// </summary>
        private const string m_strEmptURlTemplate = "https://<servername>/EWS/Exchange.asmx";

        private string m_strExchangeServerName = string.Empty;

        private string m_strExchangeWebServicesUrl = m_strEmptURlTemplate;

        private bool m_bUseManualConnection;

        private bool m_bIpAddressInUse;

        public bool UseManualConnection
        {
            get
            {
                return m_bUseManualConnection;
            }
            set
            {
                // Returns early when SetProperty returns false, so IpAddressInUse is recomputed
                // only on a change; it is false whenever the connection is not manual.
                if (!SetProperty(ref m_bUseManualConnection, value)) return;

                IpAddressInUse = value && IsValidIPFormat(ExchangeServerName);
            }
        }

        public string ExchangeServerName
        {
            get
            {
                return m_strExchangeServerName;
            }

            set
            {
                // Any new name overwrites the URL, so a URL typed before the name is replaced.
                if (!SetProperty(ref m_strExchangeServerName, value)) return;

                OnExchangeServerNameChanged(value);
            }
        }

        public string ExchangeWebServicesUrl
        {
            get
            {
                return string.IsNullOrWhiteSpace(m_strExchangeWebServicesUrl) ? m_strEmptURlTemplate : m_strExchangeWebServicesUrl;
            }

            set
            {
                SetProperty(ref m_strExchangeWebServicesUrl, value);
            }
        }

        public bool IpAddressInUse
        {
            get
            {
                return m_bIpAddressInUse;
            }

            set
            {
                SetProperty(ref m_bIpAddressInUse, value);
            }
        }

        public CtrlOnPremisesConnectionViewModel(IMessageBoxService messageBoxService)
        {
            Ensure.ParamNotNull(messageBoxService, "messageBoxService");

            m_messageBoxService = messageBoxService;
        }

        public bool ValidateInput()
        {
            if (!UseManualConnection) return true;

            if (string.IsNullOrEmpty(ExchangeWebServicesUrl))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_ERROR_VALIDATE_EWS_URL_EMPTY);
                return false;
            }

            Uri oUri;
            // Only an absolute URI passes; a relative text such as EWS/Exchange.asmx fails here.
            if (!Uri.TryCreate(ExchangeWebServicesUrl, UriKind.Absolute, out oUri))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_ERROR_VALIDATE_EWS_URL);
                return false;
            }

            return true;
        }

        protected virtual void OnExchangeServerNameChanged(string strValue)
        {
            // Any exception from these updates is dropped, so changing the name never fails from
            // here.
            try
            {
                if (string.IsNullOrEmpty(strValue))
                {
                    ExchangeWebServicesUrl = m_strEmptURlTemplate;
                }
                else
                {
                    ExchangeWebServicesUrl = "https://" + strValue + "/EWS/Exchange.asmx";
                }

                IpAddressInUse = UseManualConnection && IsValidIPFormat(strValue);
            }
            catch (Exception)
            {
                // ignore any error here
            }
        }

        protected bool IsValidIPFormat(string strIPAddress)
        {
            return strIPAddress != null && Regex.IsMatch(
                strIPAddress,
                @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}"
                + @"([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
        }
    }
}
