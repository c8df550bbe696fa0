/*
 * An Entry whose EditTextFinished method raises OnEditTextFinished with the given text, for
 * handlers such as NumberValidate.
 */
using System;
using Xamarin.Forms;

namespace LeaseMiles.Controls
{
    public class MilesEntry : Entry
    {
        public event EventHandler<string> OnEditTextFinished;
        public void EditTextFinished(string text)
        {
            OnEditTextFinished?.Invoke(this, text);
        }
    }
}
