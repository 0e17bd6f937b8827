/*
 * Keeps a grid's filter state and each column's filter settings as attached dependency property
 * values on the WPF objects themselves. The DataGrid getters and setters are extension methods,
 * while the column setters are plain static methods that take the column. The column getters chain
 * fallbacks, so a column with no names set is known by its SortMemberPath for both ColumnName and
 * PropertyName.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WpfControlLibrary.DataGrid.Filters
{
  /// <summary>
  /// Attached properties that FilterCell and the criteria read. On the DataGrid: the criteria by
  /// column name, the IDataGridFilter its owner hands in, and the clear-all command. On a column:
  /// its ColumnName, PropertyName and FilterType.
  /// </summary>
  public static class DataGridFilterExtensions
  {
    /// <summary>
    /// Registered without metadata, so a grid's value starts as null; GetFilterCriteria relies on
    /// that to spot a grid that has no dictionary yet.
    /// </summary>
    public static readonly DependencyProperty FilterCriteriaProperty =
      DependencyProperty.RegisterAttached("FilterCriteria", typeof(Dictionary<string, IFilterCriterion>), typeof(DataGridFilterExtensions));

    /// <summary>
    /// Stays null until the owner calls SetDataGridFilter, as the example window does with its
    /// RowFilter.
    /// </summary>
    public static readonly DependencyProperty DataGridFilterProperty =
      DependencyProperty.RegisterAttached("DataGridFilter", typeof(IDataGridFilter), typeof(DataGridFilterExtensions));

    public static readonly DependencyProperty ClearAllFiltersCommandProperty =
      DependencyProperty.RegisterAttached("ClearAllFiltersCommand", typeof(ClearAllFiltersCommand), typeof(DataGridFilterExtensions));

    public static readonly DependencyProperty ColumnNameProperty =
      DependencyProperty.RegisterAttached("ColumnName", typeof(string), typeof(DataGridFilterExtensions));

    public static readonly DependencyProperty PropertyNameProperty =
      DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(DataGridFilterExtensions));

    /// <summary>
    /// Columns never given a FilterType read Text, which is the metadata default.
    /// </summary>
    public static readonly DependencyProperty FilterTypeProperty =
      DependencyProperty.RegisterAttached("FilterType", typeof(FilterType), typeof(DataGridFilterExtensions), new PropertyMetadata(FilterType.Text));

    /// <summary>
    /// Created on first use, so every grid has its own dictionary.
    /// </summary>
    public static Dictionary<string, IFilterCriterion> GetFilterCriteria(this System.Windows.Controls.DataGrid dataGrid)
    {
      var criteria = (Dictionary<string, IFilterCriterion>)dataGrid.GetValue(FilterCriteriaProperty);
      if (criteria == null)
      {
        criteria = new Dictionary<string, IFilterCriterion>();
        // Stored on the grid, so later calls for the same grid return this dictionary and see what
        // earlier callers added.
        dataGrid.SetValue(FilterCriteriaProperty, criteria);
      }
      return criteria;
    }

    public static IDataGridFilter GetDataGridFilter(this System.Windows.Controls.DataGrid dataGrid)
    {
      // Null when no filter has been attached.
      return (IDataGridFilter)dataGrid.GetValue(DataGridFilterProperty);
    }

    public static void SetDataGridFilter(this System.Windows.Controls.DataGrid dataGrid, IDataGridFilter value)
    {
      dataGrid.SetValue(DataGridFilterProperty, value);
    }

    public static ClearAllFiltersCommand GetClearAllFiltersCommand(this System.Windows.Controls.DataGrid dataGrid)
    {
      return (ClearAllFiltersCommand)dataGrid.GetValue(ClearAllFiltersCommandProperty);
    }

    public static void SetClearAllFiltersCommand(this System.Windows.Controls.DataGrid dataGrid, ClearAllFiltersCommand value)
    {
      dataGrid.SetValue(ClearAllFiltersCommandProperty, value);
    }

    /// <summary>
    /// Falls back to PropertyName.
    /// </summary>
    public static string ColumnName(this DataGridColumn column)
    {
      // A column bound to "Name" with no names set reports "Name" through PropertyName's own
      // fallback.
      return (string)column.GetValue(ColumnNameProperty) ?? column.PropertyName();
    }

    public static void SetColumnName(DataGridColumn column, string value)
    {
      column.SetValue(ColumnNameProperty, value);
    }

    /// <summary>
    /// Falls back to SortMemberPath, which a bound column takes from its binding path.
    /// </summary>
    public static string PropertyName(this DataGridColumn column)
    {
      // Only a null attached value falls back; an explicitly set empty string is returned as it
      // is.
      return (string)column.GetValue(PropertyNameProperty) ?? column.SortMemberPath;
    }

    public static void SetPropertyName(DataGridColumn column, string value)
    {
      column.SetValue(PropertyNameProperty, value);
    }

    public static FilterType GetFilterType(this DataGridColumn column)
    {
      // The metadata default means an unset column still yields a FilterType, never null.
      return (FilterType)column.GetValue(FilterTypeProperty);
    }

    public static void SetFilterType(DataGridColumn column, FilterType value)
    {
      column.SetValue(FilterTypeProperty, value);
    }
  }
}
