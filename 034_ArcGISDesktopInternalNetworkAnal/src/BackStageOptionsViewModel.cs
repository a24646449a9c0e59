/*
 * Backs a backstage options page with two settings: the default network data source path for new
 * analysis layers, and symbology settings handled by a SymbologySettingsViewModel. InitializeAsync
 * loads the stored path from BackStageOptionsArchiveManager, starts its validation without
 * awaiting it, and creates the symbology sub view model, listening to its PropertyChanged;
 * Uninitialize detaches and disposes that sub view model. Editing the path marks the page modified
 * and reruns validation. Validation results reach the UI through INotifyDataErrorInfo, backed by a
 * lock-guarded dictionary of messages per property. CommitAsync writes both settings back inside
 * one BackStageOptionsArchiveManager.BatchModify call.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Path = System.IO.Path;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    /// <summary>
    /// VM of Backstage network analysis option page
    /// </summary>
    internal class BackStageOptionsViewModel : ArcGIS.Desktop.Framework.Contracts.Page, INotifyDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Stays false until InitializeAsync has created the symbology sub view model, and is
        /// cleared again first thing in Uninitialize.
        /// </summary>
        bool _isSymbologyInitialized = false;

        //default data source path
        bool _isAdminLockedDefaultAnalysisNetworkDataSourcePath = false;
        /// <summary>
        /// The edited path. GetIsModified compares it with the archived value to decide whether the
        /// page has pending changes.
        /// </summary>
        string _defaultNewAnalysisNetworkDataSourcePath;

        string _defaultAnalysisNetworkDataSourcePathValidationMessage;

        private SymbologySettingsViewModel _symbologyVM = null;

        /// <summary>
        /// Messages per property name, each paired with an error flag. HasErrors only counts keys,
        /// so a property holding just a warning (isError false) still makes HasErrors true.
        /// </summary>
        private Dictionary<string, List<(string errorMsg, bool isError)>> _validationErrors = new Dictionary<string, List<(string errorMsg, bool isError)>>();
        /// <summary>
        /// Guards every read and write of _validationErrors.
        /// </summary>
        private readonly object _lockValidationErrors = new object();

        /// <summary>
        /// Starts as Confirm, so no error status shows before the first validation completes.
        /// </summary>
        private ErrorType _validationStatusTypeOfDefaultAnalysisNetworkDataSourcePath = ErrorType.Confirm;

        //symbology
        private static bool _static_symbologyExpanded = true;
        /// <summary>
        /// The static copy keeps the expanded state across page instances. InitializeAsync copies
        /// it into this field, and Uninitialize writes it back.
        /// </summary>
        private bool _symbologyExpanded = true;

        #endregion Fields

        #region Constructor
        /// <summary>
        /// Only the admin-lock flag is read here. The path value itself is loaded later, in
        /// InitializeAsync.
        /// </summary>
        public BackStageOptionsViewModel()
        {
            var defaultAnalysisNetworkDataSourcePath = NetworkAnalystSettings.DefaultNewAnalysisNetworkDataSourcePath;
            // A missing setting is treated as not locked.
            IsAdminLockedDefaultAnalysisNetworkDataSourcePath = defaultAnalysisNetworkDataSourcePath?.IsLocked ?? false;
            // The browse command cannot execute while the path is admin locked.
            BrowseToDefaultAnalysisNetworkDataSourcePathCmd = new RelayCommand(
                () => OnBrowseToDefaultAnalysisNetworkDataSourcePath(),
                () => !IsAdminLockedDefaultAnalysisNetworkDataSourcePath);

            // Fire-and-forget reset. When there is no symbology view model (before initialization
            // or after Uninitialize), the completed task makes this a no-op.
            ResetSymbologySettingsCmd = new RelayCommand(
                () => ThreadHelper.NonAwaitCall(SymbologySettings?.ResetAsync() ?? Task.CompletedTask));

            // The help command can always execute.
            LearnMoreCmd = new RelayCommand(
                () => FrameworkApplication.ShowHelpTopic("dtiNrPdfz4"),
                () => true, false, false);
        }

        /// <summary>
        /// The finalizer disconnects each command that is still set and then drops the reference.
        /// </summary>
        ~BackStageOptionsViewModel()
        {
            if (BrowseToDefaultAnalysisNetworkDataSourcePathCmd != null)
            {
                BrowseToDefaultAnalysisNetworkDataSourcePathCmd.Disconnect();
                BrowseToDefaultAnalysisNetworkDataSourcePathCmd = null;
            }
            if (ResetSymbologySettingsCmd != null)
            {
                ResetSymbologySettingsCmd.Disconnect();
                ResetSymbologySettingsCmd = null;
            }
            if (LearnMoreCmd != null)
            {
                LearnMoreCmd.Disconnect();
                LearnMoreCmd = null;
            }
        }

        #endregion Constructor

        #region Sub VM
        /// <summary>
        /// The setter writes the field without raising change notification, so InitializeAsync and
        /// Uninitialize raise it themselves after changing the field.
        /// </summary>
        public bool IsSymbologyInitialized
        {
            get => _isSymbologyInitialized;
            set => _isSymbologyInitialized = value;
        }
        #endregion Sub VM

        #region Framework Overrides/Events
        /// <summary>
        /// Called when the page is first loaded.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            // Steps run in order: load the path, start validation, then build the symbology view
            // model. The three notifications at the end fire only once the sub view model exists,
            // so bindings read its real values.
            await base.InitializeAsync();

            //initialize 'DefaultNewAnalysisNetworkDataSourcePath'
            //      1. validate it, IsAdminLockedDefaultAnalysisNetworkDataSourcePath = true withou path could be also invalid
            _defaultNewAnalysisNetworkDataSourcePath = BackStageOptionsArchiveManager.DefaultNewAnalysisNetworkDataSourcePath ?? string.Empty;
            // Not awaited, so validation runs while the symbology view model is being created. If
            // the path changes in the meantime, the validation method discards its stale result.
            Util.NonAwaitCall(DefaultAnalysisNetworkDataSourcePathValidationAsync);

            //initialze symbology
            _isSymbologyInitialized = false;

            // Restores the expanded state left by the previous instance of this page.
            _symbologyExpanded = _static_symbologyExpanded;
            SymbologySettings = await SymbologySettingsViewModel.CreateSymbologySettingsVM();
            // Subscribing lets an IsModified change in the sub view model recompute this page's
            // IsModified.
            SymbologySettings.PropertyChanged += SettingsVM_PropertyChanged;

            _isSymbologyInitialized = true;
            NotifyPropertyChanged(nameof(IsSymbologyDefault));
            NotifyPropertyChanged(nameof(SymbologyExpanded));
            NotifyPropertyChanged(nameof(IsSymbologyInitialized));
        }

        /// <summary>
        /// The flag is cleared and announced before disposal, so bound UI stops relying on the sub
        /// view model. The expanded state is saved only when a sub view model exists.
        /// </summary>
        protected override void Uninitialize()
        {
            _isSymbologyInitialized = false;
            NotifyPropertyChanged(nameof(IsSymbologyInitialized));

            var vm = SymbologySettings;
            if (vm != null)
            {
                _static_symbologyExpanded = _symbologyExpanded;
                vm.PropertyChanged -= SettingsVM_PropertyChanged;
                vm.Dispose();
                SymbologySettings = null;
            }
        }

        /// <summary>
        /// Tell the user interface to commit all the pending changes.
        /// </summary>
        protected override Task CommitAsync()
        {
            // The path and the symbology modification flags go to the archive manager in one
            // batch. With no symbology view model, None is added as the flag value.
            BackStageOptionsArchiveManager.BatchModify(
                async () =>
                {
                    //default data source path
                    BackStageOptionsArchiveManager.DefaultNewAnalysisNetworkDataSourcePath = DefaultAnalysisNetworkDataSourcePath;

                    //symbology
                    BackStageOptionsArchiveManager.AddModifiedFlags(
                        await (SymbologySettings?.CommitAsync() ?? Task.FromResult(BackStageEventArgFlags.None)));
                });

            return base.CommitAsync();
        }
        #endregion Framework Overrides/Events

        #region Data Validation

        // INotifyDataErrorInfo
        public bool HasErrors
        {
            get
            {
                lock (_lockValidationErrors)
                {
                    // Any entry counts, whether error or warning.
                    return _validationErrors.Count > 0;
                }
            }
        }

        /// <remarks>
        /// INotifyDataErrorInfo defines this event, which is raised by the implementing class when the validation errors
        /// for one of its properties changes.
        /// </remarks>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <remarks>
        /// INotifyDataErrorInfo specifies this method, which returns the validation errors for a specified property.
        /// </remarks>
        public IEnumerable GetErrors(string propertyName)
        {
            lock (_lockValidationErrors)
            {
                // A null or empty name returns null rather than object-level errors, as does a
                // property with no messages.
                if (string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName))
                {
                    return null;
                }
                else
                {
                    // Returns the stored list itself, not a copy.
                    return _validationErrors[propertyName];
                }
            }
        }

        /// <summary>
        /// Raises ErrorsChanged only when a handler is attached.
        /// </summary>
        private void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged is not null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Duplicates are detected by tuple equality, so the same text with a different isError
        /// value is added as a second entry. For example, ("x", true) followed by ("x", false)
        /// leaves two messages.
        /// </summary>
        internal void AddValidationMessage(string propertyName, string errorMsg, bool isError, bool raiseErrorsChanged = true)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;

            lock (_lockValidationErrors)
            {
                (string msg, bool isErr) newMsgErr = (errorMsg, isError);
                if (!_validationErrors.ContainsKey(propertyName))
                {
                    _validationErrors[propertyName] = new List<(string, bool)> { newMsgErr };
                }
                else if (!_validationErrors[propertyName].Contains(newMsgErr))
                {
                    _validationErrors[propertyName].Add(newMsgErr);
                }
            }

            // Both notifications are raised after the lock is released.
            if (raiseErrorsChanged)
                RaiseErrorsChanged(propertyName);

            // HasErrors is announced even when the message was a duplicate and nothing changed.
            NotifyPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Notifications fire only when the property actually had messages to remove.
        /// </summary>
        internal void RemoveValidationMessages(string propertyName, bool raiseErrorsChanged = true)
        {
            if (string.IsNullOrEmpty(propertyName))
                return;

            lock (_lockValidationErrors)
            {
                if (_validationErrors.Remove(propertyName))
                {
                    if (raiseErrorsChanged)
                        RaiseErrorsChanged(propertyName);

                    NotifyPropertyChanged(nameof(HasErrors));
                }
            }
        }

        /// <summary>
        /// Only HasErrors is announced here. ErrorsChanged is not raised for the cleared
        /// properties.
        /// </summary>
        internal void ClearValidationMessages()
        {
            lock (_lockValidationErrors)
            {
                if (_validationErrors.Count > 0)
                {
                    _validationErrors.Clear();
                    NotifyPropertyChanged(nameof(HasErrors));
                }
            }
        }

        #endregion Data Validation

        #region Default Data Source Path
        public RelayCommand BrowseToDefaultAnalysisNetworkDataSourcePathCmd { get; private set; }
        public RelayCommand ResetSymbologySettingsCmd { get; private set; }

        /// <summary>
        /// Any exception from building or showing the dialog is swallowed, leaving the current path
        /// unchanged.
        /// </summary>
        internal void OnBrowseToDefaultAnalysisNetworkDataSourcePath()
        {
            try
            {
                //Browse the folder of Network Dataset to find one
                var bd = new BrowseEnvironment("esri_browseDialogFilters_geodatabaseItems_networkDataset")
                {
                    Title = BackStageOptionsRes.DefaultNewAnalysisNetworkDataSourcePath_Header,
                    IsMultipleSelect = false,
                    IsSaveMode = false,
                    SaveLocation = false,
                    AlwaysUseInitialLocation = false,
                    OverwritePrompt = false,
                    AllowImpliedNewFolderInResultPath = false,
                };

                //set initialLocation of BrowseEnvironment to parent folder GDB/folder of network dataset if its path is valid
                //pretty helpful in locating GDB or Catalog folder where network dataset exist
                string path = DefaultAnalysisNetworkDataSourcePath;
                bool isNullOrWhiteSpace = string.IsNullOrWhiteSpace(path);
                bool isONline = !isNullOrWhiteSpace && (path.StartsWith("https://") || path.StartsWith("http://"));

                if (!isNullOrWhiteSpace && !isONline)
                {
                    // Going up two levels turns a path such as
                    // C:\Data\City.gdb\Transport\Streets_ND into C:\Data\City.gdb, which opens the
                    // dialog at the containing geodatabase.
                    string initialLocation = new System.IO.DirectoryInfo(path)?.Parent?.Parent?.FullName ?? String.Empty;
                    if (!String.IsNullOrWhiteSpace(initialLocation))
                    {
                        // The initial location is forced only when one could be derived. Otherwise
                        // the dialog chooses its own starting folder.
                        bd.AlwaysUseInitialLocation = true;
                        bd.InitialLocation = initialLocation;
                    }
                }

                if (BrowseDialog.ShowDialog(bd) == true)
                {
                    // Only the first selected item is used, and the dialog is set to single
                    // select.
                    var item = bd.SelectedItems?.FirstOrDefault();
                    if (item is null)
                    {
                        return;
                    }

                    var filePath = item.Path;
                    var itemType = item.Type;

                    // Assigning through the property marks the page modified and starts
                    // validation.
                    DefaultAnalysisNetworkDataSourcePath = filePath;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If the network analysis data source path is admin locked.
        /// </summary>
        public bool IsAdminLockedDefaultAnalysisNetworkDataSourcePath
        {
            get => _isAdminLockedDefaultAnalysisNetworkDataSourcePath;
            set => SetProperty(ref _isAdminLockedDefaultAnalysisNetworkDataSourcePath, value);
        }

        /// <summary>
        /// The directory to use when creating new network analysis layers if no network analysis data source exists in the map.
        /// </summary>
        public string DefaultAnalysisNetworkDataSourcePath
        {
            get => _defaultNewAnalysisNetworkDataSourcePath;
            set
            {
                // SetProperty returns true only when the value differs, so assigning the same path
                // neither marks the page modified nor revalidates.
                if (SetProperty(ref _defaultNewAnalysisNetworkDataSourcePath, value))
                {
                    IsModified = true;
                    Util.NonAwaitCall(DefaultAnalysisNetworkDataSourcePathValidationAsync);
                }
            }
        }

        /// <summary>
        /// Text informing user if the entered default network analysis data source path is valid.
        /// </summary>
        public string DefaultAnalysisNetworkDataSourcePathValidationMessage
        {
            get => _defaultAnalysisNetworkDataSourcePathValidationMessage;
            set => SetProperty(ref _defaultAnalysisNetworkDataSourcePathValidationMessage, value);
        }

        /// <summary>
        /// The type of the validation status message for the default network analysis data source path.
        /// Does it contain a confirm message, warning message, or error message.
        /// </summary>
        public ErrorType ValidationStatusTypeOfDefaultAnalysisNetworkDataSourcePath
        {
            get => _validationStatusTypeOfDefaultAnalysisNetworkDataSourcePath;
            set => SetProperty(ref _validationStatusTypeOfDefaultAnalysisNetworkDataSourcePath, value);
        }

        /// <summary>
        /// Captures the path, expands environment variables in it, and awaits validation without a
        /// progressor. If the user typed path A and then B before A's check finished, A's result is
        /// dropped by the comparison that follows.
        /// </summary>
        private async Task DefaultAnalysisNetworkDataSourcePathValidationAsync()
        {
            var path = DefaultAnalysisNetworkDataSourcePath;
            var validationData = await NetworkAnalysisTransportationModule.GetNetworkDatasetValidationDataFromNetworkDataSourcePathAsync(
                (SystemPathUtility.ExpandEnvironmentVariablesOfPath(path)), Progressor.None);
            if (path != DefaultAnalysisNetworkDataSourcePath)
            {
                // path is changed
                return;
            }

            // update validation status
            ValidationStatusTypeOfDefaultAnalysisNetworkDataSourcePath = (validationData.IsValid || IsAdminLockedDefaultAnalysisNetworkDataSourcePath)
                ? ErrorType.Confirm : ErrorType.Error;

            // Sets the page's IsValid from the same rule as the status above.
            IsValid = validationData.IsValid || IsAdminLockedDefaultAnalysisNetworkDataSourcePath;

            // update validation status message
            string validationMessage = validationData.ErrorMessage ?? string.Empty;

            DefaultAnalysisNetworkDataSourcePathValidationMessage = validationMessage;
            // A non-empty message replaces any earlier one. It is removed silently and then added,
            // so ErrorsChanged fires only once. Under an admin lock IsValid is true, so the
            // message is stored as a warning (isError false).
            if (!string.IsNullOrWhiteSpace(validationMessage))
            {
                RemoveValidationMessages(nameof(DefaultAnalysisNetworkDataSourcePath), false);
                AddValidationMessage(nameof(DefaultAnalysisNetworkDataSourcePath), validationMessage, !IsValid);
            }
            else
            {
                // An empty message clears this property's entries and raises ErrorsChanged.
                RemoveValidationMessages(nameof(DefaultAnalysisNetworkDataSourcePath));
            }
        }
        #endregion Default Data Source Path

        #region Symbology
        /// <summary>
        /// Reports true while no symbology view model exists.
        /// </summary>
        public bool IsSymbologyDefault => SymbologySettings?.IsDefault ?? true;

        public bool SymbologyExpanded
        {
            get => _symbologyExpanded;
            set => SetProperty(ref _symbologyExpanded, value);
        }

        public SymbologySettingsViewModel SymbologySettings
        {
            get => _symbologyVM;
            private set => SetProperty(ref _symbologyVM, value);
        }

        /// <summary>
        /// Runs on the UI thread. Only IsModified changes in the sub view model trigger a
        /// recompute, and other property changes are ignored.
        /// </summary>
        private void SettingsVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ThreadHelper.RunOnUIThread(
                () =>
                {
                    if (e.PropertyName == nameof(IsModified))
                        ComputeIsModified();
                });
        }

        /// <summary>
        /// The page is modified if either check is true: the symbology view model reports modified,
        /// or the path differs from the archived one. A null archived path is compared as empty,
        /// matching InitializeAsync, so stored null with an edited value of "" is not a change.
        /// </summary>
        internal bool GetIsModified() =>
            new Func<bool>[]
            {
                () => SymbologySettings?.IsModified ?? false,
                () => DefaultAnalysisNetworkDataSourcePath != (BackStageOptionsArchiveManager.DefaultNewAnalysisNetworkDataSourcePath ?? string.Empty),
            }.Any(fn => fn());

        /// <summary>
        /// IsSymbologyDefault is refreshed too, because the symbology change that triggered this
        /// may also alter whether the settings are default.
        /// </summary>
        private void ComputeIsModified()
        {
            IsModified = GetIsModified();
            NotifyPropertyChanged(nameof(IsSymbologyDefault));
        }
        #endregion Symbology

        #region Learn more
        /// <summary>
        /// Opens a fixed help topic. Set in the constructor and disconnected in the finalizer.
        /// </summary>
        public RelayCommand LearnMoreCmd { get; private set; }
        #endregion Learn more
    }
}
