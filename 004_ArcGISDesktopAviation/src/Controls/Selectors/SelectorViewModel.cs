/*
 * Provides a checklist view model whose ticks keep a list of item names and raise events. Each
 * SelectableItem added to Selectables gets its PropertyChanged hooked through CollectionChanged,
 * so a tick or untick edits _SelectedItems and then raises SelectionMade and ItemChecked.
 * Highlighting a row raises ItemSelected with that row's name. UpdateSelector rebuilds the items,
 * pre-checking names from a caller's collection, and then adopts that collection as the selected
 * list, so later ticks edit the caller's collection directly. SelectAll and ClearAll set every
 * checkbox, and each change goes through the same handler.
 */
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Aviation.Controls.Selectors
{
    /// <summary>
    /// Checklist view model that keeps _SelectedItems as item names, matched case-insensitively, and
    /// raises events when picks change.
    /// </summary>
    internal class SelectorViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts with no items and an empty selected list. A null header becomes an empty string.
        /// </summary>
        public SelectorViewModel(string header = null)
        {
            _Header = header != null ? header : "";
            _SelectedItems = new ObservableCollection<string>();
            Selectables = new ObservableCollection<SelectableItem>();
            Selectables.CollectionChanged += Selectables_CollectionChanged;
            PropertyChanged += SelectorPropertyChanged;
        }


        /// <summary>
        /// The items are created unchecked, because no selected list is passed to
        /// GenerateSelectableItems.
        /// </summary>
        public SelectorViewModel(List<string> items, string header = null)
        {
            _Header = header != null ? header : "";
            _Items = items;
            _SelectedItems = new ObservableCollection<string>();
            Selectables = new ObservableCollection<SelectableItem>();
            // Items are built after CollectionChanged is hooked, so these first items get an item
            // handler and their ticks update _SelectedItems.
            Selectables.CollectionChanged += Selectables_CollectionChanged;
            GenerateSelectableItems(items);
            PropertyChanged += SelectorPropertyChanged;
        }

        /// <summary>
        /// Unhooks the two handlers the constructors attached. It runs only when the garbage
        /// collector finalizes the object.
        /// </summary>
        ~SelectorViewModel()
        {
            Selectables.CollectionChanged -= Selectables_CollectionChanged;
            PropertyChanged -= SelectorPropertyChanged;
        }

        private List<string> _Items;
        private ObservableCollection<string> _SelectedItems;

        /// <summary>
        /// SetProperty raises "SelectedItem" when the highlighted row changes. ItemSelected then
        /// receives the row name, or null when the highlight is cleared.
        /// </summary>
        private void SelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                if (SelectedItem == null)
                {
                    OnItemSelected(null);
                }
                else
                {
                    OnItemSelected(SelectedItem.Name);
                }
            }
        }

        /// <summary>
        /// Keeps an item handler attached exactly to the items that are reported as added, so that
        /// tick changes reach Item_PropertyChanged.
        /// </summary>
        private void Selectables_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (SelectableItem item in e.OldItems)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (SelectableItem item in e.NewItems)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectableItem item = sender as SelectableItem;
            if (e.PropertyName == "IsChecked") //when the item is checked update the stored selected item(s)
            {
                // Checkbox changes flagged by Resetting are ignored, so the selected list and the
                // events are not affected by them.
                if (item.Resetting == true) //dont deal with checkbox updates that come from reseting the selector
                {
                    return;
                }

                if (item.IsChecked)
                {
                    // Names are matched case-insensitively, as when generating items. The event
                    // text passed is "Selected" on a tick and "Un Selected" on an untick.
                    if (!_SelectedItems.Any(o => string.Equals(o, item.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        // A tick on a name that is already listed changes nothing and raises no
                        // events. Both events fire only after the list has been updated.
                        _SelectedItems.Add(item.Name);
                        OnSelectionMade("Selected");
                        OnItemChecked(item.Name);
                    }
                }
                else if (!item.IsChecked)
                {
                    // The stored string may differ in case from the item name, so the stored
                    // string is found first and then removed. Remove compares exactly. For
                    // example, a stored "apron" is removed when "Apron" is unticked.
                    string match = _SelectedItems.FirstOrDefault(o => string.Equals(o, item.Name, StringComparison.OrdinalIgnoreCase));
                    if (match != null)
                    {
                        _SelectedItems.Remove(match);
                        OnSelectionMade("Un Selected");
                        OnItemChecked(item.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Starts true and only DisableSelectAll sets it false. No change notification is raised
        /// for it.
        /// </summary>
        private bool _SelectAllEnabled = true;
        public bool SelectAllEnabled
        {
            get => _SelectAllEnabled;
        }

        /// <summary>
        /// Like SelectAllEnabled, it starts true and only DisableClearAll clears it, without any
        /// change notification.
        /// </summary>
        private bool _ClearAllEnabled = true;
        public bool ClearAllEnabled
        {
            get => _ClearAllEnabled;
        }


        private ObservableCollection<SelectableItem> _Selectables;
        public ObservableCollection<SelectableItem> Selectables
        {
            get => _Selectables;
            set => SetProperty(ref _Selectables, value);
        }


        private string _Header;
        public string Header
        {
            get => _Header;
            set => SetProperty(ref _Header, value);
        }

        private SelectableItem _SelectedItem;

        public SelectableItem SelectedItem
        {
            get => _SelectedItem;
            set => SetProperty(ref _SelectedItem, value);
        }

        /// <summary>
        /// Checks each new item when any selected name matches it ignoring case. For example, with
        /// items ["Apron","Taxiway"] and selected ["apron"], only Apron starts checked. IsChecked
        /// is set before Add attaches the handler, so pre-checking neither edits _SelectedItems nor
        /// raises events.
        /// </summary>
        private void GenerateSelectableItems(List<string> items, in IEnumerable<string> selectedItems = null)
        {
            bool checkForCheckMarks = false; //used to check if we need to see if the item is already selected
            if(selectedItems != null)  //if there are already selected items
            {
                checkForCheckMarks = true;
            }
            foreach (string item in items) //for each item
            {
                bool check = false;
                if(checkForCheckMarks) //if we are checking for matches 
                {
                    check = selectedItems.Any(o => o.ToLower().Equals(item, StringComparison.OrdinalIgnoreCase));
                }
                SelectableItem newItem = new SelectableItem() { Name = item, Description = "", IsChecked = check };
                Selectables.Add(newItem);
            }
        }

        /// <summary>
        /// Item1 is the name and Item2 is the description; the matching against selected names is
        /// the same as in the string version.
        /// </summary>
        private void GenerateSelectableItems(List<Tuple<string, string>> itemsWithDescription, in IEnumerable<string> selectedItems = null)
        {
            bool checkForCheckMarks = false;
            if (selectedItems != null) //if there are already selected items
            {
                checkForCheckMarks = true;
            }
            foreach (Tuple<string,string> item in itemsWithDescription)
            {
                bool check = false;
                if (checkForCheckMarks) //if we are checking for matches 
                {
                    check = selectedItems.Any(o => o.ToLower().Equals(item.Item1, StringComparison.OrdinalIgnoreCase));
                }
                SelectableItem newItem = new SelectableItem() { Name = item.Item1, Description = item.Item2, IsChecked = check };
                Selectables.Add(newItem);
            }
        }

        /// <summary>
        /// This value-tuple form behaves like the Tuple overload: the first element is the name and
        /// the second is the description.
        /// </summary>
        private void GenerateSelectableItems(List<(string, string)> itemsWithDescription, in IEnumerable<string> selectedItems = null)
        {
            bool checkForCheckMarks = false;
            if (selectedItems != null) //if there are already selected items
            {
                checkForCheckMarks = true;
            }
            foreach ((string,string) item in itemsWithDescription)
            {
                bool check = false;
                if (checkForCheckMarks) //if we are checking for matches 
                {
                    check = selectedItems.Any(o => o.ToLower().Equals(item.Item1, StringComparison.OrdinalIgnoreCase));
                }
                SelectableItem newItem = new SelectableItem() { Name = item.Item1, Description = item.Item2, IsChecked = check };
                Selectables.Add(newItem);
            }
        }

        private void UpdateSelectableItems(List<string> items, in IEnumerable<string> selectedItems)
        {
            // Clearing before regenerating replaces every item instead of appending to the old
            // ones.
            Selectables.Clear();
            GenerateSelectableItems(items, selectedItems);
        }

        private void UpdateSelectableItems(List<Tuple<string, string>> itemsWithDescription, in IEnumerable<string> selectedItems)
        {
            Selectables.Clear();
            GenerateSelectableItems(itemsWithDescription, selectedItems);
        }
        private void UpdateSelectableItems(List<(string, string)> itemsWithDescription, in IEnumerable<string> selectedItems)
        {
            Selectables.Clear();
            GenerateSelectableItems(itemsWithDescription, selectedItems);
        }

        /// <summary>
        /// Only the reference is swapped, with no event raised. From then on, ticks add to and
        /// remove from the caller's collection.
        /// </summary>
        private void UpdateSelectedList(ref ObservableCollection<string> selectedItems)
        {
            _SelectedItems = selectedItems;
        }

        public void DisableSelectAll()
        {
            _SelectAllEnabled = false;
        }

        public void DisableClearAll()
        {
            _ClearAllEnabled = false;
        }

        //Update selector with updated items
        public void UpdateSelector(List<string> items, ref ObservableCollection<string> selectedItems)
        {
            // Items are rebuilt while the old list is still in place. Since pre-checking bypasses
            // the handler, neither list changes; the caller's list is then adopted as it is.
            UpdateSelectableItems(items, selectedItems);
            UpdateSelectedList(ref selectedItems);
        }

        //Update selector with updated items
        public void UpdateSelector(List<Tuple<string, string>> itemsWithDescription, ref ObservableCollection<string> selectedItems)
        {
            UpdateSelectableItems(itemsWithDescription, selectedItems);
            UpdateSelectedList(ref selectedItems);
        }

        //Update selector with updated items
        public void UpdateSelector(List<(string, string)> itemsWithDescription, ref ObservableCollection<string> selectedItems)
        {
            UpdateSelectableItems(itemsWithDescription, selectedItems);
            UpdateSelectedList(ref selectedItems);
        }

        /// <summary>
        /// Each tick goes through Item_PropertyChanged, which adds names that are missing and
        /// raises the events once per newly added item.
        /// </summary>
        public void SelectAll()
        {
            foreach(SelectableItem item in Selectables)
            {
                item.IsChecked = true;
            }
        }

        /// <summary>
        /// Each untick goes through the handler, which removes the listed names and raises events
        /// for each of them.
        /// </summary>
        public void ClearAll()
        {
            foreach (SelectableItem item in Selectables)
            {
                item.IsChecked = false;
            }
        }
        
        /// <summary>
        /// SelectionMade passes "Selected" or "Un Selected", ItemChecked passes the item name, and
        /// ItemSelected passes the highlighted name or null.
        /// </summary>
        public event EventHandler<string> SelectionMade;
        public event EventHandler<string> ItemSelected;
        public event EventHandler<string> ItemChecked;
        private void OnSelectionMade(string e) => SelectionMade?.Invoke(this, e);
        private void OnItemSelected(string e) => ItemSelected?.Invoke(this, e);
        private void OnItemChecked(string e) => ItemChecked?.Invoke(this, e);

        private RelayCommand _SelectAllCommand = null;

        public void SetHeader(string value)
        {
            // Setting the value through the property raises a change notification, so a bound
            // header updates.
            Header = value;
        }

        public RelayCommand SelectAllCommand
        {
            get
            {
                if (_SelectAllCommand == null)
                {
                    // The command is created on first read and can always run; it does not consult
                    // SelectAllEnabled.
                    _SelectAllCommand = new RelayCommand(() => SelectAll(), () => true);
                }
                return _SelectAllCommand;
            }
        }
        private RelayCommand _ClearAllCommand = null;

        public RelayCommand ClearAllCommand
        {
            get
            {
                if (_ClearAllCommand == null)
                {
                    // As with SelectAllCommand, it is created lazily and can always run, whatever
                    // ClearAllEnabled holds.
                    _ClearAllCommand = new RelayCommand(() => ClearAll(), () => true);
                }
                return _ClearAllCommand;
            }
        }

       
    }
}
