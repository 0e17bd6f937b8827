using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Data;

namespace WpfControlLibrary.Data
{
    /// <summary>
    /// A CollectionView over a tree of virtualized groups. It shows one flat list of group headers
    /// and items (the root's linear indexes); items of pages not yet loaded are EmptyDataItems.
    /// Refresh, a new filter or new grouping replaces the root group.
    /// </summary>
    public abstract class VirtualizedCollectionViewBase : CollectionView, IFilterableCollection
    {
        private readonly ObservableCollection<GroupDescription> _groupDescriptions = new ObservableCollection<GroupDescription>();
        private VirtualizedCollectionViewGroup _rootGroup;
        private LambdaExpression _filter;
        private int _runningQueries;

        protected VirtualizedCollectionViewBase()
            : base(new object[0])
        {
            _groupDescriptions.CollectionChanged += (sender, e) => Refresh();
        }

        public abstract Type ItemType { get; }

        /// <summary>
        /// Number of items in the unfiltered source.
        /// </summary>
        protected abstract int QuerySourceCount();

        internal abstract VirtualizedCollectionViewGroup CreateNewRootGroup();

        public VirtualizedCollectionViewGroup RootGroup
        {
            get { return _rootGroup ?? (_rootGroup = CreateNewRootGroup()); }
        }

        public override ObservableCollection<GroupDescription> GroupDescriptions
        {
            get { return _groupDescriptions; }
        }

        public override bool CanGroup
        {
            get { return true; }
        }

        LambdaExpression IFilterableCollection.Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                Refresh();
            }
        }

        public override int Count
        {
            get { return RootGroup.LinearCount; }
        }

        public override bool IsEmpty
        {
            get { return Count == 0; }
        }

        public override object GetItemAt(int index)
        {
            return RootGroup.GetItemAtLinearIndex(index);
        }

        public override int IndexOf(object item)
        {
            return RootGroup.GetLinearIndexOf(item, 0);
        }

        public override bool Contains(object item)
        {
            return IndexOf(item) >= 0;
        }

        protected override IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return GetItemAt(i);
            }
        }

        /// <summary>
        /// The old root then reports itself disconnected, so its late answers are dropped.
        /// </summary>
        protected override void RefreshOverride()
        {
            _runningQueries = 0;
            _rootGroup = CreateNewRootGroup();
            NotifyCollectionChanged();
        }

        internal void NotifyCollectionChanged()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Called on the query thread when a connected group starts a page query.
        /// </summary>
        internal void OnQueryBegin()
        {
            Interlocked.Increment(ref _runningQueries);
        }

        /// <summary>
        /// Called on the dispatcher. When no query is left running the view is reset, so the
        /// rows read the filled pages instead of their placeholders.
        /// </summary>
        internal void OnQueryEnd()
        {
            if (Interlocked.Decrement(ref _runningQueries) == 0)
            {
                NotifyCollectionChanged();
            }
        }
    }
}
