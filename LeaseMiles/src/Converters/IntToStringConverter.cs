using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LeaseMiles.Converters
{
    /// <summary>
    /// On Android the suffix parameter is dropped, so only the number is shown.
    /// </summary>
    public class IntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Device.RuntimePlatform == Device.Android)
                parameter = "";

            if (value is int intValue)
            {
                // Groups thousands and shows negatives without a sign: -1234 gives "1,234" and 0
                // gives "0".
                return string.Format("{0:##,#;##,#;0}{1}", intValue, parameter);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string text))
                return 0;

            // Strips everything but digits and the current culture's decimal separator, then cuts
            // at that separator: "1,234.9 mi" gives 1234. A minus sign is lost, and text that does
            // not parse gives 0.
            string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            text = Regex.Replace(text, $"[^0-9{Regex.Escape(separator)}]+", "");

            int index = text.IndexOf(separator, StringComparison.Ordinal);

            if (index >= 0)
                text = text.Substring(0, index);

            return int.TryParse(text, out int result) ? result : 0;
        }
    }
}
