/*
 * Wizard page for choosing the Azure cloud, kept in sync with the connection model's Cloud.
 * Leaving forward stores the selection. When the selection differs from the stored cloud, it first
 * clears the automatic token and tenant ID, which belong to the old cloud. Leaving backward stores
 * nothing.
 */
using EVVEREL.Patterns;
using SolraBex.Connections.Office365.Models;
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels.Wizard;
using System;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class PageOffice365CloudTypeViewModel : PageBaseViewModel
    {
        public CtrlOffice365CloudTypeViewModel ContentControlViewModel { get; private set; }

        public PageOffice365CloudTypeViewModel(
            CtrlOffice365CloudTypeViewModel viewModel,
            Office365ConnectionModel connection,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base(Properties.Resources.IDS_PAGE_CLOUD_SELECT, serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(connection, nameof(connection));
            Ensure.ParamNotNull(viewModel, nameof(viewModel));

            m_connection = connection;
            ContentControlViewModel = viewModel;
            ContentControlViewModel.SelectedCloud = m_connection.Cloud;
        }

        public override void OnPageEntered()
        {
            try
            {
                // The selection is reloaded from the model on every entry, so an unsaved change
                // made before going back is discarded.
                ContentControlViewModel.SelectedCloud = m_connection.Cloud;
            }
            catch
            {
            }

            base.OnPageEntered();
        }

        public override bool OnPageLeaving(bool bForward)
        {
            try
            {
                if (!base.OnPageLeaving(bForward))
                {
                    return false;
                }

                if (!bForward)
                {
                    // move back

                    return true;
                }

                // For example, changing from AzurePublic to another cloud sets the token to null
                // and the tenant to empty, so the registration page shows the user as not logged
                // in.
                if (m_connection.Cloud != ContentControlViewModel.SelectedCloud)
                {
                    m_connection.AutomaticConfiguration.OAuthToken = null;
                    m_connection.AutomaticConfiguration.TenantId = string.Empty;
                }

                // The new cloud is stored after the comparison, so the check above still sees the
                // old value.
                m_connection.Cloud = ContentControlViewModel.SelectedCloud;

                return true;
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Properties.Resources.IDS_COMMAND_ERROR);
            }

            return false;
        }

        private readonly Office365ConnectionModel m_connection;
    }
}
