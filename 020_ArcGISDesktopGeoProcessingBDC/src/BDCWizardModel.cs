/*
 * Serves as the shared model for the big data connection wizard: it wraps a BDCWizardData
 * instance, exposes its values as Shared_ properties, and starts with the connect page as both
 * ConnectVM and CurrentPage. Most setters skip unchanged values and raise PropertyChanged so that
 * bound pages refresh, but the file path, created path and name setters do not notify.
 * RunCreateConnectionCommand asks before overwriting existing output, resets the connect page and
 * the dataset list, and runs the gapro.CreateBDC geoprocessing tool. It then reads the .bdc JSON
 * that the tool returns and records the path that the connection points to.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.GeoProcessing.BDC.Pages;
using ArcGIS.Desktop.Core.Geoprocessing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing.BDC
{
    internal class BDCWizardModel : PropertyChangedBase
    {
        #region Private Fields
        private bool _shared_IsBusyDiscoveringDatasets;
        private BDCWizardData _wizardData;
        private UserControl _wizardContent_UserControl;
        private ObservableCollection<BDCDatasetProperties> _BDCDatasetsList;
        #endregion Private Fields

        #region Constructor
        public BDCWizardModel()
        {
            //Shared Content
            _wizardData = new BDCWizardData();

            //Pages
            ConnectVM = new ConnectBDCViewModel();
            // The connect page is the first page, so CurrentPage starts on it; the dock pane
            // compares CurrentPage.ID with the connect page ID on completion.
            CurrentPage = ConnectVM;
        }
        #endregion Constructor

        #region Protected Internal Properties

        internal ConnectBDCViewModel ConnectVM { get; set; }
        internal BDCWizardViewModelBase CurrentPage { get; set; }
        internal UserControl WizardContent_UserControl
        {
            get { return _wizardContent_UserControl; }
            set
            {
                _wizardContent_UserControl = value;
            }
        }

        #endregion Protected Internal Properties

        #region Public Properties

        internal ObservableCollection<BDCDatasetProperties> Shared_BDCDatasetsList
        {
            get { return _wizardData.BDCDatasetsList; }
            set
            {
                // The reference check means that assigning a new empty collection still notifies,
                // which clears any bound grid even when the old list was already empty.
                if (_wizardData.BDCDatasetsList != value)
                {
                    _wizardData.BDCDatasetsList = value;
                    NotifyPropertyChanged("Shared_BDCDatasetsList");
                }
            }
        }
        public bool Shared_IsBusyDiscoveringDatasets
        {
            get { return _shared_IsBusyDiscoveringDatasets; }
            set
            {
                if (_shared_IsBusyDiscoveringDatasets != value)
                {
                    _shared_IsBusyDiscoveringDatasets = value;
                    NotifyPropertyChanged("Shared_IsBusyDiscoveringDatasets");
                }
            }
        }
        public string Shared_BDCDataOutputLocation
        { 
            get
            { 
                // Each read overwrites the stored output location with the current project's home
                // folder, so any value assigned to the data object is replaced on the next read.
                return _wizardData.BDCDataOutputLocation = Core.Project.Current.HomeFolderPath;
            }
        }
        /// <summary>
        /// Unlike the notifying setters, this setter and the two below it change the value
        /// silently, so bindings do not see updates to these values.
        /// </summary>
        public string Shared_BDCFilePath
        {
            get { return _wizardData.BDCFilePath; }
            set
            {
                if (_wizardData.BDCFilePath != value)
                {
                    _wizardData.BDCFilePath = value;
                }
            }
        }
        public string Shared_CreatedFilePath
        {
            get { return _wizardData.CreatedFilePath; }
            set
            {
                if (_wizardData.CreatedFilePath != value)
                {
                    _wizardData.CreatedFilePath = value;
                }
            }
        }
        public string Shared_BDCName
        {
            get { return _wizardData.BDCName; }
            set
            {
                if (_wizardData.BDCName != value)
                {
                    _wizardData.BDCName = value;
                }
            }
        }
        public string Shared_IsBDCGridVisible
        {
            get { return _wizardData.IsBDCGridVisible; }
            set
            {
                if (_wizardData.IsBDCGridVisible != value)
                {
                    _wizardData.IsBDCGridVisible = value;
                    NotifyPropertyChanged("Shared_IsBDCGridVisible");
                }
            }
        }
        public string Shared_BDCConnectPageErrorMessage
        {
            get { return _wizardData.BDCConnectPageErrorMessage; }
            set
            {
                if (_wizardData.BDCConnectPageErrorMessage != value)
                {
                    _wizardData.BDCConnectPageErrorMessage = value;
                    NotifyPropertyChanged("Shared_BDCConnectPageErrorMessage");
                }
            }
        }
        public string Shared_BDCGridErrorMessages
        {
            get { return _wizardData.BDCGridErrorMessages; }
            set
            {
                if (_wizardData.BDCGridErrorMessages != value)
                {
                    _wizardData.BDCGridErrorMessages = value;
                    NotifyPropertyChanged("Shared_BDCGridErrorMessages");
                }
            }
        }
        public string Shared_BDCGridOperationErrorMessages
        {
            get { return _wizardData.BDCGridOperationErrorMessages; }
            set
            {
                if (_wizardData.BDCGridOperationErrorMessages != value)
                {
                    _wizardData.BDCGridOperationErrorMessages = value;
                    NotifyPropertyChanged("Shared_BDCGridOperationErrorMessages");
                }
            }
        }
        public string[] Shared_BDCConnectionTypes
        {
            get { return _wizardData.BDCConnectionTypes; }
        }
        public string Shared_BDCDataSourceFolder
        { 
            get { return _wizardData.BDCDataSourceFolder; }
            set
            {
                if (_wizardData.BDCDataSourceFolder != value)
                {
                    _wizardData.BDCDataSourceFolder = value;
                    NotifyPropertyChanged("Shared_BDCDataSourceFolder");
                }
            }
        }
        public bool BDCVisibleGeometry
        {
            get { return _wizardData.BDCVisibleGeometry; }
        }
        public bool BDCVisibleTime
        {
            get { return _wizardData.BDCVisibleTime; }
        }
        #endregion Public Properties

        /// <summary>
        /// Create Connection and populate the table with datasets in the connection.
        /// </summary>
        /// <returns></returns>
        public async Task RunCreateConnectionCommand()
        {
            // Runs before any state is reset, so answering No leaves the page, its messages and
            // the dataset list exactly as they were.
            if (CheckIfBDCFileExists())
            {
                MessageBoxResult dlgResult = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(null, LocalResources.BDCResources.BDC_Warning_Message_OverwriteFile,
                                LocalResources.BDCResources.BDC_Warning_Title_OverwriteFile, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (dlgResult == MessageBoxResult.No)
                    return;
            }

            // Both busy flags are set together here and cleared together after the tool returns.
            // The exception path clears them as well.
            ConnectVM.IsBusy = ConnectVM.BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = true;

            // IsValid stays false while the tool runs, so the page cannot advance during creation.
            ConnectVM.IsValid = false;
            ConnectVM.Messages = string.Empty;
            ConnectVM.BDCWizard_SharedContent.Shared_BDCGridOperationErrorMessages = string.Empty;
            // Going through the Shared_ setter raises the change notification; the private field
            // on the next line is reset without one.
            ConnectVM.BDCWizard_SharedContent.Shared_BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();
            _BDCDatasetsList = new ObservableCollection<BDCDatasetProperties>();

            //Create MGDB and a connection feature class in it
            List<string> parameters = new List<string>()
            {
                ConnectVM.BDCWizard_SharedContent.Shared_BDCDataOutputLocation,
                ConnectVM.BDCWizard_SharedContent.Shared_BDCName,
                ConnectVM.BDCWizard_SharedContent.Shared_BDCConnectionTypes[0],
                ConnectVM.BDCWizard_SharedContent.Shared_BDCDataSourceFolder,
                ConnectVM.BDCWizard_SharedContent.BDCVisibleGeometry.ToString(),
                ConnectVM.BDCWizard_SharedContent.BDCVisibleTime.ToString()
            };

            try
            {
                // The tool adds its outputs to the map and refreshes project items, and its
                // ReturnValue is later read as the path of the .bdc file.
                var gpResult = await Geoprocessing.ExecuteToolAsync("gapro.CreateBDC", parameters,
                    null, CancelableProgressor.None, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);

                // The busy flags are cleared before the failure check, so the early return on
                // failure also leaves the page not busy.
                ConnectVM.BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = ConnectVM.IsBusy = false;
                ConnectVM.IsValid = true;
                //Trim error messages so we don't show duplicates        
                ConnectVM.Messages = string.Join(System.Environment.NewLine, gpResult.Messages
                                        .Where(w => w.ErrorCode.Equals(120284))
                                        .Select(it => it.Text));
                // On failure the filtered text is replaced by every message from the tool, and
                // nothing is read from disk.
                if (gpResult.IsFailed)
                {
                    ConnectVM.IsValid = false;
                    ConnectVM.Messages = string.Join(System.Environment.NewLine, gpResult.Messages.Select(it => it.Text));
                    return;
                }
                //Read from .bdc file
                ConnectVM.BDCWizard_SharedContent.Shared_BDCFilePath = gpResult.ReturnValue;

                // A missing or unreadable file throws here and ends in the catch block below.
                string json = File.ReadAllText(ConnectVM.BDCWizard_SharedContent.Shared_BDCFilePath, Encoding.UTF8);

                // An empty file returns with IsValid still true and Shared_CreatedFilePath
                // unchanged.
                if (string.IsNullOrEmpty(json))
                {
                    return;
                }

                // parse as an array
                JObject jObject = JObject.Parse(json);
                // Parsed as dynamic so that datasets and connection.properties.path can be reached
                // by name; a JSON shape that lacks them throws and falls through to the catch
                // block.
                dynamic parsedData = JsonConvert.DeserializeObject(json);
                JArray datasetsList = (JArray)parsedData.datasets;
                // No datasets marks the page invalid with a resource message, but execution
                // continues, so the created path is still recorded.
                if (datasetsList.Count() == 0)
                {
                    ConnectVM.IsValid = false;
                    ConnectVM.Messages = LocalResources.BDCResources.BDC_Error_NoDatasetsFound;
                }
                //Fetch .mfc file name from bdc to open.
                ConnectVM.BDCWizard_SharedContent.Shared_CreatedFilePath = parsedData.connection.properties.path.Value;
            }
            catch (Exception)
            {
                // Clears the same busy flags as the success path and replaces all messages with
                // one generic resource message, without the exception text.
                ConnectVM.BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets = ConnectVM.IsBusy = false;
                ConnectVM.IsValid = false;
                ConnectVM.Messages = LocalResources.BDCResources.BDC_Error_ErrorWhileCreatingBDC;
            }
        }

        /// <summary>
        /// Check for a file of particular name exists or not..
        /// </summary>
        /// <returns></returns>
        public bool CheckIfBDCFileExists()
        {
            // Builds both candidate paths by joining with a backslash; for example, output
            // "D:\Work" and name "Trips" are checked as "D:\Work\Trips.mfc" and
            // "D:\Work\Trips.bdc", and either one existing returns true.
            bool MFCExist = File.Exists(Shared_BDCDataOutputLocation + "\\" + Shared_BDCName + ".mfc");
            bool BDCExist = File.Exists(Shared_BDCDataOutputLocation + "\\" + Shared_BDCName + ".bdc");
            if (MFCExist || BDCExist)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
