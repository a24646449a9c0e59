/*
 * Backs an options page for video playback, VMTI overlays, export destinations, search geodatabase
 * and the quick launch toolbar. The constructor copies saved values from the application settings
 * into fields. Each property setter that really changes a value queues it in a pending-change map
 * under its settings key. The toolbar commands edit an observable list of buttons. CommitAsync
 * writes the queued values back to the settings on the worker thread and saves them. The
 * IDataErrorInfo indexer checks path properties while they are bound, and tracks failures in a set
 * that drives the page's IsValid flag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options
{
    internal class FMVApplicationPropertiesViewModel : Page, IDataErrorInfo
    {
        /// <summary>
        /// Backslashes make the dash, colon and dot literal characters, so the output doesn't
        /// change with culture. The pattern gives milliseconds and ends in a literal Z.
        /// </summary>
        private const string DateTimeFormat_ISO8601 = "yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fffZ";

        /// <summary>
        /// Names of path properties whose last check in the indexer failed. It holds entries for
        /// several properties because each indexer call checks only one, and the page counts as
        /// valid only when it is empty.
        /// </summary>
        private readonly HashSet<string> _invalidPaths = new HashSet<string>();
        /// <summary>
        /// Pending changes, keyed by settings property name, waiting for CommitAsync. Values are
        /// plain values, XML strings for colors, or a Func&lt;string&gt; for the toolbar layout
        /// that runs only at commit. An entry stays after a value is set back to its original, and
        /// commit then writes that same value.
        /// </summary>
        private readonly Dictionary<string, object> _modified = new Dictionary<string, object>();

        private int _stepUnit;
        /// <summary>
        /// The initial 1 stays in place only if Settings.Default is null and the constructor loads
        /// nothing.
        /// </summary>
        private int _stepIntervalForward = 1;
        private int _stepIntervalBackward = 1;
        private int _bufferLength;
        private int _datetimeFormatKey;
        private bool _isFrameDroppingEnabled;
        private bool _isSensorLabelDisplayed;
        private bool _isNorthArrowGroundBased;
        private bool _useNorthArrowOverrideColor;
        /// <summary>
        /// Starts with no color until the constructor deserializes the stored value.
        /// </summary>
        private CIMColor _northArrowOverrideColor = CIMColor.NoColor();
        private bool _useExportedMetadataGDB;
        private bool _useExportedMetadataFolder;
        private string _exportedMetadataGDB = string.Empty;
        private string _exportedMetadataFolder = string.Empty;
        private int _vmtiLabel;
        private int _vmtiMinimumConfidence;
        private bool _useVMTIOverrideColor;
        private bool _useExportedVMTIGDB;
        private bool _useExportedVideoFolder;
        private string _exportedVMTIGDB = string.Empty;
        private CIMColor _vmtiOverrideColor = CIMColor.NoColor();
        private string _exportedVideoFolder = string.Empty;
        private int _imageryFormat;
        private bool _isAddSingleFrameToMapEnabled;
        private bool _isAddSingleFrameToMDEnabled;
        private bool _isAddMultipleFrameToMDEnabled;
        private bool _useExportedImageryMD;
        private bool _useExportedImageryFolder;
        private string _exportedImageryMD = string.Empty;
        private string _exportedImageryFolder = string.Empty;
        private bool _useExportedPowerPointFolder;
        private string _exportedPowerPointFolder = string.Empty;
        private bool _useVideoSearchGDB;
        private string _videoSearchGDB = string.Empty;
        /// <summary>
        /// Raw stored toolbar configuration. It is parsed into SelectedQLBs in InitializeAsync, not
        /// in the constructor.
        /// </summary>
        private string _qltConfigurationXML;
        /// <summary>
        /// Item highlighted in the selected-buttons list. Null means nothing is highlighted, and
        /// the remove and move commands then do nothing.
        /// </summary>
        private KeyValuePair<string, QLButtonDefinition>? _selected;
        /// <summary>
        /// Item highlighted in the available-buttons list, used as the source for an add.
        /// </summary>
        private KeyValuePair<string, QLButtonDefinition>? _available;
        /// <summary>
        /// Stays null until InitializeAsync finishes and is replaced as a whole by a reset.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, QLButtonDefinition>> _selectedQLBs;

        public FMVApplicationPropertiesViewModel()
        {
            // Setting this up front writes nothing by itself, because CommitAsync returns early
            // while no change is queued.
            IsModified = true;

            Settings settings = FullMotionVideo.Properties.Settings.Default;
            if (settings != null)
            {
                // Assigns the backing fields, not the properties, so loading raises no change
                // notices and queues nothing in _modified.
                _stepUnit = settings.StepUnit;
                _stepIntervalForward = settings.StepIntervalForward;
                _stepIntervalBackward = settings.StepIntervalBackward;
                _bufferLength = settings.BufferLength;
                _datetimeFormatKey = settings.DateTimeFormatKey;
                _isFrameDroppingEnabled = settings.IsFrameDroppingEnabled;
                _isSensorLabelDisplayed = settings.IsSensorLabelDisplayed;
                _isNorthArrowGroundBased = settings.IsNorthArrowGroundBased;
                _useNorthArrowOverrideColor = settings.UseNorthArrowOverrideColor;
                // Colors are stored as strings and turned back into CIMColor objects here. The
                // setters store them again through ToXml.
                _northArrowOverrideColor = Utilities.DeserializeCIMColor(settings.NorthArrowOverrideColor);
                _exportedMetadataGDB = settings.DefaultExportedMetadataGDB;
                _exportedMetadataFolder = settings.DefaultExportedMetadataFolder;
                _useExportedMetadataGDB = settings.UseDefaultExportedMetadataGDB;
                _useExportedMetadataFolder = settings.UseDefaultExportedMetadataFolder;

                _vmtiLabel = settings.VMTILabel;
                _vmtiMinimumConfidence = settings.VMTIMinimumConfidence;
                _useVMTIOverrideColor = settings.UseVMTIOverrideColor;
                _vmtiOverrideColor = Utilities.DeserializeCIMColor(settings.VMTIOverrideColor);
                _exportedVMTIGDB = settings.DefaultExportedVMTIGDB;
                _useExportedVMTIGDB = settings.UseDefaultExportedVMTIGDB;
                _exportedVideoFolder = settings.DefaultExportedVideoFolder;
                _useExportedVideoFolder = settings.UseDefaultExportedVideoFolder;

                _imageryFormat = settings.ImageryFormat;
                _isAddSingleFrameToMapEnabled = settings.IsAddSingleFrameToMapEnabled;
                _isAddSingleFrameToMDEnabled = settings.IsAddSingleFrameToMDEnabled;
                _isAddMultipleFrameToMDEnabled = settings.IsAddMultipleFrameToMDEnabled;
                _exportedImageryMD = settings.DefaultExportedImageryMD;
                _exportedImageryFolder = settings.DefaultExportedImageryFolder;
                _useExportedImageryMD = settings.UseDefaultExportedImageryMD;
                _useExportedImageryFolder = settings.UseDefaultExportedImageryFolder;

                _exportedPowerPointFolder = settings.DefaultExportedPowerPointFolder;
                _useExportedPowerPointFolder = settings.UseDefaultExportedPowerPointFolder;

                _videoSearchGDB = settings.DefaultVideoSearchGDB;
                _useVideoSearchGDB = settings.UseDefaultVideoSearchGDB;

                // Only the raw string is kept here. InitializeAsync turns it into button records
                // asynchronously.
                _qltConfigurationXML = settings.QLTConfiguration;
            }

            // commands need to exist for DataTemplate/CommandParameter binding (even if not enabled)
            BrowseVideoSearchGDBCmd = new RelayCommand(() => InvokeBrowseVideoSearchGDBCmd());
            BrowseExportedMetadataGDBCmd = new RelayCommand(() => InvokeBrowseExportedMetadataGDBCmd());
            BrowseExportedMetadataFolderCmd = new RelayCommand(() => InvokeBrowseExportedMetadataFolderCmd());
            BrowseExportedVMTIGDBCmd = new RelayCommand(() => InvokeBrowseExportedVMTIGDBCmd());
            BrowseExportedVideoFolderCmd = new RelayCommand(() => InvokeBrowseExportedVideoFolderCmd());
            BrowseExportedImageryMDCmd = new RelayCommand(() => InvokeBrowseExportedImageryMDCmd());
            BrowseExportedImageryFolderCmd = new RelayCommand(() => InvokeBrowseExportedImageryFolderCmd());
            BrowseExportedPowerPointFolderCmd = new RelayCommand(() => InvokeBrowseExportedPowerPointFolderCmd());
            // The reset command runs an async method because loading the default records is
            // awaited.
            ResetQLTCmd = new RelayCommand(async () => await InvokeResetQLT(), () => true, true, true);
            AddToQLTCmd = new RelayCommand(() => InvokeAddToQLT(), () => true, true, true);
            RemoveFromQLTCmd = new RelayCommand(() => InvokeRemoveFromQLT(), () => true, true, true);
            MoveSelectedUpCmd = new RelayCommand(() => InvokeMoveSelectedUp(), () => true, true, true);
            MoveSelectedDownCmd = new RelayCommand(() => InvokeMoveSelectedDown(), () => true, true, true);
            // Opens a fixed help topic. Unlike the other commands it calls no method of this
            // class.
            HelpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002587"), () => true, false, false);
        }

        /// <summary>
        /// Fills the selected-buttons list from the stored configuration before the base class
        /// finishes initializing, so bindings see a populated list.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            SelectedQLBs = await QuickLaunchDictionary.Instance.GetSelectedRecords(_qltConfigurationXML);
            await base.InitializeAsync();
        }

        /// <summary>
        /// Clears pending changes first, so anything not yet committed is dropped when the page
        /// closes. Then it disconnects the commands. Any exception during teardown is swallowed.
        /// </summary>
        protected override void Uninitialize()
        {
            try
            {
                base.Uninitialize();
                _modified.Clear();

                BrowseVideoSearchGDBCmd.Disconnect();
                BrowseExportedMetadataGDBCmd.Disconnect();
                BrowseExportedMetadataFolderCmd.Disconnect();
                BrowseExportedVMTIGDBCmd.Disconnect();
                BrowseExportedVideoFolderCmd.Disconnect();
                BrowseExportedImageryMDCmd.Disconnect();
                BrowseExportedImageryFolderCmd.Disconnect();
                BrowseExportedPowerPointFolderCmd.Disconnect();

                AddToQLTCmd?.Disconnect();
                RemoveFromQLTCmd?.Disconnect();
                MoveSelectedUpCmd?.Disconnect();
                MoveSelectedDownCmd?.Disconnect();
            }
            catch (Exception)
            { }
        }

        #region Properties

        public int StepUnit
        {
            get
            {
                return _stepUnit;
            }
            set
            {
                // SetProperty returns true only when the new value differs, and it raises
                // PropertyChanged itself. Only then is the value queued under the settings key
                // that CommitAsync will write.
                if (SetProperty(ref _stepUnit, value, () => StepUnit))
                {
                    _modified[Constants.Key_StepUnit] = _stepUnit;
                }
            }
        }
        public int StepIntervalForward
        {
            get
            {
                return _stepIntervalForward;
            }
            set
            {
                if (SetProperty(ref _stepIntervalForward, value, () => StepIntervalForward))
                {
                    _modified[Constants.Key_StepIntervalForward] = _stepIntervalForward;
                }
            }
        }
        public int StepIntervalBackward
        {
            get
            {
                return _stepIntervalBackward;
            }
            set
            {
                if (SetProperty(ref _stepIntervalBackward, value, () => StepIntervalBackward))
                {
                    _modified[Constants.Key_StepIntervalBackward] = _stepIntervalBackward;
                }
            }
        }
        public int BufferLength
        {
            get
            {
                return _bufferLength;
            }
            set
            {
                // Same pattern as above, naming the property with nameof rather than an
                // expression.
                if (SetProperty(ref _bufferLength, value, nameof(BufferLength)))
                {
                    _modified[Constants.Key_BufferLength] = _bufferLength;
                }
            }
        }
        /// <summary>
        /// Index into DateTimeFormats. Changing it queues two settings: the key itself and the
        /// format string it implies.
        /// </summary>
        public int DateTimeFormatKey
        {
            get
            {
                return _datetimeFormatKey;
            }
            set
            {
                if (SetProperty(ref _datetimeFormatKey, value, nameof(DateTimeFormatKey)))
                {
                    _modified[Constants.Key_DateTimeFormatKey] = _datetimeFormatKey;
                    // Key 0 stores the local format from Utilities. Every other key, for example 1
                    // or 2, stores the fixed ISO constant, so only 0 differs.
                    if (_datetimeFormatKey == 0)
                    {
                        _modified[Constants.Key_DateTimeFormat] = Utilities.GetLocalDateTimeFormat();
                    }
                    else
                    {
                        _modified[Constants.Key_DateTimeFormat] = DateTimeFormat_ISO8601;
                    }
                }
            }
        }
        public bool IsFrameDroppingEnabled
        {
            get { return _isFrameDroppingEnabled; }
            set
            {
                if (SetProperty(ref _isFrameDroppingEnabled, value, () => IsFrameDroppingEnabled))
                {
                    _modified[Constants.Key_IsFrameDroppingEnabled] = _isFrameDroppingEnabled;
                }
            }
        }
        public bool IsSensorLabelDisplayed
        {
            get
            {
                return _isSensorLabelDisplayed;
            }
            set
            {
                if (SetProperty(ref _isSensorLabelDisplayed, value, () => IsSensorLabelDisplayed))
                {
                    _modified[Constants.Key_IsSensorLabelDisplayed] = _isSensorLabelDisplayed;
                }
            }
        }

        public bool IsNorthArrowGroundBased
        {
            get
            {
                return _isNorthArrowGroundBased;
            }
            set
            {
                if (SetProperty(ref _isNorthArrowGroundBased, value, () => IsNorthArrowGroundBased))
                {
                    _modified[Constants.Key_IsNorthArrowGroundBased] = _isNorthArrowGroundBased;
                }
            }
        }

        public bool UseNorthArrowOverrideColor
        {
            get
            {
                return _useNorthArrowOverrideColor;
            }
            set
            {
                if (SetProperty(ref _useNorthArrowOverrideColor, value, () => UseNorthArrowOverrideColor))
                {
                    _modified[Constants.Key_UseNorthArrowOverrideColor] = _useNorthArrowOverrideColor;
                }
            }
        }
        public CIMColor NorthArrowOverrideColor
        {
            get
            {
                return _northArrowOverrideColor;
            }
            set
            {
                if (SetProperty(ref _northArrowOverrideColor, value, () => NorthArrowOverrideColor))
                {
                    // Stored as XML text, the form that DeserializeCIMColor reads back in the
                    // constructor.
                    _modified[Constants.Key_NorthArrowOverrideColor] = _northArrowOverrideColor.ToXml();
                }
            }
        }
        /// <summary>
        /// Shared lookup from Constants, exposed for a picker. The page only reads it.
        /// </summary>
        public Dictionary<int, string> StepUnits
        {
            get
            {
                return Constants.StepUnits;
            }
        }

        public Dictionary<int, string> DateTimeFormats
        {
            get
            {
                return Constants.DateTimeFormats;
            }
        }

        /// <summary>
        /// Checkbox that decides whether ExportedMetadataGDB has to pass validation.
        /// </summary>
        public bool UseExportedMetadataGDB
        {
            get
            {
                return _useExportedMetadataGDB;
            }
            set
            {
                if (SetProperty(ref _useExportedMetadataGDB, value, () => UseExportedMetadataGDB))
                {
                    _modified[Constants.Key_UseDefaultExportedMetadataGDB] = _useExportedMetadataGDB;
                    // Raising a change for the path property makes the binding query the error
                    // indexer again. The path's error then appears or clears as the checkbox is
                    // toggled.
                    NotifyPropertyChanged("ExportedMetadataGDB");
                }
            }
        }
        public bool UseExportedMetadataFolder
        {
            get
            {
                return _useExportedMetadataFolder;
            }
            set
            {
                if (SetProperty(ref _useExportedMetadataFolder, value, () => UseExportedMetadataFolder))
                {
                    _modified[Constants.Key_UseDefaultExportedMetadataFolder] = _useExportedMetadataFolder;
                    // Triggers a new validation of the folder path, as described for the
                    // geodatabase toggle above.
                    NotifyPropertyChanged("ExportedMetadataFolder");
                }
            }
        }
        /// <summary>
        /// Validated as a geodatabase in the indexer only while UseExportedMetadataGDB is true.
        /// Otherwise any text passes.
        /// </summary>
        public string ExportedMetadataGDB
        {
            get
            {
                return _exportedMetadataGDB;
            }
            set
            {
                if (SetProperty(ref _exportedMetadataGDB, value, () => ExportedMetadataGDB))
                {
                    _modified[Constants.Key_DefaultExportedMetadataGDB] = _exportedMetadataGDB;
                }
            }
        }
        /// <summary>
        /// Validated as a folder only while UseExportedMetadataFolder is true.
        /// </summary>
        public string ExportedMetadataFolder
        {
            get
            {
                return _exportedMetadataFolder;
            }
            set
            {
                if (SetProperty(ref _exportedMetadataFolder, value, () => ExportedMetadataFolder))
                {
                    _modified[Constants.Key_DefaultExportedMetadataFolder] = _exportedMetadataFolder;
                }
            }
        }

        /// <summary>
        /// Index into VMTILabels. It is stored as a number and not checked against the dictionary
        /// here.
        /// </summary>
        public int VMTILabel
        {
            get
            {
                return _vmtiLabel;
            }
            set
            {
                if (SetProperty(ref _vmtiLabel, value, () => VMTILabel))
                {
                    _modified[Constants.Key_VMTILabel] = _vmtiLabel;
                }
            }
        }
        public int VMTIMinimumConfidence
        {
            get
            {
                return _vmtiMinimumConfidence;
            }
            set
            {
                if (SetProperty(ref _vmtiMinimumConfidence, value, () => VMTIMinimumConfidence))
                {
                    _modified[Constants.Key_VMTIMinimumConfidence] = _vmtiMinimumConfidence;
                }
            }
        }

        public bool UseVMTIOverrideColor
        {
            get
            {
                return _useVMTIOverrideColor;
            }
            set
            {
                if (SetProperty(ref _useVMTIOverrideColor, value, () => UseVMTIOverrideColor))
                {
                    _modified[Constants.Key_UseVMTIOverrideColor] = _useVMTIOverrideColor;
                }
            }
        }
        public bool UseExportedVMTIGDB
        {
            get
            {
                return _useExportedVMTIGDB;
            }
            set
            {
                if (SetProperty(ref _useExportedVMTIGDB, value, () => UseExportedVMTIGDB))
                {
                    _modified[Constants.Key_UseDefaultExportedVMTIGDB] = _useExportedVMTIGDB;
                    // Makes the VMTI geodatabase path check itself again when the toggle changes.
                    NotifyPropertyChanged("ExportedVMTIGDB");
                }
            }
        }
        public string ExportedVMTIGDB
        {
            get
            {
                return _exportedVMTIGDB;
            }
            set
            {
                if (SetProperty(ref _exportedVMTIGDB, value, () => ExportedVMTIGDB))
                {
                    _modified[Constants.Key_DefaultExportedVMTIGDB] = _exportedVMTIGDB;
                }
            }
        }
        public CIMColor VMTIOverrideColor
        {
            get
            {
                return _vmtiOverrideColor;
            }
            set
            {
                if (SetProperty(ref _vmtiOverrideColor, value, () => VMTIOverrideColor))
                {
                    // Serialized the same way as the north arrow color, so both colors round-trip
                    // through the same deserializer.
                    _modified[Constants.Key_VMTIOverrideColor] = _vmtiOverrideColor.ToXml();
                }
            }
        }

        public Dictionary<int, string> VMTILabels
        {
            get
            {
                return Constants.VMTILabels;
            }
        }

        public bool UseExportedVideoFolder
        {
            get
            {
                return _useExportedVideoFolder;
            }
            set
            {
                if (SetProperty(ref _useExportedVideoFolder, value, () => UseExportedVideoFolder))
                {
                    _modified[Constants.Key_UseDefaultExportedVideoFolder] = _useExportedVideoFolder;
                    // Makes the video folder path check itself again when the toggle changes.
                    NotifyPropertyChanged("ExportedVideoFolder");
                }
            }
        }
        public string ExportedVideoFolder
        {
            get
            {
                return _exportedVideoFolder;
            }
            set
            {
                if (SetProperty(ref _exportedVideoFolder, value, () => ExportedVideoFolder))
                {
                    _modified[Constants.Key_DefaultExportedVideoFolder] = _exportedVideoFolder;
                }
            }
        }

        /// <summary>
        /// Index into ImageryFormats, stored as a number.
        /// </summary>
        public int ImageryFormat
        {
            get
            {
                return _imageryFormat;
            }
            set
            {
                if (SetProperty(ref _imageryFormat, value, () => ImageryFormat))
                {
                    _modified[Constants.Key_ImageryFormat] = _imageryFormat;
                }
            }
        }
        public bool IsAddSingleFrameToMapEnabled
        {
            get { return _isAddSingleFrameToMapEnabled; }
            set
            {
                if (SetProperty(ref _isAddSingleFrameToMapEnabled, value, () => IsAddSingleFrameToMapEnabled))
                {
                    _modified[Constants.Key_IsAddSingleFrameToMapEnabled] = _isAddSingleFrameToMapEnabled;
                }
            }
        }
        public bool IsAddSingleFrameToMDEnabled
        {
            get { return _isAddSingleFrameToMDEnabled; }
            set
            {
                if (SetProperty(ref _isAddSingleFrameToMDEnabled, value, () => IsAddSingleFrameToMDEnabled))
                {
                    _modified[Constants.Key_IsAddSingleFrameToMDEnabled] = _isAddSingleFrameToMDEnabled;
                }
            }
        }

        public bool IsAddMultipleFrameToMDEnabled
        {
            get { return _isAddMultipleFrameToMDEnabled; }
            set
            {
                if (SetProperty(ref _isAddMultipleFrameToMDEnabled, value, () => IsAddMultipleFrameToMDEnabled))
                {
                    _modified[Constants.Key_IsAddMultipleFrameToMDEnabled] = _isAddMultipleFrameToMDEnabled;
                }
            }
        }



        public bool UseExportedImageryMD
        {
            get
            {
                return _useExportedImageryMD;
            }
            set
            {
                if (SetProperty(ref _useExportedImageryMD, value, () => UseExportedImageryMD))
                {
                    _modified[Constants.Key_UseDefaultExportedImageryMD] = _useExportedImageryMD;
                    // Makes the mosaic dataset path check itself again when the toggle changes.
                    NotifyPropertyChanged("ExportedImageryMD");
                }
            }
        }
        public bool UseExportedImageryFolder
        {
            get
            {
                return _useExportedImageryFolder;
            }
            set
            {
                if (SetProperty(ref _useExportedImageryFolder, value, () => UseExportedImageryFolder))
                {
                    _modified[Constants.Key_UseDefaultExportedImageryFolder] = _useExportedImageryFolder;
                    // Makes the imagery folder path check itself again when the toggle changes.
                    NotifyPropertyChanged("ExportedImageryFolder");
                }
            }
        }
        public string ExportedImageryMD
        {
            get
            {
                return _exportedImageryMD;
            }
            set
            {
                if (SetProperty(ref _exportedImageryMD, value, () => ExportedImageryMD))
                {
                    // The key is the settings property name taken through nameof. CommitAsync
                    // indexes Settings.Default by this string, so it must match a settings
                    // property exactly.
                    _modified[nameof(Settings.DefaultExportedImageryMD)] = _exportedImageryMD;
                }
            }
        }
        public string ExportedImageryFolder
        {
            get
            {
                return _exportedImageryFolder;
            }
            set
            {
                if (SetProperty(ref _exportedImageryFolder, value, () => ExportedImageryFolder))
                {
                    _modified[Constants.Key_DefaultExportedImageryFolder] = _exportedImageryFolder;
                }
            }
        }

        public Dictionary<int, string> ImageryFormats
        {
            get
            {
                return Constants.ImageryFormats;
            }
        }

        public bool UseExportedPowerPointFolder
        {
            get
            {
                return _useExportedPowerPointFolder;
            }
            set
            {
                if (SetProperty(ref _useExportedPowerPointFolder, value, () => UseExportedPowerPointFolder))
                {
                    _modified[Constants.Key_UseDefaultExportedPowerPointFolder] = _useExportedPowerPointFolder;
                    // Makes the PowerPoint folder path check itself again when the toggle changes.
                    NotifyPropertyChanged("ExportedPowerPointFolder");
                }
            }
        }
        public string ExportedPowerPointFolder
        {
            get
            {
                return _exportedPowerPointFolder;
            }
            set
            {
                if (SetProperty(ref _exportedPowerPointFolder, value, () => ExportedPowerPointFolder))
                {
                    _modified[Constants.Key_DefaultExportedPowerPointFolder] = _exportedPowerPointFolder;
                }
            }
        }

        public bool UseVideoSearchGDB
        {
            get
            {
                return _useVideoSearchGDB;
            }
            set
            {
                if (SetProperty(ref _useVideoSearchGDB, value, () => UseVideoSearchGDB))
                {
                    _modified[Constants.Key_UseDefaultVideoSearchGDB] = _useVideoSearchGDB;
                    // Makes the search geodatabase path check itself again when the toggle
                    // changes.
                    NotifyPropertyChanged("VideoSearchGDB");
                }
            }
        }
        public string VideoSearchGDB
        {
            get
            {
                return _videoSearchGDB;
            }
            set
            {
                if (SetProperty(ref _videoSearchGDB, value, () => VideoSearchGDB))
                {
                    _modified[Constants.Key_DefaultVideoSearchGDB] = _videoSearchGDB;
                }
            }
        }

        /// <summary>
        /// True only when an available item is highlighted and its key is not already in the
        /// selected list. For example, with keys A and B selected, highlighting B gives false and
        /// highlighting C gives true.
        /// </summary>
        public bool IsAddToQLTEnabled
        {
            get
            {
                if (Available is KeyValuePair<string, QLButtonDefinition> available)
                {
                    return !SelectedQLBs.Select(s => s.Key).Contains(available.Key);
                }

                return false;
            }
        }

        /// <summary>
        /// True whenever any selected item is highlighted. It depends on nothing else.
        /// </summary>
        public bool IsRemoveFromQLTEnabled =>
            Selected is KeyValuePair<string, QLButtonDefinition>;

        public bool IsMoveSelectedUpEnabled
        {
            get
            {
                if (Selected is KeyValuePair<string, QLButtonDefinition> selected)
                {
                    // Index 0 (already at the top) and -1 (no longer in the list) both give false.
                    // Index 1 or higher enables Up.
                    return SelectedQLBs.IndexOf(selected) > 0;
                }

                return false;
            }
        }

        public bool IsMoveSelectedDownEnabled
        {
            get
            {
                if (Selected is KeyValuePair<string, QLButtonDefinition> selected)
                {
                    // A selection that is no longer in the list gives -1, which disables Down.
                    // For example, with Count 3, index 1 enables Down and index 2 does not.
                    int idx = SelectedQLBs.IndexOf(selected);
                    return idx >= 0 && idx <= (SelectedQLBs.Count - 2);
                }

                return false;
            }
        }

        public KeyValuePair<string, QLButtonDefinition>? Selected
        {
            get => _selected;

            // The three enablement properties are computed from Selected and hold no state of
            // their own, so each one is re-announced when the selection changes.
            set
            {
                if (SetProperty(ref _selected, value, () => Selected))
                {
                    NotifyPropertyChanged("IsRemoveFromQLTEnabled");
                    NotifyPropertyChanged("IsMoveSelectedUpEnabled");
                    NotifyPropertyChanged("IsMoveSelectedDownEnabled");
                }
            }
        }

        public KeyValuePair<string, QLButtonDefinition>? Available
        {
            get => _available;

            set
            {
                // Only the add button depends on the available-side selection.
                if (SetProperty(ref _available, value, () => Available))
                {
                    NotifyPropertyChanged("IsAddToQLTEnabled");
                }
            }
        }

        /// <summary>
        /// Read from the shared dictionary on every access. The page never modifies it.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<string, QLButtonDefinition>> AvailableQLBs => QuickLaunchDictionary.Instance.Records;
        public ObservableCollection<KeyValuePair<string, QLButtonDefinition>> SelectedQLBs
        {
            get => _selectedQLBs;
            // Replacing the whole collection, as InitializeAsync and the reset do, raises a single
            // change for SelectedQLBs.
            set => SetProperty(ref _selectedQLBs, value, () => SelectedQLBs);
        }

        #endregion Properties



        #region Commit

        /// <summary>
        /// Runs on the framework's queued worker thread. Each pending value is written into the
        /// settings by key, then the settings are saved once.
        /// </summary>
        protected override Task CommitAsync()
        {
            return QueuedTask.Run(() =>
            {
                // With nothing queued, no setting is touched and Save is not called.
                if (_modified.Count == 0)
                {
                    return;
                }

                foreach (var kvp in _modified)
                {
                    // Delegate values are invoked here, not when they were queued. A toolbar
                    // edited several times is therefore serialized once, in its final order.
                    FullMotionVideo.Properties.Settings.Default[kvp.Key] = kvp.Value is Delegate ? (kvp.Value as Delegate).DynamicInvoke() : kvp.Value;
                }
                FullMotionVideo.Properties.Settings.Default.Save();
                // Clearing after the save stops a later commit from writing the same values again.
                _modified.Clear();
            });
        }

        /// <summary>
        /// Each read of this property returns a new lambda that reads the current SelectedQLBs when
        /// it runs. Commands store the lambda rather than a string.
        /// </summary>
        private Func<string> UpdateQLTConfiguration => () =>
        {
            // Only the button keys are serialized, not the definitions. The result is null when
            // the list has never been loaded.
            List<string> selectedQLBs = SelectedQLBs?.Select(s => s.Key).ToList();

            if (!(selectedQLBs is null))
            {
                using (StringWriter sw = new StringWriter())
                {
                    try
                    {
                        // Serializes the List<string> of keys to XML text. Any exception is
                        // swallowed by the catch below, and the method falls back to the stored
                        // value.
                        XmlSerializer ser = new XmlSerializer(selectedQLBs.GetType());
                        ser.Serialize(sw, selectedQLBs);
                        string configurationXML = sw.ToString();

                        // The change event is published only when serialization produced text.
                        // Because this runs inside CommitAsync, it fires during commit on the
                        // worker thread.
                        if (!(configurationXML is null) && configurationXML.Length > 0)
                        {
                            QLTConfigurationChangedEvent.Publish(new QLTConfigurationChangedEventArgs(selectedQLBs));
                            return configurationXML;
                        }
                    }
                    catch { }
                }
            }

            // The fallback returns the currently stored value, so writing it back leaves that
            // setting as it was.
            return FullMotionVideo.Properties.Settings.Default.QLTConfiguration;
        };

        #endregion Commit



        #region Commands

        #region No Change Commands
        /// <summary>
        /// Each browse command passes the current path as the dialog's starting value. It assigns
        /// the result through the property, so the change is queued and the binding revalidates.
        /// </summary>
        public RelayCommand BrowseExportedMetadataGDBCmd { get; private set; }
        private void InvokeBrowseExportedMetadataGDBCmd()
        {
            ExportedMetadataGDB = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Geodatabase, ExportedMetadataGDB, GeneralUtil.FilterGDB);
        }

        public RelayCommand BrowseExportedMetadataFolderCmd { get; private set; }
        private void InvokeBrowseExportedMetadataFolderCmd()
        {
            ExportedMetadataFolder = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Folder, ExportedMetadataFolder, GeneralUtil.FilterFolder);
        }

        public RelayCommand BrowseExportedVMTIGDBCmd { get; private set; }
        private void InvokeBrowseExportedVMTIGDBCmd()
        {
            ExportedVMTIGDB = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Geodatabase, ExportedVMTIGDB, GeneralUtil.FilterGDB);
        }

        public RelayCommand BrowseExportedVideoFolderCmd { get; private set; }
        private void InvokeBrowseExportedVideoFolderCmd()
        {
            ExportedVideoFolder = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Folder, ExportedVideoFolder, GeneralUtil.FilterFolder);
        }

        public RelayCommand BrowseExportedImageryMDCmd { get; private set; }
        private void InvokeBrowseExportedImageryMDCmd()
        {
            // Uses the mosaic dataset title and filter. The geodatabase and folder browsers use
            // their own.
            ExportedImageryMD = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_MosaicDataset, ExportedImageryMD, GeneralUtil.FilterMD);
        }
        public RelayCommand BrowseExportedImageryFolderCmd { get; private set; }
        private void InvokeBrowseExportedImageryFolderCmd()
        {
            ExportedImageryFolder = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Folder, ExportedImageryFolder, GeneralUtil.FilterFolder);
        }
        public RelayCommand BrowseExportedPowerPointFolderCmd { get; private set; }
        private void InvokeBrowseExportedPowerPointFolderCmd()
        {
            ExportedPowerPointFolder = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Folder, ExportedPowerPointFolder, GeneralUtil.FilterFolder);
        }

        public RelayCommand BrowseVideoSearchGDBCmd { get; private set; }
        private void InvokeBrowseVideoSearchGDBCmd()
        {
            VideoSearchGDB = GeneralUtil.InvokeBrowse(FMVPropertiesResources.BrowseDialogTitle_Geodatabase, VideoSearchGDB, GeneralUtil.FilterGDB);
        }

        /// <summary>
        /// Adds the highlighted available button to the selected list. It does nothing when no
        /// available item is highlighted.
        /// </summary>
        public RelayCommand AddToQLTCmd { get; private set; }
        private void InvokeAddToQLT()
        {
            KeyValuePair<string, QLButtonDefinition> available;
            if (Available is KeyValuePair<string, QLButtonDefinition> )
            {
                // The type test above guarantees a value is present, so this returns that value
                // and not the default.
                available = Available.GetValueOrDefault();
            }
            else
            {
                return;
            }

            if (Selected is KeyValuePair<string, QLButtonDefinition> selected)
            {
                // The new button goes directly after the highlighted one: with the selection at
                // index 2, it lands at index 3. If the highlighted item is no longer in the list,
                // IndexOf gives -1 and the button is inserted at index 0.
                SelectedQLBs.Insert(SelectedQLBs.IndexOf(selected) + 1, available);
            }
            else
            {
                // With nothing highlighted, the button goes at the end.
                SelectedQLBs.Add(available);
            }

            // Queues the serializer, not a snapshot. Later edits before commit are included
            // automatically.
            _modified[Constants.Key_QLTConfiguration] = UpdateQLTConfiguration;
            NotifyPropertyChanged("IsAddToQLTEnabled"); // this returns false because the item now exists in the "selected" collection
        }

        public RelayCommand RemoveFromQLTCmd { get; private set; }
        /// <summary>
        /// Removes the highlighted button and moves the highlight to a neighbor, so repeated
        /// removes keep working.
        /// </summary>
        private void InvokeRemoveFromQLT()
        {
            if (Selected is KeyValuePair<string, QLButtonDefinition> selected)
            {
                // The index is taken before removal because it chooses the neighbor that gets the
                // highlight.
                int startIndex = SelectedQLBs.IndexOf(selected);
                SelectedQLBs.Remove(selected);
                // The item before the removed one becomes selected. For example, removing index 2
                // from four items highlights index 1, and removing index 0 highlights the new
                // index 0. Math.Max also turns a -1 index into 0. Exceptions from this step are
                // swallowed.
                try
                {
                    // When the list is now empty, the selection is cleared.
                    Selected = SelectedQLBs.Count > 0
                        ? SelectedQLBs.ElementAt(Math.Max(startIndex - 1, 0))
                        : (KeyValuePair<string, QLButtonDefinition>?)null;
                }
                catch { }

                _modified[Constants.Key_QLTConfiguration] = UpdateQLTConfiguration;
                // The removed key becomes addable again, so the add button's state is
                // re-announced.
                NotifyPropertyChanged("IsAddToQLTEnabled");
            }
        }

        public RelayCommand ResetQLTCmd { get; private set; }
        /// <summary>
        /// Restores the toolbar to the default declared for the QLTConfiguration setting, not to
        /// the last saved value.
        /// </summary>
        private async Task InvokeResetQLT()
        {
            Settings settings = FullMotionVideo.Properties.Settings.Default;
            if (settings != null)
            {
                // The default comes from the settings property metadata. If it is not a string,
                // the reset does nothing.
                if (settings.Properties["QLTConfiguration"].DefaultValue is string defaultValue)
                {
                    // Replaces the whole list, and queues the serializer so the restored layout is
                    // written on commit.
                    SelectedQLBs = await QuickLaunchDictionary.Instance.GetSelectedRecords(defaultValue);
                    _modified[Constants.Key_QLTConfiguration] = UpdateQLTConfiguration;
                }
            }
        }

        public RelayCommand MoveSelectedUpCmd { get; private set; }
        /// <summary>
        /// Moves the highlighted button one place up in the list.
        /// </summary>
        private void InvokeMoveSelectedUp()
        {
            KeyValuePair<string, QLButtonDefinition> selected;
            if (Selected is KeyValuePair<string, QLButtonDefinition>)
            {
                selected = Selected.GetValueOrDefault();
            }
            else
            {
                return;
            }

            int idx = SelectedQLBs.IndexOf(selected);
            // Index 0 and -1 are left alone. For example, index 2 moves to 1 and the item at 1
            // moves to 2.
            if (idx >= 1)
            {
                SelectedQLBs.Move(idx, idx - 1);
                _modified[Constants.Key_QLTConfiguration] = UpdateQLTConfiguration;
                // A move changes the item's index, so both move buttons are re-announced.
                NotifyPropertyChanged("IsMoveSelectedUpEnabled");
                NotifyPropertyChanged("IsMoveSelectedDownEnabled");
            }
        }

        public RelayCommand MoveSelectedDownCmd { get; private set; }
        /// <summary>
        /// Moves the highlighted button one place down in the list.
        /// </summary>
        private void InvokeMoveSelectedDown()
        {
            KeyValuePair<string, QLButtonDefinition> selected;
            if (Selected is KeyValuePair<string, QLButtonDefinition>)
            {
                selected = Selected.GetValueOrDefault();
            }
            else
            {
                return;
            }

            int idx = SelectedQLBs.IndexOf(selected);
            // A selection at the last index, or one not in the list (-1), is not moved.
            if (idx >= 0 && idx < (SelectedQLBs.Count - 1))
            {
                // For example, with three items, index 0 moves to 1.
                SelectedQLBs.Move(idx, idx + 1);
                _modified[Constants.Key_QLTConfiguration] = UpdateQLTConfiguration;
                NotifyPropertyChanged("IsMoveSelectedUpEnabled");
                NotifyPropertyChanged("IsMoveSelectedDownEnabled");
            }
        }

        /// <summary>
        /// Created in the constructor with a fixed topic and never disconnected by Uninitialize.
        /// </summary>
        public RelayCommand HelpCmd { get; private set; }
        #endregion No Change Commands
        #endregion Commands

        #region IDataErrorInfo

        /// <summary>
        /// Always empty, so errors are reported only per property through the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Called by the data binding for each bound property name. Only the path properties listed
        /// below are checked, and every call also refreshes IsValid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Returns true when validation is not required, or when it is required and the
                // validator accepts the path. It also keeps _invalidPaths in step with that
                // result.
                bool ValidatePath(string path, string key, bool requiresValidation, Func<string, bool> validation)
                {
                    // Trace: when required is false, isValid starts as true, the check is skipped
                    // and the key is removed. When required is true, isValid becomes whatever the
                    // validator returns.
                    bool isValid = !requiresValidation;
                    if (requiresValidation)
                    {
                        if (!(isValid = validation.Invoke(path)))
                        {
                            // Adding a key that is already present leaves the set unchanged, so
                            // repeated failures count once.
                            _invalidPaths.Add(key);
                            return isValid;
                        }
                    }
                    // Reached when the check is off or the path passed, so an earlier failure for
                    // this key is cleared.
                    _invalidPaths.Remove(key);

                    return isValid;
                }

                // An empty string tells the binding the property has no error.
                string result = string.Empty;

                // The column names must match the property names exactly. Any other name skips
                // validation, returns empty and still refreshes IsValid.
                if (columnName == "VideoSearchGDB")
                {
                    if (!ValidatePath(VideoSearchGDB, "VideoSearchGDB", UseVideoSearchGDB, GeneralUtil.ValidateGeodatabase))
                    {
                        // Any non-empty string marks the binding as invalid.
                        result = "error";
                    }
                }
                else if (columnName == "ExportedMetadataGDB")
                {
                    if (!ValidatePath(ExportedMetadataGDB, "ExportedMetadataGDB", UseExportedMetadataGDB, GeneralUtil.ValidateGeodatabase))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedMetadataFolder")
                {
                    if (!ValidatePath(ExportedMetadataFolder, "ExportedMetadataFolder", UseExportedMetadataFolder, GeneralUtil.ValidateFolder))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedImageryMD")
                {
                    // Only this path is checked with the mosaic dataset validator. The others use
                    // the geodatabase or folder check.
                    if (!ValidatePath(ExportedImageryMD, "ExportedImageryMD", UseExportedImageryMD, GeneralUtil.ValidateMosaicDataset))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedImageryFolder")
                {
                    if (!ValidatePath(ExportedImageryFolder, "ExportedImageryFolder", UseExportedImageryFolder, GeneralUtil.ValidateFolder))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedVMTIGDB")
                {
                    if (!ValidatePath(ExportedVMTIGDB, "ExportedVMTIGDB", UseExportedVMTIGDB, GeneralUtil.ValidateGeodatabase))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedVideoFolder")
                {
                    // Video and PowerPoint folders use the same folder check as the metadata and
                    // imagery folders.
                    if (!ValidatePath(ExportedVideoFolder, "ExportedVideoFolder", UseExportedVideoFolder, GeneralUtil.ValidateFolder))
                    {
                        result = "error";
                    }
                }
                else if (columnName == "ExportedPowerPointFolder")
                {
                    if (!ValidatePath(ExportedPowerPointFolder, "ExportedPowerPointFolder", UseExportedPowerPointFolder, GeneralUtil.ValidateFolder))
                    {
                        result = "error";
                    }
                }

                // Computed from the whole set, not from this call alone. For example, if
                // VideoSearchGDB failed earlier and ExportedMetadataFolder now passes, the page
                // stays invalid until VideoSearchGDB passes or its toggle is turned off.
                IsValid = _invalidPaths.Count == 0;
                return result;
            }
        }
        #endregion IDataErrorInfo
    }
}
