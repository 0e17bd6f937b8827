using System.Windows.Controls;

namespace WpfControlLibrary.DataGrid.Filters
{
  /// <summary>
  /// The filter a FilterCell shows for one column.
  /// </summary>
  public interface IFilterCriterion
  {
    void Clear();

    void ApplyFilter();

    bool IsActive();

    void SetDataGridFilter(IDataGridFilter value, string propertyName, DataGridColumn column);

    void Load(string filterInfo);

    string Save();
  }
}
