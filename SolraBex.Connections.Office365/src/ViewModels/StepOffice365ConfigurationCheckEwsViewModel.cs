/*
 * Wraps an EWS check of the Office 365 connection as a critical step of the configuration wizard.
 * The injected ICheckAction does the actual work, and this class only tracks its progress. It sets
 * State to InProgress before awaiting CheckAsync, then to Finished with a success message or to
 * Failure with error details. The boolean returned by ExecuteAsync mirrors that outcome, and
 * ResetState returns the step to NotStarted with no details.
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
    public class StepOffice365ConfigurationCheckEwsViewModel : CtrlConfigurationStepViewModel
    {
        public StepOffice365ConfigurationCheckEwsViewModel(string strUrlLearnMoreOnError, Office365ConnectionModel connection, ICheckAction<Office365ConnectionModel> checkAction, IDialogService dialogService) :
            base(Resources.IDS_STEP_CHECK_EWS_NOTSTARTED, dialogService)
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
                State = ConfigurationState.InProgress;
                Description = Resources.IDS_STEP_CHECK_EWS_INPROGRESS;

                // CheckAsync gets the connection model and the caller's token; a cancellation that
                // throws ends up in the catch and is reported as an ordinary failure.
                await m_checkAction.CheckAsync(m_connection, cancellationToken);

                Description = Resources.IDS_STEP_CHECK_EWS_FINISHED;
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Finished,
                    new Inline[]
                    {
                        new Run(string.Format(Resources.IDS_STEP_CHECK_EWS_DETAILS_SUCCESS, m_connection.SelectedApplicationId))
                    });
                State = ConfigurationState.Finished;
                return true;
            }
            catch (Exception exception)
            {
                // The step records Failure, error text with the selected application id and
                // exception message, and a learn-more link, then falls through to return false.
                State = ConfigurationState.Failure;
                Description = Resources.IDS_STEP_CHECK_EWS_ERROR;
                DetailsViewModel = new DlgConfigurationStepDetailsViewModel(ConfigurationState.Failure,
                    new Inline[]
                    {
                        new Run   (string.Format(Resources.IDS_STEP_CHECK_EWS_DETAILS_ERROR, m_connection.SelectedApplicationId, exception.Message)),
                        new LineBreak(),
                        new Weblink(m_strUrlLearnMoreOnError, Resources.IDS_LEARN_MORE)
                    });
            }
            return false;
        }
        public override void ResetState()
        {
            Description = Resources.IDS_STEP_CHECK_EWS_NOTSTARTED;
            // Clearing the details drops the previous run's success or error text before the step
            // is shown again.
            DetailsViewModel = null;
            State = ConfigurationState.NotStarted;
        }

        private readonly Office365ConnectionModel m_connection;
        private readonly ICheckAction<Office365ConnectionModel> m_checkAction;
        private readonly string m_strUrlLearnMoreOnError;
    }
}
