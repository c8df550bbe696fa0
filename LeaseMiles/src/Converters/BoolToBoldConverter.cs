/*
 * Maps a bool to bold font attributes for bindings. Null gives None, and converting back is not
 * supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LeaseMiles.Converters
{
    public class BoolToBoldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value that is not a bool throws on the cast.
            if (value == null)
                return FontAttributes.None;
            else
                return (bool)value ? FontAttributes.Bold : FontAttributes.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
