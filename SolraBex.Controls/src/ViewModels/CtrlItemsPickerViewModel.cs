/*
 * Loads items for a picker control from a pluggable data source and exposes them, with loading
 * flags and filter text, for binding. The refresh, search and clear-search commands and a
 * DataSource change all go through RefreshDataAsync, which refuses to start while IsLoading is
 * set. It cancels any held fetch, replaces Items and ItemsSelected with empty lists, then awaits
 * the source. The running fetch and its token source sit in m_getItemsTask so the cancel command
 * can reach it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Controls.ViewModels
{
    using SolraBex.Common.Mvvm;

    public class CtrlItemsPickerViewModel : ViewModelBase
    {
        public RelayCommand CommandRefresh { get; private set; }
        public RelayCommand CommandCancel { get; private set; }
        public RelayCommand CommandSearch { get; private set; }
        public RelayCommand CommandSearchClear { get; private set; }

        public event EventHandler ItemDoubleClick;

        /// <summary>
        /// Without a data source, every load returns before fetching until DataSource is set;
        /// without a message box service, fetch errors are dropped.
        /// </summary>
        public CtrlItemsPickerViewModel() : this(null, null) { }
        public CtrlItemsPickerViewModel(IDataSource dataSource) : this(dataSource, null) { }

        private readonly IMessageBoxService m_messageBoxService;
        private CancellableTask m_getItemsTask;
        private IDataSource m_dataSource;
        private bool m_bIsLoading;
        private bool m_bIsLoaded;
        private string m_listHeader;
        private string m_strFilterText;
        private bool m_bCanSearch;
        protected internal Task FilterTextTask;
        private object m_SelectedItem = null;

        private IList m_items = new List<object>();
        private IList m_itemsSelected = new List<object>();
        private string m_strItemsCount = " ";
        public CtrlItemsPickerViewModel(IDataSource dataSource, IMessageBoxService messageBoxService)
        {
            m_dataSource = dataSource;
            m_messageBoxService = messageBoxService;
            CommandRefresh = new RelayCommand(() => OnCommandRefreshDataAsync());
            CommandCancel = new RelayCommand(() => OnCommandCancel());
            CommandSearch = new RelayCommand(() => OnCommandSearch());
            CommandSearchClear = new RelayCommand(() => OnCommandSearchClear());
            this.FilterTextTask = Task.FromResult(1);

            m_getItemsTask = CancellableTask.Empty();
        }

        public object SelectedItem
        {
            get
            {
                return this.m_SelectedItem;
            }
            set
            {
                this.SetProperty<object>(ref this.m_SelectedItem, value, "SelectedItem");
            }
        }

        public IDataSource DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                // Changing the source reloads after a 100 ms delay, without forcing the data
                // source, on the caller's synchronization context (the UI thread, like refresh and
                // search). If a load is already running, the reload is skipped by the IsLoading guard.
                Func<Task> reload = async () =>
                {
                    await Task.Delay(100);
                    await RefreshDataAsync(null, false);
                };
                reload();
            }
        }

        public bool IsLoading
        {
            get { return m_bIsLoading; }
            set { SetProperty(ref m_bIsLoading, value); }
        }

        public bool IsLoaded
        {
            get { return m_bIsLoaded; }
            set { SetProperty(ref m_bIsLoaded, value); }
        }

        public string ItemsCount
        {
            get { return m_strItemsCount; }
            set { SetProperty(ref m_strItemsCount, value); }
        }

        public IList Items
        {
            get { return m_items; }
            set { SetProperty(ref m_items, value); }
        }

        public IList ItemsSelected
        {
            get { return m_itemsSelected; }
            set { SetProperty(ref m_itemsSelected, value); }
        }

        public bool CanSearch
        {
            get { return m_bCanSearch; }
            set { SetProperty(ref m_bCanSearch, value); }
        }

        public string FilterText
        {
            get { return m_strFilterText; }
            set
            {
                SetProperty(ref m_strFilterText, value);
                // Search is enabled only for non-blank text: "abc" enables it, while null, "" or "
                // " disable it. GetItemsAsync also writes this property, so a refresh (null
                // filter) or a clear (empty filter) turns search off.
                this.CanSearch = !string.IsNullOrWhiteSpace(m_strFilterText);
            }
        }

        public string HeaderLineText
        {
            get { return m_listHeader; }
            set { SetProperty(ref m_listHeader, value); }
        }

        public void RaiseItemDoubleClick()
        {
            if (ItemDoubleClick != null) this.ItemDoubleClick(this, EventArgs.Empty);
        }

        protected internal async Task OnCommandRefreshDataAsync()
        {
            // Refresh is the only command that requests a forced load, and its null filter also
            // clears FilterText.
            await this.RefreshDataAsync(null, true);
        }

        private async void OnCommandCancel()
        {
            // The CancellableTask holds the fetch's token source. If the data source observes that
            // token, the awaited fetch ends with OperationCanceledException, which GetItemsAsync
            // swallows, leaving Items as the empty list set before fetching.
            if (m_getItemsTask != null)
            {
                await m_getItemsTask.CancelAndWaitAsync();
            }
        }

        private async void OnCommandSearch()
        {
            await this.RefreshDataAsync(this.FilterText, false);
        }

        private async void OnCommandSearchClear()
        {
            await this.RefreshDataAsync(string.Empty, false);
        }

        private async Task RefreshDataAsync(string filter, bool bForceLoadFromDataSource)
        {
            // A call made while loading is dropped, not queued, so searching during a refresh does
            // nothing.
            if (IsLoading) return;
            try
            {
                IsLoaded = false;
                IsLoading = true;
                await ForceGetItemsAsync(filter, bForceLoadFromDataSource);
            }
            finally
            {
                // Runs even when the fetch fails or is cancelled, so the flags always return to
                // idle and IsLoaded ends true whether or not items arrived.
                m_getItemsTask = CancellableTask.Empty();
                IsLoading = false;
                IsLoaded = true;
            }
        }

        private async Task ForceGetItemsAsync(string filter, bool bForceLoadFromDataSource)
        {
            await m_getItemsTask.CancelAndWaitAsync();
            // Fresh empty lists replace Items and ItemsSelected rather than being cleared, so
            // bound views get a change notification and show no stale items or selection during
            // the load.
            Items = new List<object>();
            ItemsSelected = new List<object>();
            await GetItemsAsync(filter, bForceLoadFromDataSource);
        }

        private async Task GetItemsAsync(string filter, bool bForceLoadFromDataSource)
        {
            // Skips fetching while a held fetch is unfinished or no data source is set; Items then
            // stays empty.
            if (!m_getItemsTask.IsCompleted) return;
            if (m_dataSource == null) return;

            try
            {
                this.FilterText = filter;
                var tokenSource = new CancellationTokenSource();
                Task<IList> getItemTask = null;

                // The forced path runs only when it is requested and the source implements
                // IDataSource2; otherwise a forced refresh falls back to GetItemsAsync.
                if (bForceLoadFromDataSource && m_dataSource is IDataSource2)
                {
                    var ds = m_dataSource as IDataSource2;
                    getItemTask = ds.ForceLoadFromDataSource(filter, tokenSource.Token);
                }
                else
                {
                    getItemTask = m_dataSource.GetItemsAsync(filter, tokenSource.Token);
                }
                // Stored before awaiting so the cancel command can reach this fetch while it runs.
                m_getItemsTask = new CancellableTask( getItemTask, tokenSource );

                this.Items = await getItemTask;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Other failures show only their message, and only when a message box service was
                // supplied.
                if (this.m_messageBoxService != null)
                {
                    this.m_messageBoxService.ShowError(ex.Message);
                }
            }
        }

        public interface IDataSource
        {
            Task<IList> GetItemsAsync(string filter, CancellationToken cancellationToken);
        }
        /// <summary>
        /// Its method replaces GetItemsAsync only for the refresh command's forced load.
        /// </summary>
        public interface IDataSource2 : IDataSource
        {
            Task<IList> ForceLoadFromDataSource(string filter, CancellationToken cancellationToken);
        }
    }
}
