/*
 * Shows the active lease's mileage details and progress, keeping the data store, the settings and
 * the table in step. The constructor loads settings once, subscribes to cloud changes and incoming
 * URLs, and picks the starting lease. Appearing, choosing from the lease sheet, a cloud sync or a
 * received URL each end in UpdateActiveLease. A mileage edit ends in UpdateActiveLeaseDetails
 * instead. Both recompute LeaseDetail through the engine and refresh the progress text. The single
 * settings object is shared by all handlers and holds the active lease name. The page is its own
 * BindingContext, so the property setters drive the bindings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using LeaseMiles.Common.Classes;
using LeaseMiles.Common.Constants;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using Xamarin.Forms;

namespace LeaseMiles.Pages
{
    public partial class MainPage
    {
        private readonly IDataStoreProvider<Lease> dataProvider = DependencyService.Get<IDataStoreProvider<Lease>>();
        private readonly ISettings settingsProvider = DependencyService.Get<ISettings>();
        private readonly ICloudSyncProvider cloudSyncProvider = DependencyService.Get<ICloudSyncProvider>();
        private readonly IDeviceSize deviceSizeProvider = DependencyService.Get<IDeviceSize>();
        private readonly IUserReview userReview = DependencyService.Get<IUserReview>();
        private readonly LeaseMilesEngine leaseEngine = new LeaseMilesEngine();
        private string leaseProgress;
        /// <summary>
        /// Loaded once and mutated by the handlers; it is written back only when UpdateActiveLease
        /// runs with updateSettings true.
        /// </summary>
        private readonly Settings settings;
        private Lease activeLease = new Lease();
        private LeaseDetail leaseDetail = new LeaseDetail();

        public Lease ActiveLease
        {
            get => activeLease;
            set
            {
                activeLease = value;
                OnPropertyChanged();
            }
        }

        public LeaseDetail LeaseDetail
        {
            get => leaseDetail;
            set
            {
                leaseDetail = value;
                OnPropertyChanged();
            }
        }

        public string LeaseProgress
        {
            get => leaseProgress;
            set
            {
                leaseProgress = value;
                OnPropertyChanged();
                // Redraws the table after each progress change so the new text is shown.
                MainTableView.RefreshTable();
            }
        }

        public MainPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            settings = settingsProvider.LoadSettings();
            cloudSyncProvider.RegisterForCloudChanges(Handle_CloudChanges);
            MessagingCenter.Subscribe<object, string>(this, GlobalMessage.UrlReceived, Handle_UrlReceived);

            // No save here, since the name has just been read from the settings; OnAppearing later
            // calls with the default and does save.
            UpdateActiveLease(settings.ActiveLeaseName, false);
            AdjustToDeviceSize();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            userReview.AskForReview();

            UpdateActiveLease(settings.ActiveLeaseName);
        }

        private void AdjustToDeviceSize()
        {
            // Default clickable row for the larger layouts; the small layout removes
            // ProgressSection, so the same row then sits one section earlier, at (4, 0).
            MainTableView.ClickableRows = new List<(int Section, int Row)> { (5, 0) };

            switch (deviceSizeProvider.GetDeviceSize())
            {
                case DeviceSize.XSmall:
                case DeviceSize.Small:
                    MainTableView.ClickableRows = new List<(int Section, int Row)> { (4, 0) };
                    MainTableView.Root.Remove(ProgressSection);
                    MainTableView.HeaderHeight = 30;
                    MainTableView.FooterHeight = 25;
                    break;
                case DeviceSize.Medium:
                    MainTableView.HeaderHeight = 29;
                    break;
                case DeviceSize.Large:
                    MainTableView.HeaderHeight = 38;
                    break;
                default:
                    //DeviceSize.ExtraLarge
                    MainTableView.HeaderHeight = 40;
                    break;
            }
        }

        /// <summary>
        /// Only Android toggles the button; on other platforms the call does nothing.
        /// </summary>
        private void EnableButton(Button button, bool enable)
        {
            // For some reason Android won't remove the button highlight after popping the page so just disable it.
            if (Device.RuntimePlatform == Device.Android)
            {
                button.IsEnabled = enable;
            }
        }

        private async void OnHelpButtonClicked(object sender, EventArgs e)
        {
            EnableButton(sender as Button, false);
            await Navigation.PushModalAsync(new HelpPage());
            EnableButton(sender as Button, true);
        }

        private async void OnSettingsButtonClicked(object sender, EventArgs e)
        {
            EnableButton(sender as Button, false);
            await Navigation.PushModalAsync(new SettingsPage(cloudSyncProvider, ActiveLease));
            EnableButton(sender as Button, true);
        }

        private async void Handle_OnRowClicked(object sender, (int section, int row, string text) e)
        {
            // Lists the stored lease names; with no data provider the sheet gets a null list.
            var leaseNames = dataProvider?.GetItems()?.Select(x => x.Name)?.ToArray();
            var leaseName = await DisplayActionSheet("Select Lease", Constant.ButtonCancel, default, leaseNames);

            // A sheet dismissed without a choice returns null, which cancels as the cancel text
            // does; any other returned value is passed on as a lease name.
            if (leaseName == Constant.ButtonCancel || leaseName == null)
            {
                return;
            }

            UpdateActiveLease(leaseName);
        }

        /// <summary>
        /// A sync replaces the whole store with the received list rather than merging into it.
        /// </summary>
        private void Handle_CloudChanges(List<Lease> leases)
        {
            dataProvider.DeleteAll();

            foreach (var lease in leases)
            {
                dataProvider.AddItem(lease);
            }

            // A stored active name missing from the new list moves to the first synced lease, or
            // to null for an empty list; that change is not saved because the next call passes
            // false.
            if (leases.FirstOrDefault(x => x.Name == settings.ActiveLeaseName) == null)
            {
                settings.ActiveLeaseName = leases.FirstOrDefault()?.Name;
            }

            UpdateActiveLease(settings.ActiveLeaseName, false);
        }

        private void Handle_UrlReceived(object sender, string url)
        {
            url = WebUtility.UrlDecode(url);
            var separatorIndex = url.IndexOf("//", StringComparison.OrdinalIgnoreCase);

            if (url.Contains("//"))
            {
                UpdateActiveLease(url.Substring(separatorIndex + 2));
            }
        }

        private void Handle_OnEditTextFinished(object sender, string editedText)
        {
            if (string.IsNullOrEmpty(editedText))
            {
                editedText = "0";
            }

            // Anything from the current culture's decimal separator onward is cut off, so "12345.6"
            // becomes 12345; group separators are allowed, and text that still fails to parse is
            // stored as 0.
            var index = editedText.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                // Remove the decimal place and anything none integer from the string
                editedText = editedText.Substring(0, index);
            }

            ActiveLease.CurrentMileage = int.TryParse(editedText, NumberStyles.Integer | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo, out var tempMileage) ? tempMileage : 0;
            // Setting a member of ActiveLease does not run its setter, so the change is announced
            // by hand.
            OnPropertyChanged("ActiveLease");

            // Details are recomputed from the new reading before the lease is persisted.
            UpdateActiveLeaseDetails();
            dataProvider.UpdateItem(ActiveLease);
        }

        /// <summary>
        /// Selects a lease, optionally saves its name, and recomputes the shown details.
        /// </summary>
        private void UpdateActiveLease(string name, bool updateSettings = true)
        {
            // An empty name falls back to the first stored lease; it stays null when the store is
            // empty, as after a sync that delivers no leases.
            if (string.IsNullOrEmpty(name))
            {
                name = dataProvider.GetItems().FirstOrDefault()?.Name;
            }

            if (updateSettings)
            {
                settings.ActiveLeaseName = name;
                settingsProvider.SaveSettingsAsync(settings);
            }

            // The lookup reads settings.ActiveLeaseName, which matches name only when
            // updateSettings is true; with false the stored name decides.
            ActiveLease = dataProvider.GetItem(settings.ActiveLeaseName);
            // With an empty store the page takes a new lease, as it does at the start, so a reading
            // or the settings page has a lease to store.
            if (ActiveLease == null)
            {
                // A name not found in the store falls back to the first stored lease.
                ActiveLease = dataProvider.GetItems().FirstOrDefault() ?? new Lease();
            }
            UpdateActiveLeaseDetails();
        }

        /// <summary>
        /// Recomputes days on and remaining for ActiveLease and sets the progress text from them.
        /// </summary>
        private void UpdateActiveLeaseDetails()
        {
            LeaseDetail = leaseEngine.ComputeLeaseDetails(ActiveLease);
            LeaseProgress = $"Lease started {leaseDetail.DaysOnLease} days ago, {leaseDetail.DaysRemaining} remaining.";

            // For an ended lease the alert is not awaited, so the progress text changes at once.
            // The format's negative section has no minus sign, so -12 shows as "12" and -1234 as
            // "1,234" under a comma-grouping culture. Zero shows "0".
            if (LeaseDetail.DaysRemaining <= 0)
            {
                DisplayAlert("Information", $"This lease finished {LeaseDetail.DaysRemaining:##,#;##,#;0} days ago.", "Accept");
                LeaseProgress = "This lease has ended!";
            }
        }
    }
}
