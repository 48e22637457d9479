/*
 * Runs one critical wizard configuration step that hands the connection check to the injected
 * ICheckAction and reports the outcome through State, Description and DetailsViewModel.
 * ExecuteAsync moves State from InProgress to Finished and returns true when CheckAsync completes,
 * or to Failure and returns false when it throws. ResetState puts all three back to their
 * not-started values so the step can be run again.
 */
using EVVEREL.Patterns;
using SolraBex.Connections.Office365.Models;
using SolraBex.Connections.Office365.Properties;
using SolraBex.Common;
using SolraBex.Controls;
using SolraBex.Controls.UserControls;
using SolraBex.Controls.ViewModels.Wizard;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class StepOffice365ConfigurationCheckConnectionViewModel : CtrlConfigurationStepViewModel
    {
        public StepOffice365ConfigurationCheckConnectionViewModel(string strUrlLearnMoreOnError, Office365ConnectionModel connection, ICheckAction<Office365ConnectionModel> checkAction, IDialogService dialogService) :
            base(Resources.IDS_STEP_AUTHENTICATE_NOTSTARTED, dialogService)
        {
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(checkAction, "checkAction");

            m_checkAction = checkAction;
            // The learn-more URL is not null-checked; it is only used to build the link shown
            // after a failure.
            m_strUrlLearnMoreOnError = strUrlLearnMoreOnError;
            m_connection = connection;
            IsCritical = true;
        }
        public override async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
        {
            try
            {
                State = ConfigurationState.InProgress;
                Description = Resources.IDS_STEP_AUTHENTICATE_INPROGRESS;
                // Any exception from the check, including one raised by cancellation through the
                // token, lands in the catch below and is reported as a failure rather than
                // rethrown.
                await m_checkAction.CheckAsync(m_connection, cancellationToken);
                Description = Resources.IDS_STEP_AUTHENTICATE_FINISHED;
                // Description and details are set before State becomes Finished, so they are
                // already in place when the state changes.
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Finished,
                    new Inline[]
                    {
                        new Run(string.Format(Resources.IDS_STEP_AUTHENTICATE_DETAILS_SUCCESS, m_connection.SelectedApplicationId))
                    });
                State = ConfigurationState.Finished;
                return true;
            }
            catch (Exception exception)
            {
                State = ConfigurationState.Failure;
                Description = Resources.IDS_STEP_AUTHENTICATE_FAILED;
                // The failure details show the selected application id and the exception message,
                // followed by a link to the learn-more URL.
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Failure,
                    new Inline[]
                    {
                        new Run(string.Format(Resources.IDS_STEP_AUTHENTICATE_DETAILS_ERROR, m_connection.SelectedApplicationId, exception.Message)),
                        new LineBreak(),
                        new Weblink(m_strUrlLearnMoreOnError, Resources.IDS_LEARN_MORE)
                    });
            }
            return false;
        }
        public override void ResetState()
        {
            Description = Resources.IDS_STEP_AUTHENTICATE_NOTSTARTED;
            DetailsViewModel = null;
            State = ConfigurationState.NotStarted;
        }

        private readonly Office365ConnectionModel m_connection;
        private readonly ICheckAction<Office365ConnectionModel> m_checkAction;
        private readonly string m_strUrlLearnMoreOnError;
    }
}
