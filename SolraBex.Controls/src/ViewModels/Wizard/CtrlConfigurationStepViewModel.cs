/*
 * Base for one step of a configuration wizard: each step has a description, a ConfigurationState
 * and optional details shown in a dialog. CtrlConfigurationStepsViewModel resets every step, then
 * runs them in order through ExecuteAsync and reads State and IsCritical afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Controls.ViewModels.Wizard
{
    using EVVEREL.Patterns;
    using SolraBex.Common;
    using SolraBex.Common.Mvvm;

    public abstract class CtrlConfigurationStepViewModel : ViewModelBase
    {
        /// <summary>
        /// When true, a false result from ExecuteAsync stops the remaining steps.
        /// </summary>
        public bool IsCritical { get; protected set; }

        protected ConfigurationState m_state;
        public ConfigurationState State
        {
            get { return m_state; }
            set { SetProperty(ref m_state, value); }
        }

        protected string m_strDescription;
        public string Description
        {
            get { return m_strDescription; }
            set { SetProperty(ref m_strDescription, value); }
        }

        protected readonly IDialogService m_dialogService;

        private DlgConfigurationStepDetailsViewModel m_detailsModel;
        /// <summary>
        /// Computed from DetailsViewModel, whose setter raises the change for it.
        /// </summary>
        public bool IsDetailsButtonVisible
        {
            get { return this.m_detailsModel != null; }
        }

        public RelayCommand DetailsCommand { get; private set; }
        public DlgConfigurationStepDetailsViewModel DetailsViewModel
        {
            get { return m_detailsModel; }
            protected set
            {
                m_detailsModel = value;
                OnPropertyChanged("IsDetailsButtonVisible");
            }
        }

        /// <summary>
        /// Requires a dialog service and a non-blank description; each step starts as NotStarted.
        /// </summary>
        protected CtrlConfigurationStepViewModel(string strDescription, IDialogService dialogService)
        {
            Ensure.ParamNotNull(dialogService, "dialogService");
            Ensure.ParamNotNullOrWhitespace(strDescription, "strDescription");

            this.m_strDescription = strDescription;
            this.m_state = ConfigurationState.NotStarted;
            this.m_dialogService = dialogService;

            this.DetailsCommand = new RelayCommand(OnDetailsCommand);
        }

        /// <summary>
        /// ResetState is called on all steps before any of them runs. The overall result is derived
        /// from the State each step leaves, not from its return value alone.
        /// </summary>
        public abstract void ResetState();
        public abstract Task<bool> ExecuteAsync(CancellationToken cancellationToken);

        protected virtual void OnDetailsCommand()
        {
            try
            {
                // Does nothing without details; errors from showing the dialog are swallowed.
                if (m_detailsModel != null) m_dialogService.ShowDialog(m_detailsModel);
            }
            catch (Exception) { }
        }
    }
}
