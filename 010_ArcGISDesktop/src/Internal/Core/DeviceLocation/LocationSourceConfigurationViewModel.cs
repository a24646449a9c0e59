/*
 * Backs a dialog that edits one serial GNSS location source: port settings, antenna height and
 * spatial reference. Initialize copies a SerialPortInfo into the Selected* properties, replacing a
 * baud rate or data-bit count that is not in the offered lists, and resolves a readable spatial
 * reference name on the queued task thread. Every property change other than IsModified marks the
 * dialog modified, and a change to any serial setting or the chosen port clears the last
 * connection status. Testing the connection is possible only after Initialize finishes; the probe
 * runs on a background task, and IsTestingConnection is reset on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// View model for LocationSourceConfigurationView
	/// </summary>
	public class LocationSourceConfigurationViewModel : ViewModelBase
	{
        #region Private 

        /// <summary>
        /// Set only at the end of a successful Initialize; until then CanTestConnection returns
        /// false, so the test command stays disabled.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Turned on by OnPropertyChanged for any other property change and reset at the end of
        /// Initialize.
        /// </summary>
        private bool _isModified;
        private bool? _dialogResult;
        private RelayCommand _helpCmd;
        private RelayCommand _pickSpatialReferenceCmd;
        private RelayCommand _testConnectionCmd;
        private bool _isTestingConnection;
        /// <summary>
        /// Baud rates offered to the user; Initialize replaces a stored rate outside this list with
        /// 4800.
        /// </summary>
        private List<int> _baudRates = new() { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200, 128000, 256000 };
        /// <summary>
        /// Data-bit counts offered; Initialize replaces any other stored value with 8.
        /// </summary>
        private List<int> _dataBitsChoices = new() { 5, 6, 7, 8 };
        private int _selectedBaudRate ;
        private int _selectedDataBits;
        private Parity _selectedParity;
        private StopBits _selectedStopBits;
        /// <summary>
        /// Serialized spatial reference shared with SpatialReferenceXml; null or empty makes
        /// GetSpatialReferenceName return the WGS 1984 resource name.
        /// </summary>
        private string _srXML;
        private string _srName;
        private string _connectionStatus;
        private SerialPortInfo _selectedSerialPortInfo;
        private List<SerialPortInfo> _serialPortInfos;
        /// <summary>
        /// Expressed in SelectedAntennaHeightUnit, after Initialize converts the stored height from
        /// meters.
        /// </summary>
        private double _antennaHeight;
        private LinearDisplayUnit _selectedAntennaHeightUnit;
        internal List<LinearDisplayUnit> _linearUnits;
        
        #endregion

        // Progressor
        private BackgroundProgressorSource bps = new BackgroundProgressorSource(prog => { });

        #region Constructor

        public LocationSourceConfigurationViewModel() 
        {
            // The help and spatial reference commands can always execute; the test command asks
            // CanTestConnection each time.
            _helpCmd = new RelayCommand(() => OnShowHelp(), () => true);
            _pickSpatialReferenceCmd = new RelayCommand(async () => await OnPickSpatialReference(), () => true);
            _testConnectionCmd = new RelayCommand(async () => await OnTestConnection(), () => CanTestConnection());
            // Subscribing here makes every later property change, including those made inside
            // Initialize, go through the modified and status bookkeeping.
            PropertyChanged += OnPropertyChanged;
            _linearUnits = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.ToList();
            // Defaults to the unit with PE code 9001; FirstOrDefault leaves this null when the
            // environment lists no such unit.
            _selectedAntennaHeightUnit = _linearUnits.FirstOrDefault(p => p.PECode == 9001);
        }

        #endregion

        #region Dispose code

        /// <summary>
        /// The finalizer passes true, which skips disconnecting the commands, so they are
        /// disconnected only through an explicit Dispose() call.
        /// </summary>
        ~LocationSourceConfigurationViewModel() => Dispose(true);

        internal void Dispose(bool garbageCollection = false)
        {
            if (!garbageCollection)
            {
                _helpCmd?.Disconnect();
                _pickSpatialReferenceCmd?.Disconnect();
                _testConnectionCmd?.Disconnect();
            }
        }
        #endregion



        #region Properties

        /// <summary>
        /// Port already in use; when it matches the selected port (ignoring case), OnTestConnection
        /// reports success without probing.
        /// </summary>
        internal string ActiveComPort { get; set; } 

        #endregion

        /// <summary>
        /// Keeps IsModified and ConnectionStatus in step with edits. IsModified itself is excluded,
        /// otherwise setting it to false in Initialize would raise this handler and set it straight
        /// back to true.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!string.Equals(e.PropertyName, "IsModified"))
            {
                IsModified = true;
            }
            if (string.Equals(e.PropertyName, "SelectedBaudRate") ||
                string.Equals(e.PropertyName, "SelectedDataBits") ||
                string.Equals(e.PropertyName, "SelectedParity") ||
                string.Equals(e.PropertyName, "SelectedStopBits") ||
                string.Equals(e.PropertyName, "SelectedSerialPortInfo")
                )
            {
                // A result from an earlier test no longer applies once a serial setting changes.
                // Clearing it raises this handler again, which only sets IsModified, so there is
                // no loop.
                ConnectionStatus = string.Empty;
            }
        }

        #region methods

        /// <summary>
        /// Fills the dialog from a port. If no port is given, the first entry of spiInfos is used;
        /// if there is still none, it returns early and _isInitialized stays false. For example, a
        /// stored baud rate of 4801 becomes 4800, and a data-bit count of 9 becomes 8.
        /// </summary>
        internal async Task Initialize(SerialPortInfo selectedSerialPortInfo, List<SerialPortInfo> spiInfos = null)
        {
            SelectedSerialPortInfo = selectedSerialPortInfo;
            _serialPortInfos = spiInfos;
            if (SelectedSerialPortInfo == null && spiInfos != null) 
            {
                SelectedSerialPortInfo = spiInfos.FirstOrDefault();
            }
            if (SelectedSerialPortInfo == null)
            {
                return;
            }

            SelectedBaudRate = SelectedSerialPortInfo.BaudRate;
            if (!_baudRates.Contains(SelectedBaudRate)) 
            {
                SelectedBaudRate = 4800;
            }

            SelectedDataBits = SelectedSerialPortInfo.DataBits;
            if (!_dataBitsChoices.Contains(SelectedDataBits)) 
            {
                SelectedDataBits = 8;
            }

            SelectedParity = SelectedSerialPortInfo.Parity;
            SelectedStopBits = SelectedSerialPortInfo.StopBits;
            // Assigned to the field, not the property, so no change notification is raised here.
            _srXML = SelectedSerialPortInfo.SpatialReferenceXml;

            DeviceLocationUserSettings currentUserSettings = DeviceLocationService.InternalInstance.UserSettings;
            // Uses the user's saved antenna-height unit, falling back to PE code 9001 when that
            // unit is not in the list.
            LinearDisplayUnit ldu = _linearUnits.FirstOrDefault(p => p.PECode == currentUserSettings.AntennaHeightUnit);
            if (ldu == null) 
            {
                ldu = _linearUnits.FirstOrDefault(p => p.PECode == 9001);
            }
            SelectedAntennaHeightUnit = ldu;
            // The model keeps height in meters; it is shown converted to the chosen unit.
            AntennaHeight = DeviceLocationUtil.FromMeters(SelectedSerialPortInfo.AntennaHeight, ldu.PECode);

            SpatialReferenceName = await GetSpatialReferenceName();

            // Reset after all the setters above, since each of them marked the dialog modified.
            IsModified = false;
            //Must be the last one to set
            _isInitialized = true; 

            // _serialPortInfos was assigned to the field directly, so the dependent
            // EnableSerialPortsChoice has to be announced by hand.
            NotifyPropertyChanged("EnableSerialPortsChoice");
        }

        /// <summary>
        /// Turns _srXML into a display name. Empty XML gives the WGS 1984 resource string.
        /// Otherwise the XML is deserialized on the queued task; a positive WKID is looked up by
        /// factory code, and if that yields nothing the core spatial reference Name is used with
        /// underscores turned into spaces, so "A_B" becomes "A B". If deserialization returns null,
        /// the result is an empty string.
        /// </summary>
        private async Task<string> GetSpatialReferenceName()
        {
            string srName = string.Empty;
            if (!string.IsNullOrEmpty(_srXML))
            {
                await QueuedTask.Run(() =>
                {
                    var srObj = Util.DeserializeCIMObject<ArcGIS.Core.Internal.CIM.SpatialReference>(_srXML);
                    if (srObj != null)
                    {
                        // use the helper to get the spatial reference
                        if (srObj.WKID > 0)
                        {
                            srName = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryDisplayNameFromFactoryCode(srObj.WKID);
                        }

                        if (string.IsNullOrEmpty(srName))
                        {
                            srName = CIMGeomertyHelper.ToCoreSpatialReference(srObj).Name;
                            if (!string.IsNullOrEmpty(srName))
                            {
                                srName = srName.Replace('_', ' ');
                            }
                        }
                    }
                });
            }
            else 
            {
                srName = DeviceLocationRes.WGS1984;
            }
            return srName;
        }

        private async Task OnPickSpatialReference()
        {
            // The picker lists vertical coordinate systems and hides projected ones.
            CoordinateSystemPickerProperties props = new CoordinateSystemPickerProperties();
            props.ShowVcs = true;
            props.ShowPcs = false;
            if (string.IsNullOrEmpty(this.SpatialReferenceXml))
            {
                // Default to the default WGS84 spatial reference. 
                ArcGIS.Core.Geometry.SpatialReference sr = DeviceLocationUtil.GetDefaultDeviceLocationSpatialReference();
                props.SetSpatialReference(sr);
            }
            else 
            {
                await props.SetSpatialReference(this.SpatialReferenceXml);
            }

            // The picker properties object is shared with the dialog, so the choice made there is
            // read back from props afterwards.
            var viewModel = new LocationSourceSpatialReferenceViewModel(props);

            Framework.DialogManager.ShowDialog(viewModel, this);

            // The pick is applied only when the dialog's result is true; null or false leaves the
            // current spatial reference unchanged.
            if (viewModel.DialogResult.HasValue && viewModel.DialogResult == true)
            {
                ArcGIS.Core.Geometry.SpatialReference sr = await props.GetSpatialReference();
                // A null result stores null XML, which makes the name fall back to WGS 1984.
                this.SpatialReferenceXml = sr?.ToXml();
                this.SpatialReferenceName = await this.GetSpatialReferenceName();
            }
        }

        /// <summary>
        /// True only after Initialize, while no test is running, and when the selected port has a
        /// COM port name.
        /// </summary>
        private bool CanTestConnection()
        {
            if (!_isInitialized) 
            {
                return false;
            }

            if (IsTestingConnection) 
            {
                return false;
            }
            
            if (string.IsNullOrEmpty(SelectedSerialPortInfo?.ComPort)) 
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Probes the selected port with the settings as currently edited. The guard is repeated
        /// because the method can be reached without the command's CanExecute check. Setting
        /// IsTestingConnection and raising CanExecuteChanged first disables the command, so two
        /// tests cannot overlap. Because both IsTestingConnection and ConnectionStatus change,
        /// running a test also marks the dialog modified.
        /// </summary>
        private async Task OnTestConnection() 
        {
            if (!CanTestConnection()) 
            {
                return;
            }

            IsTestingConnection = true; 
            _testConnectionCmd?.RaiseCanExecuteChanged();

            await BackgroundTask.Run(() =>
            {
                try
                {
                    bool bDetectionSucceeded = false;
                    // The port that is already active counts as connected without opening it
                    // again.
                    if (!string.IsNullOrEmpty(this.ActiveComPort) &&
                        string.Equals(this.ActiveComPort, SelectedSerialPortInfo.ComPort, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bDetectionSucceeded = true;
                    }
                    else 
                    {
                        // The status is set from the background thread while the probe, with a
                        // timeout of 2000, runs; the second tuple item of the result is discarded.
                        ConnectionStatus = string.Format(DeviceLocationRes.PingingForNMEAMessage, SelectedSerialPortInfo.ComPort);
                        (bDetectionSucceeded, _) = DeviceLocationService.InternalInstance.DetectorService.Detect(SelectedSerialPortInfo.ComPort,
                           null,
                           SelectedBaudRate,
                           SelectedDataBits,
                           SelectedParity,
                           SelectedStopBits,
                           2000);
                    }
                    ConnectionStatus = bDetectionSucceeded ? 
                        string.Format(DeviceLocationRes.SuccessfulConnection, SelectedSerialPortInfo.ComPort) :
                        string.Format(DeviceLocationRes.UnsuccessfulConnection, SelectedSerialPortInfo.ComPort);
                }
                catch (Exception)
                {
                    // Any exception from the probe is reported as an unsuccessful connection; the
                    // null-conditional keeps this message from throwing again.
                    ConnectionStatus = string.Format(DeviceLocationRes.UnsuccessfulConnection, SelectedSerialPortInfo?.ComPort);
                }
                finally 
                {
                    // The reset is marshalled to the UI thread, and it happens on success, failure
                    // and exception alike, so the command is always re-enabled.
                    CoreModule.StartOnUIThread(() => 
                    {
                        IsTestingConnection = false;
                        _testConnectionCmd?.RaiseCanExecuteChanged();
                    });
                }

            }, bps.Progressor);
        }

        private void OnShowHelp()
        {
        }

        public void OnOK()
        {
            DialogResult = true;
        }

        #endregion

        #region properties

        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                SetProperty(ref _isModified, value, () => IsModified);
            }
        }
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }
        public System.Windows.Input.ICommand HelpCmd
        {
            get { return _helpCmd; }
        }
        public System.Windows.Input.ICommand PickSpatialReferenceCmd
        {
            get { return _pickSpatialReferenceCmd; }
        }
        public System.Windows.Input.ICommand TestConnectionCmd
        {
            get { return _testConnectionCmd; }
        }
        public int SelectedBaudRate
        {
            get { return _selectedBaudRate; }
            set
            {
                SetProperty(ref _selectedBaudRate, value, () => SelectedBaudRate);
            }
        }
        public int SelectedDataBits
        {
            get { return _selectedDataBits; }
            set
            {
                SetProperty(ref _selectedDataBits, value, () => SelectedDataBits);
            }
        }
        public Parity SelectedParity
        {
            get { return _selectedParity; }
            set
            {
                SetProperty(ref _selectedParity, value, () => SelectedParity);
            }
        }
        public StopBits SelectedStopBits
        {
            get { return _selectedStopBits; }
            set
            {
                SetProperty(ref _selectedStopBits, value, () => SelectedStopBits);
            }
        }
        /// <summary>
        /// Setting this does not refresh SpatialReferenceName; OnPickSpatialReference recomputes
        /// the name itself after setting it.
        /// </summary>
        public string SpatialReferenceXml
        {
            get { return _srXML; }
            set
            {
                SetProperty(ref _srXML, value, () => SpatialReferenceXml);
            }
        }
        /// <summary>
        /// Changing SelectedAntennaHeightUnit does not convert this value anywhere in this class.
        /// </summary>
        public double AntennaHeight
        {
            get { return _antennaHeight; }
            set
            {
                SetProperty(ref _antennaHeight, value, () => AntennaHeight);
            }
        }
        public List<LinearDisplayUnit> LinearUnits
        {
            get { return _linearUnits; }
        }
        public LinearDisplayUnit SelectedAntennaHeightUnit
        {
            get { return _selectedAntennaHeightUnit; }
            set
            {
                SetProperty(ref _selectedAntennaHeightUnit, value, () => SelectedAntennaHeightUnit);
            }
        }
        public string SpatialReferenceName
        {
            get { return _srName; }
            set
            {
                SetProperty(ref _srName, value, () => SpatialReferenceName);
            }
        }
        public string ConnectionStatus
        {
            get { return _connectionStatus; }
            set
            {
                SetProperty(ref _connectionStatus, value, () => ConnectionStatus);
            }
        }

        public SerialPortInfo SelectedSerialPortInfo
        {
            get { return _selectedSerialPortInfo; }
            set
            {
                SetProperty(ref _selectedSerialPortInfo, value, () => SelectedSerialPortInfo);
            }
        }
        /// <summary>
        /// Null when Initialize received no list.
        /// </summary>
        public List<SerialPortInfo> SerialPortInfos 
        {
            get { return _serialPortInfos; }
        }
        /// <summary>
        /// False for a null or empty port list.
        /// </summary>
        public bool EnableSerialPortsChoice
        {
            get { return _serialPortInfos != null && _serialPortInfos.Count > 0; }
        }
        public List<int> BaudRates
        {
            get { return _baudRates; }
        }
        public IEnumerable<Parity> Parities
        {
            // Every member of the Parity enum, so the choice list follows the enum rather than a
            // fixed list like BaudRates.
            get { return ((Parity[])Enum.GetValues(typeof(Parity))).Cast<Parity>(); }
        }
        public IEnumerable<StopBits> StopBitsChoices 
        {
            get { return ((StopBits[])Enum.GetValues(typeof(StopBits))).Cast<StopBits>(); }
        }
        public List<int> DataBitsChoices
        {
            get { return _dataBitsChoices; }
        }
        /// <summary>
        /// While true, CanTestConnection returns false.
        /// </summary>
        public bool IsTestingConnection
        {
            get { return _isTestingConnection; }
            set
            {
                SetProperty(ref _isTestingConnection, value, () => IsTestingConnection);
            }
        }
        #endregion
    }
}
