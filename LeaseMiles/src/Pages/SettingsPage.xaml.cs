/*
 * Manages stored leases as rows of a table section, each with a delete image, followed by one
 * button cell for adding a lease. Lease names serve as keys: rows, store lookups, deletion and the
 * bold marker of the active lease all match by name. Tapping a row saves the current lease and
 * makes the tapped one active; closing saves it, sends every stored lease to the cloud sync
 * provider and pops the modal page. SelectedLease raises a change notification so bindings on
 * MainTableView, whose context is this page, refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LeaseMiles.Cells;
using LeaseMiles.Common.Interfaces;
using LeaseMiles.Common.Model;
using Xamarin.Forms;

namespace LeaseMiles.Pages
{
    public partial class SettingsPage : ContentPage
    {
        /// <summary>
        /// Resolved when the field initializes, before the constructor body runs.
        /// </summary>
        private readonly IDataStoreProvider<Lease> dataProvider = DependencyService.Get<IDataStoreProvider<Lease>>();
        private readonly ICloudSyncProvider cloudSyncProvider;

        private Lease selectedLease;
        public Lease SelectedLease
        {
            get => selectedLease;
            set
            {
                selectedLease = value;
                OnPropertyChanged(nameof(SelectedLease));
            }
        }

        public SettingsPage(ICloudSyncProvider cloudSyncProvider, Lease selectedLease = null)
        {
            InitializeComponent();

            this.cloudSyncProvider = cloudSyncProvider;
            // Sets the backing field without notification; CreateCarsSection picks a default when
            // this is null.
            this.selectedLease = selectedLease;

            MainTableView.ClickableRows = new List<(int sectionNumber, int rowNumber)> { (0, -1) };
            this.MainTableView.OnRowClicked += OnRowClicked;

            // Lease rows are added before the button so the button is last, which
            // AddLeaseToSection and row-0 selection rely on.
            CreateCarsSection();
            CreateAddButton();

            // Bound only after SelectedLease has its initial value.
            MainTableView.BindingContext = this;
        }

        private void CreateCarsSection()
        {
            IList<Lease> leases = dataProvider.GetItems().ToList();

            if (selectedLease == null)
            {
                // Goes through the property to notify; stays null when the store is empty.
                SelectedLease = leases.FirstOrDefault();
            }

            foreach (var lease in leases)
            {
                SectionLeases.Add(CreateNewCell(lease.Name));
            }
        }

        private TextViewCell CreateNewCell(string name)
        {
            var cell = new TextViewCell()
            {
                Text = name,
                Bold = name == SelectedLease?.Name,
                DetailImage = ImageSource.FromResource("DeleteFatId")
            };

            cell.OnDetailImageClicked += OnDetailImageClicked;
            return cell;
        }

        private async void OnDetailImageClicked(object sender, string name)
        {
            // Keeps at least one lease in the store so there is always an active one.
            if (dataProvider.GetItems().Count() == 1)
            {
                await DisplayAlert("Information", "To delete this lease, first add a new one.", "Accept");
                return;
            }

            bool agree = await DisplayAlert("Delete Lease", $"Are you sure you want to delete '{name}' ?", "Yes", "No");
            if (!agree) return;

            DeleteLeaseFromSection(name);
            await dataProvider.DeleteItem(name);

            // When the active lease was deleted, row 0 becomes active; with leases A, B and A
            // deleted, B moves to row 0, is bolded and loaded from the store. Row 0 is a lease
            // because one remained and the button stays last.
            if (name == SelectedLease.Name)
            {
                SelectRowNumber(0);
                selectedLease = dataProvider.GetItem(GetTitleForRow(0));
            }
            // Raised in every path because the field above is assigned without notification.
            OnPropertyChanged(nameof(SelectedLease));
        }

        private TextViewCell GetRowWithName(string name)
        {
            return SectionLeases.FirstOrDefault(x => (x as TextViewCell)?.Text == name) as TextViewCell;
        }

        private void DeleteLeaseFromSection(string name)
        {
            SectionLeases.Remove(GetRowWithName(name));
        }

        private void AddLeaseToSection(string name)
        {
            // Inserting at Count - 1 keeps the button last: rows A, B, button give Count 3, so the
            // new row goes to index 2.
            SectionLeases.Insert(SectionLeases.Count - 1, CreateNewCell(name));
        }

        private void SelectRowNumber(int number)
        {
            (SectionLeases[number] as TextViewCell).Bold = true;
        }

        private string GetTitleForRow(int number)
        {
            return (SectionLeases[number] as TextViewCell)?.Text;
        }

        private void SelectRowWithName(string name)
        {
            foreach (var row in SectionLeases)
            {
                if (row is TextViewCell cell)
                {
                    // Unbolds every other lease row; the button cell is skipped by the type check.
                    cell.Bold = cell.Text == name;
                }
            }
        }

        private void CreateAddButton()
        {
            var carButtonCell = new ButtonCell
            {
                Text = "Add Another Lease",
                PlaceHolder = "Enter Lease Name",
                Keyboard = Keyboard.Text
            };

            carButtonCell.OnButtonClicked += (sender, e) =>
            {
                carButtonCell.ShowEditor(true);
            };

            // Hides the editor when it loses focus, whether or not text was entered.
            carButtonCell.OnEditFocusChange += (object sender, bool isFocused) =>
            {
                if (!isFocused)
                {
                    carButtonCell.ShowEditor(false);
                }
            };

            carButtonCell.OnEditCompleted += (object sender, string text) =>
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Rejects a name already in the store, returning before the editor is hidden
                    // so it stays shown.
                    if (dataProvider.GetItem(text) != null)
                    {
                        DisplayAlert("Error", $"The name '{text}' is already in use.", "Accept");
                        return;
                    }

                    dataProvider.AddItem(new Lease() { Name = text });
                    // The new row is not bold; the active lease is unchanged.
                    AddLeaseToSection(text);
                }

                carButtonCell.ShowEditor(false);
            };

            SectionLeases.Add(carButtonCell);
        }

        private async void OnRowClicked(object sender, (int sectionNumber, int rowNumber, string titleForCell) e)
        {
            // Stores the outgoing lease before switching, so edits bound to it are kept. The
            // tapped row's title is used to load the new active lease once the save is done.
            await dataProvider.UpdateItem(SelectedLease);
            SelectedLease = dataProvider.GetItem(e.titleForCell);
            // Moves the bold marker to the newly active lease.
            SelectRowWithName(SelectedLease.Name);
        }

        private async void OnCloseButtonClicked(object sender, EventArgs e)
        {
            // Saving first lets the synced list include the latest edits to the active lease.
            await dataProvider.UpdateItem(SelectedLease);
            cloudSyncProvider.UpdateCloudWithChanges(dataProvider.GetItems().ToList());
            await Navigation.PopModalAsync();
        }

        private void Handle_OnEditTextFinished(object sender, string e)
        {
            // Re-notifies so bindings on SelectedLease refresh after an edit.
            OnPropertyChanged(nameof(SelectedLease));
        }
    }
}
