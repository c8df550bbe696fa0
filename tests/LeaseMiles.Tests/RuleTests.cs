/*
 * Checks the lease engine's figures and branches and four value converters by direct calls, with
 * no app process involved. Each test builds its own objects, except that the last one sets the
 * process-wide Device.PlatformServices before it uses the number and currency converters.
 */
using System;
using System.IO;
using LeaseMiles.Common.Classes;
using LeaseMiles.Common.Model;
using LeaseMiles.Converters;
using LeaseMiles.Host;
using Xamarin.Forms;
using Xunit;
using static LeaseMiles.Common.Model.LeaseDetail;

namespace LeaseMiles.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the engine's figures and branches, and the converters.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void EngineComputesAHandWorkedLease()
        {
            // 3,000 miles in 100 days on 10,000 miles a year for 36 months, at $0.25 a mile.
            var start = DateTime.Now.Date.AddDays(-100);
            // The expected values below are built from this count, so the test passes whichever
            // day it runs, with or without a leap day in the span.
            int leaseDays = (start.AddMonths(36) - start).Days; // 1095, or 1096 across a leap day
            // Length, AnualMileage and the rate per mile are left unset, so these expectations
            // take them as 36 months, 10,000 miles a year and $0.25.
            var lease = new Lease { StartDate = start, InitialOdometer = 1000, CurrentMileage = 4000 };

            var detail = new LeaseMilesEngine().ComputeLeaseDetails(lease);

            // 3,000 miles driven over 100 days gives 30 a day.
            Assert.Equal(30, detail.CurrentMilesPerDay);
            // 30,000 / 1095 is 27.39 and 30,000 / 1096 is 27.37, so both truncate to 27.
            Assert.Equal(27, detail.SafeMilesPerDay);           // 30,000 / leaseDays
            Assert.Equal(1000, detail.CurrentMilesPerMonth);    // 3,000 over 3 whole months
            // 10,000 / 12 is 833.3, truncated to 833.
            Assert.Equal(833, detail.SafeMilesPerMonth);
            Assert.Equal(3700, detail.SafeReading);             // 1,000 + 100 x 27
            // The daily pace is projected over the whole lease: with 1095 days, 32,850 - 30,000 =
            // 2,850 miles over.
            Assert.Equal(30 * leaseDays - 30000, detail.ExcessMiles);
            // With 1095 days, 2,850 x 0.25 = $712.50.
            Assert.Equal((30 * leaseDays - 30000) * 0.25m, detail.OverageCharges);
            // The current pace minus the safe pace: 30 - 27.
            Assert.Equal(3, detail.UnusedDaily);
            Assert.Equal(100, detail.DaysOnLease);
            Assert.Equal(leaseDays - 101, detail.DaysRemaining);
            // The charge is spread over the days left: with 1095 days, 712.50 / 994.
            Assert.Equal(detail.OverageCharges / (leaseDays - 101), detail.ReserveForOverage);
        }

        [Fact]
        public void EngineBranches()
        {
            var engine = new LeaseMilesEngine();

            // Day zero: the day's average is all the miles so far.
            var dayZero = engine.ComputeLeaseDetails(new Lease { StartDate = DateTime.Now, CurrentMileage = 500 });
            // The start is DateTime.Now, with its time of day, not a date, and the engine is still
            // expected to count zero whole days.
            Assert.Equal(0, dayZero.DaysOnLease);
            Assert.Equal(500, dayZero.CurrentMilesPerDay);

            // Under the allowance: negative excess, no charges.
            var under = engine.ComputeLeaseDetails(new Lease { StartDate = DateTime.Now.AddDays(-10), CurrentMileage = 10 });
            Assert.True(under.ExcessMiles < 0);
            Assert.Equal(0, under.OverageCharges);
            Assert.Equal(0, under.ReserveForOverage);

            // Ended: negative days remaining, and the reserve is the whole charge.
            var ended = engine.ComputeLeaseDetails(new Lease { StartDate = DateTime.Now.AddMonths(-2), Length = 1, AnualMileage = 1200, CurrentMileage = 5000 });
            Assert.True(ended.DaysRemaining < 0);
            Assert.True(ended.OverageCharges > 0);
            Assert.Equal(ended.OverageCharges, ended.ReserveForOverage);

            // With no lease passed, a detail is still returned, and its Lease is null.
            Assert.Null(engine.ComputeLeaseDetails().Lease);
        }

        [Fact]
        public void ValueToColorPicksByParameter()
        {
            var converter = new ValueToColorConverter();
            var onPace = new LeaseDetail { CurrentMilesPerDay = 20, SafeMilesPerDay = 27, CurrentMilesPerMonth = 900, SafeMilesPerMonth = 833, DaysRemaining = 10 };

            // 20 a day is within 27, but 900 a month is above 833, so the two parameters give
            // opposite colours for the same detail.
            Assert.Equal(Color.Green, converter.Convert(onPace, null, (int)MilesTypes.Daily, null));
            Assert.Equal(Color.Red, converter.Convert(onPace, null, (int)MilesTypes.Monthly, null));
            Assert.Equal(Color.Gray, converter.Convert(onPace, null, (int)MilesTypes.Total, null));
            // The parameter is passed as the enum value, not a boxed int, and is expected to fall
            // through to gray.
            Assert.Equal(Color.Gray, converter.Convert(onPace, null, MilesTypes.Daily, null));

            var overrun = new LeaseDetail { CurrentMilesPerDay = 20, SafeMilesPerDay = 27, ExcessMiles = 5, DaysRemaining = 0 };
            // Within the daily pace, but with excess miles and no days left, the daily colour is
            // orange, not green.
            Assert.Equal(Color.Orange, converter.Convert(overrun, null, (int)MilesTypes.Daily, null));
            Assert.Equal(Color.Red, converter.Convert(overrun, null, (int)MilesTypes.Total, null));

            // A value that is not a LeaseDetail, with no parameter, is expected to be red only
            // when it is non-zero, and green when null.
            Assert.Equal(Color.Red, converter.Convert(1, null, null, null));
            Assert.Equal(Color.Green, converter.Convert(0, null, null, null));
            Assert.Equal(Color.Green, converter.Convert(null, null, null, null));
        }

        [Fact]
        public void ValueToTextCaptionsByParameter()
        {
            var converter = new ValueToTextConverter();
            var over = new LeaseDetail { ExcessMiles = 1, UnusedDaily = 1, DaysRemaining = -1 };
            var under = new LeaseDetail { ExcessMiles = 0, UnusedDaily = 0, DaysRemaining = 0 };

            Assert.Equal("Excess Miles", converter.Convert(over, null, (int)MilesTypes.Daily, null));
            Assert.Equal("Unused Miles", converter.Convert(under, null, (int)MilesTypes.Daily, null));
            Assert.Equal("Save Daily", converter.Convert(over, null, (int)MilesTypes.Monthly, null));
            Assert.Equal("Unused Daily", converter.Convert(under, null, (int)MilesTypes.Monthly, null));
            Assert.Equal("Over Limit", converter.Convert(over, null, (int)MilesTypes.Total, null));
            Assert.Equal("Days Remaining", converter.Convert(under, null, (int)MilesTypes.Total, null));
            // A parameter outside the three miles types, or a value that is not a LeaseDetail,
            // gives the fallback caption.
            Assert.Equal("N/A", converter.Convert(over, null, 3, null));
            Assert.Equal("N/A", converter.Convert(1, null, (int)MilesTypes.Daily, null));
        }

        [Fact]
        public void NumbersAndCurrencyRoundTrip()
        {
            // Device.PlatformServices is static, so this setting stays in place for the rest of
            // the test process.
            Device.PlatformServices = new AndroidPlatformServices(TextWriter.Null);
            var miles = new IntToStringConverter();
            var currency = new CurrencyToStringConverter();

            // The " mi" parameter does not appear in the expected text.
            Assert.Equal("12,345", miles.Convert(12345, null, " mi", null));
            // The minus sign is dropped.
            Assert.Equal("1,234", miles.Convert(-1234, null, null, null));
            Assert.Equal(12345, miles.ConvertBack(miles.Convert(12345, null, null, null), null, null, null));
            // Text after the digits is ignored, and the fraction is cut off, not rounded.
            Assert.Equal(1234, miles.ConvertBack("1,234.9 mi", null, null, null));
            Assert.Equal(0, miles.ConvertBack("none", null, null, null));

            Assert.Equal(1234.5m, currency.ConvertBack(currency.Convert(1234.5m, null, null, null), null, null, null));
            // A boxed int, not a decimal, is expected to give empty text.
            Assert.Equal(string.Empty, currency.Convert(12, null, null, null));
            Assert.Equal(0m, currency.ConvertBack("free", null, null, null));
        }
    }
}
