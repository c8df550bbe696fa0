/*
 * Runs the app end to end and checks the pages it prints. Each test prepares a data folder,
 * sometimes seeding saved leases, then feeds lines that are either commands or dialog answers.
 * Commands address table rows by section and row, matching the "section.row" prefixes on the
 * printed pages. A line given while a dialog is waiting is taken as its answer rather than a
 * command. Figures that depend on today's date are computed with LeaseMilesEngine, and the stores'
 * JSON files are read back to check what was saved. One test keeps a copy running while a second
 * copy shares its cloud folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LeaseMiles.Common.Classes;
using LeaseMiles.Common.Model;
using Newtonsoft.Json;
using Xunit;

namespace LeaseMiles.Tests
{
    /// <summary>
    /// One test a job, each on the app started as the start command starts it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from its own fresh
        /// folder.
        /// </summary>
        private readonly string data = Phone.NewFolder();
        private readonly Lease demoCar = new Lease();
        /// <summary>
        /// Started 100 days before today, so its figures change with the run date. Tests therefore
        /// compare against LeaseMilesEngine rather than fixed numbers.
        /// </summary>
        private readonly Lease workCar = new Lease
        {
            Name = "Work Car",
            StartDate = DateTime.Now.Date.AddDays(-100),
            AnualMileage = 12000,
            InitialOdometer = 1000,
            CurrentMileage = 4000
        };

        /// <summary>
        /// Formats a number as the app prints miles: group separators, no sign on negatives, and 0
        /// for zero. For example, 12000 gives 12,000 and -250 gives 250 under an English culture.
        /// </summary>
        private static string Miles(int value) => $"{value:##,#;##,#;0}";

        [Fact]
        public void StartShowsTheSavedActiveLeaseElseTheFirst()
        {
            Phone.Save(data, "Work Car", demoCar, workCar);
            var detail = new LeaseMilesEngine().ComputeLeaseDetails(workCar);

            // Empty input prints only the first page before input ends.
            string page = Phone.Run("", "--data", data);
            Assert.Contains("5.0 Work Car", page);
            Assert.Contains($"0.1 Safe Reading | {Miles(detail.SafeReading)}", page);
            // The colour suffix is the name of the Color field equal to the label's text colour.
            // It is printed only when that colour is not Color.Default.
            Assert.Contains($"1.0 Current | {Miles(detail.CurrentMilesPerDay)} (Green)", page);
            Assert.Contains($"2.1 Allowed | {Miles(detail.SafeMilesPerMonth)}", page);
            Assert.Contains($"3.0 Unused Miles | {Miles(detail.ExcessMiles)} (Green)", page);

            // With no active name saved, the first lease stored is shown.
            Phone.Save(data, null, demoCar, workCar);
            Assert.Contains("5.0 Demo Car", Phone.Run("", "--data", data));
        }

        [Fact]
        public void OdometerReadingRecomputesAndIsStored()
        {
            string page = Phone.Last(Phone.Run("type 0 0 12000\n", "--data", data));
            Assert.Contains("0.0 Current Reading | <12,000>", page);
            Assert.Contains("1.0 Current | 12,000 (Red)", page);

            // A fresh run on the same folder proves the reading was stored, not only shown.
            Assert.Contains("0.0 Current Reading | <12,000>", Phone.Run("", "--data", data));

            // A reading typed as shown, with the locale's group separator.
            string german = Phone.Last(Phone.Run("type 0 0 12.000\n", "--data", Phone.NewFolder(), "--locale", "de-DE"));
            Assert.Contains("0.0 Current Reading | <12.000>", german);
        }

        [Fact]
        public void LeaseRowPicksTheActiveLease()
        {
            Phone.Save(data, "Demo Car", demoCar, workCar);

            // The first sheet's answer "Work Car" selects that lease. The second sheet is
            // cancelled, which must leave Work Car active.
            string output = Phone.Run("tap 5 0\nWork Car\ntap 5 0\nCancel\n", "--data", data);
            Assert.Contains("! Select Lease: [Demo Car] [Work Car] [Cancel]", output);
            Assert.Contains("5.0 Work Car", Phone.Last(output));

            Assert.Contains("5.0 Work Car", Phone.Run("", "--data", data));
        }

        [Fact]
        public void LinkMakesTheNamedLeaseActive()
        {
            Phone.Save(data, "Demo Car", demoCar, workCar);

            // The link names the lease in lower case with an escaped space, yet still matches
            // "Work Car".
            Assert.Contains("5.0 Work Car", Phone.Last(Phone.Run("link leasemiles://work%20car\n", "--data", data)));
        }

        [Fact]
        public void EndedLeaseIsAnnounced()
        {
            var oldCar = new Lease { Name = "Old Car", StartDate = DateTime.Now.Date.AddMonths(-40) };
            Phone.Save(data, null, oldCar);
            // DaysRemaining is negative for an ended lease, so it is negated to give the day count
            // the message reads.
            int daysAgo = -new LeaseMilesEngine().ComputeLeaseDetails(oldCar).DaysRemaining;

            // The single input line answers the alert raised at start.
            string output = Phone.Run("Accept\n", "--data", data);
            Assert.Contains($"! Information: This lease finished {Miles(daysAgo)} days ago.", output);
            Assert.Contains("4.0 This lease has ended!", Phone.Last(output));
        }

        [Fact]
        public void SettingsAddsLeasesWithNewNamesOnly()
        {
            // The host trims the last line's trailing spaces, so an empty name is typed there.
            // "DEMO CAR" is refused because it matches Demo Car apart from case.
            string output = Phone.Run(
                "press Settings\npress Add Another Lease\ntype 0 1 Work Car\npress Add Another Lease\ntype 0 2 DEMO CAR\nAccept\ntype 0 2  \n",
                "--data",
                data);

            Assert.Contains("! Error: The name 'DEMO CAR' is already in use.", output);
            string page = Phone.Last(output);
            Assert.Contains("0.1 Work Car | (image)", page);
            Assert.Contains("0.2 [Add Another Lease]", page);
            // No third lease row means neither the duplicate name nor the empty name was kept.
            Assert.DoesNotContain("0.3", page);
        }

        [Fact]
        public void SettingsEditsTheSelectedLeasesTerms()
        {
            Phone.Save(data, "Demo Car", demoCar, workCar);

            // Pages holds one page for the start and one per input line. So pages[2] follows the
            // first tap, pages[3] the typed 0, and pages[7] the Done press.
            string[] pages = Phone.Pages(Phone.Run(
                "press Settings\ntap 0 1\ntype 1 1 0\ntap 0 0\ntype 1 2 24000\ntap 0 1\npress Done\n",
                "--data",
                data));

            Assert.Contains("0.1 *Work Car*", pages[2]);
            Assert.Contains("1.3 Initial Odometer | <1,000>", pages[2]);
            // Typing 0 months shows 1. The value is still 1 in pages[6], after the other lease was
            // edited and this one picked again.
            Assert.Contains("1.1 Length (months) | <1>", pages[3]);
            Assert.Contains("1.2 Annual Mileage | <24,000>", pages[5]);
            Assert.Contains("1.1 Length (months) | <1>", pages[6]);
            Assert.Contains("2.1 Allowed | 2,000", pages[7]);

            // Terms typed as shown in a locale with a decimal comma.
            string german = Phone.Last(Phone.Run("press Settings\ntype 1 2 24.000\ntype 1 4 0,30 €\n", "--data", Phone.NewFolder(), "--locale", "de-DE"));
            Assert.Contains("1.2 Annual Mileage | <24.000>", german);
            Assert.Contains("1.4 Price per Extra Mile | <0,30 €>", german);
        }

        [Fact]
        public void SettingsDeletesLeasesAfterConfirmation()
        {
            Phone.Save(data, "Demo Car", demoCar, workCar);

            // pages[2] holds the confirmation, pages[3] follows "No" and pages[5] follows "Yes".
            // pages[6] answers the attempt to delete the only remaining lease.
            string[] pages = Phone.Pages(Phone.Run("press Settings\nimage 0 0\nNo\nimage 0 0\nYes\nimage 0 0\n", "--data", data));

            Assert.Contains("! Delete Lease: Are you sure you want to delete 'Demo Car' ?", pages[2]);
            Assert.Contains("0.0 *Demo Car*", pages[3]);
            Assert.Contains("0.0 *Work Car*", pages[5]);
            Assert.DoesNotContain("Demo Car", pages[5]);
            Assert.Contains("! Information: To delete this lease, first add a new one.", pages[6]);
        }

        [Fact]
        public void SettingsDoneStoresTheLeaseAndWritesTheCloud()
        {
            string cloud = Phone.NewFolder();
            Phone.Save(data, "Demo Car", demoCar, workCar);

            // Done returns to the main page, whose first line starts with the Help button and the
            // bold title.
            string output = Phone.Run("press Settings\ntap 0 1\ntype 1 3 500\npress Done\n", "--data", data, "--cloud", cloud);
            Assert.StartsWith("== [Help] | *Lease Miles*", Phone.Last(output));

            var leases = JsonConvert.DeserializeObject<List<Lease>>(File.ReadAllText(Path.Combine(cloud, "leases.json")));
            Assert.Equal(new[] { "Demo Car", "Work Car" }, leases.Select(x => x.Name));
            Assert.Equal(500, leases[1].InitialOdometer);
            // A run without the shared cloud folder still shows 500, so Done also stored the lease
            // in the data folder.
            Assert.Contains("1.3 Initial Odometer | <500>", Phone.Run("press Settings\ntap 0 1\n", "--data", data));
        }

        [Fact]
        public void CloudChangesFromAnotherCopyReplaceTheLeases()
        {
            string cloud = Phone.NewFolder();
            string otherData = Phone.NewFolder();
            using var phone = Phone.Start("--data", data, "--cloud", cloud);
            Phone.ReadPage(phone);

            Phone.Run("press Settings\npress Add Another Lease\ntype 0 1 Work Car\npress Done\n", "--data", otherData, "--cloud", cloud);
            // The host polls the cloud file before running each line, so the lease the other copy
            // added is already in this sheet.
            phone.StandardInput.WriteLine("tap 5 0");
            Assert.Contains("! Select Lease: [Demo Car] [Work Car] [Cancel]", Phone.ReadPage(phone));
            phone.StandardInput.WriteLine("Cancel");
            Assert.Contains("5.0 Demo Car", Phone.ReadPage(phone));

            Phone.Run("press Settings\nimage 0 0\nYes\npress Done\n", "--data", otherData, "--cloud", cloud);
            // An empty line runs no command but still polls the cloud, which delivers the other
            // copy's deletion.
            phone.StandardInput.WriteLine();
            Assert.Contains("5.0 Work Car", Phone.ReadPage(phone));

            // A sync that delivers no leases leaves a lease to take the reading.
            File.WriteAllText(Path.Combine(cloud, "leases.json"), "[]");
            // The poll before this command delivers the empty list, and the reading must still be
            // taken.
            phone.StandardInput.WriteLine("type 0 0 500");
            Assert.Contains("0.0 Current Reading | <500>", Phone.ReadPage(phone));
            phone.StandardInput.Close();
            phone.WaitForExit();
        }

        [Fact]
        public void HelpShowsAboutAndPrivacy()
        {
            // pages[2] and pages[4] show the About alert. Answering "Privacy" makes OpenUriAction
            // print an "open:" line and returns to the main page.
            string output = Phone.Run("press Help\npress About\nAccept\npress About\nPrivacy\npress Help\npress Done\n", "--data", data);
            string[] pages = Phone.Pages(output);

            Assert.StartsWith("*Help* | [Done]", pages[1]);
            Assert.Contains($"! Lease Miles v{typeof(App).Assembly.GetName().Version}: Copyright 1986, {DateTime.Now.Year}", pages[2]);
            Assert.StartsWith("*Help*", pages[3]);
            Assert.Matches("open: https://.*#privacy-policy", pages[4]);
            Assert.StartsWith("[Help] | *Lease Miles*", pages[5]);
            Assert.StartsWith("*Help*", pages[6]);
            Assert.StartsWith("[Help] | *Lease Miles*", pages[7]);
        }

        [Fact]
        public void SmallDeviceDropsProgress()
        {
            // Without the progress section, the lease row moves from section 5 to section 4, so
            // this tap opens Select Lease.
            string output = Phone.Run("tap 4 0\n", "--data", data, "--size", "Small");

            Assert.DoesNotContain("Progress", output);
            Assert.Contains("! Select Lease: [Demo Car] [Cancel]", Phone.Last(output));
        }

        [Fact]
        public void FirstStartTakesTheSingleStoreAndSavesToTheGroupStore()
        {
            // Only the single store is seeded, while the defaults provider starts on the group
            // store. Work Car appearing on the first page shows the app read the single store.
            File.WriteAllText(Path.Combine(data, "defaults-single.json"), JsonConvert.SerializeObject(new[] { workCar }));

            string output = Phone.Run("type 0 0 5000\n", "--data", data);
            Assert.Contains("5.0 Work Car", Phone.Pages(output)[0]);

            var group = JsonConvert.DeserializeObject<List<Lease>>(File.ReadAllText(Path.Combine(data, "defaults-group.json")));
            // The typed reading reached the group store, so saving switched back to it.
            Assert.Equal(5000, group.Single().CurrentMileage);
        }
    }
}
