/*
 * Translates bound strings for display through the shared Translator in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Galbemex.Services.GalbemexUpdate.Client.WPFConvertors
{
    public class TranslatorConvertor : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null fails the string test, so null and non-string values are returned unchanged.
            if (value is string)
            {
                return Translator.Instance.TranslateText(value as string);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Translated text cannot be mapped back, so two-way bindings throw.
            throw new NotImplementedException("Conerted Translated text back is not implemented");
        }

        #endregion
    }


}
