using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace WpfControlLibrary.Data
{
    /// <summary>
    /// A group over a query. A sub-group's query is its parent's narrowed to the sub-group's key;
    /// the root builds its own from the view's source and filter.
    /// </summary>
    public class VirtualizedQueryableCollectionViewGroup : VirtualizedCollectionViewGroup
    {
        private IQueryable _queryable;

        public VirtualizedQueryableCollectionViewGroup(object name, int initialItemsCount, int startGlobalIndex, VirtualizedCollectionViewGroup parent,
            int level, bool isBottomLevel)
            : base(name, initialItemsCount, startGlobalIndex, parent, level, isBottomLevel)
        {
        }

        internal IQueryable GetQueryable()
        {
            return CreateUnsortedFilteredQueryable();
        }

        protected virtual IQueryable CreateUnsortedFilteredQueryable()
        {
            return _queryable;
        }

        /// <summary>
        /// IsConnected asks the parent's GetIsConnected, so a group below the first level answers
        /// for its own parent.
        /// </summary>
        protected override bool GetIsConnected()
        {
            return Parent != null && Parent.IsConnected;
        }

        /// <summary>
        /// A bottom group counts its items, an upper group its sub-groups.
        /// </summary>
        internal override int QueryItemCount()
        {
            return IsBottomLevel ? GetQueryable().Count() : VirtualItems.Count;
        }

        /// <summary>
        /// One sub-group per distinct value of the grouping property, each starting where the
        /// previous one's items end.
        /// </summary>
        protected override void QuerySubCollectionViewGroupList(IList list, GroupDescription subGroupBy, int nextLevel, bool nextLevelIsBottom)
        {
            var queryable = GetQueryable();
            string propertyName = ((PropertyGroupDescription)subGroupBy).PropertyName;
            int startGlobalIndex = StartGlobalIndex;
            foreach (object key in queryable.SelectDistinct(propertyName))
            {
                var subQueryable = queryable.WhereEquals(propertyName, key);
                int itemCount = subQueryable.Count();
                list.Add(new VirtualizedQueryableCollectionViewGroup(key, nextLevelIsBottom ? itemCount : -1, startGlobalIndex, this, nextLevel, nextLevelIsBottom)
                {
                    _queryable = subQueryable
                });
                startGlobalIndex += itemCount;
            }
        }
    }
}
