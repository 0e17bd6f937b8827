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
            if (value is string)
            {
                return string.IsNullOrEmpty(value.ToString()) ? Visibility.Collapsed : Visibility.Visible;
            }
            // A null value is not a string, so it is returned as is rather than collapsing the
            // element.
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding through this converter throws.
            throw new NotImplementedException("Converting from visibility to string not implemented !");
        }
    }
}
