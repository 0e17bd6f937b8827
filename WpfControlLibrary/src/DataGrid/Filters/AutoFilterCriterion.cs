/*
 * Shows a column's distinct values as a tick list and turns the ticked ones into a grid filter.
 * SetDataGridFilter reads the list from the column's DistinctValues attached property. It then
 * calls Clear, which ticks everything and applies it. ApplyFilter copies the ticks into each
 * value's IsApplied and pushes them to the IDataGridFilter. Initialize restores ticks from
 * IsApplied, which drops edits that were never applied.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class AutoFilterCriterion : FilterCriterion, IInitializable
  {
    ObservableCollection<FilterValue> _distinctValues = new ObservableCollection<FilterValue>();
    /// <summary>
    /// Attached to a DataGridColumn to supply the values offered for it. The criterion reads it
    /// only in SetDataGridFilter, so assigning a different collection later does not reach a
    /// criterion that is already set up.
    /// </summary>
    public static readonly DependencyProperty DistinctValuesProperty =
      DependencyProperty.RegisterAttached("DistinctValues",
      typeof (ObservableCollection<FilterValue>),
      typeof (AutoFilterCriterion),
      new FrameworkPropertyMetadata(OnDistinctValuesChanged));

    public static ObservableCollection<FilterValue> GetDistinctValues(DependencyObject obj)
    {
      return (ObservableCollection<FilterValue>) obj.GetValue(DistinctValuesProperty);
    }

    public static void SetDistinctValues(DependencyObject obj, ObservableCollection<FilterValue> value)
    {
      obj.SetValue(DistinctValuesProperty, value);
    }

    private static void OnDistinctValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    IDataGridFilter _dataGridFilter;
    string _propertyName;
    bool _allValuesSelected;

    /// <summary>
    /// Setting true ticks every value but does not apply anything, and setting false leaves the
    /// ticks as they are. While the flag is true, ApplyFilter reports All whatever the ticks are.
    /// </summary>
    public bool AllValuesSelected
    {
      get { return _allValuesSelected; }
      set
      {
        _allValuesSelected = value;
        if (_allValuesSelected)
        {
          SelectAll();
        }
        RaisePropertyChanged("AllValuesSelected");
      }
    }

    private void SetAllText()
    {
      SelectedValuesText = "All";
    }

    private void SelectAll()
    {
      if (_distinctValues != null)
      {
        foreach (FilterValue fv in _distinctValues)
        {
          fv.IsSelected = true;
        }
      }
    }

    public ObservableCollection<FilterValue> DistinctValuesSource
    {
      get { return _distinctValues; }
      set
      {
        _distinctValues = value;
        RaisePropertyChanged("DistinctValuesSource");
      }
    }

    public override void Clear()
    {
      AllValuesSelected = true;
      ApplyFilter();
    }

    /// <summary>
    /// Walks the values once. Each value's IsSelected is copied into IsApplied, and the walk notes
    /// whether any value is unticked. Unless AllValuesSelected is set, the walk also joins the
    /// ticked display values and filter values with commas, in list order. Example: items A/a, B/b
    /// and C/c with A and C ticked give the text "A,C" and the filter "a,c".
    /// </summary>
    public override void ApplyFilter()
    {
      StringBuilder displayValueBuilder = null;
      StringBuilder valueBuilder = null;
      bool allSelected = true;
      foreach (FilterValue fv in _distinctValues)
      {
        fv.IsApplied = fv.IsSelected;
        if (!fv.IsSelected)
        {
          allSelected = false;
        }
        if (!AllValuesSelected && fv.IsSelected)
        {
          if (displayValueBuilder == null)
          {
            displayValueBuilder = new StringBuilder(fv.DisplayValue);
            valueBuilder = new StringBuilder(fv.Value);
          }
          else
          {
            displayValueBuilder.Append(",").Append(fv.DisplayValue);
            valueBuilder.Append(",").Append(fv.Value);
          }
        }
      }
      // When nothing is ticked and AllValuesSelected is false, neither branch runs, so
      // SelectedValuesText and the grid filter keep their earlier values.
      if (AllValuesSelected || allSelected)
      {
        SelectedValuesText = "All";
        if (_dataGridFilter != null)
        {
          _dataGridFilter.SetFilter(_propertyName, string.Empty);
        }
      }
      else if (displayValueBuilder != null)
      {
        SelectedValuesText = displayValueBuilder.ToString();
        if (_dataGridFilter != null)
        {
          _dataGridFilter.SetFilter(_propertyName, valueBuilder.ToString());
        }
      }
    }

    /// <summary>
    /// Compares the summary text, so a text that is still null before the first ApplyFilter counts
    /// as active.
    /// </summary>
    public override bool IsActive()
    {
      return SelectedValuesText != "All";
    }

    /// <summary>
    /// The list must be in place before Clear, because Clear ticks and applies it. A column without
    /// DistinctValues gets an empty list, which applies as All with an empty filter.
    /// </summary>
    public override void SetDataGridFilter(IDataGridFilter value, string propertyName, DataGridColumn column)
    {
      _dataGridFilter = value;
      _propertyName = propertyName;
      ObservableCollection<FilterValue> values = GetDistinctValues(column);
      if (values == null)
      {
        values = new ObservableCollection<FilterValue>();
      }
      DistinctValuesSource = values;
      Clear();
    }

    string _selectedValuesText;
    public string SelectedValuesText
    {
      get { return _selectedValuesText; }
      set
      {
        _selectedValuesText = value;
        RaisePropertyChanged("SelectedValuesText");
      }
    }

    /// <summary>
    /// Compares trimmed comma-separated entries with DisplayValue, which is the format Save
    /// produces. The loaded ticks replace the all-selected state that Clear set.
    /// </summary>
    public override void Load(string filterInfo)
    {
      // The flag is cleared first so the SelectAll path cannot override the loaded ticks. Matching
      // against DisplayValue is exact and case-sensitive, and entries with no match are ignored.
      AllValuesSelected = false;
      string[] valuesInfo = filterInfo.Split(',');
      var values = new List<string>(from v in valuesInfo select v.Trim());
      foreach (FilterValue fv in DistinctValuesSource)
      {
        fv.IsSelected = values.Contains(fv.DisplayValue);
      }
      ApplyFilter();
    }

    /// <summary>
    /// An unfiltered column saves as All, and a filtered one saves as its comma-joined display
    /// values.
    /// </summary>
    public override string Save()
    {
      return SelectedValuesText;
    }

    /// <summary>
    /// FilterCell calls this when the drop-down closes. It restores the ticks from the last
    /// ApplyFilter.
    /// </summary>
    public void Initialize()
    {
      foreach (FilterValue fv in _distinctValues)
      {
        fv.IsSelected = fv.IsApplied;
      }
    }
  }
}
