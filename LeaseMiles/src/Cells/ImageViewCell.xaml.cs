/*
 * A list cell whose text, image, detail text, detail colour, extra detail string and detail image
 * are bindable properties. The constructor points the XAML grid at the cell itself, so the grid's
 * controls read these properties rather than the list item's data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LeaseMiles.Cells
{
    public partial class ImageViewCell : ViewCell
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(ImageViewCell), default(string), BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create("Image", typeof(ImageSource), typeof(ImageViewCell), default(ImageSource), BindingMode.TwoWay);

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public static readonly BindableProperty DetailProperty =
            BindableProperty.Create("Detail", typeof(string), typeof(ImageViewCell), default(string), BindingMode.TwoWay);

        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set { SetValue(DetailProperty, value); }
        }

        /// <summary>
        /// Unlike the other properties, the detail colour defaults to gray rather than the type's
        /// default value.
        /// </summary>
        public static readonly BindableProperty DetailColorProperty =
            BindableProperty.Create("DetailColor", typeof(Color), typeof(ImageViewCell), Color.Gray, BindingMode.TwoWay);

        public Color DetailColor
        {
            get { return (Color)GetValue(DetailColorProperty); }
            set { SetValue(DetailColorProperty, value); }
        }

        public static readonly BindableProperty DetailExProperty =
            BindableProperty.Create("DetailEx", typeof(string), typeof(ImageViewCell), default(string), BindingMode.TwoWay);

        public string DetailEx
        {
            get { return (string)GetValue(DetailExProperty); }
            set { SetValue(DetailExProperty, value); }
        }

        public static readonly BindableProperty DetailImageProperty =
            BindableProperty.Create("DetailImage", typeof(ImageSource), typeof(ImageViewCell), default(ImageSource), BindingMode.TwoWay);

        public ImageSource DetailImage
        {
            get
            {
                var value = (ImageSource)GetValue(DetailImageProperty);

                // Column 4 collapses to zero width when there is no detail image and is 20 wide
                // otherwise; the grid needs at least five columns. Because this runs in the
                // getter, the width only changes when code reads DetailImage, not when a binding
                // sets the value.
                MainGrid.ColumnDefinitions[4].Width = (value == null) ? 0 : 20;

                return value;
            }
            set { SetValue(DetailImageProperty, value); }
        }

        public ImageViewCell()
        {
            InitializeComponent();
            // Only the grid's context is set, so the cell's own BindingContext stays free to hold
            // the list item that bindings on Text, Detail and the others resolve against.
            MainGrid.BindingContext = this;
        }
    }
}
