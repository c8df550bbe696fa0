/*
 * A table cell showing a button, or an entry in its place, that raises the button's clicks, the
 * entry's completion and its focus changes as events with the cell as sender. The constructor
 * makes the cell itself the binding context of MainGrid, so the layout's bindings read Text,
 * PlaceHolder and Keyboard from the cell. ShowEditor swaps the two views. Nothing here swaps back
 * when editing completes, so a listener must call ShowEditor(false) itself.
 */
using System;
using Xamarin.Forms;

namespace LeaseMiles.Cells
{
    /// <summary>
    /// A button row that can turn into an entry: ShowEditor(true) hides the button and shows the
    /// entry, whose completion and focus changes are raised as events.
    /// </summary>
    public partial class ButtonCell : ViewCell
    {
        public event EventHandler OnButtonClicked;
        public event EventHandler<string> OnEditCompleted;
        public event EventHandler<bool> OnEditFocusChange;

        /// <summary>
        /// TwoWay is the default mode, so a binding to Text that names no mode carries changes in
        /// both directions.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(ButtonCell), default(string), BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create("PlaceHolder", typeof(string), typeof(ButtonCell), default(string), BindingMode.TwoWay);

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(ButtonCell), Keyboard.Default, BindingMode.TwoWay);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public ButtonCell()
        {
            InitializeComponent();
            // Set on MainGrid rather than the cell, so the cell's own BindingContext stays free
            // for the row's data while the layout binds to these properties.
            MainGrid.BindingContext = this;
        }

        /// <summary>
        /// Shows a cleared, focused entry in place of the button, or the button again.
        /// </summary>
        public void ShowEditor(bool show)
        {
            CellButton.IsVisible = !show;
            CellEntry.IsVisible = show;

            if (show)
            {
                // Cleared before focusing so a previous edit's text does not reappear.
                // OnEditCompleted later reports CellEntry.Text directly, not the Text property.
                CellEntry.Text = string.Empty;
                CellEntry.Focus();
            }
        }

        void OnCellButtonClicked(object sender, EventArgs e)
        {
            OnButtonClicked?.Invoke(this, e);
        }

        void OnEntryCompleted(object sender, EventArgs e)
        {
            // The reported text may be empty when nothing was typed.
            OnEditCompleted?.Invoke(this, CellEntry.Text);
        }

        void OnEntryFocusChanged(object sender, FocusEventArgs e)
        {
            // True when the entry gains focus and false when it loses it.
            OnEditFocusChange?.Invoke(this, e.IsFocused);
        }
    }
}
