/*
 * Wizard page that wraps the connection form. It loads the form from the connection model when
 * built, and writes the form back only when the user moves forward past valid input.
 */
namespace SolraBex.Connections.OnPremises.ViewModels
{
    using System;

    using EVVEREL.Patterns;
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;
    using SolraBex.Connections.OnPremises.Models;
    using SolraBex.Controls.ViewModels.Wizard;

    public class PageOnPremisesConnectionViewModel : PageBaseViewModel
    {
        protected readonly OnPremisesConnectionModel m_connection;
        
        public PageOnPremisesConnectionViewModel(
            CtrlOnPremisesConnectionViewModel viewModel,
            OnPremisesConnectionModel connection,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base(
                Properties.Resources.IDS_PAGE_CONNECTION,
                serviceDialogs,
                serviceMessageBox)
        {
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(viewModel, "viewModel");

            m_connection = connection;

            ContentControlViewModel = viewModel;
            // The model stores autodiscover, while the form stores the inverse.
            ContentControlViewModel.UseManualConnection = !connection.UseAutodiscover;
            ContentControlViewModel.ExchangeServerName = connection.ExchangeServerName;
            // Set after the server name, because setting the name rebuilds the URL; this order
            // keeps the stored URL instead of the derived one.
            ContentControlViewModel.ExchangeWebServicesUrl = connection.ExchangeWebServicesUrl;
        }

        public CtrlOnPremisesConnectionViewModel ContentControlViewModel { get; private set; }

        public override bool OnPageLeaving(bool bForward)
        {
            try
            {
                if (!base.OnPageLeaving(bForward)) return false;

                // Going back skips validation and leaves the model as it was.
                if (!bForward) return true;

                if (!ContentControlViewModel.ValidateInput()) return false;

                // Reached only after validation passes, so a failed check writes nothing into the
                // model.
                m_connection.UseAutodiscover = !ContentControlViewModel.UseManualConnection;
                m_connection.ExchangeServerName = ContentControlViewModel.ExchangeServerName;
                m_connection.ExchangeWebServicesUrl = ContentControlViewModel.ExchangeWebServicesUrl;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception shows an error and keeps the wizard on this page.
                ServiceMessageBox.Show(ex, Properties.Resources.IDS_ERROR_COMMAND);
                return false;
            }
        }
    }
}
