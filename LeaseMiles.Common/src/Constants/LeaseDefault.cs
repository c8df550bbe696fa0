/*
 * Default name, length in months, annual mileage and extra-mile price that a new Lease takes.
 */
namespace LeaseMiles.Common.Constants
{
    public static class LeaseDefault
    {
        public const string Name = "Demo Car";

        public const int Length = 36;

        public const int Odometer = 0;

        public const int Mileage = 10000;

        public static readonly decimal ExtraMileCost = 0.25m;
    }
}
