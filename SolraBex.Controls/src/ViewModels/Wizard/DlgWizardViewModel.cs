/*
 * Drives a multi-page wizard dialog: Pages is an ordered list and SelectedPageIndex picks the
 * current page. Next, Previous and Enter ask the current page's OnPageLeaving before changing the
 * index. Every index change recomputes the navigation flags, calls the new page's OnPageEntered
 * and records it as visited. Visited pages are the only ones CanManuallyMoveToPage allows jumping
 * to. OK asks the current page to accept leaving forward before closing with a true result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SolraBex.Common;

namespace SolraBex.Controls.ViewModels.Wizard
{
    using EVVEREL.Patterns;
    using SolraBex.Common.Mvvm;

    public class DlgWizardViewModel : DialogViewModel
    {
        /// <summary>
        /// Raised last in OnSelectedPageIndexChanged, after the flags, the visited pages and the
        /// page's OnPageEntered are updated.
        /// </summary>
        public event Action<int> SelectedPageIndexChanged;

        protected bool m_bCanMovePrev;
        protected bool m_bCanMoveNext;
        protected bool m_bCanCancel;
        protected bool m_bCanFinish;

        protected bool m_bIsNextButtonVisible;
        protected bool m_bIsFinishButtonVisible;

        public ObservableCollection<PageBaseViewModel> Pages { get; protected set; }

        public PageBaseViewModel SelectedPage
        {
            get
            {
                // Null when the index is outside Pages.
                return this.Pages.ElementAtOrDefault(m_nSelectedPageIndex);
            }
        }

        /// <summary>
        /// Pages reached at least once, in first-visit order.
        /// </summary>
        protected readonly List<PageBaseViewModel> m_visitedPages = new List<PageBaseViewModel>();
        protected int m_nSelectedPageIndex = -1;
        public int SelectedPageIndex
        {
            get
            {
                return m_nSelectedPageIndex;
            }
            set
            {
                // SetProperty returning false means the index did not change, so page hooks and
                // events run only on real changes.
                if (!SetProperty(ref m_nSelectedPageIndex, value)) return;
                OnSelectedPageIndexChanged(value);
            }
        }

        public bool CanMovePrevious
        {
            get { return this.m_bCanMovePrev; }
            set { this.SetProperty(ref m_bCanMovePrev, value); }
        }

        public bool CanMoveNext
        {
            get { return this.m_bCanMoveNext; }
            protected set { this.SetProperty(ref m_bCanMoveNext, value); }
        }

        public bool CanFinish
        {
            get { return this.m_bCanFinish; }
            protected set { this.SetProperty(ref m_bCanFinish, value); }
        }

        public bool CanCancel
        {
            get { return this.m_bCanCancel; }
            protected set { this.SetProperty(ref m_bCanCancel, value); }
        }

        public bool IsNextButtonVisible
        {
            get { return this.m_bIsNextButtonVisible; }
            protected set { this.SetProperty(ref m_bIsNextButtonVisible, value); }
        }

        public bool IsFinishButtonVisible
        {
            get { return this.m_bIsFinishButtonVisible; }
            protected set { this.SetProperty(ref m_bIsFinishButtonVisible, value); }
        }




        public RelayCommand CommandPrevious { get; private set; }
        public RelayCommand CommandNext { get; private set; }
        public RelayCommand CommandKeyEnter { get; private set; }

        public DlgWizardViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : this(new PageBaseViewModel[0], serviceDialogs, serviceMessageBox)
        { }

        public DlgWizardViewModel(IEnumerable<PageBaseViewModel> pages, IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base(serviceDialogs, serviceMessageBox)
        {
            Ensure.ParamNotNull(pages, "pages");
            Ensure.ParamNotNull(serviceDialogs, "serviceDialogs");
            Ensure.ParamNotNull(serviceMessageBox, "serviceMessageBox");

            // Starting flags are written straight to fields, so no change notifications fire.
            // OnSelectedPageIndexChanged does not run for page 0, so its OnPageEntered is not
            // called here. CanFinish starts true while the Finish button starts hidden.
            this.m_nSelectedPageIndex = 0;
            this.m_bCanMoveNext = true;
            this.m_bIsNextButtonVisible = true;
            this.m_bCanFinish = true;
            this.m_bCanMovePrev = false;
            this.m_bCanCancel = false;
            this.m_bIsFinishButtonVisible = false;

            this.Pages = new ObservableList<PageBaseViewModel>(pages);
            // The first page counts as visited from the start.
            this.m_visitedPages.Add(SelectedPage);

            this.CommandPrevious = new RelayCommand(OnCommandPrevious);
            this.CommandNext = new RelayCommand(OnCommandNext);
            this.CommandKeyEnter = new RelayCommand(OnCommandKeyEnter);
        }

        /// <summary>
        /// Determines whether moving to a new page is allowed.
        /// </summary>
        /// <param name="targetPage">Model of the new page that user may want to move to.</param>
        /// <returns>True if a new page can be reached.</returns>
        public virtual bool CanManuallyMoveToPage(PageBaseViewModel targetPage)
        {
            // if a specified page has not been entered yet, the navigation to it
            // is not allowed in any case.
            if (targetPage == null || !this.m_visitedPages.Contains(targetPage))
            {
                return false;
            }

            int nIndex = this.Pages.IndexOf(targetPage);
            if (nIndex < 0) return false;
            if (nIndex == m_nSelectedPageIndex) return false;

            // The direction passed is forward when the target lies after the current page: on page
            // 2, asking for visited page 0 calls OnPageLeaving(false). This only checks; it does
            // not change SelectedPageIndex.
            return SelectedPage.OnPageLeaving(this.m_nSelectedPageIndex < nIndex);
        }

        protected virtual void OnCommandPrevious()
        {
            try
            {
                // The first page has nothing before it. Otherwise the page must agree to leave
                // backwards before the index drops by one.
                if (m_nSelectedPageIndex == 0) return;

                var selectedPage = Pages.ElementAtOrDefault(m_nSelectedPageIndex);
                if (selectedPage == null) return;
                if (selectedPage.OnPageLeaving(false))
                {
                    SelectedPageIndex--;
                }
            }
            catch (Exception ex)
            { MessageBoxService.Show(ex, "Unable to perform this command."); }
        }

        protected virtual void OnCommandNext()
        {
            try
            {
                // On the last page Next does nothing; otherwise the current page must agree to
                // leave forward.
                if (m_nSelectedPageIndex == this.Pages.Count - 1) return;
                if (!SelectedPage.OnPageLeaving(true)) return;
                SelectedPageIndex++;
            }
            catch (Exception ex)
            { MessageBoxService.Show(ex, "Unable to perform this command."); }
        }

        protected override void OnCommandOk()
        {
            // by default, a wizard must check page validation right before its closing.
            try
            {
                // The current page is checked as if moving forward; if it refuses, the dialog
                // stays open. If the check throws, the error is shown and the dialog stays open.
                if (!SelectedPage.OnPageLeaving(true)) return;
            }
            catch (Exception ex)
            { MessageBoxService.Show(ex, "Unable to perform this command."); return; }

            // Reached only after the page accepted leaving; closes with a true dialog result.
            base.OnCommandOk();
        }

        protected virtual void OnSelectedPageIndexChanged(int nSelectedIndex)
        {
            // Example with three pages: index 0 gives Previous off, Next on and Finish off; index
            // 1 turns Previous on; index 2 turns Next off and Finish on. Button visibility follows
            // CanMoveNext and CanFinish.
            this.CanMovePrevious = nSelectedIndex > 0;
            this.CanMoveNext = nSelectedIndex < (this.Pages.Count - 1);
            this.IsNextButtonVisible = this.CanMoveNext;

            this.CanFinish = nSelectedIndex == (this.Pages.Count - 1);
            this.IsFinishButtonVisible = this.CanFinish;

            // SelectedPage is computed from the index, so its change is raised by hand.
            base.OnPropertyChanged("SelectedPage");

            var page = this.Pages.ElementAtOrDefault(nSelectedIndex);
            page.OnPageEntered();

            if (!this.m_visitedPages.Contains(page))
            {
                // Recording the page here is what later lets CanManuallyMoveToPage return to it.
                this.m_visitedPages.Add(page);
            }
            if (this.SelectedPageIndexChanged == null) return;
            this.SelectedPageIndexChanged(nSelectedIndex);
        }

        protected virtual void OnCommandKeyEnter()
        {
            // Enter moves forward while a next page exists. Otherwise, if finishing is allowed, it
            // acts like OK, including the page's leave check.
            if (this.CanMoveNext && m_nSelectedPageIndex < this.Pages.Count - 1)
            {
                this.OnCommandNext();
                return;
            }
            if (this.CanFinish)
            {
                this.OnCommandOk();
            }
        }
    }
}
