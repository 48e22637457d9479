/*
 * Dialog view model that loads a .pfx file with its password, adds the certificate to the
 * certificate store and exposes its thumbprint. Browse fills PathToCertificate from an open-file
 * dialog. OK runs ImportCertificate and calls base.OnCommandOk only when the import succeeds, so
 * the dialog stays open on any failure. Callers should read CertificateThumbprint only after the
 * dialog returns true.
 */
using EVVEREL.Patterns;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class DlgCertificateImporterViewModel : DialogViewModel
    {
        public String PathToCertificate
        {
            get { return m_strPathToCertificate; }
            set { SetProperty(ref m_strPathToCertificate, value); }
        }

        public String Password
        {
            get { return m_strPassword; }
            set { SetProperty(ref m_strPassword, value); }
        }

        /// <summary>
        /// Set only after the certificate has been added to the store, so it stays null if the
        /// import fails.
        /// </summary>
        public string CertificateThumbprint { get; internal set; }

        public RelayCommand CommandBrowse { get; set; }

        public DlgCertificateImporterViewModel(
            ICertificateStore certificateStore,
            IDialogService dialogService,
            IMessageBoxService messageBoxService) : base(dialogService, messageBoxService)
        {
            Ensure.ParamNotNull(certificateStore, nameof(certificateStore));
            Ensure.ParamNotNull(dialogService, nameof(dialogService));
            Ensure.ParamNotNull(messageBoxService, nameof(messageBoxService));

            m_certificateStore = certificateStore;

            CommandBrowse = new RelayCommand(OnCommandBrowse);
        }

        private void OnCommandBrowse()
        {
            try
            {
                DlgOpenFileViewModel dlgFileOpenViewModel = new DlgOpenFileViewModel(
                        "Supported format (.pfx)|*.pfx",
                        ".pfx");

                // Only an explicit true result replaces the path; cancelling keeps the previous
                // one.
                bool? bShow = DialogService.ShowDialog(dlgFileOpenViewModel);

                if (bShow.HasValue && bShow.Value == true)
                {
                    this.PathToCertificate = dlgFileOpenViewModel.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBoxService.Show(ex, Properties.Resources.IDS_COMMAND_ERROR);
            }
        }

        protected override void OnCommandOk()
        {
            // Closing is gated on a successful import, so the dialog never returns true without a
            // stored certificate.
            if (ImportCertificate())
            {
                base.OnCommandOk();
            }
        }

        private bool ImportCertificate()
        {
            try
            {
                // A blank or missing path is caught here, before any attempt to read the file.
                if (string.IsNullOrWhiteSpace(this.PathToCertificate) ||
                    !File.Exists(this.PathToCertificate))
                {
                    MessageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_SELECTCERTIFICATE);
                    return false;
                }

                X509Certificate2 certificate;
                try
                {
                    // PersistKeySet keeps the private key stored after this object is released, so
                    // the store entry keeps a usable key; Exportable lets that key be exported
                    // later.
                    X509KeyStorageFlags storageFlags = X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet;

                    // A wrong password or a file that is not a valid PFX throws here and is
                    // reported as a read error, separate from the import error below.
                    certificate = new X509Certificate2(File.ReadAllBytes(this.PathToCertificate), this.Password, storageFlags);
                }
                catch (Exception ex)
                {
                    MessageBoxService.ShowError(Properties.Resources.IDS_ERROR_CANNOT_READ_CERTIFICATE + " " + ex.Message);
                    return false;
                }
                // A failure while adding to the store falls to the outer catch and shows the
                // import error message.
                m_certificateStore.Add(certificate);

                this.CertificateThumbprint = certificate.Thumbprint;

                return true;
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowError(Properties.Resources.IDS_ERROR_CANNOT_IMPORT_CERTIFICATE + " " + ex.Message);
            }

            return false;
        }

        string m_strPathToCertificate;
        string m_strPassword;
        readonly ICertificateStore m_certificateStore;
    }
}
