namespace WpfControlLibrary.Data
{
    /// <summary>
    /// Placeholder shown for an item whose page has not been loaded yet.
    /// </summary>
    public class EmptyDataItem
    {
    }
}
