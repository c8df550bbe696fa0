/*
 * Result filled by LeaseMilesEngine.ComputeLeaseDetails; every field keeps its default when no
 * lease is given. Per-day and per-month figures are truncated integers. ExcessMiles and
 * UnusedDaily can be negative, while OverageCharges and ReserveForOverage are clamped at zero.
 */
namespace LeaseMiles.Common.Model
{
    public class LeaseDetail
    {
        /// <summary>
        /// Which figure a converter parameter picks; views pass it as a boxed int.
        /// </summary>
        public enum MilesTypes
        {
            Daily,
            Monthly,
            Total
        }

        public Lease Lease { get; set; }
        public int SafeReading { get; set; }
        public int CurrentMilesPerDay { get; set; }
        public int SafeMilesPerDay { get; set; }
        public int CurrentMilesPerMonth { get; set; }
        public int SafeMilesPerMonth { get; set; }
        public int ExcessMiles { get; set; }
        public decimal OverageCharges { get; set; }
        public int UnusedDaily { get; set; }
        public decimal ReserveForOverage { get; set; }
        public int DaysOnLease { get; set; }
        public int DaysRemaining { get; set; }
    }
}
