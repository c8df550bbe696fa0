/*
 * Gives the label text for a LeaseDetail figure chosen by the parameter, and "N/A" for anything
 * else.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using LeaseMiles.Common.Model;
using static LeaseMiles.Common.Model.LeaseDetail;

namespace LeaseMiles.Converters
{
    public class ValueToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is LeaseDetail detail))
                return "N/A";

            // Matches only a boxed int; a parameter passed as a string falls through to default.
            switch (parameter)
            {
                case (int)MilesTypes.Daily:
                    return detail.ExcessMiles > 0 ? "Excess Miles" : "Unused Miles";
                case (int)MilesTypes.Monthly:
                    return detail.UnusedDaily > 0 ? "Save Daily" : "Unused Daily";
                case (int)MilesTypes.Total:
                    // Zero days still reads "Days Remaining", while the color converter already
                    // shows red at zero.
                    return detail.DaysRemaining >= 0 ? "Days Remaining" : "Over Limit";
                default:                    
                    break;
            }


            return "N/A";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
