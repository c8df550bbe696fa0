using System;

namespace LeaseMiles.Common.Extensions
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// Counts calendar months between two dates, ignoring days; a March start and a January end
        /// in one year give 2.
        /// </summary>
        public static int TotalMonths(this DateTime start, DateTime end)
        {
            return (start.Year * 12 + start.Month) - (end.Year * 12 + end.Month);
        }
    }
}
