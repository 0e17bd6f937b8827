/*
 * One entry of an auto filter list. Value goes into the grid filter, DisplayValue is shown and
 * saved, and IsSelected is the current tick.
 */
#region


#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class FilterValue : NotificationObject
  {
    string _value;
    public string Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged("Value");
      }
    }

    string _displayValue;
    public string DisplayValue
    {
      get { return _displayValue; }
      set
      {
        _displayValue = value;
        RaisePropertyChanged("DisplayValue");
      }
    }

    bool _isSelected;
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        _isSelected = value;
        RaisePropertyChanged("IsSelected");
      }
    }

    /// <summary>
    /// The tick as of the last ApplyFilter. It raises no notification and is used only to restore
    /// IsSelected.
    /// </summary>
    internal bool IsApplied { get; set; }

  }
}
