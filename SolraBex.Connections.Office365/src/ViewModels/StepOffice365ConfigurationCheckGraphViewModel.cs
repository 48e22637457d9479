/*
 * Performs the Graph check for an Office 365 connection as one critical step of the configuration
 * wizard, leaving the check itself to the injected ICheckAction. ExecuteAsync publishes progress
 * through State and Description and awaits CheckAsync. On completion it stores a success message
 * naming the selected application id; on any exception it stores Failure, the exception message
 * and a learn-more link. ResetState clears that result for a rerun.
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
    public class StepOffice365ConfigurationCheckGraphViewModel : CtrlConfigurationStepViewModel
    {
        public StepOffice365ConfigurationCheckGraphViewModel(string strUrlLearnMoreOnError, Office365ConnectionModel connection, ICheckAction<Office365ConnectionModel> checkAction, IDialogService dialogService) :
            base(Resources.IDS_STEP_CHECK_GRAPH_NOTSTARTED, dialogService)
        {
            Ensure.ParamNotNull(connection, "connection");
            Ensure.ParamNotNull(checkAction, "checkAction");

            m_checkAction = checkAction;
            m_strUrlLearnMoreOnError = strUrlLearnMoreOnError;
            m_connection = connection;
            IsCritical = true;
        }
        public override async Task<bool> ExecuteAsync(CancellationToken cancellationToken)
        {
            try
            {
                // State is set to InProgress first so the step shows as running for the whole
                // await.
                State = ConfigurationState.InProgress;
                Description = Resources.IDS_STEP_CHECK_GRAPH_INPROGRESS;

                await m_checkAction.CheckAsync(m_connection, cancellationToken);

                Description = Resources.IDS_STEP_CHECK_GRAPH_FINISHED;
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Finished,
                    new Inline[]
                    {
                        new Run(string.Format(Resources.IDS_STEP_CHECK_GRAPH_DETAILS_SUCCESS, m_connection.SelectedApplicationId))
                    });
                // Only reached when CheckAsync returns without throwing; the true result tells the
                // caller the step passed.
                State = ConfigurationState.Finished;
                return true;
            }
            catch (Exception exception)
            {
                State = ConfigurationState.Failure;
                Description = Resources.IDS_STEP_CHECK_GRAPH_ERROR;
                // Exceptions from the check, cancellation included, are turned into a recorded
                // failure and a false result instead of being rethrown.
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Failure,
                    new Inline[]
                    {
                        new Run   (string.Format(Resources.IDS_STEP_CHECK_GRAPH_DETAILS_ERROR, m_connection.SelectedApplicationId, exception.Message)),
                        new LineBreak(),
                        new Weblink(m_strUrlLearnMoreOnError, Resources.IDS_LEARN_MORE)
                    });
            }
            return false;
        }
        public override void ResetState()
        {
            // Resets to the same not-started text the constructor passes to the base class.
            Description = Resources.IDS_STEP_CHECK_GRAPH_NOTSTARTED;
            DetailsViewModel = null;
            State = ConfigurationState.NotStarted;
        }

        private readonly Office365ConnectionModel m_connection;
        private readonly ICheckAction<Office365ConnectionModel> m_checkAction;
        private readonly string m_strUrlLearnMoreOnError;
    }
}
