/*
 * A TableView carrying extra settings: clickable section and row pairs, header and footer heights,
 * and a bindable footer title. It also has two events, which outside code fires through RowClicked
 * and RefreshTable.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace LeaseMiles.Controls
{
    public class MilesTableView : TableView
    {
        /// <summary>
        /// Pairs of section and row indexes; null until assigned.
        /// </summary>
        public List<(int Section, int Row)> ClickableRows { get; set; }
        public int HeaderHeight { get; set; }
        public int FooterHeight { get; set; }
        

        public static readonly BindableProperty FooterTitleProperty =
            BindableProperty.Create(nameof(FooterTitle), typeof(string), typeof(MilesTableView));

        public string FooterTitle
        {
            get => (string)GetValue(FooterTitleProperty);
            set => SetValue(FooterTitleProperty, value);
        }

        public event EventHandler<(int Section, int Row, string Title)> OnRowClicked;
        public void RowClicked(int section, int row, string title)
        {
            OnRowClicked?.Invoke(this, (section, row, title));
        }

        public event EventHandler OnRefreshTable;
        /// <summary>
        /// Virtual so a subclass can override it; it raises OnRefreshTable with empty args.
        /// </summary>
        public virtual void RefreshTable()
        {
            OnRefreshTable?.Invoke(this, EventArgs.Empty);
        }
    }
}
