/*
 * Mutable lease record read by LeaseMilesEngine. New instances take LeaseDefault values and the
 * current time for both start and creation dates. Length counts months, and the mock store uses
 * Name as the id.
 */
using System;

namespace LeaseMiles.Common.Model
{
    public class Lease
    {
        public DateTime StartDate { get; set; } = DateTime.Now;
        public int Length { get; set; } = Constants.LeaseDefault.Length;
        public int AnualMileage { get; set; } = Constants.LeaseDefault.Mileage;
        public string Name { get; set; } = Constants.LeaseDefault.Name;
        public int InitialOdometer { get; set; }
        public decimal PriceExtraMile { get; set; } = Constants.LeaseDefault.ExtraMileCost;

        public DateTime CreationDate { get; set; } = DateTime.Now;

        public int CurrentMileage { get; set; }
    }
}
