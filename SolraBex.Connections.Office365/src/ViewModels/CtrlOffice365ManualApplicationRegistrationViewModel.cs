/*
 * View model for manual application registration. It holds the user's email address, the tenant
 * and client IDs, and either a client secret or a certificate thumbprint. ValidateInput checks
 * these fields in a fixed order, stops at the first failure and shows exactly one warning for it.
 * A certificate only counts as valid when the certificate store can find its thumbprint. The
 * import command fills the thumbprint from a dialog that adds the chosen certificate to that same
 * store.
 */
using EVVEREL.Ews.Client.Abstractions;
using EVVEREL.Patterns;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using System;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class CtrlOffice365ManualApplicationRegistrationViewModel : ViewModelBase
    {
        public string UserEmailAddress
        {
            get { return m_strUserEmailAddress; }
            // The address is trimmed before it is stored, so surrounding spaces do not fail the
            // email check.
            set { SetProperty(ref m_strUserEmailAddress, value?.Trim()); }
        }

        public string TenantId
        {
            get { return m_strTenantId; }
            set { SetProperty(ref m_strTenantId, value); }
        }

        public string ClientId
        {
            get { return m_strClientId; }
            set { SetProperty(ref m_strClientId, value); }
        }

        public bool IsClientSecretSelected
        {
            get { return m_bIsClientSecretSelected; }
            set { SetProperty(ref m_bIsClientSecretSelected, value); }
        }

        public string ClientSecret
        {
            get { return m_strClientSecret; }
            set { SetProperty(ref m_strClientSecret, value); }
        }

        public string CertificateThumbprint
        {
            get { return m_strCertificateThumbprint; }
            set { SetProperty(ref m_strCertificateThumbprint, value); }
        }
        
        public RelayCommand CommandImportCertificate { get; set; }

        public CtrlOffice365ManualApplicationRegistrationViewModel(
            ICertificateStore certificateStore,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
        {
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
            Ensure.ParamNotNull(serviceDialogs, nameof(serviceDialogs));
            Ensure.ParamNotNull(serviceMessageBox, nameof(serviceMessageBox));

            m_messageBoxService = serviceMessageBox;
            m_dialogService = serviceDialogs;
            m_certificateStore = certificateStore;
           
            CommandImportCertificate = new RelayCommand(OnImportCertificate);
        }

        public virtual bool ValidateInput()
        {
            // The email is checked first; with a bad address, no other field is examined.
            if (!EmailValidator.IsValidEmailAddress(UserEmailAddress))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_EMAILADDRESS);

                return false;
            }

            if (string.IsNullOrWhiteSpace(ClientId))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_CLIENTID);

                return false;
            }

            if (string.IsNullOrWhiteSpace(TenantId))
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_TENANTID);

                return false;
            }

            // Only the selected credential kind is checked; for example, with the secret selected,
            // an empty thumbprint still passes.
            if (IsClientSecretSelected)
            {
                if (string.IsNullOrWhiteSpace(ClientSecret))
                {
                    m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_CLIENTSECRET);

                    return false;
                }
            }
            else
            {
                // The short-circuit skips the store lookup when the thumbprint is blank.
                if (string.IsNullOrWhiteSpace(CertificateThumbprint) ||
                    !CheckCertificateIsValid(CertificateThumbprint))
                {
                    m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_CERTIFICATE);

                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Any exception from Find, such as the store's not-found error, counts as an invalid
        /// certificate instead of reaching the caller.
        /// </summary>
        protected bool CheckCertificateIsValid(string strCertificateThumbprint)
        {
            try
            {
                return m_certificateStore.Find(strCertificateThumbprint) != null;
            }
            catch
            {
                return false;
            }
        }


        protected virtual void OnImportCertificate()
        {
            try
            {
                // The dialog shares this view model's certificate store, so a certificate it
                // imports can be found by CheckCertificateIsValid.
                DlgCertificateImporterViewModel vmDlgCertificateImporter = new DlgCertificateImporterViewModel(
                    m_certificateStore,
                    m_dialogService, 
                    m_messageBoxService);
                
                bool? bOk = m_dialogService.ShowDialog(vmDlgCertificateImporter);
                // Only an explicit true result copies the thumbprint; a cancelled or null result
                // keeps the previous value.
                if (bOk.HasValue && bOk.Value == true)
                {
                    CertificateThumbprint = vmDlgCertificateImporter.CertificateThumbprint;
                }
            }
            catch (Exception)
            {
                //...something is wrong, but who knows what?
            }
        }

        string m_strUserEmailAddress = string.Empty;
        string m_strTenantId = string.Empty;
        string m_strClientId = string.Empty;
        bool m_bIsClientSecretSelected;
        /// <summary>
        /// The secret and thumbprint start as null rather than empty, which the IsNullOrWhiteSpace
        /// checks treat the same way.
        /// </summary>
        string m_strClientSecret;
        string m_strCertificateThumbprint;

        protected readonly ICertificateStore m_certificateStore;
        protected readonly IMessageBoxService m_messageBoxService;
        protected readonly IDialogService m_dialogService;
    }
}
