/*
 * A single-value expression that is entered as a date.
 */
#region

using System;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class SingleDateFilterExpression : SingleValueFilterExpression
  {
    public SingleDateFilterExpression(string formatter) : base(formatter)
    {
    }

    DateTime? _dateValue;

    public DateTime? DateValue
    {
      get { return _dateValue; }
      set
      {
        _dateValue = value;
        // Mirrors the date into the base Value as a current-culture short date, or an empty string
        // for null, so the base GetFilterExpression formats it.
        Value = _dateValue.HasValue ? _dateValue.Value.ToShortDateString() : string.Empty;
        RaisePropertyChanged("DateValue");
      }
    }

    public override void Initialize()
    {
      DateValue = null;
    }
  }
}
