/*
 * Shared constants: storage keys, a button label, a starting mileage and an application URL value.
 */
namespace LeaseMiles.Common.Constants
{
    public static class Constant
    {
        public const string LocalDatabaseKey = "LeaseMilesData";

        public const string SettingsKey = "SETTINGS";

        public const string ButtonCancel = "Cancel";

        public const int CurrentMileage = 0;

        public const string ApplicationUrl = "leasemiles";
    }
}
