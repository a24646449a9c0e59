/*
 * Drives the Connect page of a big data connection wizard. It validates a connection name and a
 * source folder, lets the user pick the folder by browsing or by drag and drop, and runs the
 * gapro.CreateBDC geoprocessing tool to write the connection file. Most state lives in the shared
 * wizard model BDCWizard_SharedContent, so values entered here are read later by other pages.
 * Validation runs through the IDataErrorInfo indexer, which records per-field flags that
 * SetValidationToolTip turns into IsValid and the page tooltip. After a successful run the file is
 * added to the project's catalog container and its datasets are loaded into the shared list that
 * the review page displays.
 */
namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
    using ArcGIS.Core.Internal.CIM;
    using ArcGIS.Desktop.Core;
    using ArcGIS.Desktop.Core.Geoprocessing;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Framework.DragDrop;
    using ArcGIS.Desktop.Framework.Dialogs;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;
    using ArcGIS.Desktop.Internal.Core;
    using ArcGIS.Desktop.Internal.Core.Operations;
    using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
    using ArcGIS.Desktop.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Implements IDataErrorInfo for per-field validation and IDropTarget so that a folder can be
    /// dropped onto the page.
    /// </summary>
    internal class ConnectBDCViewModel : BDCWizardViewModelBase, IDataErrorInfo, IDropTarget
    {
        #region Private Attributes

        private bool _isCreateConnectionBtnEnabled;
        /// <summary>
        /// Per-field results of the last indexer check; SetValidationToolTip needs both to be true
        /// before it sets IsValid and shows the short tooltip.
        /// </summary>
        private bool _isNameValid;
        private bool _isDataSourceFolderValid;
        private string _messageInfoName = string.Empty;
        private string _messageInfoSourceFolder = string.Empty;
        private string _dataSourceFolderPath = string.Empty;
        private string _messages;
        /// <summary>
        /// Working list of discovered datasets; it is replaced with a new empty collection before
        /// each tool run and then published to the shared model.
        /// </summary>
        private ObservableCollection<BDCDatasetProperties> _BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
        #endregion

        #region Constructor

        public ConnectBDCViewModel()
        {
        }

        /// <summary>
        /// Resets the shared busy flag and registers this instance as the wizard's ConnectVM; both
        /// field flags start false, so the first tooltip lists both required-field errors.
        /// </summary>
        protected override void OnInitialize()
        {
            SetValidationToolTip();
            IsBusy = false;
            BDCWizard_SharedContent.ConnectVM = this;
        }

        #endregion
        /// <summary>
        /// GP Result messages
        /// </summary>
        public IGPMessage[] GPErrorMessages { get; set; }

        #region Public Properties

        public string Messages
        {
            get
            {
                // IsValid is derived from the shared message only when one is set: it becomes
                // false for the no-datasets or creation-failed messages and true for any other
                // text, such as the tool messages stored after a successful run. An empty message
                // leaves IsValid unchanged.
                if (!string.IsNullOrEmpty(BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage))
                {
                    IsValid = (BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage != BDCResources.BDC_Error_NoDatasetsFound) 
                        && (BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage != BDCResources.BDC_Error_ErrorWhileCreatingBDC);
                }

                return BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage;
            }

            set
            {
                if (_messages != value)
                {
                    _messages = value;
                    this.NotifyPropertyChanged(() => Messages);
                }
            }
        }

        public string[] ConnectionTypeList => BDCWizard_SharedContent.Shared_BDCConnectionTypes;

        public string Name
        {
            get { return BDCWizard_SharedContent.Shared_BDCName; }
            set 
            {
                if (BDCWizard_SharedContent != null)
                    BDCWizard_SharedContent.Shared_BDCName = value.Trim().ToString();

                this.NotifyPropertyChanged(() => Name);
            }
        }

        public string DataSourceFolderPath
        {
            // Backed by the shared model; setting it performs no checks, and validation comes only
            // from the indexer.
            get { return BDCWizard_SharedContent.Shared_BDCDataSourceFolder; }
            set
            {
                BDCWizard_SharedContent.Shared_BDCDataSourceFolder = value;
                this.NotifyPropertyChanged(() => DataSourceFolderPath);
            }
        }

        public bool IsBusy
        {
            // Reads and writes the shared busy flag so the review page can follow discovery
            // progress.
            get { return BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets; }
            set
            {
                BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = value;
                this.NotifyPropertyChanged(() => IsBusy);
            }
        }

        public bool IsCreateConnectionBtnEnabled
        {
            get { return _isCreateConnectionBtnEnabled; }
            set { SetProperty(ref _isCreateConnectionBtnEnabled, value, () => IsCreateConnectionBtnEnabled); }
        }

        public string Error
        {
            get
            {
                // Calls the indexer for every property of this object, joins the non-empty results
                // with ", ", and returns null when none fail. Because the indexer has side
                // effects, reading Error also clears the shared page message and recomputes
                // IsValid and the button state.
                StringBuilder sb = new StringBuilder();

                foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(this))
                {
                    string propinError = this[prop.Name];

                    if (!string.IsNullOrEmpty(propinError))
                        sb.Append((sb.Length != 0 ? ", " : "") + propinError);
                }

                if (sb.Length != 0)
                    return sb.ToString();

                return null;
            }
        }

        public string MessageInfoName
        {
            get { return _messageInfoName; }
            set { SetProperty(ref _messageInfoName, value, () => MessageInfoName); }
        }

        public string MessageInfoSourceFolder
        {
            get { return _messageInfoSourceFolder; }
            set { SetProperty(ref _messageInfoSourceFolder, value, () => MessageInfoSourceFolder); }
        }


        /// <summary>
        /// Validates one field by name, case-insensitively; only Name and DataSourceFolderPath are
        /// checked, and any other name just recomputes IsValid and the Create button from the
        /// stored flags. A blank value sets a false flag but returns null, so no error text appears
        /// for a field not yet filled in.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (string.Compare(columnName, "Name", ignoreCase: true) == 0)
                {
                    // Editing a field clears any message left by the previous tool run.
                    BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;
                    this.NotifyPropertyChanged(() => Messages);

                    if (string.IsNullOrWhiteSpace(Name))
                    {
                        _isNameValid = false;
                        SetValidationToolTip();
                        return null;
                    }
                    else if (Regex.IsMatch(Name, @"^[\p{L}\p{M}\d_\s-]+$") == false)
                    {
                        _isNameValid = false;
                        SetValidationToolTip();
                        MessageInfoName = BDCResources.BDC_Error_InvalidCharacters;
                        return MessageInfoName;
                    }

                    // This path falls through to the final recomputation below. The failing
                    // branches return before it, after SetValidationToolTip has already cleared
                    // IsValid.
                    _isNameValid = true;
                    SetValidationToolTip();
                }

                if (string.Compare(columnName, "DataSourceFolderPath", ignoreCase: true) == 0)
                {
                    BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;
                    this.NotifyPropertyChanged(() => Messages);

                    if (string.IsNullOrEmpty(DataSourceFolderPath))
                    {
                        _isDataSourceFolderValid = false;
                        SetValidationToolTip();
                        IsCreateConnectionBtnEnabled = false;
                        return null;
                    }
                    else if (!Directory.Exists(DataSourceFolderPath) || DataSourceFolderPath == "/")
                    {
                        MessageInfoSourceFolder = BDCResources.BDC_Error_InvalidPath;
                        BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;
                        _isDataSourceFolderValid = false;
                        SetValidationToolTip();
                        IsCreateConnectionBtnEnabled = false;
                        return MessageInfoSourceFolder;
                    }
                    else if (!CheckIfPathHasSubfolders(DataSourceFolderPath))
                    {
                        MessageInfoSourceFolder = BDCResources.BDC_Error_DatasourceFolder_NoSubFolders;
                        BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;
                        _isDataSourceFolderValid = false;
                        SetValidationToolTip();
                        IsCreateConnectionBtnEnabled = false;
                        return MessageInfoSourceFolder;
                    }

                    _isDataSourceFolderValid = true;
                    SetValidationToolTip();
                }

                // Reached only when every checked field passed or another column was requested;
                // both flags must be true to enable the Create button.
                IsValid = _isNameValid && _isDataSourceFolderValid;
                IsCreateConnectionBtnEnabled = IsValid;

                return null;
            }
        }

        #endregion

        #region Relay commands

        public ICommand OnBrowse
        {
            get
            {
                // Each read of the property builds a new RelayCommand.
                return new RelayCommand(() => { BrowseCommand(); }, true);
            }
        }

        public ICommand OnCreateConnection
        {
            get
            {
                // The async void handler is started without being awaited; its own catch block
                // reports tool failures.
                return new RelayCommand(() => { CreateConnectionCommandAsync(); }, true);
            }

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Browse datasource folder
        /// </summary>
        private void BrowseCommand()
        {
            // Clears the previous run's message before the dialog opens.
            BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;

            BrowseEnvironment browsEnv = new BrowseEnvironment("esri_browseDialogFilters_folders");
            // The dialog opens in the folder that holds the project's default toolbox, allows one
            // selection and remembers the last location.
            string browserLocation = Path.GetDirectoryName(Project.Current.DefaultToolboxPath);
            browsEnv.Title = BDCResources.BDC_DataSourceFolder;
            browsEnv.IsMultipleSelect = false;
            browsEnv.InitialLocation = browserLocation;
            browsEnv.SaveLocation = true;

            bool? result = BrowseDialog.ShowDialog(browsEnv);

            // Cancelling leaves the current path untouched.
            if (result != true)
                return;

            var item = browsEnv.SelectedItems.FirstOrDefault();
            // Validity is set from the subfolder check before the path is stored, so the Create
            // button reflects the chosen folder immediately.
            IsValid = CheckIfPathHasSubfolders(item?.Path);
            IsCreateConnectionBtnEnabled = IsValid;
            DataSourceFolderPath =  item?.Path;

            this.NotifyPropertyChanged(()=> DataSourceFolderPath);
        }

        /// <summary>
        /// Run Tool To Create Big Data Connection File
        /// </summary>
        private async void CreateConnectionCommandAsync()
        {
            // If the target file exists the user must confirm; answering No returns before any
            // state is reset.
            if (BDCWizard_SharedContent.CheckIfBDCFileExists()) // if the file already exists show a warning dialog
            {
                if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(null, BDCResources.BDC_Warning_Message_OverwriteFile,
                            BDCResources.BDC_Warning_Title_OverwriteFile, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return;
            }

            // Positional tool parameters, in order: output location, connection name, connection
            // type, source folder, then the geometry and time visibility settings as strings. The
            // order must match the tool's parameter order.
            var args = new List<string>()
                        {   BDCWizard_SharedContent.Shared_BDCDataOutputLocation,
                            BDCWizard_SharedContent.Shared_BDCName,
                            BDCWizard_SharedContent.Shared_BDCConnectionTypes[0], //there's only one option here for the time being
                            BDCWizard_SharedContent.Shared_BDCDataSourceFolder,
                            BDCWizard_SharedContent.BDCVisibleGeometry.ToString(),
                            BDCWizard_SharedContent.BDCVisibleTime.ToString() };

            // Marks the page busy and invalid for the duration of the run.
            BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = IsBusy = true;
            IsValid = false;
            BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Empty;
            this.NotifyPropertyChanged(() => Messages);

            //reset BDC information previously discovered
            BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;
            GPErrorMessages = null;
            // Discards datasets from any earlier run and hides the review grid, leaving a message
            // that tells the user to return here; these are replaced only if the new run discovers
            // datasets.
            BDCWizard_SharedContent.Shared_BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
            _BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
            BDCWizard_SharedContent.Shared_IsBDCGridVisible = "Hidden";
            BDCWizard_SharedContent.Shared_BDCGridErrorMessages = BDCResources.BDC_Error_NoDatasetDiscoveredReturnToPageConnect;
            try
            {
                // The callback keeps only Error-type messages from the OnValidate event, which are
                // used below if the run fails. Outputs are added to the map and project items are
                // refreshed.
                var result = await Geoprocessing.ExecuteToolAsync("gapro.CreateBDC", args, null, null,
                                                (event_name, o) =>
                                                {
                                                    if (event_name == "OnValidate")
                                                    {
                                                        var igpmsg = o as IGPMessage[];
                                                        GPErrorMessages = igpmsg.Where(msg => msg.Type == GPMessageType.Error).ToArray();
                                                    }
                                                },
                                                GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);

                // The busy flag is cleared before the result is checked, so it is reset on both
                // success and failure. If the tool throws, the flag is cleared in the catch.
                BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = IsBusy = false;

                if (!result.IsFailed) // all went well and BDC file was created
                {
                    IsValid = true;
                    // Only messages with ErrorCode 120284 are shown, one per line; if none match,
                    // the message is empty.
                    BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = string.Join(Environment.NewLine, result.Messages.Where(w => w.ErrorCode == 120284).Select(it => it.Text));
                    this.NotifyPropertyChanged(() => Messages);

                    // The tool's return value is the created file path, which both the catalog
                    // step and the review page read.
                    BDCWizard_SharedContent.Shared_BDCFilePath = result.ReturnValue;
                    await AddBDCFileToCatalogContainer(); //add BDC file to catalog container

                    // The freshly emptied list is passed in, and the returned list is published to
                    // the shared model.
                    _BDCDatasetsList = ReadBDCJSONFileUpdateDynamicPropertiesOrCreateFromJSON(_BDCDatasetsList);
                    BDCWizard_SharedContent.Shared_BDCDatasetsList = _BDCDatasetsList;

                    // The grid is shown only when at least one dataset was found; otherwise the
                    // hidden state and message set before the run remain.
                    if (BDCWizard_SharedContent.Shared_BDCDatasetsList.Count > 0)
                    {
                        BDCWizard_SharedContent.Shared_IsBDCGridVisible = "Visible";
                        BDCWizard_SharedContent.Shared_BDCGridErrorMessages = string.Empty;
                    }

                    this.NotifyPropertyChanged(() => Messages);
                    return;
                }
                else if (GPErrorMessages != null && GPErrorMessages.Length > 0)
                {
                    Geoprocessing.ShowMessageBox(GPErrorMessages, BDCResources.BDC_btn_createConnection,
                       (result.IsFailed) ? GPMessageBoxStyle.Error : GPMessageBoxStyle.Default); // run error

                    return;
                }

                // A failure with no captured validation errors gets the generic creation error.
                IsValid = false;
                BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = BDCResources.BDC_Error_ErrorWhileCreatingBDC;

            }
            catch (Exception ex)
            {
                Trace.WriteLine("Wizard exception - " + ex.Message);
                BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = IsBusy = false;
                IsValid = false;
                BDCWizard_SharedContent.Shared_BDCConnectPageErrorMessage = BDCResources.BDC_Error_ErrorWhileCreatingBDC;
                this.NotifyPropertyChanged(() => Messages);
            }

        }

        /// <summary>
        /// Runs on QueuedTask, the ArcGIS Pro worker thread used for project operations, and adds
        /// the created file to the BigDataContainer folder under the connection name plus ".mfc",
        /// for example "Roads.mfc".
        /// </summary>
        private async Task AddBDCFileToCatalogContainer()
        {
            try
            {
                //add new BDC file to the Container folder
                await QueuedTask.Run(() =>
                {
                    var containerName = "BigDataContainer"; // name of the container folder
                    var file = BDCWizard_SharedContent.Shared_BDCFilePath; //path to the file being added
                    var name = BDCWizard_SharedContent.Shared_BDCName + ".mfc"; // name that will be given to the file
                    ProjectOperationHelpers.AddProjectItem(containerName, file, name, "");
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Adding BDC file to catalog container exception - " + ex.Message);
                IsValid = false;
                BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = BDCResources.BDC_Error_ErrorWhileCreatingBDC;
            }
        }

        /// <summary>
        /// Verify that the path has directories 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool CheckIfPathHasSubfolders(string path)
        {
            // Counts only immediate child directories; a folder that holds only files returns
            // false.
            var subfolders = Directory.GetDirectories(path);
            return subfolders.Count() >= 1;
        }

        #endregion

        #region IDropTarget Members

        void IDropTarget.OnDragOver(DropInfo dropInfo)
        {
            // Accepts any dragged content; filtering happens on drop.
            dropInfo.Effects = System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move;
            dropInfo.Handled = true;
        }

        void IDropTarget.OnDrop(DropInfo dropInfo)
        {
            // A drop is used as the folder path only when it yields exactly one text item; zero or
            // several items are ignored.
            if (!DragInfoExt.TryGetDropAsText(dropInfo, out string[] files))
                return;

            switch (files.Length)
            {
                case 0:
                    break;
                case 1:
                    OnDropValue(files[0]);
                    break;

            }
        }

        protected void OnDropValue(string str)
        {
            // The value is stored unchecked, and validation is left to the indexer.
            DataSourceFolderPath = str;
        }

        #endregion

        #region Base class methods - common

        /// <summary>
        /// Rebuilds the tooltip from the two field flags. With both invalid it lists the name and
        /// folder errors on two lines; with one invalid it lists only that error. Either list
        /// appears below the page title after a blank line.
        /// </summary>
        protected override void SetValidationToolTip()
        {
            string tempToolTip = string.Empty;
            bool multipleErrors = !_isNameValid && !_isDataSourceFolderValid;
            // IsValid is cleared first, so any failing flag leaves the page invalid; it is set
            // true only when both flags hold.
            IsValid = false;

            if (multipleErrors)
            {
                tempToolTip = $"{BDCResources.BDC_Error_NameRequired}" + "\n"
                             + $"{BDCResources.BDC_Error_ValidDataSourcePathRequired}";
            }
            else if (!_isNameValid)
            {
                tempToolTip = $"{BDCResources.BDC_Error_NameRequired}";
            }
            else if (!_isDataSourceFolderValid)
            {
                tempToolTip += $"{BDCResources.BDC_Error_ValidDataSourcePathRequired}";
            }

            if (_isNameValid && _isDataSourceFolderValid)
            {
                IsValid = true;
                Tooltip = $"{BDCResources.BDC_Navigation_ConnectYourData}";
            }
            else
            {
                Tooltip = $"{BDCResources.BDC_Navigation_ConnectYourData}" + "\n\n" + tempToolTip;
            }
        }

        #endregion
    }
}
