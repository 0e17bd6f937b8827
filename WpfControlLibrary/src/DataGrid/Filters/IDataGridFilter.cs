namespace WpfControlLibrary.DataGrid.Filters
{
  /// <summary>
  /// Supplied by the grid's owner (attached to the DataGrid through DataGridFilterExtensions) and
  /// told each column's filter text. An empty text removes the filter on that property.
  /// </summary>
  public interface IDataGridFilter
  {
    void SetFilter(string propertyName, string filterExpression);
  }
}
