/*
 * Filters a column by a free-text expression, which is pushed to the IDataGridFilter as soon as
 * FilterExpression is set. The column's FilterType selects a list of predefined expressions.
 * ApplyFilter turns the chosen one into text. Initialize clears the choice and the values typed
 * into those expressions.
 */
#region

using System.Collections.Generic;
using System.Windows.Controls;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class ExpressionFilterCriterion : FilterCriterion, IInitializable
  {
    string _filterExpression;
    /// <summary>
    /// Holds the registry's shared objects, not copies. Fill appends, so each SetDataGridFilter
    /// call adds the type's set again.
    /// </summary>
    readonly List<PredefinedFilterExpression> _predefinedExpressions = new List<PredefinedFilterExpression>();
    PredefinedFilterExpression _selectedExpression;
    IDataGridFilter _dataGridFilter;
    string _propertyName;
    public string FilterExpression
    {
      get { return _filterExpression; }
      set
      {
        _filterExpression = value;
        ApplyFilterExpression();
        RaisePropertyChanged("FilterExpression");
      }
    }

    private void ApplyFilterExpression()
    {
      // Until SetDataGridFilter has supplied a filter and a property name, the expression is only
      // stored.
      if (_dataGridFilter != null && !string.IsNullOrEmpty(_propertyName))
      {
        _dataGridFilter.SetFilter(_propertyName, _filterExpression);
      }
    }

    public List<PredefinedFilterExpression> PredefinedExpressions
    {
      get { return _predefinedExpressions; }
    }

    public PredefinedFilterExpression SelectedExpression
    {
      get { return _selectedExpression; }
      set
      {
        // A non-editable choice is stored without a change notification. Null and editable choices
        // do raise one.
        if (value != null && !value.IsEditable)
        {
          _selectedExpression = value;
        }
        else
        {
          _selectedExpression = value;
          RaisePropertyChanged("SelectedExpression");
        }
      }
    }

    public override void Clear()
    {
      FilterExpression = string.Empty;
    }

    public override bool IsActive()
    {
      return !string.IsNullOrEmpty(FilterExpression);
    }

    public override void SetDataGridFilter(IDataGridFilter value, string propertyName, DataGridColumn column)
    {
      _dataGridFilter = value;
      _propertyName = propertyName;
      FilterType filterType = column.GetFilterType();
      PredefinedFilterExpression.Fill(filterType, _predefinedExpressions);
    }

    public override void Load(string filterInfo)
    {
      FilterExpression = filterInfo;
    }

    public override string Save()
    {
      return FilterExpression;
    }

    /// <summary>
    /// Typed text is already live through the setter, so this acts only on a chosen predefined
    /// expression. Example: BeginsWith with Value "ab" sets FilterExpression to "ab*", then the
    /// choice is dropped.
    /// </summary>
    public override void ApplyFilter()
    {
      if (SelectedExpression != null)
      {
        FilterExpression = SelectedExpression.GetFilterExpression();
        SelectedExpression = null;
      }
    }

    public void Initialize()
    {
      SelectedExpression = null;
      // These objects are shared, so this also resets what other criteria of the same filter type
      // show.
      _predefinedExpressions.ForEach(e => e.Initialize());
    }
  }
}
