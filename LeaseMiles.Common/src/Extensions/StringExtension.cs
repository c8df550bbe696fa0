using System;

namespace LeaseMiles.Common.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Compares ordinally, ignoring case; two nulls are equal, while null and a non-null string
        /// are not.
        /// </summary>
        public static bool IsEqualTo(this string value1, string value2)
        {
            return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
