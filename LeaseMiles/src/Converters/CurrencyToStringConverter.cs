using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LeaseMiles.Converters
{
    /// <summary>
    /// Formats a decimal as currency in the current culture and appends the parameter as a suffix.
    /// </summary>
    public class CurrencyToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal amount)
            {
                return string.Format("{0:C}{1}", amount, parameter);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                // Keeps only digits and the current culture's currency decimal separator before
                // parsing: "$1,234.50" gives 1234.50. The sign is dropped, and text that does not
                // parse gives 0.
                var format = NumberFormatInfo.CurrentInfo;
                text = Regex.Replace(text, $"[^0-9{Regex.Escape(format.CurrencyDecimalSeparator)}]+", "");
                return decimal.TryParse(text, NumberStyles.Currency, format, out decimal result) ? result : 0.0M;
            }
            else
            {
                return 0.0M;
            }
        }
    }
}
