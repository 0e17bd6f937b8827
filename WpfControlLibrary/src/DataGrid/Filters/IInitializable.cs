namespace WpfControlLibrary.DataGrid.Filters
{
  /// <summary>
  /// Reset when a filter drop-down closes.
  /// </summary>
  public interface IInitializable
  {
    void Initialize();
  }
}
