/*
 * Hosts a column's filter criterion inside its DataGrid header. On Loaded it finds the header and
 * grid among its visual parents. It picks a criterion from the column's FilterCriterionType, wires
 * that criterion to the grid's IDataGridFilter and registers it under the column name. Apply and
 * clear run through routed commands and a grid-wide clear-all command. Closing the drop-down calls
 * Initialize on the criterion, so edits that were not applied are discarded. Unloaded undoes the
 * Loaded setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

#pragma warning disable 1591 // Commenting is not required for internal classes

namespace WpfControlLibrary.DataGrid.Filters
{
  public class FilterCell : ContentControl
  {
    /// <summary>
    /// Bound per class in the static constructor. Apply also closes the drop-down, and Clear is
    /// enabled only while the criterion reports itself active.
    /// </summary>
    public static RoutedUICommand ApplyFilterCommand = new RoutedUICommand();
    public static RoutedUICommand ClearFilterCommand = new RoutedUICommand();
    public static readonly DependencyProperty FilterCriterionTypeProperty;
    public static readonly DependencyProperty FilterCriterionProperty;
    public static readonly DependencyProperty CustomFilterCriterionProperty;
    public static readonly DependencyProperty IsDropDownOpenProperty;
    
    private System.Windows.Controls.DataGrid _assignedDataGrid;
    private DataGridColumnHeader _assignedDataGridColumnHeader;
    private IFilterCriterion _filterCriterion;
    private string _columnName;

    static FilterCell()
    {
      // A column that does not set this attached property gets an expression criterion.
      FilterCriterionTypeProperty = DependencyProperty.RegisterAttached("FilterCriterionType",
        typeof(FilterCriterionType),
        typeof(FilterCell),
        new FrameworkPropertyMetadata(FilterCriterionType.Expression));

      FilterCriterionProperty = DependencyProperty.RegisterAttached("FilterCriterion",
        typeof(IFilterCriterion),
        typeof(FilterCell));

      // Set through a binding only in the Custom case. It lets a criterion that is attached to the
      // column later still reach SetFilterCriterion.
      CustomFilterCriterionProperty = DependencyProperty.Register("CustomFilterCriterion",
        typeof(Object),
        typeof(FilterCell),
        new FrameworkPropertyMetadata(OnCustomFilterCriterionChanged));

      IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen",
        typeof(bool),
        typeof(FilterCell),
        new FrameworkPropertyMetadata(OnIsDropDownOpenChanged));

      CommandManager.RegisterClassCommandBinding(typeof(FilterCell),
        new CommandBinding(ApplyFilterCommand, OnExecutedApplyFilter));

      CommandManager.RegisterClassCommandBinding(typeof(FilterCell),
        new CommandBinding(ClearFilterCommand, OnExecutedClearFilter, OnCanExecuteClearFilter));

    }

    public FilterCell()
    {
      this.Loaded += HandleFilterCellLoaded;
      this.Unloaded += HandleFilterCellUnloaded;
    }

    /// <summary>
    /// Guards against a second Loaded hooking the same handlers twice. It stays false when no
    /// header was found, so a later Loaded retries.
    /// </summary>
    private bool _isLoaded = false;

    /// <summary>
    /// Attached properties
    /// </summary>
    
    public static FilterCriterionType GetFilterCriterionType(DependencyObject obj)
    {
      return (FilterCriterionType) obj.GetValue(FilterCriterionTypeProperty);
    }

    public static void SetFilterCriterionType(DependencyObject obj, FilterCriterionType value)
    {
      obj.SetValue(FilterCriterionTypeProperty, value);
    }

    public static IFilterCriterion GetFilterCriterion(DependencyObject obj)
    {
      return (IFilterCriterion) obj.GetValue(FilterCriterionProperty);
    }

    public static void SetFilterCriterion(DependencyObject obj, IFilterCriterion value)
    {
      obj.SetValue(FilterCriterionProperty, value);
    }

    public Object CustomFilterCriterion
    {
      get { return GetValue(CustomFilterCriterionProperty); }
      set { SetValue(CustomFilterCriterionProperty, value); }
    }

    private static void OnCustomFilterCriterionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FilterCell cell = (d as FilterCell);
      cell.SetFilterCriterion(e.NewValue);
    }

    public bool IsDropDownOpen
    {
      get { return (bool)GetValue(IsDropDownOpenProperty); }
      set { SetValue(IsDropDownOpenProperty, value); }
    }

    private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FilterCell cell = (d as FilterCell);
      bool isDropDownOpen = (bool)e.NewValue;
      cell.OnIsDropDownChanged(isDropDownOpen);
    }

    /// <summary>
    /// Only closing matters. For an auto criterion it brings back the applied ticks; for an
    /// expression criterion it clears the choice and the entered values.
    /// </summary>
    void OnIsDropDownChanged(bool isDropDownOpen)
    {
      if (!isDropDownOpen)
      {
        IInitializable i = _filterCriterion as IInitializable;
        if (i != null)
        {
          i.Initialize();
        }
      }
    }

    private static void OnExecutedApplyFilter(object sender, ExecutedRoutedEventArgs e)
    {
      FilterCell filter = (sender as FilterCell);
      filter.OnExecutedApplyFilter();
    }

    private static void OnExecutedClearFilter(object sender, ExecutedRoutedEventArgs e)
    {
      FilterCell filter = (sender as FilterCell);
      filter.OnExecutedClearFilter();
    }

    private static void OnCanExecuteClearFilter(object sender, CanExecuteRoutedEventArgs e)
    {
      FilterCell filter = (sender as FilterCell);
      e.CanExecute = filter.CanExecuteClearFilter();
    }

    /// <summary>
    /// Feeds the routed ClearFilterCommand; ClearFilterCanExecute does the same check for the
    /// grid-wide command.
    /// </summary>
    private bool CanExecuteClearFilter()
    {
      return _filterCriterion != null && _filterCriterion.IsActive();
    }

    private void OnExecutedClearFilter()
    {
      if (_filterCriterion != null)
      {
        _filterCriterion.Clear();
      }
    }

    /// <summary>
    /// The filter is applied before the drop-down closes. In the other order, Initialize would
    /// first revert the ticks or the choice, and the old state would be applied. SetCurrentValue
    /// keeps any binding on IsDropDownOpen in place.
    /// </summary>
    private void OnExecutedApplyFilter()
    {
      if (_filterCriterion != null)
      {
        _filterCriterion.ApplyFilter();
        this.SetCurrentValue(IsDropDownOpenProperty, false);
      }
    }

    /// <summary>
    /// Assigned DataGrid column header,
    /// found in the visual parent tree
    /// </summary>
    public DataGridColumnHeader AssignedDataGridColumnHeader
    {
      // Looked up lazily and cached. A null result is not cached, so it is searched again on the
      // next read.
      get { return _assignedDataGridColumnHeader ?? (_assignedDataGridColumnHeader = TreeHelper.FindVisualParent<DataGridColumnHeader>(this, true)); }
    }

    protected System.Windows.Controls.DataGrid AssignedDataGrid
    {
      get { return _assignedDataGrid ?? (_assignedDataGrid = TreeHelper.FindVisualParent<System.Windows.Controls.DataGrid>(this, true)); }
    }

    /// <summary>
    /// Marking the press handled keeps it from bubbling up to the column header.
    /// </summary>
    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
      e.Handled = true;
    }

    /// <summary>
    /// Skipped in the designer, and skipped when the cell is not inside a column header.
    /// </summary>
    private void HandleFilterCellLoaded(object sender, RoutedEventArgs e)
    {
      if (_isLoaded || DesignerProperties.GetIsInDesignMode(this))
        return;
      if (AssignedDataGridColumnHeader == null)
        return;

      AssignedDataGridColumnHeader.IsVisibleChanged += AssignedDataGridColumnHeader_IsVisibleChanged;
      _isLoaded = true;

      // One command is shared by the whole grid. The first cell creates it with its own handlers,
      // and every later cell adds its own.
      var clearCommand = AssignedDataGrid.GetClearAllFiltersCommand();
      if (clearCommand == null)
      {
        AssignedDataGrid.SetClearAllFiltersCommand(new ClearAllFiltersCommand(ClearFilter, ClearFilterCanExecute));
      }
      else
      {
        clearCommand.AddHandler(ClearFilter);
        clearCommand.AddCanExecuteHandler(ClearFilterCanExecute);        
      }

      // Must be set before SetFilterCriterion, which uses it as the key in the grid's criteria.
      _columnName = AssignedDataGridColumnHeader.Column.ColumnName();
      var criterion = GetColumnFilterCriterion();
      SetFilterCriterion(criterion);
    }

    private bool ClearFilterCanExecute()
    {
      return _filterCriterion != null && _filterCriterion.IsActive();
    }

    private void ClearFilter(Object obj)
    {
      if (_filterCriterion != null)
      {
        _filterCriterion.Clear();
      }
    }

    object GetColumnFilterCriterion()
    {
      switch (GetFilterCriterionType(AssignedDataGridColumnHeader.Column))
      {
        case FilterCriterionType.Expression:
          return new ExpressionFilterCriterion();
        case FilterCriterionType.Auto:
          return new AutoFilterCriterion();
        // If the column has no criterion yet, a binding to its attached FilterCriterion is set up
        // and null is returned. When the property gets a value, OnCustomFilterCriterionChanged
        // installs it.
        case FilterCriterionType.Custom:
          IFilterCriterion criterion = GetFilterCriterion(AssignedDataGridColumnHeader.Column);
          if (criterion == null)
          {
            Binding b = new Binding();
            b.Path = new PropertyPath(FilterCriterionProperty);
            b.Source = AssignedDataGridColumnHeader.Column;
            BindingOperations.SetBinding(this, CustomFilterCriterionProperty, b);
          }
          return criterion;
      }

      return null;

    }

    /// <summary>
    /// A non-criterion or null leaves _filterCriterion null but is still used as Content. For a
    /// real criterion, SetDataGridFilter runs first; for the auto type that already applies All.
    /// </summary>
    void SetFilterCriterion(object criterion)
    {
      _filterCriterion = criterion as IFilterCriterion;
      if (_filterCriterion != null)
      {
        IDataGridFilter datagridFilter = AssignedDataGrid.GetDataGridFilter();
        string propertyName = AssignedDataGridColumnHeader.Column.PropertyName();
        _filterCriterion.SetDataGridFilter(datagridFilter, propertyName, AssignedDataGridColumnHeader.Column);

        var criteria = AssignedDataGrid.GetFilterCriteria();
        if (!String.IsNullOrEmpty(_columnName))
        {
          IFilterCriterion oldCriterion = null;
          // Whatever is stored under the column name hands its Save text to the new criterion's
          // Load before the new one replaces it, so filter state survives a reload.
          if (criteria.TryGetValue(_columnName, out oldCriterion))
          {
            string filterInfo = oldCriterion.Save();
            _filterCriterion.Load(filterInfo);
          }
          criteria[_columnName] = _filterCriterion;
        }
      }
      Content = criterion;
    }

    private void AssignedDataGridColumnHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Hiding the column header clears its filter.
      if (!AssignedDataGridColumnHeader.IsVisible && _filterCriterion != null)
      {
        _filterCriterion.Clear();
      }
    }

    private void HandleFilterCellUnloaded(object sender, RoutedEventArgs e)
    {
      // Undoes Loaded, if Loaded set the cell up. It drops the grid entry, clears the filter,
      // unhooks the handlers and forgets the cached header and grid, so the next Loaded looks them
      // up again.
      if (!_isLoaded)
        return;
      _isLoaded = false;
      var criteria = AssignedDataGrid.GetFilterCriteria();
      if (!String.IsNullOrEmpty(_columnName))
      {
        criteria.Remove(_columnName);
      }
      if (_filterCriterion != null)
      {
        // Clear still pushes an emptied filter to the grid, even though the entry was just
        // removed.
        _filterCriterion.Clear();
      }
      if (AssignedDataGridColumnHeader != null)
      {
        AssignedDataGridColumnHeader.IsVisibleChanged -= AssignedDataGridColumnHeader_IsVisibleChanged;
        _assignedDataGridColumnHeader = null;
      }

      var clearCommand = AssignedDataGrid.GetClearAllFiltersCommand();
      if (clearCommand != null)
      {
        clearCommand.RemoveHandler(ClearFilter);
        clearCommand.RemoveCanExecuteHandler(ClearFilterCanExecute);
      }

      // The grid was still needed above to reach the criteria and the command, so it is forgotten
      // last.
      _assignedDataGrid = null;
    }
  }
}
