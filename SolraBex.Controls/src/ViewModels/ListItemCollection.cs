/*
 * Observable collection of list items that can add or remove many items in one call and reports
 * IsEmpty changes. Items added together in one multi-item call share a new BatchID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace SolraBex.Controls.ViewModels
{
    using EVVEREL.Patterns;

    public class ListItemCollection<_value> : ObservableCollection<_value>
        where _value : ListItemModel
    {
        public bool IsEmpty
        {
            get { return !this.Any(); }
        }

        private int m_iLastBatchID = 0;

        public ListItemCollection() { }
        public ListItemCollection(IEnumerable<_value> items) : base(items) { }

        public void Add(IEnumerable<_value> newItems)
        {
            Ensure.ParamNotNull(newItems, "newItems");
            // A single item is added without a batch ID. Each larger call tags its items with the
            // next ID, for example 1 for the first batch of three and then 2 for the next. An
            // empty sequence still uses up an ID.
            if (newItems.Count() == 1)
            {
                this.Add(newItems.ElementAt(0));
                return;
            }
            this.m_iLastBatchID++;

            foreach (var item in newItems)
            {
                item.BatchID = this.m_iLastBatchID;
                this.Add(item);
            }
        }

        public void Remove(IEnumerable<_value> items)
        {
            Ensure.ParamNotNull(items, "items");
            // Reverse buffers the whole sequence before yielding, so RemoveAll can pass a lazy
            // query over Items while items are removed from it.
            foreach (var item in items.Reverse())
            {
                this.Remove(item);
            }
        }

        public void RemoveAll(Predicate<_value> predicate)
        {
            Ensure.ParamNotNull(predicate, "predicate");

            this.Remove(
                this.Items.Where(x => predicate(x))
                );
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            try
            {
                base.OnCollectionChanged(e);
                // IsEmpty is computed, so its change is signalled after every collection change;
                // exceptions from handlers are swallowed.
                base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsEmpty"));
            }
            catch (Exception) { }
        }

    }

    public class ListItemCollection : ListItemCollection<ListItemModel>
    {
        public ListItemCollection() { }
        public ListItemCollection(IEnumerable<ListItemModel> items) : base(items) { }
    }
}
