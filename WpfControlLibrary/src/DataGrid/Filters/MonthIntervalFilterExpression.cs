/*
 * A non-editable expression covering a whole calendar month relative to today.
 */
#region

using System;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
  public class MonthIntervalFilterExpression : PredefinedFilterExpression
  {
    private int _monthDelta;

    public MonthIntervalFilterExpression(int monthDelta)
    {
      _monthDelta = monthDelta;
    }

    public override string GetFilterExpression()
    {
      // AddMonths handles year wrap. With -1 in January, the range is the 1st to the 31st of the
      // previous December, each in the current culture's short date format.
      DateTime currentDateTime = DateTime.Today.AddMonths(_monthDelta);

      int year = currentDateTime.Year;
      int month = currentDateTime.Month;
      DateTime firstDay = new DateTime(year, month, 1);
      DateTime lastDay = new DateTime(year, month, DateTime.DaysInMonth(year, month));
      return firstDay.ToShortDateString() + ":" + lastDay.ToShortDateString();
    }
  }
}
