using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Galbemex.Services.GalbemexUpdate.Client.WPFConvertors
{
    /// <summary>
    /// Collapses an element whose bound string is null or empty and shows it otherwise, which suits
    /// optional text such as error messages.
    /// </summary>
    public class StringToVisibilityConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is string)
            {
                return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
            }
            // Any other value is returned as is.
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding through this converter throws.
            throw new NotImplementedException("Converting from visibility to string not implemented !");
        }
    }
}
