/*
 * Builds the help screen, which is shown modally: an about box with the app version and a warranty
 * disclaimer, which can lead on to the privacy policy in the browser, and a button that closes the
 * page.
 */
using System;
using LeaseMiles.Common.Interfaces;
using Xamarin.Forms;

namespace LeaseMiles.Pages
{
    public partial class HelpPage
    {
        /// <summary>
        /// Null when no version provider is registered; the alert title then ends in a bare "v".
        /// </summary>
        private static string Version => DependencyService.Get<IAppVersionProvider>()?.AppVersion;

        private readonly string AboutMessage =
            $"Copyright 1986, {DateTime.Now.Year} Synelio.\n" +
            "All rights reserved.\n\n" +
            "Synelio disclaims all warranties, " +
            "either express or implied, including but not limited to " +
            "implied warranties of merchantability and fitness for a " +
            "particular purpose, with respect to this software.";

        public HelpPage()
        {
            InitializeComponent();
        }

        private async void OnAboutButtonClicked(object sender, EventArgs e)
        {
            const string OkButton = "Accept";

            // DisplayAlert returns true for the accept button and false for "Privacy".
            var answer = await DisplayAlert(
                $"Lease Miles v{Version}",
                AboutMessage,
                OkButton,
                "Privacy");

            // Accept leaves the help page open; Privacy opens the policy page externally and then
            // closes this modal.
            if (answer)
            {
                return;
            }

            Device.OpenUri(new Uri("https://www.synelio.example/index.html#privacy-policy"));
            await Navigation.PopModalAsync();
        }

        private async void Handle_RightButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
