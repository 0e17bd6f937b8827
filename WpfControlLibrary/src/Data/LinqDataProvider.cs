namespace WpfControlLibrary.Data
{
    /// <summary>
    /// Reads a page from a group's query. The lock is shared by every root of one view, so the
    /// source is queried by one page request at a time.
    /// </summary>
    public class LinqDataProvider : IDataProvider
    {
        private readonly object _syncRoot;

        public LinqDataProvider(object pageManagerSyncRoot)
        {
            _syncRoot = pageManagerSyncRoot;
        }

        public void OnQueryData(object group, AsyncQueryInfo queryInfo)
        {
            object[] items;
            lock (_syncRoot)
            {
                // A query superseded while waiting for the lock is not run.
                if (queryInfo.ShouldAbort)
                {
                    queryInfo.QueryAborted();
                    return;
                }
                items = ((VirtualizedQueryableCollectionViewGroup)group).GetQueryable().GetPage(queryInfo.StartIndex, queryInfo.Length);
            }
            queryInfo.EndQuery(items);
        }
    }
}
