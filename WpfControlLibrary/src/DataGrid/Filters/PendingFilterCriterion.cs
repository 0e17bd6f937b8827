/*
 * A criterion that only keeps the text passed to Load and returns it from Save. It is never active
 * and its other members do nothing. SetFilterCriterion copies that text into the next criterion
 * registered under the same column.
 */
using System.Windows.Controls;

namespace WpfControlLibrary.DataGrid.Filters
{
  public class PendingFilterCriterion : IFilterCriterion
  {
    string _filterInfo;
    public void Clear()
    {
    }

    public void ApplyFilter()
    {
    }

    public bool IsActive()
    {
      return false;
    }

    public void SetDataGridFilter(IDataGridFilter value, string propertyName, DataGridColumn column)
    {
    }

    public void Load(string filterInfo)
    {
      _filterInfo = filterInfo;
    }

    public string Save()
    {
      return _filterInfo;
    }
  }
}
