namespace WpfControlLibrary.Data
{
    /// <summary>
    /// Runs a group's page query. Called on the query thread; the result goes back through the
    /// AsyncQueryInfo.
    /// </summary>
    public interface IDataProvider
    {
        void OnQueryData(VirtualizedCollectionViewGroup group, AsyncQueryInfo queryInfo);
    }
}
