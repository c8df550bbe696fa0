/*
 * Converts a bound value to true when it is non-null and false when null, ignoring the target
 * type, parameter and culture; converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;


namespace LeaseMiles.Converters
{
    public class ValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
