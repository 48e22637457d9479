/*
 * Runs a list of configuration steps in order and folds their states into one overall State,
 * returning true only when that state is Finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Controls.ViewModels.Wizard
{
    using EVVEREL.Patterns;
    using SolraBex.Common.Mvvm;
    using SolraBex.Controls.ViewModels;

    public class CtrlConfigurationStepsViewModel : ViewModelBase
    {
        public ObservableCollection<CtrlConfigurationStepViewModel> Steps { get; private set; }

        private ConfigurationState m_state;
        public ConfigurationState State
        {
            get { return m_state; }
            set { SetProperty(ref m_state, value); }
        }

        /// <summary>
        /// Lets a run in which some step ended in Warning report Warning instead of Finished.
        /// </summary>
        private bool m_bResultSupportsWarning;
        public bool ResultSupportsWarning
        {
            get { return m_bResultSupportsWarning; }
            set { SetProperty(ref m_bResultSupportsWarning, value); }
        }

        public CtrlConfigurationStepsViewModel(IEnumerable<CtrlConfigurationStepViewModel> steps)
        {
            Ensure.ParamNotNull(steps, "steps");
            this.Steps = new ObservableCollection<CtrlConfigurationStepViewModel>(steps);
        }

        public CtrlConfigurationStepsViewModel()
        {
            this.Steps = new ObservableCollection<CtrlConfigurationStepViewModel>();
        }

        public virtual async Task<bool> Configure(CancellationToken cancellationToken)
        {
            try
            {
                State = ConfigurationState.InProgress;
                // Every step is reset first, so states from a previous run cannot affect the
                // verdict.
                foreach (var step in this.Steps)
                {
                    step.ResetState();
                }
                foreach (CtrlConfigurationStepViewModel step in this.Steps)
                {
                    var bExecuted = await step.ExecuteAsync(cancellationToken);
                    // A failed non-critical step does not stop the run. A failed critical step
                    // skips the rest, which keep their reset state.
                    if (!bExecuted && step.IsCritical) break;
                }
                // verify
                if (Steps.Any(step => step.State == ConfigurationState.Failure))
                {
                    // Any step in Failure makes the whole run Failure, whichever step it was.
                    State = ConfigurationState.Failure;
                }
                else
                {
                    // For example, with one step in Warning and none in Failure, State becomes
                    // Warning only when ResultSupportsWarning is set, and Finished otherwise;
                    // Configure returns false for Warning.
                    if (m_bResultSupportsWarning)
                    {
                        if (Steps.Any(step => step.State == ConfigurationState.Warning))
                        {
                            State = ConfigurationState.Warning;
                        }
                        else State = ConfigurationState.Finished;
                    }
                    else State = ConfigurationState.Finished;
                }
            }
            catch (OperationCanceledException) { this.State = ConfigurationState.NotStarted; throw; }
            catch (System.Exception) { this.State = ConfigurationState.Failure; }
            // Cancellation resets State to NotStarted and rethrows; any other exception sets
            // Failure and returns false. With no steps, State becomes Finished and the result is
            // true.
            return State == ConfigurationState.Finished;
        }
    }
}
