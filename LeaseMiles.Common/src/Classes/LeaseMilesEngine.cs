/*
 * Turns one Lease into mileage figures, measured against the clock reading taken when the engine
 * is built. ComputeLeaseDetails stores the lease in a field and then reads derived properties that
 * all depend on that field, so they are valid only after it is set.
 */
namespace LeaseMiles.Common.Classes
{
    using System;
    using System.Linq;
    using Model;

    public class LeaseMilesEngine
    {
        /// <summary>
        /// Read once at construction, so every later call on the same instance measures against
        /// that moment.
        /// </summary>
        private readonly DateTime currentDateTime = DateTime.Now;

        private Lease lease;

        private int DaysOnLease => (this.currentDateTime - this.lease.StartDate.Date).Days;

        private int DaysRemaining => (this.lease.StartDate.AddMonths(this.lease.Length) - this.currentDateTime).Days;

        /// <summary>
        /// Uses the average month length; for example, 400 days gives 400 / 30.4375 = 13.14, which
        /// truncates to 13.
        /// </summary>
        private int MonthsInLease => (int)((this.currentDateTime - this.lease.StartDate).Days / 30.4375); // due to average of 30.4375 days per month

        private int CurrentMilesUsed => this.lease.CurrentMileage - this.lease.InitialOdometer;

        /// <summary>
        /// Integer division truncates, and the floor of 1 avoids dividing by zero on the start day;
        /// for example, 1000 miles over 40 days gives 25.
        /// </summary>
        private int CurrentAveragePerDay => this.CurrentMilesUsed / Math.Max(this.DaysOnLease, 1);

        private int CurrentAveragePerMonth => this.CurrentMilesUsed / Math.Max(this.MonthsInLease, 1);

        /// <summary>
        /// Multiplying before dividing keeps odd lengths exact: 12000 * 39 / 12 = 39000.
        /// </summary>
        private int LeaseTotalMiles => this.lease.AnualMileage * this.lease.Length / 12;

        private int LeaseTotalDays => (this.lease.StartDate.AddMonths(this.lease.Length) - this.lease.StartDate).Days;

        private int ProjectedTotalMiles => this.CurrentAveragePerDay * this.LeaseTotalDays;

        private int ProjectedExcessMiles => this.ProjectedTotalMiles - this.LeaseTotalMiles;

        private decimal ProjectedExcessCharge => this.ProjectedExcessMiles * this.lease.PriceExtraMile;

        /// <summary>
        /// Requires a positive Length, since with zero LeaseTotalDays is zero and this divides by
        /// zero.
        /// </summary>
        private int SafeMilesPerDay => this.LeaseTotalMiles / this.LeaseTotalDays;

        private int SafeReading => this.lease.InitialOdometer + this.DaysOnLease * this.SafeMilesPerDay;

        public LeaseDetail ComputeLeaseDetails(Lease currentLease = null)
        {
            this.lease = currentLease;

            if (this.lease == null)
            {
                return new LeaseDetail();
            }

            return new LeaseDetail
                       {
                           Lease = currentLease,
                           SafeReading = this.SafeReading,
                           CurrentMilesPerDay = this.CurrentAveragePerDay,
                           SafeMilesPerDay = this.LeaseTotalMiles / this.LeaseTotalDays,
                           CurrentMilesPerMonth = this.CurrentAveragePerMonth,
                           SafeMilesPerMonth = this.LeaseTotalMiles / this.lease.Length,
                           ExcessMiles = this.ProjectedExcessMiles,
                           OverageCharges = Math.Max(decimal.Zero, this.ProjectedExcessCharge),
                           UnusedDaily = this.CurrentAveragePerDay - this.SafeMilesPerDay,
                           ReserveForOverage = Math.Max(decimal.Zero, this.ProjectedExcessCharge / Math.Max(this.DaysRemaining, 1)),
                           DaysOnLease = this.DaysOnLease,
                           DaysRemaining = this.DaysRemaining
                       };
        }
    }
}
