/*
 * A BindingList of connection wrappers that supports text filtering, sorting on any IComparable
 * property and restoring the order from before a sort. A private copy of the original connections
 * is the master list: Filter clears the bound list and refills it from that copy, then sorts again
 * if a sort property is set. ApplySortCore takes a snapshot of the current order before it
 * rearranges items in place, and RemoveSortCore uses that snapshot to restore the order, matching
 * items by ConnectionName. Each operation ends by raising a Reset ListChanged event so bound grids
 * repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using FPMXLClient.Forms.Classes;

namespace FPMXLClient.Forms.Controls
{
    internal class SortableSearchableList<T> : BindingList<T> where T : class
    {
        private ArrayList _sortedList;
        private ArrayList _unsortedItems;
        private bool _isSortedValue;
        /// <summary>
        /// Master copy of every connection; Filter always rebuilds the visible list from it, never
        /// from the filtered contents.
        /// </summary>
        private readonly IList<UserConnectionUIWrapper> _userConnections;
        private ListSortDirection _sortDirectionValue;
        private PropertyDescriptor _sortPropertyValue;
        public event EventHandler BeforeListSorted;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSortedValue; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortPropertyValue; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return _sortPropertyValue; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirectionValue; }
        }

        public ListSortDirection SortDirection
        {
            get { return _sortDirectionValue; }
        }

        /// <summary>
        /// The cast succeeds only when the runtime list also implements IList&lt;T&gt;. BindingList
        /// wraps the list it is given instead of copying it, so Clear in Filter empties that list
        /// too; the separate copy in _userConnections is what keeps the full set available.
        /// </summary>
        public SortableSearchableList(
            IList<UserConnectionUIWrapper> userConnections) : base((IList<T>)userConnections)
        {
            this._userConnections = new List<UserConnectionUIWrapper>(userConnections);
        }

        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            // The property is found by reflection on T by its exact name, and each item's value is
            // compared with Equals.
            var property = typeof(T).GetProperty(prop.Name);

            if (key == null)
            {
                return -1;
            }

            for (var i = 0; i < Count; i++)
            {
                var item = Items[i];
                if (property.GetValue(item,null).Equals(key))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The descriptor is looked up with ignoreCase true; an unknown property name returns -1
        /// rather than throwing.
        /// </summary>
        public int Find(string property, object key)
        {
            var props = TypeDescriptor.GetProperties(typeof(T));
            var prop = props.Find(property, true);
            if (prop == null)
            {
                return -1;
            }

            return FindCore(prop, key);
        }

        /// <summary>
        /// Matching is case-insensitive because the filter and both compared fields are lowered.
        /// Example: filter "Prod" becomes "prod" and matches a connection named "MyPROD" or a
        /// server "prod01". A null or empty filter restores every connection.
        /// </summary>
        public void Filter(string filter)
        {
            string filterStringValue = null;
            if (filter != null)
            {
                filterStringValue = filter.ToLower();
            }

            Clear();
            DoFiltering(filterStringValue);

            // Filtering rebuilds the list in master order, so the last sort is applied again to
            // keep the grid's sort indicator true.
            if (_sortPropertyValue != null)
            {
                ApplySortCore(_sortPropertyValue, _sortDirectionValue);
            }

            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void DoFiltering(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                AddRange(_userConnections);
                return;
            }

            foreach (var userConnection in _userConnections)
            {
                if (userConnection.ConnectionName.ToLower().Contains(filter) || 
                    userConnection.ServerName.ToLower().Contains(filter))
                {
                    Add(userConnection as T);
                }
            }
        }

        public void Sort(PropertyDescriptor prop, ListSortDirection direction)
        {
            ApplySortCore(prop, direction);
        }

        protected override void ApplySortCore(
            PropertyDescriptor prop, 
            ListSortDirection direction)
        {
            if (prop == null)
            {
                return;
            }

            _sortedList = new ArrayList();

            // The IComparable check comes before any state changes, so an unsortable property
            // leaves the current sort property, direction and snapshot untouched.
            var interfaceType = prop.PropertyType.GetInterface("IComparable");
            if (interfaceType == null)
            {
                throw new NotSupportedException("Cannot sort by " + prop.Name + ". This" +
                    prop.PropertyType + " does not implement IComparable");
            }

            if (BeforeListSorted != null)
            {
                BeforeListSorted(this, null);
            }

            _sortPropertyValue = prop;
            _sortDirectionValue = direction;

            // Snapshot of the pre-sort order, used later by RemoveSortCore.
            _unsortedItems = new ArrayList(Count);
            foreach (var item in Items)
            {
                //Store each item's property value in sorting arraylist
                var currentObject = item;
                _sortedList.Add(prop.GetValue(currentObject));
                _unsortedItems.Add(currentObject);
            }

            _sortedList.Sort();

            // Apply Descending Sort
            if (direction == ListSortDirection.Descending)
            {
                _sortedList.Reverse();
            }

            // ReArrange the items according to the sorting list
            for (var i = 0; i < Count; i++)
            {
                var index = FindFrom(prop, _sortedList[i], i);
                if (index != i)
                {
                    var tempItem = this[i];
                    this[i] = this[index];
                    this[index] = tempItem;
                }
            }

            // Raise the ListChanged event to notify Grid to re-paint
            _isSortedValue = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private int FindFrom(PropertyDescriptor prop, object key, int start)
        {
            for (var j = start; j < Count; j++)
            {
                // The static object.Equals treats two nulls as equal, so null values can be
                // placed, unlike the comparison in FindCore.
                if (Equals(prop.GetValue(Items[j]), key))
                {
                    return j;
                }
            }

            return -1;
        }

        /// <summary>
        /// Restores the snapshot order. Example: snapshot X,Y and current list Y,X: at n=0, X is
        /// found at 1 and swapped in; at n=1, Y is already at 1. A snapshot entry whose name is no
        /// longer in the list, such as one removed by a filter, is dropped, and the same n is tried
        /// again. Nothing happens before the first sort.
        /// </summary>
        protected override void RemoveSortCore()
        {
            if (_unsortedItems == null)
            {
                return;
            }

            var n = 0;

            while (n < _unsortedItems.Count)
            {
                // Items are matched by ConnectionName through reflection, and Find returns the
                // first match, so each item must expose a ConnectionName property.
                var o = Find("ConnectionName",
                     _unsortedItems[n].GetType().GetProperty("ConnectionName").GetValue(_unsortedItems[n],null));

                if ((o >= 0) && (o != n))
                {
                    var temp = this[n];
                    this[n] = this[o];
                    this[o] = temp;
                    n++;
                }
                else if (o == n)
                {
                    n++;
                }
                else
                {
                    _unsortedItems.RemoveAt(n);
                }
            }

            _isSortedValue = false;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public void RemoveSort()
        {
            RemoveSortCore();
        }

        public void AddRange(IEnumerable<UserConnectionUIWrapper> source)
        {
            foreach (var connection in source)
            {
                Add(connection as T);
            }
        }
    }
}
