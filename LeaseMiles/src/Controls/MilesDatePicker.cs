/*
 * A DatePicker subtype that adds no behavior; its default constructor does nothing.
 */
using Xamarin.Forms;

namespace LeaseMiles.Controls
{
    public class MilesDatePicker : DatePicker
    {
        public MilesDatePicker()
        {
        }
    }
}
