/*
 * Button that, when clicked, moves the calendar held in its Calendar property to today and
 * switches it to month view. With no calendar set, a click only does the normal Button work.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfControlLibrary
{
   public class CalendarTodayButton : Button
   {
      public static readonly DependencyProperty CalendarProperty = DependencyProperty.Register("Calendar", typeof(Calendar), typeof(CalendarTodayButton));

      public Calendar Calendar
      {
         get
         {
            return (Calendar)GetValue(CalendarProperty);
         }
         set
         {
            SetValue(CalendarProperty, value);
         }
      }

      protected override void OnClick()
      {
         base.OnClick();

         if (Calendar != null)
         {
            // Date drops the time of day, so DisplayDate becomes midnight of the local current
            // day.
            Calendar.DisplayDate = DateTime.Now.Date;
            Calendar.DisplayMode = CalendarMode.Month;
         }
      }


   }
}
