/*
 * Models one node of a lazily loaded tree with the bindable state a tree view needs: display text,
 * icon, optional checkbox, expansion and selection. Children load the same way as the root view
 * model: reading Nodes runs LoadChildrenNodes on the thread pool and wraps that task with a
 * one-item placeholder collection. LoadedNodes returns the Result of the latest wrapper.
 * Subclasses override LoadChildrenNodes to supply children, and the base supplies none.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;
using SolraBex.Common;
using SolraBex.Common.Mvvm;

namespace SolraBex.Controls.ViewModels
{
    public class C2TreeViewNode : BindableBase
    {
        protected string m_strDisplayName;
        protected ImageSource m_icon;
        protected bool m_bHasCheckbox;
        protected bool m_bIsCheckboxChecked;
        protected bool m_bIsExpanded;
        protected bool m_bIsSelected;
        /// <summary>
        /// Holds only the wrapper from the most recent read of Nodes, and LoadedNodes depends on
        /// it.
        /// </summary>
        private NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>> m_nodesLoaderTask;

        public C2TreeViewNode()
        {
        }

        public C2TreeViewNode(string strDisplayName) : this()
        {
            m_strDisplayName = strDisplayName;
        }

        public ObservableCollection<C2TreeViewNode> LoadedNodes
        {
            get
            {
                if (m_nodesLoaderTask != null)
                {
                    return m_nodesLoaderTask.Result;
                }

                // This is the result when Nodes has not been read yet, and a new empty collection
                // is made on every such call.
                return new ObservableCollection<C2TreeViewNode>();
            }
        }

        public virtual NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>> Nodes
        {
            get
            {
                // Task.Run moves the override off the calling thread, so LoadChildrenNodes
                // implementations run on the thread pool, and each read of Nodes starts a new
                // load.
                Task<ObservableCollection<C2TreeViewNode>> taskOfLoadingItems = Task.Run( async() =>
                {
                    return await LoadChildrenNodes();
                });

                ObservableCollection<C2TreeViewNode> defaultNodes = new ObservableCollection<C2TreeViewNode>();
                defaultNodes.Add(new C2TreeViewNodeLoading());

                m_nodesLoaderTask = new NotifyTaskCompletion<ObservableCollection<C2TreeViewNode>>(taskOfLoadingItems, defaultNodes);

                return m_nodesLoaderTask;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
            set
            {
                SetProperty(ref m_strDisplayName, value);
            }
        }

        public ImageSource Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                SetProperty(ref m_icon, value);
                // HasIcon has no setter and is computed from m_icon, so it is notified here after
                // every Icon assignment.
                OnPropertyChanged(nameof(HasIcon));
            }
        }

        public virtual bool HasIcon
        {
            get
            {
                return m_icon != null;
            }
        }

        public virtual bool IsCheckboxChecked
        {
            get
            {
                return m_bIsCheckboxChecked;
            }
            set
            {
                SetProperty(ref m_bIsCheckboxChecked, value);
            }
        }

        public virtual bool HasCheckbox
        {
            get
            {
                return m_bHasCheckbox;
            }
            set
            {
                SetProperty(ref m_bHasCheckbox, value);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return m_bIsExpanded;
            }
            set
            {
                SetProperty(ref m_bIsExpanded, value);
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_bIsSelected;
            }
            set
            {
                SetProperty(ref m_bIsSelected, value);
            }
        }

        /// <summary>
        /// Returns null for a node made with the parameterless constructor and never given a
        /// DisplayName.
        /// </summary>
        public override string ToString()
        {
            return m_strDisplayName;
        }

        /// <summary>
        /// The base implementation completes at once with an empty collection, so leaf nodes need
        /// no override.
        /// </summary>
        protected virtual Task<ObservableCollection<C2TreeViewNode>> LoadChildrenNodes()
        {
            return Task.FromResult(new ObservableCollection<C2TreeViewNode>());
        }
    }
}
