/*
 * Picks a status color. For a LeaseDetail, the parameter selects which figure to compare. Any
 * other value is read as an int, where positive gives red and zero or null gives green.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using LeaseMiles.Common.Model;
using static LeaseMiles.Common.Model.LeaseDetail;

namespace LeaseMiles.Converters
{
    public class ValueToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LeaseDetail detail)
            {
                Color result = Color.Gray;

                // A parameter that is not a boxed int, or matches no miles type, leaves the color
                // gray.
                switch (parameter as int?)
                {
                    case (int)MilesTypes.Daily:
                        result = detail.CurrentMilesPerDay <= detail.SafeMilesPerDay ? Color.Green : Color.Red;
                        break;
                    case (int)MilesTypes.Monthly:
                        result = detail.CurrentMilesPerMonth <= detail.SafeMilesPerMonth ? Color.Green : Color.Red;
                        break;
                    case (int)MilesTypes.Total:
                        result = detail.DaysRemaining > 0 ? Color.Gray : Color.Red;
                        break;
                    default:
                        break;
                }

                // Only a green result can turn orange, so Total, which is only gray or red, never
                // does. For example, daily 30 against a safe 35 with ExcessMiles 120 gives orange.
                if (result == Color.Green
                    && detail.ExcessMiles > 0)
                {
                    result = Color.Orange;
                }

                return result;
            }
            else
            {
                return (int)(value ?? 0) > 0 ? Color.Red : Color.Green;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
