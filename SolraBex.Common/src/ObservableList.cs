using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolraBex.Common
{
    /// <summary>
    /// Observable collection filled from a sequence.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public ObservableList(IEnumerable<T> items) : base(items)
        {
        }
    }
}
