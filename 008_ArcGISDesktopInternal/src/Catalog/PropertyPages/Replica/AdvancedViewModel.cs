/*
 * Backs a replica property page that shows generation numbers for this replica and its relative
 * replica and lets the user edit the relative replica's connection. InitializeAsync fetches one
 * property set through ExternalDependencyModel and hands it to three populate methods. These fill
 * the two name/value collections and seed the connection fields, keeping the fetched connection
 * string and persist flag as originals. The ConnectionPath and IsPersistNamePassword setters mark
 * the page modified, and FindPathCommand browses for an item whose connection string replaces
 * ConnectionPath. CommitAsyncInternal writes the connection back only when either value differs
 * from its original, then runs the base commit, and sends any error to the info banner.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    internal class AdvancedViewModel : ReplicaPropertyPageBase
    {
        /// <summary>
        /// Created anew in each InitializeAsync, so ThisReplicaProperties returns null before the
        /// first initialization.
        /// </summary>
        private ObservableCollection<NameValuePairViewModel> _thisReplicaProperties;
        public ObservableCollection<NameValuePairViewModel> ThisReplicaProperties
        {
            get { return _thisReplicaProperties; }
        }

        private ObservableCollection<NameValuePairViewModel> _relativeReplicaProperties;
        public ObservableCollection<NameValuePairViewModel> RelativeReplicaProperties
        {
            get { return _relativeReplicaProperties; }
        }

        /// <summary>
        /// Connection string as fetched; CommitAsyncInternal compares the current path against it
        /// to decide whether to write.
        /// </summary>
        private string _originalConnectionPath;
        private string _connectionPath;
        public string ConnectionPath
        {
            get { return _connectionPath; }
            set
            {
                // The side effects below run only when the value actually changes, because
                // SetProperty returns false otherwise.
                if (SetProperty(ref _connectionPath, value, () => ConnectionPath))
                {
                    // A null or empty value leaves CanPersistNamePassword as it was but still
                    // marks the page modified.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // disable the Persist username/password checkbox if it is not/cannot be used
                        if (!value.Contains("USER=") && !value.Contains("PASSWORD="))
                        {
                            // Example: a path with neither USER= nor PASSWORD= disables the
                            // checkbox and clears the choice, so commit then sends false for
                            // persisting.
                            CanPersistNamePassword = false;
                            IsPersistNamePassword = false;
                        }
                        else
                        {
                            // Only re-enables the option; the user's checked state is left
                            // unchanged.
                            CanPersistNamePassword = true;
                        }
                    }

                    // Populating from fetched values also passes through here, so IsModified can
                    // be true right after InitializeAsync; the comparison with the originals in
                    // CommitAsyncInternal keeps that alone from triggering a write.
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Item picked in the browse dialog and passed to SetRelativeReplicaConnectionAsync on
        /// commit; it stays null until the user browses and picks something.
        /// </summary>
        private Item _connectionItem;

        /// <summary>
        /// Persist flag as fetched, compared at commit like _originalConnectionPath.
        /// </summary>
        private bool _originalIsPersistNamePassword;
        private bool _isPersistNamePassword;
        public bool IsPersistNamePassword
        {
            get { return _isPersistNamePassword; }
            set
            {
                if (SetProperty(ref _isPersistNamePassword, value, () => IsPersistNamePassword))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Drives whether the persist checkbox is enabled; changing it does not mark the page
        /// modified.
        /// </summary>
        private bool _canPersistNamePassword;
        public bool CanPersistNamePassword
        {
            get { return _canPersistNamePassword; }
            set
            {
                SetProperty(ref _canPersistNamePassword, value, () => CanPersistNamePassword);
            }
        }

        private IReplicaAdvancedExternalDependencyModel _externalDependencyModel;
        /// <summary>
        /// Created lazily on first read unless a caller assigns another implementation first.
        /// </summary>
        public IReplicaAdvancedExternalDependencyModel ExternalDependencyModel
        {
            get
            {
                if (_externalDependencyModel == null)
                {
                    _externalDependencyModel = new ReplicaAdvancedExternalDependencyModel();
                }

                return _externalDependencyModel;
            }
            set
            {
                _externalDependencyModel = value;
            }
        }

        private MessageType _infoBannerType;
        public MessageType InfoBannerType
        {
            get { return _infoBannerType; }
            set
            {
                SetProperty(ref _infoBannerType, value, "InfoBannerType");
            }
        }

        private readonly RelayCommand _findPathCommand;
        public ICommand FindPathCommand
        {
            get { return _findPathCommand; }
        }

        /// <summary>
        /// An empty or null result from BrowseToFile leaves ConnectionPath untouched.
        /// </summary>
        private async void FindPath()
        {
            string newConnectionPath = await BrowseToFile();

            if (string.IsNullOrEmpty(newConnectionPath))
                return;

            ConnectionPath = newConnectionPath;
        }

        /// <summary>
        /// Keys looked up in the property set returned by
        /// FetchReplicaAdvancedInfoFromItemInfoAsync.
        /// </summary>
        private string MY_GEN_KEY = "MY_GEN";
        private string SIB_MY_GEN_KEY = "SIB_MY_GEN";
        private string SIB_GEN_KEY = "SIB_GEN";
        private string PERSIST_KEY = "CAN_IS_PERSIST";
        private string SIBCONNECTION_KEY = "SIB_CONNECTION";

        /// <summary>
        /// Each generation number stays 0 when its key is missing from the fetched set.
        /// </summary>
        private long _myGen;
        private long _sibMyGen;
        private long _sibGen;

        public AdvancedViewModel()
            : base()
        {
            // The can-execute lambda always returns true, so the browse command is always
            // available.
            _findPathCommand = new RelayCommand(() => FindPath(), () => true, true, true);
        }

        protected override async Task InitializeAsync()
        {
            try
            {
                // The page stays disabled if there is no replica view model or if the fetch or
                // parsing throws.
                this.IsEnabled = false;
                this.IsModified = false;

                // Fresh collections on each call, so initializing again does not append duplicate
                // rows.
                _thisReplicaProperties = new ObservableCollection<NameValuePairViewModel>();
                _relativeReplicaProperties = new ObservableCollection<NameValuePairViewModel>();

                // The base initialization runs only when no replica view model is set yet; if none
                // results, the page stays disabled and empty.
                if (_replicaVM == null)
                {
                    await base.InitializeAsync();
                }

                if (_replicaVM == null)
                    return;

                // One property set feeds all three populate methods; a null result leaves every
                // row and field empty but still enables the page.
                var fetchedValues = await ExternalDependencyModel.FetchReplicaAdvancedInfoFromItemInfoAsync(_replicaVM.ParentItemInfo, _replicaVM.Guid);

                PopulateThisReplicaProperties(fetchedValues);
                PopulateRelativeReplicaProperties(fetchedValues);
                PopulateRelativeReplicaConnectionProperties(fetchedValues);

                this.IsEnabled = true;

            }
            catch (Exception ex)
            {
                // The exception message is appended below the localized text, and the page remains
                // disabled.
                DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_FetchReplicaAdvancedInfo + "\n\n" + ex.Message, LocalResources.DistributedGeodatabase.Error,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        protected override Task CommitAsync()
        {
            return CommitAsyncInternal();
        }

        internal async Task CommitAsyncInternal()
        {
            try
            {
                if (IsModified)
                {
                    // Example: unchecking the persist option while keeping the original path still
                    // triggers a write, sending the original path with false.
                    if (!string.Equals(_originalConnectionPath, _connectionPath) || _originalIsPersistNamePassword != _isPersistNamePassword)
                    {
                        // _connectionItem is null unless the user picked an item in the browse
                        // dialog, and the default dependency model then returns false without
                        // writing.
                        await _externalDependencyModel.SetRelativeReplicaConnectionAsync(_replicaVM.ParentItemInfo, _replicaVM.Guid, _connectionItem, _connectionPath, IsPersistNamePassword);

                    }
                }

                // The base commit runs only after the connection write succeeds; an exception
                // skips it and is reported in the banner instead.
                await base.CommitAsync();
            }
            catch (Exception ex)
            {
                // Errors are shown in the page's info banner rather than a message box, unlike
                // errors during initialization.
                InfoBannerType = MessageType.Error;
                HasError = true;
                ErrorMessage = ex.Message;
                ShowErrorMessage = true;
            }
        }

        private void PopulateThisReplicaProperties(INativePropertySet thisReplicaPropertySet)
        {
            if (thisReplicaPropertySet == null)
            {
                return;
            }

            // Convert.ToInt64 throws on a non-numeric value, which ends in the catch of
            // InitializeAsync.
            if (thisReplicaPropertySet.ContainsKey(MY_GEN_KEY))
            {
                _myGen = Convert.ToInt64(thisReplicaPropertySet.GetValue(MY_GEN_KEY));
            }
            if (thisReplicaPropertySet.ContainsKey(SIB_MY_GEN_KEY))
            {
                _sibMyGen = Convert.ToInt64(thisReplicaPropertySet.GetValue(SIB_MY_GEN_KEY));
            }

            // Both rows are always added, showing 0 for any key that was absent.
            ThisReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.CurrentGeneration, _myGen.ToString(), true));

            ThisReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.LastGeneration, _sibMyGen.ToString(), true));
        }

        private void PopulateRelativeReplicaProperties(INativePropertySet relativeReplicaPropertySet)
        {
            if (relativeReplicaPropertySet == null)
            {
                return;
            }

            // Same rule as the generations above: a missing key leaves 0.
            if (relativeReplicaPropertySet.ContainsKey(SIB_GEN_KEY))
            {
                _sibGen = Convert.ToInt64(relativeReplicaPropertySet.GetValue(SIB_GEN_KEY));
            }

            RelativeReplicaProperties.Add(new NameValuePairViewModel(LocalResources.DistributedGeodatabase.GenerationLastMessage, _sibGen.ToString(), true));
        }

        private void PopulateRelativeReplicaConnectionProperties(INativePropertySet propertySet)
        {
            if (propertySet == null)
            {
                return;
            }

            // The fetched flag sets both the checked state and whether the checkbox is enabled, so
            // a stored false disables it.
            if (propertySet.ContainsKey(PERSIST_KEY))
            {
                _originalIsPersistNamePassword = Convert.ToBoolean(propertySet.GetValue(PERSIST_KEY));
                IsPersistNamePassword = _originalIsPersistNamePassword;
                CanPersistNamePassword = _originalIsPersistNamePassword;
            }
            // The connection path is applied after the persist values, so its setter can override
            // them: a stored true with a path lacking USER= and PASSWORD= ends with both persist
            // values false.
            if (propertySet.ContainsKey(SIBCONNECTION_KEY))
            {
                _originalConnectionPath = Convert.ToString(propertySet.GetValue(SIBCONNECTION_KEY));
                ConnectionPath = _originalConnectionPath;
            }

        }

        /// <summary>
        /// Returns the connection string for the picked item, or the current ConnectionPath when
        /// the dialog is cancelled.
        /// </summary>
        private async Task<string> BrowseToFile()
        {
            BrowseEnvironment env =
                new BrowseEnvironment(
                    "esri_browseDialogFilters_geodataServicesGeodatabases")
                {
                    Title = LocalResources.DistributedGeodatabase.RelativeReplicaConnection,
                    IsMultipleSelect = false,
                    SaveLocation = true
                };
            // Initialize the browse dialog.
            if (!string.IsNullOrWhiteSpace(ConnectionPath))
            {
                // The dialog opens at the current connection when one is set.
                env.InitialLocation = ConnectionPath;
            }

            if (BrowseDialog.ShowDialog(env) == true)
            {
                env.Uninitialize();
                // With no selection FirstOrDefault yields null, _connectionItem is cleared, and
                // the default dependency model returns null, which FindPath ignores.
                Item selectedItem = env.SelectedItems.FirstOrDefault();
                _connectionItem = selectedItem;
                return await ExternalDependencyModel.GetSibConnectionStringFromItemInfoAsync(selectedItem);
            }

            // Handing back the unchanged path makes the assignment in FindPath a no-op, since
            // SetProperty sees no change.
            return ConnectionPath;
        }
    }
}
