/*
 * Filters on a date interval by holding its two ends as nullable dates and turning each into the
 * text value of the base interval expression. The text is updated before the change notice is
 * raised, so listeners see both in step.
 */
#region

using System;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class IntervalDateFilterExpression : IntervalFilterExpression
  {
    public IntervalDateFilterExpression(string formatter) : base(formatter)
    {
    }

    DateTime? _firstDate;
    DateTime? _lastDate;

    public DateTime? FirstDate
    {
      get { return _firstDate; }
      set
      {
        _firstDate = value;
        // The values follow the dates in current-culture short date form; null gives empty.
        FirstValue = _firstDate.HasValue ? _firstDate.Value.ToShortDateString() : string.Empty;
        RaisePropertyChanged("FirstDate");
      }
    }

    public DateTime? LastDate
    {
      get { return _lastDate; }
      set
      {
        _lastDate = value;
        LastValue = _lastDate.HasValue ? _lastDate.Value.ToShortDateString() : string.Empty;
        RaisePropertyChanged("LastDate");
      }
    }

    /// <summary>
    /// Clears both ends through the setters, so both text values become empty and both notices
    /// fire.
    /// </summary>
    public override void Initialize()
    {
      FirstDate = null;
      LastDate = null;
    }
  }
}
