/*
 * Maps bool binding values to WPF visibility for one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Galbemex.Services.GalbemexUpdate.Client.WPFConvertors
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                // False gives Collapsed, not Hidden, so the element also gives up its layout
                // space.
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }
            // Non-bool values, including null, pass through unchanged.
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding throws here.
            throw new NotImplementedException("Converting from visibility to string not implemented !");
        }
    }
}
