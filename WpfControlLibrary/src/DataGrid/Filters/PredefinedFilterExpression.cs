/*
 * Keeps a static registry of ready-made filter expressions for each FilterType and hands them to
 * expression criteria. The static constructor registers the Text, Numeric and Date sets in the
 * order Fill later adds them. Fill copies references into a caller's list and refreshes each
 * DisplayName from the localized Name. Subclasses override GetFilterExpression to format what was
 * entered, IsEditableInternal to say whether they take input, and Initialize to reset that input.
 * Because the instances are static, entered values and DisplayName are shared by every list filled
 * for a type.
 */
#region

using System;
using System.Collections.Generic;
using WpfControlLibrary.DataGrid.Filters;
using WpfControlLibrary.Localization;

#endregion

namespace WpfControlLibrary.DataGrid.Filters
{
    public class PredefinedFilterExpression : NotificationObject, IInitializable
    {
        public PredefinedFilterExpression()
        {
        }

        /// <summary>
        /// The dictionary is created before the first Register call, because Register reads it.
        /// </summary>
        static PredefinedFilterExpression()
        {
            _registeredExpressions = new Dictionary<FilterType, List<PredefinedFilterExpression>>();
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                "{0}*")
              {
                  Name = TextId.BeginsWith,
                  Symbol = "x*"
              });
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                "*{0}")
              {
                  Name = TextId.EndsWith,
                  Symbol = "*x"
              });
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                "={0}")
              {
                  Name = TextId.EqualsId,
                  Symbol = "="
              });
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                "<{0}")
              {
                  Name = TextId.Before,
                  Symbol = "<"
              });
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                ">{0}")
              {
                  Name = TextId.After,
                  Symbol = ">"
              });
            Register(FilterType.Text,
              new IntervalFilterExpression(
                "{0}:{1}")
              {
                  Name = TextId.Between,
                  Symbol = ":"
              });
            // Contains formats the plain value with no operator and sets no Symbol, so Symbol
            // stays null.
            Register(FilterType.Text,
              new SingleValueFilterExpression(
                "{0}")
              {
                  Name = TextId.Contains
              });

            Register(FilterType.Numeric,
              new SingleValueFilterExpression(
                "={0}")
              {
                  Name = TextId.EqualsId,
                  Symbol = "="
              });
            Register(FilterType.Numeric,
              new SingleValueFilterExpression(
                "<{0}")
              {
                  Name = TextId.LessThan,
                  Symbol = "<"
              });
            Register(FilterType.Numeric,
              new SingleValueFilterExpression(
                ">{0}")
              {
                  Name = TextId.GreaterThan,
                  Symbol = ">"
              });
            Register(FilterType.Numeric,
              new IntervalFilterExpression(
                "{0}:{1}")
              {
                  Name = TextId.Between,
                  Symbol = ":"
              });
            Register(FilterType.Numeric,
              new SingleValueFilterExpression("{0}")
              {
                  Name = TextId.Contains
              });

            Register(FilterType.Date,
              new SingleDateFilterExpression(
                "={0}")
              {
                  Name = TextId.EqualsId,
                  Symbol = "="
              });
            Register(FilterType.Date,
              new SingleDateFilterExpression(
                "<{0}")
              {
                  Name = TextId.Before,
                  Symbol = "<"
              });
            Register(FilterType.Date,
              new SingleDateFilterExpression(
                ">{0}")
              {
                  Name = TextId.After,
                  Symbol = ">"
              });
            Register(FilterType.Date,
              new IntervalDateFilterExpression(
                "{0}:{1}")
              {
                  Name = TextId.Between,
                  Symbol = ":"
              });
            // The Date set's Contains uses the plain text expression rather than a date one.
            Register(FilterType.Date,
              new SingleValueFilterExpression(
                "{0}")
              {
                  Name = TextId.Contains
              });
            // Offsets 0, -1 and 1 give the current, previous and next month.
            Register(FilterType.Date, 
              new MonthIntervalFilterExpression(0) {
                  Name = TextId.CurrentMonth
                  });
            Register(FilterType.Date,
              new MonthIntervalFilterExpression(-1) {
                  Name = TextId.PreviousMonth
                  });
            Register(FilterType.Date,
              new MonthIntervalFilterExpression(1) {
                  Name = TextId.NextMonth
                  });
        }
        
        /// <summary>
        /// Maps each filter type to its expressions in registration order.
        /// </summary>
        static Dictionary<FilterType, List<PredefinedFilterExpression>> _registeredExpressions;
        public static void Fill(FilterType filterType, List<PredefinedFilterExpression> predefinedExpressions)
        {
            List<PredefinedFilterExpression> expressions;
            // Unregistered types fall back to Text, which the static constructor always fills.
            if (!_registeredExpressions.ContainsKey(filterType))
            {
                filterType = FilterType.Text;
            }
            if (_registeredExpressions.TryGetValue(filterType, out expressions))
            {
                expressions.ForEach(fe =>
                {
                    // DisplayName is recomputed on every Fill rather than once at registration.
                    predefinedExpressions.Add(fe);
                    fe.UpdateDisplayName();
                });
            }
        }

        /// <summary>
        /// Creates the list for a type on first use and appends afterwards. Registering the same
        /// object twice lists it twice.
        /// </summary>
        public static void Register(FilterType filterType, PredefinedFilterExpression predefinedFilter)
        {
            List<PredefinedFilterExpression> expressions;
            if (!_registeredExpressions.TryGetValue(filterType, out expressions))
            {
                expressions = new List<PredefinedFilterExpression>();
                _registeredExpressions[filterType] = expressions;
            }
            expressions.Add(predefinedFilter);
        }

        public virtual string GetFilterExpression()
        {
            return string.Empty;
        }

        public bool IsEditable
        {
            get
            {
                return IsEditableInternal();
            }
        }

        /// <summary>
        /// The base answer is false, so the month expressions are not editable.
        /// </summary>
        protected virtual bool IsEditableInternal()
        {
            return false;
        }

        public string Name { get; set; }

        public string Symbol { get; set; }

        public string DisplayName { get; private set; }

        internal void UpdateDisplayName()
        {
            DisplayName = LocalizedText.Get(Name);
        }

        public virtual void Initialize()
        {
        }
    }
}
