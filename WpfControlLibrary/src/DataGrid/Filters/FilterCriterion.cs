/*
 * Base for criteria, pairing change notification with the abstract IFilterCriterion members that
 * each subclass must supply.
 */
#region

using System.Windows.Controls;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public abstract class FilterCriterion : NotificationObject, IFilterCriterion
  {
    public abstract void Clear();

    public abstract void ApplyFilter();

    public abstract bool IsActive();

    public abstract void SetDataGridFilter(IDataGridFilter value, string propertyName, DataGridColumn column);

    public abstract void Load(string filterInfo);

    public abstract string Save();
  }
}
