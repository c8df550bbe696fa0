/*
 * Attaches to a MilesEntry and copies the entry's binding context onto itself, so a binding on
 * MinValue resolves against the same data. It then checks the text each time the entry raises
 * OnEditTextFinished. Detaching removes both handlers.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using LeaseMiles.Controls;

namespace LeaseMiles.Behaviors
{
    /// <summary>
    /// Clamps a finished entry to MinValue: text that is not an integer, group separators allowed,
    /// or is below the minimum is replaced by the minimum itself.
    /// </summary>
    public class NumberValidate : Behavior<MilesEntry>
    {
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(int?), typeof(NumberValidate));

        public int? MinValue
        {
            get => (int?)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        protected override void OnAttachedTo(MilesEntry bindable)
        {
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            bindable.OnEditTextFinished += Bindable_OnEditTextFinished;
        }

        protected override void OnDetachingFrom(MilesEntry bindable)
        {
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            bindable.OnEditTextFinished -= Bindable_OnEditTextFinished;
        }

        /// <summary>
        /// Copies the entry's context on every change so a MinValue binding keeps resolving against
        /// it.
        /// </summary>
        void Bindable_BindingContextChanged(object sender, EventArgs e) => BindingContext = ((Entry)sender).BindingContext;

        void Bindable_OnEditTextFinished(object sender, string value)
        {
            // With no minimum set, any text is left as typed.
            if (MinValue == null)
                return;

            // With MinValue 100, "50" and "abc" both become "100". In a culture that uses commas
            // as group separators, "1,200" parses to 1200 and is kept.
            if (!int.TryParse(value, NumberStyles.Integer | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo, out int result) || result < MinValue)
                ((MilesEntry)sender).Text = MinValue.ToString();
        }
    }
}
