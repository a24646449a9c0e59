/*
 * Backs the wizard page where the user reviews the datasets found in a BDC file and edits their
 * properties, previews, duplicates or removes them. Each action runs a "gapro" geoprocessing tool
 * through Geoprocessing.ExecuteToolAsync and then updates the dataset list kept in the wizard's
 * shared content. Most bound properties read that shared content directly, and a PropertyChanged
 * handler on it re-raises their notifications so the view stays current. Every action first sets
 * the _propertiesOpenFromCatalog mode flag; the file and selection checks read that flag, so it
 * must be set before they run. In wizard mode an action uses the grid selection, and in catalog
 * mode it uses a dataset the caller passes in.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows;
using ArcGIS.Desktop.GeoProcessing.BDC.Editor.Models;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
    /// <summary>
    /// Page view model that turns grid selections and button commands into BDC geoprocessing tool
    /// calls and keeps the shared dataset list, grid visibility and error texts in step with their
    /// results.
    /// </summary>
    internal class ConfigureBDCViewModel : BDCWizardViewModelBase
    {
        /// <summary>
        /// Local backing value used only to decide whether a set of BDCGridErrorMessages raises a
        /// change notification; the getter reads the shared content instead.
        /// </summary>
        string _BDCGridErrorMessages;
        string _BDCGridOperationErrorMessages;
        string _isBDCGridVisibleView;
        bool _isBusy;
        /// <summary>
        /// Set to true when a tool run fails. ShowPageAsync keeps reopening the properties dialog
        /// while this is true, so UpdateBDC setting it on failure gives the user another try with
        /// the same dataset.
        /// </summary>
        bool _toolFailed;
        /// <summary>
        /// Mode flag written at the start of each public action. When true, the dataset came from
        /// the caller (catalog) rather than from the grid selection, and the grid, list and IsValid
        /// are mostly left alone.
        /// </summary>
        bool _propertiesOpenFromCatalog;
        /// <summary>
        /// Holds the dataset passed to the duplicate popup and is then replaced by the new
        /// BDCDatasetProperties built for the duplicate once the tool succeeds.
        /// </summary>
        BDCDatasetProperties _datasetToDuplicate;
        BDCManager _bdcManager;
        /// <summary>
        /// Raw selection from the grid; it starts as an empty ArrayList so the Count checks work
        /// before the view has pushed any selection.
        /// </summary>
        IList _BDCDatasetSelectedItems = new ArrayList();
        /// <summary>
        /// Typed copy of the selection, rebuilt in the BDCDatasetSelectedItems setter; most actions
        /// use only its first item.
        /// </summary>
        List<BDCDatasetProperties> _selectedItemList = new List<BDCDatasetProperties>();
        /// <summary>
        /// Parameterless form chains to the main constructor with a null manager.
        /// </summary>
        public ConfigureBDCViewModel()
            : this(null)
        {
        }
        public ConfigureBDCViewModel(BDCManager bdcMgr)
            : base()
        {
            _bdcManager = bdcMgr;
        }

        /// <summary>
        /// Runs when the page is shown: it sets the tooltip, copies the busy state, starts
        /// listening to shared content changes and, if discovery found no datasets, hides the grid
        /// and tells the user to go back to the connect page.
        /// </summary>
        protected override void OnInitialize()
        {
            SetValidationToolTip();
            IsBusy = BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets;

            if (BDCWizard_SharedContent != null)
            {
                BDCWizard_SharedContent.PropertyChanged += ConfigureBDCView_PropertyChanged;
            }

            // The page starts valid; the checks below and later actions set it to false when
            // something is wrong.
            IsValid = true;

            if (BDCWizard_SharedContent.Shared_BDCDatasetsList.Count == 0)
            {
                BDCWizard_SharedContent.Shared_IsBDCGridVisible = nameof(Visibility.Hidden);
                IsBDCGridVisibleView = BDCWizard_SharedContent.Shared_IsBDCGridVisible;
                BDCWizard_SharedContent.Shared_BDCGridErrorMessages = BDCResources.BDC_Error_NoDatasetDiscoveredReturnToPageConnect;
            }
        }

        /// <summary>
        /// Error messages from the most recent tool run. Each action empties it before running, the
        /// OnValidate callback fills it, and on failure it is used when non-empty ahead of the
        /// result's own errors.
        /// </summary>
        public IGPMessage[] GPErrorMessages
        {
            get; set;
        }

        /// <summary>
        /// Warning messages taken from a finished tool run's Messages, shown to the user when any
        /// exist.
        /// </summary>
        public IGPMessage[] GPWarningMessages
        {
            get; set;
        }

        // The datasets discovered as a result of BDC file connection/synchronization
        public string BDCGridErrorMessages
        {
            get
            {
                // Read from shared content so every page of the wizard sees the same message; the
                // setter below only raises the notification.
                return BDCWizard_SharedContent.Shared_BDCGridErrorMessages;
            }
            set
            {
                if (_BDCGridErrorMessages != value)
                {
                    _BDCGridErrorMessages = value;
                    this.NotifyPropertyChanged(nameof(BDCGridErrorMessages));
                }
            }
        }

        /// <summary>
        /// Error text for the last grid action (no selection, more than one selected), read from
        /// shared content.
        /// </summary>
        public string BDCGridOperationErrorMessages
        {
            get
            {
                return BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages;
            }
            set
            {
                if (_BDCGridOperationErrorMessages != value)
                {
                    _BDCGridOperationErrorMessages = value;
                    this.NotifyPropertyChanged(nameof(BDCGridOperationErrorMessages));
                }
            }
        }

        /// <summary>
        /// Holds a Visibility member name as a string, for example "Hidden", produced with nameof
        /// and compared the same way in the PropertyChanged handler.
        /// </summary>
        public string IsBDCGridVisibleView
        {
            get
            {
                return BDCWizard_SharedContent.Shared_IsBDCGridVisible;
            }
            set
            {
                if (_isBDCGridVisibleView != value)
                {
                    _isBDCGridVisibleView = value;
                    this.NotifyPropertyChanged(nameof(IsBDCGridVisibleView));
                }
            }
        }

        /// <summary>
        /// Reflects whether dataset discovery is still running, read from shared content.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets;
            }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    this.NotifyPropertyChanged(nameof(IsBusy));
                }
            }
        }

        /// <summary>
        /// True only when at least one dataset is selected; the setter of BDCDatasetSelectedItems
        /// raises its notification so buttons re-enable as the selection changes.
        /// </summary>
        public bool IsEditButtonsEnabled
        {
            get
            {
                if (_selectedItemList == null)
                {
                    return false;
                }

                return _selectedItemList.Count > 0;
            }
        }

        /// <summary>
        /// Exposes the shared dataset collection itself, so adding to or removing from
        /// Shared_BDCDatasetsList updates the grid.
        /// </summary>
        public ObservableCollection<BDCDatasetProperties> DatasetsListView
        {
            get
            {
                return BDCWizard_SharedContent.Shared_BDCDatasetsList;
            }
        }

        public IList BDCDatasetSelectedItems
        {
            get { return _BDCDatasetSelectedItems; }
            // Set by the view whenever the grid selection changes. It rebuilds the typed list,
            // clears the "no dataset selected" error if that is the one shown, and refreshes the
            // edit button state. Every item must be a BDCDatasetProperties, otherwise the Cast
            // throws when ToList enumerates it.
            set
            {
                _BDCDatasetSelectedItems = value;
                this.NotifyPropertyChanged(nameof(BDCDatasetSelectedItems));
                _selectedItemList = _BDCDatasetSelectedItems.Cast<BDCDatasetProperties>().ToList();
                // Only the no-selection error is cleared here; other operation errors such as the
                // one-dataset-only message stay until the next action resets them.
                if (BDCGridOperationErrorMessages == BDCResources.BDC_Error_NoDatasetSelected)
                {
                    BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;
                    IsValid = true;
                }
                this.NotifyPropertyChanged(nameof(IsEditButtonsEnabled));
            }
        }

        public ICommand OnEditCmd
        {
            get
            {
                // A new RelayCommand is built on each get. The checks run in order (file exists,
                // something selected, exactly one selected), and any failure stops the command
                // with its message already set.
                return new RelayCommand((async parameter =>
                {
                    BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;

                    if (!BDCFileExists(BDCWizard_SharedContent.Shared_BDCFilePath))
                    {
                        return;
                    }

                    if (!CheckIfDatasetSelected())
                    {
                        return;
                    }

                    if (CheckIfMoreThanOneDatasetSelected())
                    {
                        return;
                    }

                    // The first selected dataset goes to the properties sheet as its page data,
                    // and is also passed separately as the dataset to edit.
                    object[] pageData = { _selectedItemList.FirstOrDefault() };
                    // Both the toolbar button and the context menu entry pass their name as the
                    // parameter; any other parameter does nothing after the checks.
                    switch (parameter as string)
                    {
                        case "editPropertiesBtn":
                        case "contextMenu_editPropertiesBtn":
                            {
                                await ShowPageAsync("esri_bdc_BDCFieldsPage", pageData, false, _selectedItemList.FirstOrDefault());
                                return;
                            }
                    }
                }),
                () => true,
                commandExecuteOffUi: false,
                commandCanExecuteOffUi: false);
            }
        }
        // Called when a row is double clicked - same behaviour as the Properties button
        public ICommand OnDoubleClickDatasetCommand
        {
            get
            {
                // Runs the same path as the Properties button but catches exceptions and shows
                // them in a message box.
                return new RelayCommand(() => DoubleClickDatasetCommandAsync(), true);
            }
        }
        /// <summary>
        /// Skips the more-than-one check here; ShowPageAsync makes that check itself in wizard
        /// mode, so a multi-row selection still stops with the one-dataset message.
        /// </summary>
        private async Task DoubleClickDatasetCommandAsync()
        {
            BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;

            if (!BDCFileExists(BDCWizard_SharedContent.Shared_BDCFilePath))
            {
                return;
            }

            if (!CheckIfDatasetSelected())
            {
                return;
            }

            object[] pageData = { _selectedItemList.FirstOrDefault() };

            try
            {
                await ShowPageAsync("esri_bdc_BDCFieldsPage", pageData, false, _selectedItemList.FirstOrDefault());
            }
            catch (Exception ex)
            {
                DialogManager.ShowMessageBox(ex.Message, BDCResources.BDC_Error, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public ICommand OnPreviewCmd
        {
            get
            {
                // The grid button always previews in wizard mode, so the selected dataset is used.
                return new RelayCommand(() => PreviewDatasetCommandAsync(false, null), true);
            }
        }

        /// <summary>
        /// Previews one dataset by writing tool output to a "tempPreview" path under the user's
        /// temp folder and opening a non-modal popup over the returned path. In wizard mode the
        /// dataset comes from the selection and the shared file path is checked; in catalog mode
        /// the caller's dataset and its own BDCFilePath are used.
        /// </summary>
        public async Task PreviewDatasetCommandAsync(bool propertiesOpenFromCatalog, BDCDatasetProperties dataset)
        {
            IGPMessage[] igpmsg;

            // Must be set before BDCFileExists and CheckIfDatasetSelected, which read it to decide
            // how to react.
            _propertiesOpenFromCatalog = propertiesOpenFromCatalog;

            if (!_propertiesOpenFromCatalog)
            {
                BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;

                if (!BDCFileExists(BDCWizard_SharedContent.Shared_BDCFilePath))
                {
                    return;
                }

                if (!CheckIfDatasetSelected())
                {
                    return;
                }

                dataset = _selectedItemList.FirstOrDefault();
            }
            else
            {
                // In catalog mode dataset must not be null, since its BDCFilePath is read here.
                if (!BDCFileExists(dataset.BDCFilePath))
                {
                    return;
                }
            }
            try
            {
                BDCDatasetProperties datasetToPreview = dataset;
                GPErrorMessages = Array.Empty<IGPMessage>();

                // Use the user's temp folder for the preview output
                string sTemp = Path.GetTempPath();
                List<string> tempPreviewParams = new List<string>() {
                        datasetToPreview.Path,
                        Path.Combine(sTemp, "tempPreview")
                        };

                // The callback fires during the tool run; on the "OnValidate" event it keeps only
                // the error-type messages from validation, so they can be shown even if the result
                // carries none.
                IGPResult result = await Geoprocessing.ExecuteToolAsync("gapro.PreviewDatasetFromBDC", tempPreviewParams, null, null, (event_name, o) =>
                {
                    if (event_name == "OnValidate")
                    {
                        igpmsg = o as IGPMessage[];
                        GPErrorMessages = igpmsg.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                    }
                }, GPExecuteToolFlags.None);

                // On success the tool's ReturnValue is taken as the path of the preview output
                // that the popup displays.
                if (result.IsFailed == false)
                {
                    Window PreviewDatasetWindow;

                    string previewPath = result.ReturnValue;
                    // Show keeps the popup modeless, so the wizard stays usable while the preview
                    // is open.
                    PreviewDatasetWindow = new PreviewDatasetPopup(datasetToPreview, previewPath)
                    {
                        Owner = Application.Current.MainWindow
                    };
                    PreviewDatasetWindow.Show();
                }
                else
                {
                    // Marks the failure; ShowPageAsync does not wait on preview, so nothing
                    // reopens here.
                    _toolFailed = true;

                    if (result.ErrorMessages != null && result.ErrorMessages.Any())
                    {
                        // Validation errors gathered in the callback win; the result's error
                        // messages are used only when validation gave none.
                        if (GPErrorMessages.Length == 0)
                        {
                            GPErrorMessages = result.ErrorMessages.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                        }

                        Geoprocessing.ShowMessageBox(GPErrorMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Default);
                    }
                    else
                    {
                        // With no tool messages at all, a generic preview error is shown, and the
                        // page is marked invalid only in wizard mode.
                        if (!propertiesOpenFromCatalog)
                        {
                            IsValid = false;
                        }
                        DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhilePreviewingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the popup, is traced and reported with the
                // generic preview message.
                System.Diagnostics.Trace.WriteLine($"Wizard exception - {ex.Message}");
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhilePreviewingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        public ICommand DuplicateFieldCmd
        {
            get
            {
                // Grid button form: wizard mode, selected dataset, no list of existing names.
                return new RelayCommand(() => DuplicateFieldCommandAsync(false, null, null), true);
            }
        }

        /// <summary>
        /// Asks for a new name in a modal DuplicateDatasetPopup, then runs the duplicate tool with
        /// the source path and that name. In wizard mode the new dataset is appended to the shared
        /// list; in catalog mode only tool warnings are shown. datasetNamesList is passed on to the
        /// popup unchanged.
        /// </summary>
        public async Task DuplicateFieldCommandAsync(bool propertiesOpenFromCatalog, BDCDatasetProperties dataset, List<string> datasetNamesList)
        {
            IGPMessage[] igpmsg;

            _propertiesOpenFromCatalog = propertiesOpenFromCatalog;

            if (!_propertiesOpenFromCatalog)
            {
                BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;

                if (!BDCFileExists(BDCWizard_SharedContent.Shared_BDCFilePath))
                {
                    return;
                }

                if (!CheckIfDatasetSelected())
                {
                    return;
                }

                dataset = _selectedItemList.FirstOrDefault();
            }
            else
            {
                if (!BDCFileExists(dataset.BDCFilePath))
                {
                    return;
                }
            }
            try
            {
                _datasetToDuplicate = dataset;
                // The popup gets this view model and the mode flag so it can work with this page
                // while it is open.
                Window DuplicateDatasetWindow = new DuplicateDatasetPopup(_datasetToDuplicate, _propertiesOpenFromCatalog, datasetNamesList, this)
                {
                    Owner = Application.Current.MainWindow
                };
                bool? dialogResult = DuplicateDatasetWindow.ShowDialog();

                // The popup's DataContext must be a DuplicateDatasetVM, otherwise this cast throws
                // and the catch shows the duplicate error.
                var duplicateDatasetViewmodel = (DuplicateDatasetVM)DuplicateDatasetWindow.DataContext;
                string duplicateDatasetName = string.Empty;

                // Nothing runs when the name view model is not valid or the user closed the dialog
                // with a false result.
                if (!duplicateDatasetViewmodel.IsValid || dialogResult == false)
                {
                    return;
                }

                duplicateDatasetName = duplicateDatasetViewmodel.NewName;

                var toolParameters = new List<string>() {
                        dataset.Path, duplicateDatasetName
                        };

                GPErrorMessages = Array.Empty<IGPMessage>();
                // GPThread runs the tool on the geoprocessing thread, and AddToHistory records the
                // run in the geoprocessing history.
                var result = await Geoprocessing.ExecuteToolAsync("gapro.DuplicateDatasetFromBDC", toolParameters, null, null, (event_name, o) =>
                {
                    if (event_name == "OnValidate")
                    {
                        igpmsg = o as IGPMessage[];
                        GPErrorMessages = igpmsg.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                    }
                }, GPExecuteToolFlags.GPThread | GPExecuteToolFlags.AddToHistory);

                if (result.IsFailed == false)
                {
                    if (!_propertiesOpenFromCatalog)
                    {
                        // An empty ReturnValue ends the action without adding anything to the
                        // list.
                        string fullDuplicatePath = result.ReturnValue;
                        if (string.IsNullOrEmpty(fullDuplicatePath))
                        {
                            return;
                        }

                        string fileName = string.Empty;
                        // Takes the text after the last backslash as the new dataset name, for
                        // example "C:\d\out.bdc\copy" gives index 14 and name "copy". With no
                        // backslash, -1 + 1 gives 0 and the whole path is used.
                        int indexOfLastBackSlash = fullDuplicatePath.LastIndexOf("\\") + 1;
                        fileName = fullDuplicatePath.Substring(indexOfLastBackSlash, fullDuplicatePath.Length - indexOfLastBackSlash);
                        // Temporary duplicated BDCDatasetProperty object
                        _datasetToDuplicate = new BDCDatasetProperties(dataset.BDCFilePath, fileName, fullDuplicatePath, dataset.FileFormat, dataset.QueryExpression,
                            dataset.DynamicFields,
                            dataset.DynamicGeometryProperties,
                            dataset.DynamicTimeProperties,
                            dataset.DynamicDatasetsProperties,
                            dataset.DynamicFilterProperties);

                        BDCWizard_SharedContent.Shared_BDCDatasetsList.Add(_datasetToDuplicate);
                        this.NotifyPropertyChanged(nameof(DatasetsListView));
                        // View refresh is not necessary, the UI refreshes automatically at this point
                    }
                    else
                    {
                        // In catalog mode there is no grid to update, so only warnings from a
                        // successful run are surfaced.
                        if (result.Messages != null)
                        {
                            GPWarningMessages = result.Messages.Where(msg => msg.Type == GPMessageType.WarningMessage).ToArray();
                            if (GPWarningMessages.Length != 0)
                            {
                                Geoprocessing.ShowMessageBox(GPWarningMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Warning);
                            }
                        }
                    }
                }
                else
                {
                    // Failure handling matches preview: prefer validation errors, then result
                    // errors, else a generic duplicate message that also invalidates the page in
                    // wizard mode.
                    _toolFailed = true;

                    if (result.ErrorMessages != null && result.ErrorMessages.Any())
                    {
                        if (GPErrorMessages.Length == 0)
                        {
                            GPErrorMessages = result.ErrorMessages.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                        }

                        Geoprocessing.ShowMessageBox(GPErrorMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Default);
                    }
                    else
                    {
                        if (!propertiesOpenFromCatalog)
                        {
                            IsValid = false;
                        }
                        DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileDuplicatingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the popup, the cast or the tool all end here with the generic
                // duplicate message.
                if (!propertiesOpenFromCatalog)
                {
                    IsValid = false;
                }
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileDuplicatingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                System.Diagnostics.Trace.WriteLine($"Wizard exception - {ex.Message}");
                return;
            }
        }

        public ICommand RemoveFieldCmd
        {
            get
            {
                // Grid button form: wizard mode, using the selected dataset.
                return new RelayCommand(() => RemoveDatasetCommandAsync(false, null), true);
            }
        }

        /// <summary>
        /// Removes one dataset from the BDC file after a Yes/No confirmation and, in wizard mode,
        /// removes it from the grid list. Unlike the other actions, wizard mode also checks
        /// IsSelectedFieldsValid before taking the first selected item.
        /// </summary>
        public async Task RemoveDatasetCommandAsync(bool propertiesOpenFromCatalog, BDCDatasetProperties dataset)
        {
            IGPMessage[] igpmsg;

            _propertiesOpenFromCatalog = propertiesOpenFromCatalog;

            if (!_propertiesOpenFromCatalog)
            {
                BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;

                if (!BDCFileExists(BDCWizard_SharedContent.Shared_BDCFilePath))
                {
                    return;
                }

                if (!CheckIfDatasetSelected())
                {
                    return;
                }

                if (!IsSelectedFieldsValid())
                {
                    return;
                }

                dataset = _selectedItemList.FirstOrDefault();
            }
            else
            {
                if (!BDCFileExists(dataset.BDCFilePath))
                {
                    return;
                }
            }

            // Show confirmation message box before deleting Dataset
            MessageBoxResult buttonPressed = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(null, BDCResources.BDC_Warning_Message_DeleteDataset, BDCResources.BDC_Warning_Title_RemoveDataset,
                                                                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            // The box offers only Yes and No, so any answer other than No goes on to remove the
            // dataset.
            if (buttonPressed == MessageBoxResult.No)
            {
                return;
            }

            // The remove tool takes a single parameter, the dataset's path.
            List<string> datasetsList = new List<string>();
            datasetsList.Add(dataset.Path);
            try
            {
                GPErrorMessages = Array.Empty<IGPMessage>();
                var result = await Geoprocessing.ExecuteToolAsync("gapro.RemoveDatasetFromBDC", datasetsList, null, null, (event_name, o) =>
                {
                    if (event_name == "OnValidate")
                    {
                        igpmsg = o as IGPMessage[];
                        GPErrorMessages = igpmsg.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                    }
                }, GPExecuteToolFlags.GPThread | GPExecuteToolFlags.AddToHistory);

                // On success, warnings are shown when present; the grid list is changed only when
                // the run reported no warnings.
                if (result.IsFailed == false)
                {
                    if (result.Messages != null)
                    {
                        GPWarningMessages = result.Messages.Where(msg => msg.Type == GPMessageType.WarningMessage).ToArray();

                        if (GPWarningMessages.Length != 0)
                        {
                            Geoprocessing.ShowMessageBox(GPWarningMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Warning);
                        }
                        else
                        {
                            if (!_propertiesOpenFromCatalog)
                            {
                                // Remove dataset from current list
                                BDCWizard_SharedContent.Shared_BDCDatasetsList.Remove(_selectedItemList.FirstOrDefault());
                                this.NotifyPropertyChanged(nameof(DatasetsListView));

                                // When the last dataset is gone the page returns to the empty
                                // state that OnInitialize uses: grid hidden, page invalid, message
                                // to go back to the connect page.
                                if (DatasetsListView.Count == 0)
                                {
                                    BDCWizard_SharedContent.Shared_IsBDCGridVisible = nameof(Visibility.Hidden);
                                    IsBDCGridVisibleView = BDCWizard_SharedContent.Shared_IsBDCGridVisible;
                                    IsValid = false;
                                    BDCWizard_SharedContent.Shared_BDCGridErrorMessages = BDCResources.BDC_Error_NoDatasetDiscoveredReturnToPageConnect;
                                }
                            }
                        }
                    }
                }
                else
                {
                    _toolFailed = true;

                    // On failure, errors are shown first; if there are none but warnings exist
                    // they are shown instead, and only with neither is the generic delete error
                    // raised.
                    if (result.ErrorMessages != null && result.ErrorMessages.Any())
                    {
                        if (GPErrorMessages.Length == 0)
                        {
                            GPErrorMessages = result.ErrorMessages.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                        }

                        Geoprocessing.ShowMessageBox(GPErrorMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Default);
                    }
                    else if (result.Messages != null && result.Messages.Any(msg => msg.Type == GPMessageType.WarningMessage))
                    {
                        GPWarningMessages = result.Messages.Where(msg => msg.Type == GPMessageType.WarningMessage).ToArray();
                        
                        if (GPWarningMessages.Length != 0)
                        {
                            Geoprocessing.ShowMessageBox(GPWarningMessages, BDCResources.BDC_Error, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Warning);
                        }
                    }
                    else
                    {
                        if (!propertiesOpenFromCatalog)
                        {
                            IsValid = false;
                        }
                        DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileDeletingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the list unchanged and invalidates the page in wizard mode.
                if (!propertiesOpenFromCatalog)
                {
                    IsValid = false;
                }
                System.Diagnostics.Trace.WriteLine($"Wizard exception - {ex.Message}");
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileDeletingDataset, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Handler for any property change on the shared content. Because the bound getters read
        /// that content, re-raising their notifications is what makes the view pick up changes made
        /// on other pages or by discovery.
        /// </summary>
        private void ConfigureBDCView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If the sender is not the shared wizard model, return 
            if (!(sender is BDCWizardModel))
            {
                return;
            }
            // ALL BINDING PROPERTIES
            this.NotifyPropertyChanged(nameof(DatasetsListView));
            this.NotifyPropertyChanged(nameof(IsBusy));

            // A visible grid means datasets exist, so any leftover grid error is cleared before
            // bindings refresh.
            if (IsBDCGridVisibleView == nameof(Visibility.Visible))
            {
                BDCWizard_SharedContent.Shared_BDCGridErrorMessages = "";
            }

            // Notify PropertyChanged
            this.NotifyPropertyChanged(nameof(IsBDCGridVisibleView));
            this.NotifyPropertyChanged(nameof(BDCGridErrorMessages));
            this.NotifyPropertyChanged(nameof(BDCGridOperationErrorMessages));
        }

        /// <summary>
        /// Checks a BDC file path and reports a missing file. A null path only shows a message. In
        /// catalog mode a missing file also only shows a message. In wizard mode a missing file
        /// replaces the shared list with an empty collection, hides the grid, marks the page
        /// invalid and sets the grid error, while an existing file marks the page valid.
        /// </summary>
        private bool BDCFileExists(string path)
        {
            if (path == null)
            {
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_FileNotExistsInaccessible, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            else
            {
                if (_propertiesOpenFromCatalog)
                {
                    if (File.Exists(path))
                    {
                        return true;
                    }
                    else
                    {
                        DialogManager.ShowMessageBox(BDCResources.BDC_Error_FileNotExistsInaccessible, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                {
                    if (File.Exists(path))
                    {
                        IsValid = true;
                        return true;
                    }
                    else
                    {
                        // A new collection is assigned rather than the old one being cleared, so
                        // anything bound to the previous collection must pick up the new one
                        // through change notifications.
                        BDCWizard_SharedContent.Shared_BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
                        BDCWizard_SharedContent.Shared_IsBDCGridVisible = nameof(Visibility.Hidden);
                        IsBDCGridVisibleView = BDCWizard_SharedContent.Shared_IsBDCGridVisible;
                        IsValid = false;
                        BDCWizard_SharedContent.Shared_BDCGridErrorMessages = BDCResources.BDC_Error_FileNotExistsInaccessible;
                        return false;
                    }
                }
            }
        }

        // If the tool fails and opened from wizard, remove the changes made to the dataset before the properties window was closed
        private void DiscardDatasetChangesReplaceDataset(BDCDatasetProperties clonedDataset)
        {
            // Puts the clone in the selected dataset's place: with list [A, B, C] and B selected
            // at index 1, Insert gives [A, B', B, C] and Remove gives [A, B', C]. Inserting before
            // removing keeps the index valid.
            if (!_propertiesOpenFromCatalog)
            {
                IndexCurrentDataset = DatasetsListView.IndexOf(_selectedItemList.FirstOrDefault());
                BDCWizard_SharedContent.Shared_BDCDatasetsList.Insert(IndexCurrentDataset, clonedDataset);
                BDCWizard_SharedContent.Shared_BDCDatasetsList.Remove(_selectedItemList.FirstOrDefault());
                this.NotifyPropertyChanged(nameof(DatasetsListView));
            }
        }

        /// <summary>
        /// Opens the dataset properties sheet for one dataset and repeats it while the update tool
        /// keeps failing. It checks the dataset's own BDC file, then in wizard mode requires
        /// exactly one selection, and takes the value to restore on cancel before the first dialog
        /// opens.
        /// </summary>
        public async Task ShowPageAsync(string pageId, object[] pageData, bool propertiesOpenFromCatalog, BDCDatasetProperties dataset)
        {
            _propertiesOpenFromCatalog = propertiesOpenFromCatalog;

            if (!BDCFileExists(dataset.BDCFilePath))
            {
                return;
            }

            if (!_propertiesOpenFromCatalog)
            {
                BDCGridErrorMessages = string.Empty;

                if (!CheckIfDatasetSelected())
                {
                    return;
                }

                if (CheckIfMoreThanOneDatasetSelected())
                {
                    return;
                }

                if (_selectedItemList == null)
                {
                    BDCGridErrorMessages = BDCResources.BDC_Error_MustSelectDataset;
                    IsValid = false;
                    this.NotifyPropertyChanged(nameof(BDCGridErrorMessages));
                }
            }

            // The DuplicateDatasetVM's OriginalDataset is taken here, before any editing, as the
            // value DiscardDatasetChangesReplaceDataset restores when the user cancels.
            var vm = new DuplicateDatasetVM(dataset, propertiesOpenFromCatalog, null, this);
            BDCDatasetProperties clonedDataset = vm.OriginalDataset;

            // Reset before the loop so a failure left by an earlier action does not cause an extra
            // reopen.
            _toolFailed = false;
            // The loop runs at least once; a failed update sets _toolFailed and the sheet opens
            // again, while a success or a cancel clears it and ends the loop.
            do
            {
                await OpenDialogBDCProperties(pageId, pageData, dataset, clonedDataset);
            } while (_toolFailed);
        }

        /// <summary>
        /// Shows the modal property sheet; confirming runs UpdateBDC after rechecking the file and
        /// selection, and cancelling ends the retry loop and, in wizard mode, restores the dataset
        /// as it was before.
        /// </summary>
        private async Task OpenDialogBDCProperties(string pageId, object[] pageData, BDCDatasetProperties dataset, BDCDatasetProperties clonedDataset)
        {
            // A dataset without DynamicFields cannot be edited; the warning is shown and the sheet
            // is not opened.
            if (dataset.DynamicFields == null)
            {
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_DatasetDoesntExistOrNotSupported, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The title is the properties label plus the dataset name. Value reads the nullable
            // result, so a null result would throw here.
            if (PropertySheet.ShowDialog("esri_bdc_BDCDatasetsProperties",
            BDCResources.BDC_DatasetProperties + ": " + dataset.Name,
            pageId,
            pageData).Value)
            {
                if (!BDCFileExists(dataset.BDCFilePath))
                {
                    return;
                }

                if (!CheckIfDatasetSelected())
                {
                    return;
                }

                await UpdateBDC(dataset);
            }
            else
            {
                // Cancelling clears the failure flag so ShowPageAsync stops reopening the sheet.
                _toolFailed = false;

                if (!_propertiesOpenFromCatalog)
                {
                    DiscardDatasetChangesReplaceDataset(clonedDataset);
                }
            }
        }

        /// <summary>
        /// Sends the edited dataset properties to the update tool as one positional string list. On
        /// success in wizard mode it reloads the dataset properties into the shared list and
        /// refreshes the grid; on failure it sets _toolFailed so the sheet reopens.
        /// </summary>
        private async Task UpdateBDC(BDCDatasetProperties dataset)
        {
            IGPMessage[] igpmsg;

            if (!_propertiesOpenFromCatalog)
            {
                CurrentOpenDataset = dataset;
                IndexCurrentDataset = DatasetsListView.IndexOf(_selectedItemList.FirstOrDefault());
            }

            // Null text values become empty strings before they go to the tool, while the X, Y and
            // Z fields, time zone and file options are passed as they are.
            var queryExpression = dataset.QueryExpressionClauses ?? "";
            var datasetFields = ConcatDatasetFields(dataset.FieldsList);
            var geometryType = ConvertGeometryTypeToToolLang(dataset.GeometryType) ?? "";
            // SpatialReference must not be null, since ToString is called on it here.
            var spatialReference = dataset.SpatialReference.ToString();
            // An empty encoding type is sent as null; otherwise it is upper-cased, so "wkt"
            // becomes "WKT".
            var geometryEncodingType = string.IsNullOrEmpty(dataset.GeometryFormatType) ? null : dataset.GeometryFormatType.ToUpper();
            var geometryField = dataset.GeometryField ?? "";
            var xField = dataset.XField; // Replaced Dynamic Value or null (not changed)
            var yField = dataset.YField; // Replaced Dynamic Value or null (not changed)
            var zField = dataset.ZField; // Replaced Dynamic Value or null (not changed)
            var timeType = ConvertTimeTypeToToolLang(dataset.TimeType) ?? "";
            var timeZone = dataset.TimeZone;
            var startTimeField = ConcatTimeFields(dataset.StartTimeFieldsList);  // Replaced Dynamic Values are saved in StartTimeFieldsList
            var endTimeField = ConcatTimeFields(dataset.EndTimeFieldsList);
            var fileExtension = dataset.FileExtension;
            var fieldDelimiter = dataset.FieldDelimiter;
            var recordTerminator = dataset.RecordTerminator;
            var quoteCharacter = dataset.QuoteCharacter;
            // bool.ToString gives "True" or "False", which becomes "true" or "false" here.
            var hasHeaders = dataset.HasHeaderRow.ToString().ToLower();
            var encoding = dataset.FileEncoding;


            // The tool reads its parameters by position, so the order of this list must match the
            // order noted beside each entry; the last entry is a fixed literal.
            var toolParameters = new List<string>() {
                        dataset.Path, // sourceDataset 
                        queryExpression, // queryExpressionClauses
                        datasetFields, // columnsAndTypes
                        geometryType, // geometryType
                        spatialReference, // spatialReference
                        geometryEncodingType, // geometryEncodingType
                        geometryField, // geometryField
                        xField, // xField
                        yField, // yField
                        zField, // zField
                        timeType, // timeType
                        timeZone, // timeZone
                        startTimeField, // startTimeField
                        endTimeField, // endTimeField
                        fileExtension, // fileExtension
                        fieldDelimiter, // fieldDelimiter;
                        recordTerminator, // recordTerminator
                        quoteCharacter, // quoteCharacter
                        hasHeaders, // hasHeaders
                        encoding, // encoding
                        "updated_bdc"}; // updatedDatasetPath

            try
            {
                if (!_propertiesOpenFromCatalog)
                {
                    // Clears the grid's previous operation error in wizard mode only, since
                    // catalog mode has no grid.
                    BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;
                }

                GPErrorMessages = Array.Empty<IGPMessage>();
                var result = await Geoprocessing.ExecuteToolAsync("gapro.UpdateBDCDatasetProperties", toolParameters, null, null, (event_name, o) =>
                {
                    if (event_name == "OnValidate")
                    {
                        igpmsg = o as IGPMessage[];
                        GPErrorMessages = igpmsg.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                    }
                }, GPExecuteToolFlags.GPThread | GPExecuteToolFlags.AddToHistory);

                if (result.IsFailed == false)
                {
                    _toolFailed = false;

                    if (!_propertiesOpenFromCatalog)
                    {
                        // After a successful update the current dataset and its index are taken
                        // from the selection again before the dataset properties are reloaded.
                        CurrentOpenDataset = _selectedItemList.FirstOrDefault();
                        IndexCurrentDataset = DatasetsListView.IndexOf(_selectedItemList.FirstOrDefault());
                        ReadBDCJSONFileUpdateDynamicPropertiesOrCreateFromJSON(BDCWizard_SharedContent.Shared_BDCDatasetsList);
                        // Refreshing the default collection view makes the grid redraw rows whose
                        // properties changed in place, which adding or removing items would not
                        // need.
                        CollectionViewSource.GetDefaultView(DatasetsListView).Refresh();
                        this.NotifyPropertyChanged(nameof(DatasetsListView));
                    }
                }
                else
                {
                    _toolFailed = true;
                    // The first selected name goes into the error box title, as in the property
                    // sheet's title.
                    string propertyDialogDatasetName = _selectedItemList.Select(s => s.Name).FirstOrDefault();

                    if (result.ErrorMessages != null && result.ErrorMessages.Any())
                    {
                        if (GPErrorMessages.Length == 0)
                        {
                            GPErrorMessages = result.ErrorMessages.Where(msg => msg.Type == GPMessageType.ErrorMessage).ToArray();
                        }

                        Geoprocessing.ShowMessageBox(GPErrorMessages, BDCResources.BDC_DatasetProperties + ": " + propertyDialogDatasetName, result.IsFailed ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Default);
                    }
                    else
                    {
                        if (!_propertiesOpenFromCatalog)
                        {
                            IsValid = false;
                        }
                        DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileUpdatingBDC, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception does not change _toolFailed, so the retry loop goes on only if an
                // earlier failed attempt left it true.
                System.Diagnostics.Trace.WriteLine($"Wizard exception - {ex.Message}");
                DialogManager.ShowMessageBox(BDCResources.BDC_Error_ErrorWhileUpdatingBDC, BDCResources.BDC_Error, MessageBoxButton.OK, MessageBoxImage.Error);
                if (!_propertiesOpenFromCatalog)
                {
                    IsValid = false;
                }
            }
        }
        #region bdc tool JSON file concatenations
        /// <summary>
        /// Builds the tool's columns-and-types text. Each field becomes "'name' TYPE visible",
        /// joined by semicolons, for example "'Age' BIG_INTEGER true;'City' STRING false". Spaces
        /// in a type become underscores, and that change is written back to the field objects. A
        /// null or empty collection gives an empty string.
        /// </summary>
        private string ConcatDatasetFields(ObservableCollection<DatasetField> datasetfields)
        {
            if (datasetfields != null && datasetfields.Count > 0)
            {
                foreach (var field in datasetfields)
                {
                    field.Type = field.Type.Replace(" ", "_");
                }
                return string.Join(";", datasetfields.Select(dataset => "'" + dataset.Name + "' " + dataset.Type.ToUpper() + " " + dataset.IsVisible.ToString().ToLower()));
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the time field text as "'name' 'format'" pairs joined by semicolons, for example
        /// "'t1' 'yyyy-MM-dd'"; a null or empty collection gives an empty string.
        /// </summary>
        private string ConcatTimeFields(ObservableCollection<TimeField> timefields)
        {
            if (timefields != null && timefields.Count > 0)
            {
                return string.Join(";", timefields.Select(timefield => "'" + timefield.Name + "' '" + timefield.Format + "'"));
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps the geometry type shown in the UI, matched against the resource strings, to the
        /// keyword the tool expects; Polyline maps to "LINE" and any other value gives an empty
        /// string.
        /// </summary>
        private string ConvertGeometryTypeToToolLang(string val)
        {
            if (val == BDCResources.BDC_GeometryType_None)
            {
                return "NONE";
            }
            if (val == BDCResources.BDC_GeometryType_Point)
            {
                return "POINT";
            }
            if (val == BDCResources.BDC_GeometryType_Polygon)
            {
                return "POLYGON";
            }
            if (val == BDCResources.BDC_GeometryType_Polyline)
            {
                return "LINE";
            }
            return "";
        }

        /// <summary>
        /// Maps the time type shown in the UI, matched against the resource strings, to the tool
        /// keyword; an unmatched value gives an empty string.
        /// </summary>
        private string ConvertTimeTypeToToolLang(string val)
        {
            if (val == BDCResources.BDC_TimeType_None)
            {
                return "NONE";
            }
            if (val == BDCResources.BDC_TimeType_Instant)
            {
                return "INSTANT";
            }
            if (val == BDCResources.BDC_TimeType_Interval)
            {
                return "INTERVAL";
            }
            return "";
        }
        #endregion
        /// <summary>
        /// True only when a selection list exists and has at least one item.
        /// </summary>
        private bool IsSelectedFieldsValid()
        {
            if (BDCDatasetSelectedItems == null)
            {
                return false;
            }

            if (BDCDatasetSelectedItems.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Catalog mode always passes, since the dataset is given directly. In wizard mode an empty
        /// selection sets the no-selection error and marks the page invalid. Either way a pass
        /// marks the page valid.
        /// </summary>
        private bool CheckIfDatasetSelected()
        {
            if (!_propertiesOpenFromCatalog)
            {
                if (!IsSelectedFieldsValid() || BDCDatasetSelectedItems == null || BDCDatasetSelectedItems.Count == 0)
                {
                    BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = BDCResources.BDC_Error_NoDatasetSelected;
                    IsValid = false;
                    return false;
                }
            }
            IsValid = true;
            return true;
        }

        /// <summary>
        /// Returns true, with an error set and the page invalid, when more than one row is
        /// selected; a single selection marks the page valid and returns false.
        /// </summary>
        private bool CheckIfMoreThanOneDatasetSelected()
        {
            if (BDCDatasetSelectedItems.Count > 1)
            {
                BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = BDCResources.BDC_Error_SelectOneDataset;
                IsValid = false;
                return true;
            }

            IsValid = true;
            return false;
        }
        
        /// <summary>
        /// Sets the navigation tooltip for this page from the resource text.
        /// </summary>
        protected override void SetValidationToolTip()
        {
            base.Tooltip = BDCResources.BDC_Navigation_ConfigureYourDatasets;
        }
    }
}
