/*
 * Drives a multi-page wizard in which Pages holds the page view models in order and
 * m_iSelectedPageIndex marks the current one, while the relay commands move between pages. Moving
 * forward requires the current page's Validate to pass, both through the commands and through
 * SelectedPageIndex, and moving back never validates. Changes are announced through
 * OnAnyPropertyChanged, so derived values such as SelectedPage, NextButtonCaption and
 * PreviousButtonEnabled refresh together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using SolraBex.Common.Mvvm;

namespace SolraBex.Controls.ViewModels
{
    public class C2WizardViewModel : ViewModelBase
    {
        protected List<IWizardPageViewModel> Pages { get; set; }

        public RelayCommand CommandPrevious { get; set; }
        public RelayCommand CommandNext { get; set; }
        public RelayCommand CommandCancel { get; set; }
        public RelayCommand CommandHelp { get; set; }

        public C2WizardViewModel()
        {
            Pages = new List<IWizardPageViewModel>();

            CommandNext = new RelayCommand(OnCommandNext);
            CommandPrevious = new RelayCommand(OnCommandPrevious);
            CommandCancel = new RelayCommand(OnCommandCancel);
            CommandHelp = new RelayCommand(OnCommandHelp);

            m_bPreviousButtonEnabled = true;
            m_bNextButtonEnabled = true;
        }

        private int m_iSelectedPageIndex;

        public int SelectedPageIndex
        {
            get
            {
                return m_iSelectedPageIndex;
            }
            set
            {
                if (m_iSelectedPageIndex == value)
                {
                    return;
                }

                // Example: going from 1 to 3 when page 1 fails validation stores 3 at once, then
                // the queued call sets it back to 1. That call is a backward move, so it skips
                // validation and raises the change notification.
                int nOriginSelectedPageIndex = m_iSelectedPageIndex;

                m_iSelectedPageIndex = value;

                if (m_iSelectedPageIndex > nOriginSelectedPageIndex)
                {
                    // The field already holds the new index here, so until the deferred reset runs
                    // at ContextIdle on the UI dispatcher, anything reading it sees the rejected
                    // index.
                    IWizardPageViewModel originalPage = Pages[nOriginSelectedPageIndex];

                    if (!originalPage.Validate())
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() => { SelectedPageIndex = nOriginSelectedPageIndex; }), 
                            DispatcherPriority.ContextIdle);
                        return;
                    }
                }

                OnAnyPropertyChanged();
            }
        }

        public IWizardPageViewModel SelectedPage
        {
            get
            {
                if ((m_iSelectedPageIndex < 0) || (m_iSelectedPageIndex >= Pages.Count))
                {
                    return null;
                }

                return Pages[m_iSelectedPageIndex];                
            }
        }

        public IEnumerable StepsListItemsSource
        {
            get
            {
                return Pages.Select(x => x.DisplayName);
            }
        }

        private bool m_bPreviousButtonEnabled;

        public bool PreviousButtonEnabled
        {
            get
            {
                // Page 0 has no predecessor, so Previous is off there whatever the stored flag
                // says.
                return m_iSelectedPageIndex > 0 && m_bPreviousButtonEnabled;
            }
            set
            {
                m_bPreviousButtonEnabled = value;
                OnAnyPropertyChanged();   
            }
        }

        private bool m_bNextButtonEnabled;

        public bool NextButtonEnabled
        {
            get
            {
                return m_bNextButtonEnabled;
            }
            set
            {
                m_bNextButtonEnabled = value;
                OnAnyPropertyChanged();
            }
        }

        public string NextButtonCaption
        {
            get
            {
                // With three pages the caption reads Finish only at index 2. With no pages Count -
                // 1 is -1, so the caption stays Next.
                if (m_iSelectedPageIndex == Pages.Count - 1)
                    return "Finish";
                return "Next >>";
            }
        }

        public virtual void OnCommandNext()
        {
            // ElementAtOrDefault yields null for an index outside Pages, including any index of an
            // empty list, so the command does nothing then.
            IWizardPageViewModel viewModel = Pages.ElementAtOrDefault(m_iSelectedPageIndex);
            if (viewModel == null)
            {
                return;
            }

            bool bValidationResult = viewModel.Validate();
            if (!bValidationResult)
            {
                return;
            }

            if (m_iSelectedPageIndex == Pages.Count - 1)
            {
                // On the last page the index stays put and OnFinish runs instead.
                OnFinish();
            }
            else
            {
                // Writes the field directly rather than SelectedPageIndex, so the page validated
                // above is not validated a second time.
                m_iSelectedPageIndex++;
            }

            OnAnyPropertyChanged();
        }

        public virtual void OnCommandPrevious()
        {
            if (m_iSelectedPageIndex > 0)
            {
                m_iSelectedPageIndex--;
                OnAnyPropertyChanged();
            }
        }

        public virtual void OnCommandHelp()
        {                
        }

        public virtual void OnCommandCancel()
        {                
        }

        public virtual void OnFinish()
        {                
        }

    }
}
