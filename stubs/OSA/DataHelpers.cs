// Stand-in for OSA's data helpers (Com.TheFallenGames.OSA.DataHelpers): they hold the list and tell the adapter of each change.
using System;
using System.Collections;
using System.Collections.Generic;
using Com.TheFallenGames.OSA.Core;

namespace Com.TheFallenGames.OSA.DataHelpers
{
    public class SimpleDataHelper<T> : IEnumerable<T>
    {
        protected readonly IOSA _Adapter;
        protected List<T> _DataList = new List<T>();

        /// <summary>
        /// keepVelocityOnCountChange is dropped, so every change below reaches the adapter with
        /// keepVelocity false, where OSA's helper passes the stored value on.
        /// </summary>
        public SimpleDataHelper(IOSA iAdapter, bool keepVelocityOnCountChange = true)
        {
            _Adapter = iAdapter;
        }

        public int Count => _DataList.Count;
        public T this[int index] => _DataList[index];

        public bool Contains(T item) => _DataList.Contains(item);
        public IEnumerator<T> GetEnumerator() => _DataList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void InsertOneAtStart(T item, bool freezeEndEdge = false) => InsertItems(0, new[] { item }, freezeEndEdge);
        public void InsertOneAtEnd(T item, bool freezeEndEdge = false) => InsertItemsAtEnd(new[] { item }, freezeEndEdge);
        public void InsertItemsAtEnd(IList<T> items, bool freezeEndEdge = false) => InsertItems(Count, items, freezeEndEdge);
        public void RemoveOneFromEnd(bool freezeEndEdge = false) => RemoveItems(Count - 1, 1, freezeEndEdge);
        public void ResetItems(IList<T> items, bool freezeEndEdge = false) => ResetItemsByReplacingListInstance(new List<T>(items), freezeEndEdge);

        public virtual void InsertItems(int index, IList<T> items, bool freezeEndEdge = false)
        {
            _DataList.InsertRange(index, items);
            _Adapter.ChangeItemsCount(ItemCountChangeMode.INSERT, items.Count, index, freezeEndEdge);
        }

        public virtual void RemoveItems(int index, int count, bool freezeEndEdge = false)
        {
            _DataList.RemoveRange(index, count);
            _Adapter.ChangeItemsCount(ItemCountChangeMode.REMOVE, count, index, freezeEndEdge);
        }

        public virtual void ResetItemsByReplacingListInstance(List<T> newList, bool freezeEndEdge = false)
        {
            _DataList = newList;
            _Adapter.ChangeItemsCount(ItemCountChangeMode.RESET, newList.Count, -1, freezeEndEdge);
        }
    }

    // Holds all the items; the adapter and the indexer see those that pass FilteringCriteria.
    public class FilterableDataHelper<T> : SimpleDataHelper<T>
    {
        private List<T> _all = new List<T>();
        private Predicate<T> _filteringCriteria;

        public FilterableDataHelper(IOSA iAdapter, bool keepVelocityOnCountChange = true) : base(iAdapter, keepVelocityOnCountChange)
        {
        }

        public Predicate<T> FilteringCriteria
        {
            get => _filteringCriteria;
            set
            {
                _filteringCriteria = value;
                Refilter(false);
            }
        }

        public override void InsertItems(int index, IList<T> items, bool freezeEndEdge = false)
        {
            _all.InsertRange(index < Count ? _all.IndexOf(this[index]) : _all.Count, items);
            Refilter(freezeEndEdge);
        }

        public override void RemoveItems(int index, int count, bool freezeEndEdge = false)
        {
            foreach (var item in _DataList.GetRange(index, count))
                _all.Remove(item);
            Refilter(freezeEndEdge);
        }

        public override void ResetItemsByReplacingListInstance(List<T> newList, bool freezeEndEdge = false)
        {
            _all = newList;
            Refilter(freezeEndEdge);
        }

        private void Refilter(bool freezeEndEdge)
        {
            base.ResetItemsByReplacingListInstance(_filteringCriteria == null ? new List<T>(_all) : _all.FindAll(_filteringCriteria), freezeEndEdge);
        }
    }
}
