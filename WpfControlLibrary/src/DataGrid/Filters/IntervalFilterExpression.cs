/*
 * An editable predefined expression that takes two values and formats them into one expression.
 */
#region


#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class IntervalFilterExpression : PredefinedFilterExpression
  {
    private string _firstValue;
    private string _lastValue;
    private string _formatter;

    public IntervalFilterExpression(string formatter)
    {
      _formatter = formatter;
    }

    public string FirstValue
    {
      get { return _firstValue; }
      set
      {
        _firstValue = value;
        RaisePropertyChanged("FirstValue");
      }
    }

    public string LastValue
    {
      get { return _lastValue; }
      set
      {
        _lastValue = value;
        RaisePropertyChanged("LastValue");
      }
    }

    public override string GetFilterExpression()
    {
      // {0} takes FirstValue and {1} takes LastValue. With "{0}:{1}", "10" and "20" give "10:20",
      // and after Initialize they give ":".
      return string.Format(_formatter, FirstValue, LastValue);
    }

    protected override bool IsEditableInternal()
    {
      return true;
    }

    public override void Initialize()
    {
      FirstValue = string.Empty;
      LastValue = string.Empty;
    }
  }
}
