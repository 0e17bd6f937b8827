using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using WpfControlLibrary.Data;
using WpfControlLibrary.DataGrid.Filters;

namespace WpfControlLibraryExample
{
   /// <summary>
   /// The grid filter the example hands in: it keeps each column's filter text and gives the view
   /// one filter over all of them. It reads "x*" (begins with), "*x" (ends with), "=x", "&lt;n",
   /// "&gt;n" (numbers) and otherwise "contains".
   /// </summary>
   public class RowFilter : IDataGridFilter
   {
      private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
      private readonly IFilterableCollection _view;

      public RowFilter(IFilterableCollection view)
      {
         _view = view;
      }

      public void SetFilter(string propertyName, string filterExpression)
      {
         if (string.IsNullOrEmpty(filterExpression))
            _texts.Remove(propertyName);
         else
            _texts[propertyName] = filterExpression;

         var texts = _texts.ToList();
         Expression<Func<Row, bool>> filter = row => texts.All(t => Matches(typeof(Row).GetProperty(t.Key).GetValue(row), t.Value));
         _view.Filter = texts.Count == 0 ? null : filter;
      }

      private static bool Matches(object value, string text)
      {
         string s = Convert.ToString(value);
         double number;
         if (text.EndsWith("*")) return s.StartsWith(text.TrimEnd('*'), StringComparison.OrdinalIgnoreCase);
         if (text.StartsWith("*")) return s.EndsWith(text.TrimStart('*'), StringComparison.OrdinalIgnoreCase);
         if (text.StartsWith("=")) return string.Equals(s, text.Substring(1), StringComparison.OrdinalIgnoreCase);
         if ((text.StartsWith("<") || text.StartsWith(">")) && value is int && double.TryParse(text.Substring(1), out number))
            return text[0] == '<' ? (int)value < number : (int)value > number;
         return s.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
      }
   }
}
