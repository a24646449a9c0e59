/*
 * Provides a drop-down checklist view model and three ribbon buttons that are enabled only under
 * an aviation license. DropDownSelectorVM holds SelectableItem checkboxes in SelectableItemList
 * and hooks each added item through CollectionChanged, so a tick or untick updates two string
 * lists: SelectedItemsList, which is the caller's own list of names, and DisplayItemsList, which
 * holds item text for display. Items are checked before they are added so that pre-selection does
 * not go through the handler, and ChangeInputList resets all items with the Resetting flag before
 * it switches to a new caller list. Delete and undo work through a stack of removed display
 * strings, and each of them unchecks or re-checks the matching item. The three buttons gate
 * themselves in OnUpdate on the airports or charting license flag of AviationModule.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Aviation.Controls
{
    /// <summary>
    /// A view model wrapper for the DropDownSelector
    /// </summary>
    internal sealed class DropDownSelectorVM : ViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="content">The default text for the dropdownbutton</param>
        /// <param name="inputList">A reference to the list to be updated with selected items</param>
        public DropDownSelectorVM(string content, ObservableCollection<string> inputList = null)
        {
            // The caller's collection is kept by reference rather than copied, so every later tick
            // or untick edits the list the caller passed in; when none is given, a private empty
            // list is used instead.
            _popupButtonContent = content;
            _selectedItemsList = inputList != null ? inputList : new ObservableCollection<string>();
            _displayItemsList = new ObservableCollection<string>();
            _selectableItemList = new ObservableCollection<SelectableItem>();
            _selectableItemList.CollectionChanged += _selectableItemList_CollectionChanged;
            // This standard WPF call lets bindings read SelectableItemList safely while
            // ResetSelectableItems changes items on a QueuedTask thread; every access is guarded
            // by collectionLock.
            BindingOperations.EnableCollectionSynchronization(SelectableItemList, collectionLock);
            PropertyChanged += DropDownSelectorVM_PropertyChanged;
        }

        private readonly object collectionLock = new object();
        /// <summary>
        /// Attaches Item_PropertyChanged to each item as it is added and detaches it from each item
        /// that is reported as removed, so only items in the list can change the selection.
        /// </summary>
        private void _selectableItemList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null) 
            {
                foreach(SelectableItem item in e.OldItems)
                {
                    item.PropertyChanged -= Item_PropertyChanged;
                }
            }
            if(e.NewItems != null)
            {
                foreach(SelectableItem item in e.NewItems)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Keeps both string lists in step with a checkbox. A tick appends the item text to
        /// DisplayItemsList and adds the name only when no stored name matches it ignoring case. An
        /// untick removes that text and every stored name that matches ignoring case. For example,
        /// if the stored list is ["RWY"] and the item is "rwy", a tick adds nothing to it and an
        /// untick removes "RWY".
        /// </summary>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SelectableItem item = sender as SelectableItem;
            if(e.PropertyName == "IsChecked") //when the item is checked update the stored selected item(s)
            {
                if (item.Resetting == true) //dont deal with checkbox updates that come from reseting the selector
                {
                    return;
                }

                if (item.IsChecked) 
                {
                    DisplayItemsList.Add(item.ToString());
                    if(_selectedItemsList.Where(x => x.ToLower() == item.Name.ToLower()).Count() == 0)
                    {
                        SelectedItemsList.Add(item.Name);
                    }
                }
                else if(!item.IsChecked)
                {
                    DisplayItemsList.Remove(item.ToString());

                    if(_selectedItemsList.Where(x => x.ToLower() == item.Name.ToLower()).Count() > 0)
                    {
                        SelectedItemsList.RemoveAll(x => x.ToLower() == item.Name.ToLower());
                    }
                }
            }
        }

        /// <summary>
        /// SetProperty raises "SelectedItem" when the highlighted display string changes.
        /// ItemSelected is then raised with the fixed text "Selected Item", not with the value
        /// itself.
        /// </summary>
        private void DropDownSelectorVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "SelectedItem")
            {
                OnItemSelected("Selected Item");
            }
        }

        /// <summary>
        /// Runs on QueuedTask and unchecks every item with Resetting set around each change, so the
        /// handler leaves the current selected and display lists untouched.
        /// </summary>
        private async Task ResetSelectableItems() //The Selectables are re-used so we need to set them all back to defaults.
        {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                foreach (SelectableItem item in SelectableItemList)
                {
                    item.Resetting = true;
                    item.IsChecked = false;
                    item.Resetting = false;
                }
            });
            
        }

        /// <summary>
        /// Method to set SelectableItems through an array, the array should be in the format Paremeter 1-Name 2-Description, ect.
        /// </summary>
        /// <param name="itemNames">Options for calculations the array number corresponds to a calcualtion enum</param>
        /// <param name="items">2D array of items in the format Name, Description.</param>
        public void SetSelectableItems(string[] itemNames, object[,] items = null, List<Tuple<string, string>> tupleItems = null)
        {
            // Clearing the display list here discards stale text, and AddDisplayItem then rebuilds
            // it for names that are already selected.
            SelectableItemList.Clear();
            DisplayItemsList.Clear();

            // Only one source is used. A 2D array takes priority, itemNames is used only when
            // there is no array, and tupleItems is read only when both of the others are null.
            if (items == null && itemNames != null) //no items with description
            {
                foreach (string name in itemNames)
                {
                    SelectableItem item = new SelectableItem() { Name = name, IsChecked = false};
                    // The item is checked before it is added and hooked, so the handler does not
                    // run for it. AddDisplayItem adds the display text itself, and no second copy
                    // is added.
                    AddDisplayItem(item);
                    SelectableItemList.Add(item);
                }
            }
            else if (items != null) //items with description
            {
                // GetUpperBound(0) gives the last row index, so a 3x2 array yields 2 and runs for
                // 3 rows. Column 0 is the name and column 1 is the description, and any other
                // columns are ignored.
                int length = items.GetUpperBound(0) + 1; //0-based array
                for (int i = 0; i < length; i++)
                {
                    // A null cell throws here, because ToString is called on it directly.
                    string option = items[i, 0].ToString();
                    string description = items[i, 1].ToString();
                    SelectableItem item = new SelectableItem() { Name = option, Description = description, IsChecked = false };
                    AddDisplayItem(item);
                    SelectableItemList.Add(item);
                }
            }
            else if (tupleItems != null)
            {
                for (int i = 0; i < tupleItems.Count; i++)
                {
                    SelectableItem item = new SelectableItem() { Name = tupleItems[i].Item1, Description = tupleItems[i].Item2, IsChecked = false };
                    AddDisplayItem(item);
                    SelectableItemList.Add(item);
                }
            }

        }

        /// <summary>
        /// Pre-checks an item whose name is already in the selected list (ignoring case) and adds
        /// its text to DisplayItemsList. The result stays false, and both callers discard it.
        /// </summary>
        bool AddDisplayItem(SelectableItem item)
        {
            bool toReturn = false;
            if (_selectedItemsList != null && _selectedItemsList.Where(x => String.Equals(x, item.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
            {
                DisplayItemsList.Add(item.ToString());
                item.IsChecked = true;
            }
            return toReturn;
        }

        /// <summary>
        /// Clears the SelectableItems
        /// </summary>
        public void ClearSelectableItems()
        {
            // Only the checkboxes are cleared, and the selected and display lists keep their
            // contents.
            SelectableItemList.Clear();
        }

        /// <summary>
        /// Adds a custom SelectableItem to the SelectableItemList
        /// </summary>
        /// <param name="item">The selectable item to add.</param>
        public void AddSelectableItem(SelectableItem item)
        {
            // It follows the same order as SetSelectableItems: checking and display come first,
            // then the Add that hooks the handler.
            AddDisplayItem(item);
            SelectableItemList.Add(item);
        }

        /// <summary>
        /// Switches the selector to a new caller list. This method is async void, so callers cannot
        /// await it and its exceptions are not returned to them.
        /// </summary>
        public async void ChangeInputList(ObservableCollection<string> inputList)
        {
            // The reset must finish before the swap, so that the unchecks do not strip names from
            // either list.
            await ResetSelectableItems();
            SelectedItemsList = inputList;

            DisplayItemsList.Clear();

            var itemsToRemove = new List<string>();
            foreach (string item in _selectedItemsList)
            {

                // Each name is checked on the matching item, found ignoring case. The handler then
                // adds its display text, and the name is not added again because it is already in
                // the list.
                SelectableItem toCheck = SelectableItemList.Where(x => String.Equals(x.Name, item, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (toCheck != null) 
                {
                    toCheck.IsChecked = true;
                }
                else
                {
                    // Names with no matching item are removed only after the loop, because
                    // changing a collection while a foreach enumerates it throws. For example,
                    // with items "A" and "B" and the list ["a","C"], "A" is checked and the list
                    // becomes ["a"].
                    itemsToRemove.Add(item);
                }
            }
            foreach(var item in itemsToRemove)
            {
                SelectedItemsList.Remove(item);
            }
        }

        private string _customToolTip = Resources.PreferencesPaneResource.ToolTipDropDownDefault; //stores the tooltip text for the button

        public string CustomToolTip
        {
            get => _customToolTip;
            set => SetProperty(ref _customToolTip, value);
        }


        private string _popupButtonContent; //User defined button content

        public string PopupButtonContent
        {
            get => _popupButtonContent;
            set => SetProperty(ref _popupButtonContent, value);
        }

        private ObservableCollection<SelectableItem> _selectableItemList; //Observable collection of selectable items

        public ObservableCollection<SelectableItem> SelectableItemList
        {
            get => _selectableItemList;
            private set => SetProperty(ref _selectableItemList, value);
        }



        private ObservableCollection<string> _selectedItemsList; //Tied to inputList

        public ObservableCollection<string> SelectedItemsList
        {
            get => _selectedItemsList;
            set => SetProperty(ref _selectedItemsList, value);
        }
        

        private ObservableCollection<string> _displayItemsList; //Currently selected items

        public ObservableCollection<string> DisplayItemsList
        {
            get => _displayItemsList;
            set => SetProperty(ref _displayItemsList, value);
        }

        /// <summary>
        /// Holds the display strings of deleted entries, newest on top, so that undo restores them
        /// in reverse order of deletion.
        /// </summary>
        private Stack<string> _removedItems = new Stack<string>();

        private string _selectedItem = null;
        public string SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        /// <summary>
        /// A command bound to the onDelete function, used to delete items from the DisplayItemsList
        /// </summary>
        public ICommand DeleteCommand
        {
            // The command is created once on first read. CanDelete decides whether it can run.
            get => _deleteCommand ?? (_deleteCommand = new RelayCommand(() =>
            {
                OnDelete();
            },
            () =>
            {
                return CanDelete();
            }));
        }

        /// <summary>
        /// A command bound to the OnUndo function, used to undo any item deletions from the DisplayItemsList
        /// </summary>
        public ICommand UndoCommand
        {
            get => _undoCommand ?? (_undoCommand = new RelayCommand(() =>
            {
                OnUndo();
            },
            () =>
            {
                return CanUndo();
            }));
        }

        private RelayCommand _deleteCommand = null;
        private RelayCommand _undoCommand = null;

        /// <summary>
        /// Finds the item whose text equals the highlighted display string and unchecks it, and the
        /// handler then drops it from both lists. The string is pushed only when a match exists, so
        /// every entry on the stack named a real item.
        /// </summary>
        private void OnDelete()
        {
            string itemToRemove = SelectedItem;
            SelectableItem toRemove = SelectableItemList.Where(x => x.ToString() == SelectedItem).FirstOrDefault();
            if(toRemove != null)
            {
                toRemove.IsChecked = false;
                _removedItems.Push(itemToRemove);
            }
        }
        /// <summary>
        /// Determines if an item can be deleted from the DisplayItemsList
        /// </summary>
        /// <returns></returns>
        public bool CanDelete()
        {
            if(SelectedItem != null)
                return true;
            return false;
        }

        private void OnUndo()
        {
            // Pop throws on an empty stack; UndoCommand runs this only while CanUndo reports
            // entries.
            string itemRemoved = _removedItems.Pop();
            SelectableItem toUndo = SelectableItemList.Where(x => x.ToString() == itemRemoved).FirstOrDefault();
            if(toUndo != null)
            {
                // Re-checking sends the item back through the handler, which restores its display
                // text and stored name.
                toUndo.IsChecked = true;
            }
        }

        /// <summary>
        /// Whether the undo function can be performed, if there are no items that can be undone it will return false
        /// </summary>
        /// <returns></returns>
        public bool CanUndo()
        {
            return _removedItems.Count > 0 ? true : false;
        }

        public event EventHandler<string> ItemSelected;
        private void OnItemSelected(string e) => ItemSelected?.Invoke(this, e);

    }

    /// <summary>
    /// Opens the obstacle evaluation pane and is enabled only while the airports license is
    /// present.
    /// </summary>
    internal class EvaluateObstaclePaneButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        public EvaluateObstaclePaneButton() :
          base()
        { }

        
        protected override async void OnClick()
        {
            // The "as" cast gives null when the pane cannot be found or is of a different type,
            // and in that case the click does nothing.
            var proDockpane = FrameworkApplication.DockPaneManager.Find("esri_aviation_evaluateObstaclePane") as ArcGIS.Desktop.Aviation.ViewModels.EvaluateObstacleViewModel;
            if (proDockpane != null)
            {
                proDockpane.Activate();
            }
        }
        /// <summary>
        /// When the airports license is missing, the button is disabled and a license-required
        /// tooltip is set; otherwise the button is enabled again.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!AviationModule.IsAirportsLicensed)
            {
                Enabled = false;
                Utilities.Utils.SetUnlicensedTooltip(ID, Resources.AviationRes.AirportsLicenseRequired, true);
                return;
            }
            else
            {
                Enabled = true;
            } 
        }
    }

    /// <summary>
    /// A pane button that is enabled only while the charting license is present.
    /// </summary>
    internal sealed class ExtractionQueryButton : Controls.AviationPaneButton<ViewModels.ExtractionQueryVM>
    {
        public ExtractionQueryButton() :
        base("esri_aviation_extractionQueriesPane", "AIS_ExtractionQuery","ExtractionQuery")
        { }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!AviationModule.IsChartingLicensed)
            {
                Enabled = false;
                Utilities.Utils.SetUnlicensedTooltip(ID, Resources.AviationRes.ChartingLicenseRequired, true);
                return;
            }
            else
            {
                Enabled = true;
            }
        }
    }

    /// <summary>
    /// Like ExtractionQueryButton, this is a pane button gated on the charting license, with its
    /// own pane and view model.
    /// </summary>
    internal sealed class PreferencesButton : Controls.AviationPaneButton<ViewModels.PreferencesPaneVM>
    {
        public PreferencesButton() :
        base("esri_aviation_preferencesPane", "AIS_Preferences", "Preferences")
        { }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!AviationModule.IsChartingLicensed)
            {
                Enabled = false;
                Utilities.Utils.SetUnlicensedTooltip(ID, Resources.AviationRes.ChartingLicenseRequired, true);
                return;
            }
            else
            {
                Enabled = true;
            }
        }
    }
}
