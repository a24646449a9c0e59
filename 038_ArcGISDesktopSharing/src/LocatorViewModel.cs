/*
 * Backs one locator row of the mobile map package sharing pane, where the selected locator is
 * either an entry from the parent's project locator list, free-typed text, or a path picked in the
 * browse dialog. Every change of selection goes through SetLocator, which stores the item, bumps a
 * version counter and awaits ValidateLocator. ValidateLocator compares that version after each
 * await so that only the newest selection writes the error text and visibility. A cached
 * last-validated path skips repeat checks, and after each run the parent view model is asked to
 * add a locator row and refresh its locators list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using System.Windows;
using System.Windows.Input;

using System.ComponentModel;
using System.Linq.Expressions;

using System.IO;
using System.Security.Cryptography;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Sharing;
using ArcGIS.Desktop.Sharing.Views;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// The list reference taken from the parent in the constructor is the parent's own list object,
    /// so removals made here, such as in BrowseLocator, change the parent's list too.
    /// </summary>
    internal class LocatorViewModel : ViewModelBase
    {
        private SelectionItemViewMode _locatorSelectedItem;
        /// <summary>
        /// The entry made by the most recent browse; the selection is compared to it by reference
        /// to tell a browsed path, which is made absolute and verified first, from a project or
        /// typed locator.
        /// </summary>
        private SelectionItemViewMode _locatorBrowseLocation;
        /// <summary>
        /// Error display state: Visible after a failed validation, Collapsed after a passing one;
        /// it starts Collapsed and IsLocatorValid returns false while it is Visible.
        /// </summary>
        private Visibility _validLocator;
        private Visibility _isFirstLocatorVisibility;
        private List<SelectionItemViewMode> _projectLocatorsList;
        private RelayCommand _browseLocatorCmd;
        private RelayCommand _removeLocatorCmd;
        private MobileMapPackageViewModel _parentVM;

        private string _locatorErrorMessage;
        /// <summary>
        /// Together with _lastValidatedPath this forms a one-entry cache: a passing validation
        /// stores the path, a failing one clears it.
        /// </summary>
        private bool _isValidated = false;
        private string _lastValidatedPath;
        /// <summary>
        /// Incremented once per SetLocator call; async steps capture it and drop their results if
        /// it moved on. Example: selecting A gives 1, then selecting B gives 2 before A's check
        /// returns, so A's continuation sees 1 != 2 and leaves B's state alone.
        /// </summary>
        private int _validationVersion;


        /// <summary>
        /// The first-row visibility defaults to Visible, and the error display starts hidden until
        /// a validation fails.
        /// </summary>
        public LocatorViewModel(MobileMapPackageViewModel parentViewModel, Visibility isFirstLocatorVisibility = Visibility.Visible)
        {
            _projectLocatorsList = parentViewModel.ProjectLocatorsList;
            _parentVM = parentViewModel;
            _isFirstLocatorVisibility = isFirstLocatorVisibility;
            _validLocator = Visibility.Collapsed;
        }
        ~LocatorViewModel()
        {

        }

        /// <summary>
        /// Text side of the selection: reads the item's display name (null with no item) and maps
        /// typed or picked text back to an item.
        /// </summary>
        public string LocatorSelectedText
        {
            get
            {
                if (LocatorSelectedItem != null)
                    return LocatorSelectedItem.DisplayName;
                return null;
            }
            set
            {
                // With no item yet, the text becomes a new item whose display name and key are
                // both the text.
                if(LocatorSelectedItem == null)
                {
                    LocatorSelectedItem = new SelectionItemViewMode(value, value);
                }                
                else if(LocatorSelectedItem == _locatorBrowseLocation)
                {
                    // Browse for locator in the drop down menu, update browse value                    
                    LocatorSelectedItem.DisplayName = value;
                    LocatorSelectedItem.KeyValue = value;
                    // The browse item was edited in place and keeps the same reference, so
                    // SetLocator is called directly to validate the new path.
                    SetLocator(LocatorSelectedItem);
                }
                else
                {
                    // search in the project locator display name, update the selected item
                    LocatorSelectedItem = ProjectLocatorsList.Find(x => x.DisplayName == value);
                    // Find returns null when no display name matches; that null assignment already
                    // ran one SetLocator (ValidateLocator returns at once for null), and the text
                    // then becomes a new item that is validated again.
                    if (LocatorSelectedItem == null)
                    {
                        LocatorSelectedItem = new SelectionItemViewMode(value, value);
                    }
                }
                NotifyPropertyChanged("IsLocatorEmpty");
                NotifyPropertyChanged("LocatorSelectedItem");
            }
        }


        /// <summary>
        /// The setter starts SetLocator without awaiting it, so the text notification below fires
        /// before validation finishes.
        /// </summary>
        public SelectionItemViewMode LocatorSelectedItem
        {
            get
            {
                return _locatorSelectedItem;
            }
            set
            {
                SetLocator(value);
                NotifyPropertyChanged("LocatorSelectedText");
            }
        }

        public List<SelectionItemViewMode> ProjectLocatorsList
        {
            get { return _projectLocatorsList; }
            set 
            {
                SetProperty(ref _projectLocatorsList, value, () => ProjectLocatorsList); 
            }
        }

        public Visibility ValidLocator
        {
            get
            {
                return _validLocator;
            }
            set
            {
                SetProperty(ref _validLocator, value, () => ValidLocator);
            }
        }

        public Visibility IsFirstLocatorVisibility
        {
            get { return _isFirstLocatorVisibility; }
            set { SetProperty(ref _isFirstLocatorVisibility, value, () => IsFirstLocatorVisibility); }
        }

        public string LocatorErrorMessage
        {
            get { return _locatorErrorMessage; }
            set 
            {
                SetProperty(ref _locatorErrorMessage, value, () => LocatorErrorMessage);
            }
        }

        /// <summary>
        /// Needs a non-blank name and key and no visible error, so it reflects the last finished
        /// validation, not one still running.
        /// </summary>
        public bool IsLocatorValid
        {
            get 
            {
                if (LocatorSelectedItem == null) return false;

                if (string.IsNullOrWhiteSpace(LocatorSelectedItem.DisplayName)) return false;

                if (string.IsNullOrWhiteSpace(LocatorSelectedItem.KeyValue)) return false;

                if (_validLocator == Visibility.Visible) return false;

                return true;
            }
        }

        /// <summary>
        /// Unlike IsLocatorValid this ignores the validation outcome and checks only for a missing
        /// item or blank name or key.
        /// </summary>
        public bool IsLocatorEmpty
        {
            get
            {
                if (LocatorSelectedItem == null) return true;

                if (string.IsNullOrWhiteSpace(LocatorSelectedItem.DisplayName)) return true;

                if (string.IsNullOrWhiteSpace(LocatorSelectedItem.KeyValue)) return true;

                return false;
            }
        }

        /// <summary>
        /// Notification and the parent's list update run after every call, even when this call's
        /// validation was superseded.
        /// </summary>
        public async Task SetLocator(SelectionItemViewMode value)
        {
            SetProperty(ref _locatorSelectedItem, value, ()=> LocatorSelectedItem);
            int version = ++_validationVersion;
            
            //Validate Path
            try
            {
                await ValidateLocator();
            }
            catch
            {
                // A failure from a superseded call is ignored so it cannot overwrite the state of
                // the newer selection.
                if (version == _validationVersion)
                {
                    _isValidated = false;
                    _lastValidatedPath = string.Empty;
                    LocatorErrorMessage = SharingPaneViewRes.InvalidLocatorPathMessage;
                    ValidLocator = Visibility.Visible;
                }
            }

            NotifyPropertyChanged("IsLocatorEmpty");
            _parentVM.UpdateLocatorsList();
        }

        /// <summary>
        /// Reads the current version without incrementing it; only SetLocator advances the counter.
        /// </summary>
        private async Task ValidateLocator()
        {
            int version = _validationVersion;
            if (LocatorSelectedItem == null)
                return;

            string localPath = "";
            // Normalize path
            try
            {
                // Only browsed paths are made absolute; GetFullPath throws on a malformed path,
                // and the catch shows the invalid-path message.
                if (LocatorSelectedItem == _locatorBrowseLocation)
                {
                    localPath = Path.GetFullPath(LocatorSelectedItem.KeyValue);
                }
                else
                {
                    localPath = LocatorSelectedItem.KeyValue;
                }
            }
            catch
            {
                LocatorErrorMessage = SharingPaneViewRes.InvalidLocatorPathMessage;
                ValidLocator = Visibility.Visible;
                return;
            }

            // The cache applies only after a passing validation with a non-blank path, so an empty
            // or failed path is checked again every time.
            if (_isValidated && !string.IsNullOrWhiteSpace(_lastValidatedPath))
            {
                // No change since last validation
                if (_lastValidatedPath.Equals(localPath))
                    return;
            }

            if (LocatorSelectedItem == _locatorBrowseLocation)
            {
                // Validate browsed locator, since it's not in the project
                string locatorName = Path.GetFileNameWithoutExtension(localPath);

                // Browsed locators are checked by the catalog first, using the file name without
                // extension as the locator name, e.g. a path ending in Streets.loc gives
                // "Streets".
                var result = await GeoDatabaseModule.Current.CatalogFindManager.VerifyLocatorAsync(localPath, locatorName);
                if (version != _validationVersion)
                    return;
                if (!result._isValid)
                {
                    // Browsed locator is invalid.
                    ValidLocator = Visibility.Visible;
                    LocatorErrorMessage = SharingPaneViewRes.InvalidLocatorPathMessage;

                    // Re-add a locator row for editing
                    _parentVM.AddLocatorRow();
                    // Returns before the service validation, leaving the cache as it was.
                    return;
                }
            }
            // Validate locator.
            bool hasError = false;
            string errorDescription = string.Empty;

            // The service call runs on the ArcGIS Pro worker thread; hasError and errorDescription
            // are captured by the lambda and set by ref, so their values are visible after the
            // await.
            await QueuedTask.Run(() =>
            {
                try
                {
                    // An empty key stands for the no-locator choice and passes without a service
                    // call, leaving hasError false.
                    if (!string.IsNullOrWhiteSpace(localPath)) // allow "" for no locator option   
                    {
                        SharingModule.SharingService.ValidateLocator(Core.Project.Current.GetID(), localPath, ref hasError, ref errorDescription);
                    }

                }
                catch
                {
                    hasError = true;
                    ValidLocator = Visibility.Visible;
                    if (string.IsNullOrWhiteSpace(errorDescription))
                    {
                        LocatorErrorMessage = SharingPaneViewRes.InvalidLocatorPathMessage;
                    }
                    else // Validation returned an error, display it                    
                    {
                        LocatorErrorMessage = errorDescription;
                    }
                }
            });
            // Drops the outcome if another selection started while the service call ran.
            if (version != _validationVersion)
                return;

            if (hasError)
            {
                // Validation failed
                _isValidated = false;
                _lastValidatedPath = string.Empty;

                ValidLocator = Visibility.Visible;
                // A non-blank description from the service is shown as is; otherwise the generic
                // invalid-path text is used.
                if (string.IsNullOrWhiteSpace(errorDescription))
                {
                    LocatorErrorMessage = SharingPaneViewRes.InvalidLocatorPathMessage;
                }
                else // Validation returned an error, display it                    
                {
                    LocatorErrorMessage = errorDescription;
                }
            }
            else
            {
                // Validation passed
                _isValidated = true;
                // Caching the path lets a later SetLocator with the same path return early.
                _lastValidatedPath = localPath;

                ValidLocator = Visibility.Collapsed;
            }

            // Update locator rows
            _parentVM.AddLocatorRow();
        }

        /// <summary>
        /// Opens a single-select browse dialog and, only when a non-blank path comes back, replaces
        /// the earlier browse entry and selects the new one.
        /// </summary>
        private void BrowseLocator()
        {
            BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_locators_local");
            env.Title = Resources.SelectLocator;
            env.IsSaveMode = false;
            env.SaveLocation = true;
            env.IsMultipleSelect = false;    

            var result = BrowseDialog.ShowDialog(env);
            string newPath = "";
            if (result == true)
            {
                Item resultItem = env.SelectedItems.FirstOrDefault();
                if (resultItem != null)
                {
                    newPath = resultItem.Path;
                }
            }

            // Cancel, no selected item, or an item with a blank path leaves the selection
            // untouched.
            if (!string.IsNullOrWhiteSpace(newPath))
            {
                // Drops the previous browse entry from the shared list; the new entry is not added
                // to the list here.
                ProjectLocatorsList.Remove(_locatorBrowseLocation);
                // The selection passes through null before the new entry, so SetLocator runs
                // twice; the null run returns from validation at once and is superseded by the
                // second.
                LocatorSelectedItem = null;
                _locatorBrowseLocation = new SelectionItemViewMode(newPath, newPath);
                LocatorSelectedItem = _locatorBrowseLocation;
                NotifyPropertyChanged("ProjectLocatorsList");
            }
        }

        /// <summary>
        /// After removing the row from the parent's list, the parent is asked to add a row and
        /// refresh its locators list.
        /// </summary>
        private void RemoveLocator(LocatorViewModel locator)
        {
            _parentVM.InputLocatorsList.Remove(locator);
            _parentVM.AddLocatorRow();
            _parentVM.UpdateLocatorsList();
        }

        public ICommand BrowseLocatorCmd
        {
            get
            {
                // Built on first read and reused for every later read.
                if (_browseLocatorCmd == null)
                {
                    _browseLocatorCmd = new RelayCommand(() =>
                    {
                        BrowseLocator();
                    }, true);
                }

                return _browseLocatorCmd as ICommand;
            }
        }

        public ICommand RemoveLocatorCmd
        {
            get
            {
                if (_removeLocatorCmd == null)
                {
                    _removeLocatorCmd = new RelayCommand(() =>
                    {
                        RemoveLocator(this);
                    }, true);
                }

                return _removeLocatorCmd as ICommand;
            }
        }

    }
}
