/*
 * Supplies a collection view over an IQueryable. The total count and item type come straight from
 * the query. Each root group it creates receives the view, one shared lock object, and a flag
 * saying whether the view has no group descriptions.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WpfControlLibrary.Data
{
    public class VirtualizedQueryableCollectionView : VirtualizedCollectionViewBase
    {
        private IQueryable _queryable;
        private object _pageManagerSyncRoot;


		public VirtualizedQueryableCollectionView(IQueryable queryable)
		{
			_queryable = queryable;
            _pageManagerSyncRoot = new object();
        }

		public IQueryable QueryableSource
        {
            get { return _queryable; }
        }

        /// <summary>
        /// Count() runs the query through its provider each time the count is asked for.
        /// </summary>
        protected override int QuerySourceCount()
        {
            return _queryable.Count(); 
        }

        public override Type ItemType
        {
            get { return _queryable.ElementType; }
        }

        internal override VirtualizedCollectionViewGroup CreateNewRootGroup()
        {
            // With no group descriptions, the root group is itself the bottom level that holds the
            // items.
            return new VirtualizedQueryableCollectionViewGroupRoot(this, _pageManagerSyncRoot, GroupDescriptions == null || GroupDescriptions.Count == 0);
        }
    }
}
