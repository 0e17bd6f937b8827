/*
 * Roots a queryable view's group tree: it keeps the view and the view's source, and it builds the
 * filtered query from them. GetIsConnected compares against the view's current RootGroup, so the
 * root stays live only while the view still holds it. Each root owns a LinqDataProvider built on
 * the sync root it is given.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;

namespace WpfControlLibrary.Data
{
	public class VirtualizedQueryableCollectionViewGroupRoot : VirtualizedQueryableCollectionViewGroup
	{
		private VirtualizedQueryableCollectionView _parentCollectionView;
		private IQueryable _queryableSource;
		private LinqDataProvider _dataProvider;
        private IQueryable _unsortedFilteredQueryableSource;

		/// <summary>
		/// The base gets no name, no parent, level -1, start index 0 and count -1. The source is
		/// read once here, so later changes to the view's QueryableSource do not reach this root.
		/// </summary>
		public VirtualizedQueryableCollectionViewGroupRoot(VirtualizedQueryableCollectionView collectionView, object pageManagerSyncRoot, bool isBottomLevel)
			: base(null, -1, 0, null, -1, isBottomLevel)
		{
			_parentCollectionView = collectionView;
			_queryableSource = collectionView.QueryableSource;
			// Each root makes its own provider, but all of them lock on the sync root the caller
			// passes in.
			_dataProvider = new LinqDataProvider(pageManagerSyncRoot);
		}

		protected override VirtualizedCollectionViewBase GetCollectionView()
		{
			return _parentCollectionView;
		}

		protected override IDataProvider GetDataProvider()
		{
            return _dataProvider;
		}

		protected override bool GetIsConnected()
		{
			// A root that has been replaced on the view reports itself disconnected, so late query
			// callbacks from it do not reach the view.
			return CollectionView.RootGroup == this;
		}

		internal override int GetGlobalIndexOf(object item)
		{
			return base.GetGlobalIndexOf(item);
		}

        protected override IQueryable CreateUnsortedFilteredQueryable()
        {
            // The filtered query is built once and cached. A filter set after this point does not
            // change this root's query.
            if (_unsortedFilteredQueryableSource == null && _queryableSource != null)
            {
                var parameterExpression = _queryableSource.CreateParameterExpression();
                var filterExpression = GetFilterCriterionsExpression(_queryableSource, parameterExpression);
                _unsortedFilteredQueryableSource = (filterExpression != null) ?
                    _queryableSource.WhereFilter(filterExpression) :
                    _queryableSource;
            }
            // With no source this stays null and is rebuilt on every call.
            return _unsortedFilteredQueryableSource;
        }

        private Expression GetAutoFilterValuesExpression(IQueryable queryableSource, ParameterExpression parameterExpression)
        {
                return null;
        }

        private LambdaExpression GetFilterCriterionsExpression(IQueryable queryableSource, ParameterExpression parameterExpression)
        {
            // CollectionView resolves to the view given to the constructor, and its Filter is used
            // as the where-lambda unchanged.
            var activeFilter = CollectionView as IFilterableCollection;
            if (activeFilter.Filter != null)
            {
                return activeFilter.Filter;               
            }
            return null; 
        }
	}
}
