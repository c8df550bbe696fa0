/*
 * A table cell showing a line of text, bold when Bold is set, and an optional image whose taps are
 * raised as OnDetailImageClicked carrying the cell's Text. A listener can therefore tell which row
 * was tapped from the string alone. The properties are bound against the cell itself, through
 * MainGrid's binding context set in the constructor.
 */
using System;
using Xamarin.Forms;

namespace LeaseMiles.Cells
{
    /// <summary>
    /// A row of text, bold when selected, with an optional image that reports taps with the row's
    /// text.
    /// </summary>
    public partial class TextViewCell : ViewCell
    {
        public event EventHandler<string> OnDetailImageClicked;

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(TextViewCell), default(string), BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty BoldProperty =
            BindableProperty.Create("Bold", typeof(bool), typeof(TextViewCell), false, BindingMode.TwoWay);

        public bool Bold
        {
            get { return (bool)GetValue(BoldProperty); }
            set { SetValue(BoldProperty, value); }
        }

        public static readonly BindableProperty DetailImageProperty =
            BindableProperty.Create("DetailImage", typeof(ImageSource), typeof(TextViewCell), default(ImageSource), BindingMode.TwoWay);

        public ImageSource DetailImage
        {
            get { return (ImageSource)GetValue(DetailImageProperty); }
            set { SetValue(DetailImageProperty, value); }
        }

        public TextViewCell()
        {
            InitializeComponent();
            // MainGrid binds to this cell, so the layout reads Text, Bold and DetailImage from
            // here and not from the row's item.
            MainGrid.BindingContext = this;
        }

        void OnImageClicked(object sender, EventArgs e)
        {
            // Passes the Text property's current value, which is null when nothing set or bound
            // it.
            OnDetailImageClicked?.Invoke(this, Text);
        }
    }
}
