/*
 * Covers the predefined filter expressions offered per column type. Fill appends each type's
 * expressions in a fixed order, and any unknown type gets the Text set. Each expression turns its
 * values into filter text: "*" wildcards, "=", "<" or ">" prefixes, "first:last" intervals, or
 * short dates. Initialize clears the values, leaving only the bare operator. The class runs in the
 * statics collection because DisplayName comes from localized text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfControlLibrary.DataGrid.Filters;
using WpfControlLibrary.Localization;
using Xunit;

namespace WpfControlLibraryTests
{
   [Collection("WpfControlLibrary statics")]
   public class PredefinedFilterExpressionTests
   {
      private static List<PredefinedFilterExpression> Fill(FilterType filterType)
      {
         var expressions = new List<PredefinedFilterExpression>();
         PredefinedFilterExpression.Fill(filterType, expressions);
         return expressions;
      }

      private static PredefinedFilterExpression Get(FilterType filterType, string name)
      {
         // Single throws if the name is missing or repeated, so names must be unique within a
         // type.
         return Fill(filterType).Single(e => e.Name == name);
      }

      [Fact]
      public void Fill_AddsTheTypesExpressionsInOrder_AndFallsBackToText()
      {
         Assert.Equal(new[] { "BeginsWith", "EndsWith", "EqualsId", "Before", "After", "Between", "Contains" }, Fill(FilterType.Text).Select(e => e.Name));
         Assert.Equal(new[] { "EqualsId", "LessThan", "GreaterThan", "Between", "Contains" }, Fill(FilterType.Numeric).Select(e => e.Name));
         Assert.Equal(new[] { "EqualsId", "Before", "After", "Between", "Contains", "CurrentMonth", "PreviousMonth", "NextMonth" },
            Fill(FilterType.Date).Select(e => e.Name));
         // 42 is not a defined FilterType, so the Text set is expected.
         Assert.Equal(Fill(FilterType.Text), Fill((FilterType)42));

         // Fill appends and does not replace: a list holding one null grows to six.
         var appended = new List<PredefinedFilterExpression> { null };
         PredefinedFilterExpression.Fill(FilterType.Numeric, appended);
         Assert.Equal(6, appended.Count);
         // Name holds the text id "EqualsId", while DisplayName holds its English text.
         Assert.Equal("Equals", appended[1].DisplayName);
      }

      [Theory]
      [InlineData("BeginsWith", "ab", "ab*")]
      [InlineData("EndsWith", "ab", "*ab")]
      [InlineData("EqualsId", "ab", "=ab")]
      [InlineData("Before", "m", "<m")]
      [InlineData("After", "m", ">m")]
      [InlineData("Contains", "ab", "ab")]
      [InlineData("BeginsWith", null, "*")]
      public void SingleValue_BuildsItsFilterText(string name, string value, string expected)
      {
         var expression = (SingleValueFilterExpression)Get(FilterType.Text, name);
         expression.Value = value;
         Assert.Equal(expected, expression.GetFilterExpression());
         // Initialize resets Value to an empty string, not to null.
         expression.Initialize();
         Assert.Equal(string.Empty, expression.Value);
      }

      [Theory]
      [InlineData("1", "5", "1:5")]
      [InlineData("1", "", "1:")]
      public void Between_BuildsAnInterval(string first, string last, string expected)
      {
         var expression = (IntervalFilterExpression)Get(FilterType.Numeric, TextId.Between);
         expression.FirstValue = first;
         expression.LastValue = last;
         Assert.Equal(expected, expression.GetFilterExpression());
         expression.Initialize();
         // After Initialize both ends are empty, leaving just ":".
         Assert.Equal(":", expression.GetFilterExpression());
      }

      [Fact]
      public void DateExpressions_WriteShortDates()
      {
         var day = new DateTime(2024, 2, 29);
         var equals = (SingleDateFilterExpression)Get(FilterType.Date, TextId.EqualsId);
         var between = (IntervalDateFilterExpression)Get(FilterType.Date, TextId.Between);
         equals.DateValue = day;
         between.FirstDate = day;
         between.LastDate = day.AddDays(1);
         // Dates are written with ToShortDateString, so the expected text follows the current
         // culture.
         Assert.Equal("=" + day.ToShortDateString(), equals.GetFilterExpression());
         Assert.Equal(day.ToShortDateString() + ":" + day.AddDays(1).ToShortDateString(), between.GetFilterExpression());
         equals.Initialize();
         between.Initialize();
         Assert.Equal("=", equals.GetFilterExpression());
         // Initialize clears the dates to null, not to a default date.
         Assert.Null(between.FirstDate);
         Assert.Equal(":", between.GetFilterExpression());
      }

      [Theory]
      [InlineData("CurrentMonth", 0)]
      [InlineData("PreviousMonth", -1)]
      [InlineData("NextMonth", 1)]
      public void MonthIntervals_SpanTheWholeMonth(string name, int monthDelta)
      {
         var expression = Get(FilterType.Date, name);
         // Example: delta -1 run in March gives a first day of 1 February and a last day of
         // first.AddMonths(1).AddDays(-1), which is 28 or 29 February.
         var month = DateTime.Today.AddMonths(monthDelta);
         var first = new DateTime(month.Year, month.Month, 1);
         // The month presets are computed from today and cannot be edited.
         Assert.False(expression.IsEditable);
         Assert.Equal(first.ToShortDateString() + ":" + first.AddMonths(1).AddDays(-1).ToShortDateString(), expression.GetFilterExpression());
      }
   }
}
