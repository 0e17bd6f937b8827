namespace WpfControlLibrary.Data
{
    /// <summary>
    /// Runs a group's page query. Called on the query thread; the result goes back through the
    /// AsyncQueryInfo.
    /// </summary>
    public interface IDataProvider
    {
        /// <param name="group">The VirtualizedCollectionViewGroup asking. Typed object so that the
        /// interface (and VirtualList, which holds one) loads where WPF's group types are missing.</param>
        void OnQueryData(object group, AsyncQueryInfo queryInfo);
    }
}
