/*
 * Starts the app by registering the local data store and settings providers with the dependency
 * service, loading the XAML resources, then showing the main page inside a navigation page so
 * further pages can be pushed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LeaseMiles.Pages;
using LeaseMiles.Data;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace LeaseMiles
{
    public partial class App : Application
    {
        public App()
        {
            // Register other services here as necessary
            DependencyService.Register<LocalDataStoreProvider>();
            DependencyService.Register<LocalSettingsProvider>();

            InitializeComponent();

            var startPage = new MainPage() { Title = "Lease Miles" };
            MainPage = new NavigationPage(startPage);
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
