/*
 * Builds a tree of groups in which upper groups hold sub-groups and bottom groups hold a
 * VirtualList of items paged in asynchronously. Sub-groups are created on first access through
 * QuerySubCollectionViewGroupList, one level per group description of the view. A bottom group's
 * page requests become AsyncQueryInfo queries whose callbacks run on the view's dispatcher, fill
 * the VirtualList and report the begin and end of loading to the view. Items are addressed by
 * global index, which counts items only, or by linear index, which also counts one header slot per
 * non-root group and skips the contents of collapsed groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Threading;

namespace WpfControlLibrary.Data
{
	/// <summary>
	/// A node (or leaf) in the logical tree.
	/// </summary>
	public abstract class VirtualizedCollectionViewGroup : CollectionViewGroup
	{
		#region Data members

		private VirtualizedCollectionViewGroup _parent;
		private int _startGlobalIndex;

		private VirtualizedCollectionViewBase _collectionView;
		private int _level;
		private bool _isBotomLevel;
		/// <summary>
		/// -1 means unknown; VirtualItemCount fills it in on first read.
		/// </summary>
		private int _virtualItemCount;
		/// <summary>
		/// The writable list, created lazily by EnsureProtectedVirtualItems: a VirtualList for a
		/// bottom group, otherwise the base class's ProtectedItems filled with sub-groups.
		/// </summary>
		private IList _protectedVirtualItems;
		private IList _virtualItems;
		/// <summary>
		/// The latest queued page query; a new request aborts it.
		/// </summary>
		private AsyncQueryInfo _currentQuery;
		private bool _isExpanded;

		#endregion

		#region Constructors

		/// <summary>
		/// initialItemsCount may be -1 to defer counting. Groups start expanded.
		/// </summary>
		protected VirtualizedCollectionViewGroup(object name, int initialItemsCount, int startGlobalIndex, VirtualizedCollectionViewGroup parent, 
			int level, bool isBottomLevel)
			: base(name)
		{
			_startGlobalIndex = startGlobalIndex;
			_parent = parent;
			_isExpanded = true;
			_level = level;
			_isBotomLevel = isBottomLevel;
			_virtualItemCount = initialItemsCount;
		}

		#endregion

		#region Public properties

		public int ItemCount
		{
			get
			{
				return VirtualItemCount;
			}
		}
		
		public IList Items
		{
			get
			{
				// The same list as VirtualItems: a bottom group's items are a VirtualList, which no
				// ReadOnlyObservableCollection can wrap.
				return VirtualItems;
			}
		}

		public int VirtualItemCount
		{
			get
			{
				// A bottom group takes the count of its VirtualList, which is either the initial
				// count or comes from QueryItemCount; an upper group asks QueryItemCount directly.
				if (_virtualItemCount == -1)
				{
					if (_isBotomLevel)
					{
						EnsureProtectedVirtualItems();
						_virtualItemCount = _protectedVirtualItems.Count;
					}
					else
					{
						_virtualItemCount = QueryItemCount();
					}
				}

				return _virtualItemCount;
			}
		}

        /// <summary>
        /// Calculates the linear count.
        /// </summary>
        /// <remarks>
        /// The LinearCount property is a hierarchical sum of the count of groups and items.
        /// </remarks>
		public int LinearCount
		{
			get
			{               
				// Example: a non-root bottom group with 5 items counts 6 when expanded and 1 when
				// collapsed. A root over two such groups with 5 and 3 items counts 6 + 4 = 10.
				int extraItem = _parent == null ? 0 : 1; // Do not count the root group.

				if (_isExpanded) // if IsExpanded = false the whole node "collapses" and only the header appears.
				{
					if (_isBotomLevel)
					{
						extraItem = VirtualItemCount + extraItem; // Fast
					}
					else
					{
						// An upper group's total is recomputed by visiting every sub-group on each
						// read.
						foreach (VirtualizedCollectionViewGroup child in VirtualItems) // Slow
						{
							extraItem += child.LinearCount;
						}
					}
				}

				return extraItem;
			}
		}

		public bool IsExpanded
		{
			get
			{ 				
				return _isExpanded;
			}
			set
			{
				// The root cannot be collapsed. The view is notified because every linear index
				// after this group shifts.
				if (_parent != null && value != _isExpanded)
				{
					_isExpanded = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsExpanded"));
					this.CollectionView.NotifyCollectionChanged();
				}
			}
		}

		public IList VirtualItems
		{
			get
			{
				// Built once and cached. For a bottom group this is the VirtualList itself; for an
				// upper group it is a read-only wrapper over ProtectedItems.
				if (_virtualItems == null)
				{
					EnsureProtectedVirtualItems();

					// Make it Read-Only so that whomever uses it does not modify the items
					var observable = _protectedVirtualItems as ObservableCollection<object>;
					if (observable != null)
						_virtualItems = new ReadOnlyObservableCollection<object>(observable);
					else
						_virtualItems = _protectedVirtualItems; // we could not wrap it, for whatever reason.
				}
            
				return _virtualItems;
			}
		}

		public override bool IsBottomLevel
		{
			get { return _isBotomLevel; }
		}

		internal virtual bool IsConnected
		{
			get
			{
				// The connection state is decided by the parent's GetIsConnected, or by the
				// group's own when it has no parent. The base version reports false.
				if (_parent != null)
					return _parent.GetIsConnected();
				else
					return GetIsConnected();
			}
		}

		protected virtual bool GetIsConnected()
		{
			return false;
		}
        
		private void EnsureProtectedVirtualItems()
		{
			if (_protectedVirtualItems != null)
				return;
            
			if (_isBotomLevel)
			{
                _protectedVirtualItems = CreateNewVirtualList();
			}
			else
			{
                // Sub-groups use the next group description and are bottom groups when that
                // description is the last one. They are added to ProtectedItems, which then serves
                // as this group's list.
                int groupCount = CollectionView.GroupDescriptions.Count;
                int nextLevel = _level + 1;
				GroupDescription subGroupBy = CollectionView.GroupDescriptions[nextLevel];
                bool nextLevelIsBottom = nextLevel == groupCount - 1;

                QuerySubCollectionViewGroupList(ProtectedItems, subGroupBy, nextLevel, nextLevelIsBottom);
                _protectedVirtualItems = ProtectedItems;
			}
		}

		private VirtualList CreateNewVirtualList()
		{
                // The list starts with this group's known count or -1. It calls back into this
                // group for the count and for each page, and takes its provider from the view's
                // root group.
                return new VirtualList(CollectionView.RootGroup.GetDataProvider(), _virtualItemCount) { CountFunc = QueryItemCount, LoadItems = QueryItems };
		}

        protected virtual void QueryItems(int startIndex, int length)
        {
            // Queue up the new range for processing
            var dataProvider = GetDataProvider();

            bool doCommand = true;
            // A request with the same start index as a query that is still running is dropped, so
            // repeated reads of one unloaded page queue only one query.
            if (_currentQuery != null && _currentQuery.ShouldAbort == false)
            {
                if (_currentQuery.StartIndex == startIndex)
                {
                    doCommand = false;
                }
            }

            if (dataProvider != null && doCommand)
            {               
                var q = new AsyncQueryInfo(CollectionView.Dispatcher, // Collection dispatcher to insert the data to the collection. This is on the UI thread.
                    AsyncOnBeginQuery,
                    AsyncOnAbortQuery,
                    AsyncOnEndQuery,
                    AsyncOnQueryError,
                    AsyncOnAborted,
                    startIndex, length);

                // The previous query is aborted before the new one is queued, so only the latest
                // page request is meant to complete.
                if (_currentQuery != null)
                {
                    _currentQuery.AbortQuery();
                }
                _currentQuery = q;

                q.QueueQuery();
            }
        }

        protected virtual void AsyncOnAborted(AsyncQueryInfo queryInfo)
        {
            queryInfo.Dispose();

            if (IsConnected)
            {
                CollectionView.OnQueryEnd();
            }
        }

        protected virtual void AsyncOnQueryError(AsyncQueryInfo queryInfo)
        {
            queryInfo.Dispose();

            if (IsConnected)
            {
                CollectionView.OnQueryEnd();
            }
        }

        /// <summary>
        /// The items go into the VirtualList at the query's StartIndex, which is the page start
        /// that LoadPage passed in and which decides the page slot they fill.
        /// </summary>
        protected virtual void AsyncOnEndQuery(AsyncQueryInfo queryInfo, object[] items)
        {
            queryInfo.Dispose();

            (_protectedVirtualItems as VirtualList).FillItems(queryInfo.StartIndex, items);

            if (IsConnected)
            {
                CollectionView.OnQueryEnd();
            }
        }

        protected virtual void AsyncOnAbortQuery(AsyncQueryInfo queryInfo)
        {
            queryInfo.Dispose();

            if (IsConnected)
            {
                CollectionView.OnQueryEnd();
            }
        }

        /// <summary>
        /// The provider is asked for data only while the group is connected. OnQueryBegin here
        /// pairs with the end, error and abort callbacks, each of which disposes the query and,
        /// when connected, calls OnQueryEnd.
        /// </summary>
        protected virtual void AsyncOnBeginQuery(AsyncQueryInfo queryInfo)
        {
            if (IsConnected)
            {
                CollectionView.OnQueryBegin();

                var dataProvider = GetDataProvider();
                dataProvider.OnQueryData(this, queryInfo);
            }
        }

        internal abstract int QueryItemCount();

        protected abstract void QuerySubCollectionViewGroupList(IList list, GroupDescription subGroupBy, int nextLevel, bool nextLevelIsBottom);

        /// <summary>
        /// Walks up the parent chain; this base version needs a parent to ask.
        /// </summary>
        protected virtual IDataProvider GetDataProvider()
        {
            return _parent.GetDataProvider();
        }

		#endregion

		#region Internal properties

		internal int Level
		{
			get { return _level; }
		}

		protected VirtualizedCollectionViewBase CollectionView
		{
			get
			{
				if (_collectionView == null)
				{
					_collectionView = GetCollectionView();
				}

				return _collectionView;
			}
		}

		/// <summary>
		/// Resolved through the parent and cached by CollectionView; a group with no parent gets
		/// null here.
		/// </summary>
		protected virtual VirtualizedCollectionViewBase GetCollectionView()
		{
			if (_parent != null)
				return _parent.CollectionView;
			else
				return null;
		}

		internal int StartGlobalIndex
		{
			get { return _startGlobalIndex; }
		}

        internal VirtualizedCollectionViewGroup Parent
        {
            get { return _parent; }
        }

		#endregion

		/// <summary>
		/// Descends by subtracting each sub-group's VirtualItemCount until the index falls inside
		/// one, then applies the function to the remaining index in the bottom group. With bottom
		/// sub-groups of 5 and 3 items, index 6 skips the first (6 - 5 = 1) and maps to item 1 of
		/// the second. An index past the end throws ArgumentOutOfRangeException.
		/// </summary>
		private object OperateOnGlobalIndex(int index, Func<int, VirtualizedCollectionViewGroup,object> function)
		{
            EnsureProtectedVirtualItems();

            if (IsBottomLevel)
                return function(index, this);
            else
            {
                int count = _protectedVirtualItems.Count;
                for (int i = 0; i < count; i++)
                {
                    VirtualizedCollectionViewGroup item = _protectedVirtualItems[i] as VirtualizedCollectionViewGroup;
                    if (item == null)
                        throw new InvalidOperationException("Sub-group cannot be null.");

                    int itemCount = item.VirtualItemCount;
                    if (index < itemCount)
                        return item.OperateOnGlobalIndex(index, function);

                    index -= itemCount;
                }
                throw new ArgumentOutOfRangeException("index");
            }
		}

        internal object GetItemAtGlobalIndex(int globalIndex)
        {
            Func<int, VirtualizedCollectionViewGroup, object> function = (int localIndex, VirtualizedCollectionViewGroup cvg) => cvg._protectedVirtualItems[localIndex];
            return OperateOnGlobalIndex(globalIndex, function);
        }

		/// <summary>
		/// Looks only in lists that are already built: a bottom group without its list returns -1,
		/// and VirtualList.IndexOf sees only cached pages. A hit returns the local index plus the
		/// group's StartGlobalIndex.
		/// </summary>
		internal virtual int GetGlobalIndexOf(object item)
		{
			if (_isBotomLevel)
			{
				if (_protectedVirtualItems != null)
				{
					int localIndex = _protectedVirtualItems.IndexOf(item);
					if (localIndex > -1)
					{
						return localIndex + this.StartGlobalIndex; // local index + start index
					}
				}
			}
			else
			{
				int count = _protectedVirtualItems.Count;
				for (int i = 0; i < count; i++)
				{
					VirtualizedCollectionViewGroup vcvg = _protectedVirtualItems[i] as VirtualizedCollectionViewGroup;
					if (vcvg == null)
						throw new InvalidOperationException("Sub-group cannot be null.");

					int localIndex = vcvg.GetGlobalIndexOf(item);
					if (localIndex > -1)
						return localIndex;
				}
			}

			return -1;
		}

        public IEnumerator GetLeafEnumerator()
        {
            return null;
        }

		/// <summary>
		/// Returns the item at the specified linear index.
		/// </summary>
		/// <param name="index">Non-negative number representing the linear index.</param>
		/// <returns>Actual item, cannot be null.</returns>
		/// <remarks>Linear index includes the nested groups.</remarks>
		private object OperateOnLinearIndex(int index, Func<int, VirtualizedCollectionViewGroup,object> function)
		{
            // Within each sub-group's LinearCount range, offset 0 is the sub-group's header, so
            // the group itself is returned; other offsets are reduced by 1 and passed down. With
            // bottom sub-groups of 5 and 3 items (LinearCount 6 and 4), index 6 returns the second
            // group, and index 7 skips the first (7 - 6 = 1) and maps to item 0 of the second.
            EnsureProtectedVirtualItems();

            if (IsBottomLevel)
                return function(index, this);
            else
            {
                int count = _protectedVirtualItems.Count;
                for (int i = 0; i < count; i++)
                {
					VirtualizedCollectionViewGroup subGroup = _protectedVirtualItems[i] as VirtualizedCollectionViewGroup;
					if (subGroup == null)
						throw new InvalidOperationException("Sub-group cannot be null.");

					int subCount = subGroup.LinearCount;
                    if (index < subCount)
                    {
						if (index == 0)
							return subGroup; // return our group by index; 

						return subGroup.OperateOnLinearIndex(index - 1, function); // "-1" requerid because the sub group has the group index +1 which we must adjust for.
	                }
                    index -= subCount;
                }
                throw new ArgumentOutOfRangeException("index");
            }
        }

        internal object GetItemAtLinearIndex(int linearIndex)
        {
            Func<int, VirtualizedCollectionViewGroup, object> function = (int localIndex, VirtualizedCollectionViewGroup cvg) => cvg._protectedVirtualItems[localIndex];
            return OperateOnLinearIndex(linearIndex, function);
        }

		/// <summary>
		/// Inverse of OperateOnLinearIndex: startLinearIndex advances by each earlier sub-group's
		/// LinearCount, and 1 is added for the header of the sub-group that holds the item. In the
		/// same example, item 0 of the second group gives 0 + 6 + 1 = 7.
		/// </summary>
		internal virtual int GetLinearIndexOf(object item, int startLinearIndex)
		{
			if (_isBotomLevel)
			{
				if (_protectedVirtualItems != null)
				{
					int localIndex = _protectedVirtualItems.IndexOf(item);
					if (localIndex > -1)
					{
						return localIndex + startLinearIndex; // local index + start index
					}
				}
			}
			else
			{
				int count = _protectedVirtualItems.Count;
				for (int i = 0; i < count; i++)
				{
					VirtualizedCollectionViewGroup vcvg = _protectedVirtualItems[i] as VirtualizedCollectionViewGroup;
					if (vcvg == null)
						throw new InvalidOperationException("Sub-group cannot be null.");

					int localIndex = vcvg.GetLinearIndexOf(item, startLinearIndex);
					if (localIndex > -1)
						return localIndex + 1; // "+1" is requerid as the sub group startLinearIndex of 0 contains the group index 

					startLinearIndex += vcvg.LinearCount;
				}
			}

			return -1;
		}

		/// <summary>
		/// Collects bottom groups depth-first, in the order of each level's sub-group list.
		/// </summary>
		internal void AddLeaves(List<VirtualizedCollectionViewGroup> leaves)
		{
			if (IsBottomLevel)
			{
				leaves.Add(this);
			}
			else
			{
				foreach (VirtualizedCollectionViewGroup subGroup in _protectedVirtualItems)
				{
					subGroup.AddLeaves(leaves);
				}
			}
		}
	}
}
