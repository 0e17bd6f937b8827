/*
 * An editable predefined expression that formats one entered value.
 */
#region


#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class SingleValueFilterExpression : PredefinedFilterExpression
  {
    private string _value;
    private string _formatter;

    public SingleValueFilterExpression(string formatter)
    {
      _formatter = formatter;
    }

    public string Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged("Value");
      }
    }

    public override string GetFilterExpression()
    {
      // With "{0}*" and "ab" the result is "ab*". A null value formats as empty, so BeginsWith
      // gives "*".
      return string.Format(_formatter, Value);
    }

    protected override bool IsEditableInternal()
    {
      return true;
    }

    public override void Initialize()
    {
      Value = string.Empty;
    }
  }
}
