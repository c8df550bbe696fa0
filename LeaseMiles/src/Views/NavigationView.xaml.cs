/*
 * A header view with a title and left and right buttons whose captions are bindable properties.
 * The constructor makes the view its own binding context so its XAML reads these properties. The
 * two click handlers pass each button's click on to the matching public event for the hosting page
 * to handle.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LeaseMiles.Views
{
    public partial class NavigationView : ContentView
    {
        public event EventHandler LeftButtonClicked;
        public event EventHandler RightButtonClicked;

        public static readonly BindableProperty ButtonTitleLeftProperty =
            BindableProperty.Create("ButtonTitleLeft", typeof(string), typeof(NavigationView), default(string), BindingMode.TwoWay);

        public string ButtonTitleLeft
        {
            get { return (string)GetValue(ButtonTitleLeftProperty); }
            set { SetValue(ButtonTitleLeftProperty, value); }
        }

        public static readonly BindableProperty ButtonTitleRightProperty =
            BindableProperty.Create("ButtonTitleRight", typeof(string), typeof(NavigationView), default(string), BindingMode.TwoWay);

        public string ButtonTitleRight
        {
            get { return (string)GetValue(ButtonTitleRightProperty); }
            set { SetValue(ButtonTitleRightProperty, value); }
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(NavigationView), default(string), BindingMode.TwoWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public NavigationView()
        {
            InitializeComponent();
            // Because the view is its own context, bindings a parent page places on this view
            // resolve against the view, not the page's data.
            BindingContext = this;
        }

        void OnLeftButtonClicked(object sender, EventArgs e)
        {
            // The sender passed on is the clicked button, not this view; when nothing has
            // subscribed, the click is ignored.
            LeftButtonClicked?.Invoke(sender, e);
        }

        void OnRightButtonClicked(object sender, EventArgs e)
        {
            RightButtonClicked?.Invoke(sender, e);
        }
    }
}
