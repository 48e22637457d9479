/*
 * Exposes the root level of a lazily loaded tree. Reading Nodes starts LoadRootNodes on the thread
 * pool and returns a wrapper built from that task plus a one-item placeholder collection.
 * LoadedNodes reads Result from whichever wrapper was created last. Subclasses supply the real
 * roots by overriding LoadRootNodes.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using SolraBex.Common;
using SolraBex.Common.Mvvm;

namespace SolraBex.Controls.ViewModels
{
    public class C2TreeViewModel : ViewModelBase
    {
        private NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>> m_nodesLoaderTask;
        private C2TreeViewNode m_selectedItem;

        public C2TreeViewModel()
        {
        }

        public virtual C2TreeViewNode SelectedItem
        {
            get { return m_selectedItem; }
            set { SetProperty(ref m_selectedItem, value); }
        }

        public NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>> Nodes
        {
            get
            {
                // Each read of Nodes starts a fresh load and replaces m_nodesLoaderTask, so a
                // binding that re-reads the property triggers another LoadRootNodes call.
                Task<ObservableCollection<C2TreeViewNode>> taskOfLoadingItems = Task.Run( async() =>
                {
                    return await LoadRootNodes();
                });

                var defaultNodes = new ObservableCollection<C2TreeViewNode>();
                defaultNodes.Add(new C2TreeViewNodeLoading());

                m_nodesLoaderTask = new NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>>(taskOfLoadingItems, defaultNodes);

                return m_nodesLoaderTask;
            }
        }

        protected ObservableCollection<C2TreeViewNode> LoadedNodes
        {
            get
            {
                if (m_nodesLoaderTask != null)
                {
                    return m_nodesLoaderTask.Result;
                }

                // Before Nodes is first read there is no wrapper, so an empty collection is
                // returned.
                return new ObservableCollection<C2TreeViewNode>();
            }
        }

        protected virtual Task<ObservableCollection<C2TreeViewNode> > LoadRootNodes()
        {
            return Task.FromResult(new ObservableCollection<C2TreeViewNode>());
        }

    }
}
