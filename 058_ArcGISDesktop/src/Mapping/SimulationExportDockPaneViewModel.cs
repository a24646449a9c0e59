/*
 * Drives a dock pane that exports a flood simulation layer's results as CRF or TIF rasters, one
 * output per chosen water value type. InitializeAsync loads display units, finds the first visible
 * simulation layer in the active map and subscribes to map, layer, unit and cache-setting events;
 * UninitializeAsync detaches the same handlers. Option setters mostly call UpdateSizeInfo, which
 * reads the layer definition on the QueuedTask thread and refreshes the summary of output count,
 * frame count and raster size. Export checks CanExport, converts the time step to seconds and
 * hands every option to the map view's ExportSimulation. It then reports success, cancellation or
 * error by whether the expected output now exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Enum = System.Enum;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
	internal class SimulationExportDockPaneViewModel : DockPane
	{
		#region Constructor

		internal SimulationExportDockPaneViewModel()
		{
		}

		~SimulationExportDockPaneViewModel()
		{
		}

		/// <summary>
		/// Called the first time the pane is shown
		/// </summary>
		protected override async Task InitializeAsync()
		{
			// The base pane is initialized before any state is built. Units load before the layer
			// is attached so that VerticalUnit is set before an export can read its MetersPerUnit.
			await base.InitializeAsync();

			LoadLinearUnits();
			AttachSimulationLayer();

			// Attach to appropriate events.
			Events.LayersAddedEvent.Subscribe(OnLayerCountChanged);
			Events.LayersRemovedEvent.Subscribe(OnLayerCountChanged);
			Events.ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
			Events.MapMemberPropertiesChangedEvent.Subscribe(OnLayerPropertiesChanged);
			SimulationDefaultNumberOfCacheSlicesChangedEvent.Subscribe(OnSimulationDefaultNumberOfCacheSlicesChanged);
			Events.MapViewCameraChangedEvent.Subscribe(OnMapSpatialReferenceChanged);
			// The unit list is watched directly, so LoadLinearUnits rebuilds Units and keeps the
			// current selection whenever the map's linear units change.
			DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.CollectionChanged += MapLinearUnits_CollectionChanged;
		}

		protected override Task UninitializeAsync()
		{
			// Detach from appropriate events.
			Events.LayersAddedEvent.Unsubscribe(OnLayerCountChanged);
			// Every handler subscribed in InitializeAsync is detached here, so none fires once the
			// pane is torn down.
			Events.LayersRemovedEvent.Unsubscribe(OnLayerCountChanged);
			Events.ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
			Events.MapMemberPropertiesChangedEvent.Unsubscribe(OnLayerPropertiesChanged);
			SimulationDefaultNumberOfCacheSlicesChangedEvent.Unsubscribe(OnSimulationDefaultNumberOfCacheSlicesChanged);
			Events.MapViewCameraChangedEvent.Unsubscribe(OnMapSpatialReferenceChanged);
			DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.CollectionChanged -= MapLinearUnits_CollectionChanged;

			return base.UninitializeAsync();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets whether this feature is enabled (licensed) or not.
		/// </summary>

		public bool IsLicensed => MappingModule.Current.IsSimulationEnabled;

		internal enum SimExportFormatType
		{
			CRF,
			TIF
		}

		private Layer _simLayer;

		/// <summary>
		/// These fixed names are used to build output file and folder names, with their spaces
		/// removed, for example "WaterDepth". They stay the same whatever the localized display
		/// names in ExportValueTypes are.
		/// </summary>
		private const string _waterDepthName = "Water Depth";
		private const string _waterAbsoluteHeightName = "Water Absolute Height";
		private const string _waterVelocityName = "Water Velocity Vector";
		private const string _waterSpeedName = "Water Speed";

		/// <summary>
		/// The simulation length in the currently selected TimeStepUnit. It caps TimeStep and is
		/// rescaled by CalcNewTimeStepUnit and UpdateSizeInfo. While it is still 0, any TimeStep
		/// assigned clamps to 0.
		/// </summary>
		private double _simDuration;

		private bool _hasSimulationLayer;
		private string _fileName = string.Empty;
		private string _folderPath = Project.Current?.HomeFolderPath;

		private ObservableCollection<LinearDisplayUnit> _units;
		private LinearDisplayUnit _verticalUnit;

		private ObservableCollection<NameValuePair> _formats;
		private SimExportFormatType _format;

		private DateTime? _startDate;

		private List<SimExportValueType> _exportValueTypes;

		private bool _useCacheInterval = true;
		private bool _useIterations;
		private bool _useTimeStep;
		private bool _currentStateOnly;
		private bool _includeInitialState;
		private int _iterations = 10;
		private string _timeStepText = "0.5";
		private double _timeStep = 0.5;
		private List<NameValuePair> _timeUnits;
		private esriTimeUnits _timeStepUnit = esriTimeUnits.esriTimeUnitsHours;

		private string _sizeInfo = string.Empty;

		public bool HasSimulationLayer
		{
			get { return _hasSimulationLayer; }
			set => SetProperty(ref _hasSimulationLayer, value);
		}

		public string FileName
		{
			get { return _fileName; }
			set
			{
				SetProperty(ref _fileName, value);
				// Changing the name changes the expected output paths, so the overwrite indicator
				// is asked to re-evaluate.
				NotifyPropertyChanged("ExportFilePathExists");
			}
		}
		public string FolderPath
		{
			get
			{
				// Falls back to the project home folder when no folder is set yet, for example
				// when the field initializer ran before a project existed.
				if (_folderPath == null)
				{
					_folderPath = Project.Current?.HomeFolderPath;
				}
				return _folderPath;
			}
			set
			{
				SetProperty(ref _folderPath, value);
				NotifyPropertyChanged("ExportFilePathExists");
			}
		}

		public ObservableCollection<LinearDisplayUnit> Units => _units;

		public LinearDisplayUnit VerticalUnit
		{
			get { return _verticalUnit; }
			set => SetProperty(ref _verticalUnit, value);
		}

		public ObservableCollection<NameValuePair> Formats
		{
			get
			{
				if (_formats == null)
				{
					_formats = new ObservableCollection<NameValuePair>()
					{
						new NameValuePair(LocalResources.SimulationRes.CRF, SimExportFormatType.CRF),
						new NameValuePair(LocalResources.SimulationRes.TIF, SimExportFormatType.TIF)
					};
				}
				return _formats;
			}
		}

		public SimExportFormatType Format
		{
			get { return _format; }
			set
			{
				// Only a real change refreshes the size summary and the overwrite check, since TIF
				// and CRF outputs are looked up differently on disk.
				if (SetProperty(ref _format, value))
				{
					UpdateSizeInfo();
					NotifyPropertyChanged("ExportFilePathExists");
				}
			}
		}

		public DateTime? StartDate
		{
			get { return _startDate; }
			set => SetProperty(ref _startDate, value);
		}

		public List<SimExportValueType> ExportValueTypes
		{
			get
			{
				if (_exportValueTypes == null)
				{
					// The order matters: IncludeAll and its setter address entries 0 to 3 by
					// index. Each entry is given OnIncludeChanged as its callback.
					_exportValueTypes = new List<SimExportValueType>()
					{
						new SimExportValueType(LocalResources.SimulationRes.WaterDepth, ()=> OnIncludeChanged()),
						new SimExportValueType(LocalResources.SimulationRes.WaterAbsoluteHeight, ()=> OnIncludeChanged()),
						new SimExportValueType(LocalResources.SimulationRes.WaterVelocity, ()=> OnIncludeChanged()),
						new SimExportValueType(LocalResources.SimulationRes.WaterSpeed, ()=> OnIncludeChanged()),
					};
				}
				return _exportValueTypes;
			}
		}

		public bool? IncludeAll
		{
			get
			{
				// Works as a tri-state: true when all four are included, false when none are, and
				// null when they are mixed. CanExport treats anything but false as having at least
				// one value selected.
				if (ExportValueTypes[0].Include != ExportValueTypes[1].Include ||
					ExportValueTypes[0].Include != ExportValueTypes[2].Include ||
					ExportValueTypes[0].Include != ExportValueTypes[3].Include)
				{
					return null;
				}
				return ExportValueTypes[0].Include;
			}
			set
			{
				// A null assignment, the indeterminate state of a three-state checkbox, leaves the
				// selection unchanged.
				if (!value.HasValue)
					return;

				ExportValueTypes[0].Include = value.Value;
				ExportValueTypes[1].Include = value.Value;
				ExportValueTypes[2].Include = value.Value;
				ExportValueTypes[3].Include = value.Value;

				NotifyPropertyChanged("IncludeAll");
			}
		}

		public bool DisplaySizeInfo => !string.IsNullOrEmpty(SizeInfo);

		public bool UseCacheInterval
		{
			get { return _useCacheInterval; }
			set
			{
				SetProperty(ref _useCacheInterval, value);
				UpdateSizeInfo();
			}
		}

		public bool UseIterations
		{
			get { return _useIterations; }
			set
			{
				SetProperty(ref _useIterations, value);
				UpdateSizeInfo();
			}
		}

		public bool UseTimeStep
		{
			get { return _useTimeStep; }
			set
			{
				// When the user first checks the option, calculate new time steps and time units.
				if (SetProperty(ref _useTimeStep, value))
				{
					if (value)
					{
						CalcNewTimeStepUnit();
					}
				}
				UpdateSizeInfo();
			}
		}

		public bool CurrentStateOnly
		{
			get { return _currentStateOnly; }
			set
			{
				SetProperty(ref _currentStateOnly, value);
				NotifyPropertyChanged("CanExportInitialFrame");
				UpdateSizeInfo();
			}
		}

		public bool CanExportInitialFrame => !CurrentStateOnly;

		public bool IncludeInitialState
		{
			get { return _includeInitialState; }
			set
			{
				SetProperty(ref _includeInitialState, value);
				UpdateSizeInfo();
			}
		}

		public int Iterations
		{
			get { return _iterations; }
			set
			{
				int val = value;
				// Negative counts clamp to 0, and CanExport then rejects the iteration mode until
				// the count is positive.
				if (val < 0) val = 0;
				SetProperty(ref _iterations, val);
				UpdateSizeInfo();
			}
		}

		public string TimeStepText
		{
			get
			{
				// Returns the raw text while the user is still typing. That covers an empty box, a
				// trailing decimal separator, or a trailing zero after a separator, such as
				// "0.50". Reformatting "1." would otherwise drop the separator under the caret.
				if (string.IsNullOrEmpty(_timeStepText) ||
					_timeStepText.EndsWith(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) ||
					(_timeStepText.EndsWith('0') && _timeStepText.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)))
				{
					return _timeStepText;
				}
				// Formats the number to three decimals and trims trailing zeros and the separator.
				// For example, 0.25 gives "0.250" and then "0.25", and 2 gives "2.000" and then
				// "2".
				return TimeStep.ToString("F3").TrimEnd('0').TrimEnd(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray());
			}
			set
			{
				_timeStepText = value;
				// A leading separator gets a 0 in front, so ".5" is stored as "0.5".
				if (_timeStepText.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) == 0)
				{
					_timeStepText = "0" + _timeStepText;
				}

				double timeStepResult = 0;
				// Unparseable text is kept for display but leaves TimeStep unchanged. Empty text
				// sets TimeStep to 0.
				if (!string.IsNullOrEmpty(value) &&
					!double.TryParse(value, out timeStepResult))
					return;

				TimeStep = timeStepResult;
			}
		}

		public double TimeStep
		{
			get
			{
				return _timeStep;
			}
			set
			{
				// Clamps to the range 0 to _simDuration. For example, with a 3-hour simulation in
				// hours, 5 becomes 3. TimeStepText is then re-raised so the box shows the clamped
				// value.
				double val = value;
				if (val < 0)
					val = 0;
				if (val > _simDuration)
					val = _simDuration;
				SetProperty(ref _timeStep, val);
				UpdateSizeInfo();
				NotifyPropertyChanged("TimeStepText");
			}
		}

		public List<NameValuePair> TimeUnits
		{
			get
			{
				if (_timeUnits == null)
				{
					_timeUnits = new List<NameValuePair>()
					{
						new NameValuePair(LocalResources.TimeView.Hours, esriTimeUnits.esriTimeUnitsHours),
						new NameValuePair(LocalResources.TimeView.Minutes, esriTimeUnits.esriTimeUnitsMinutes),
						new NameValuePair(LocalResources.TimeView.Seconds, esriTimeUnits.esriTimeUnitsSeconds),
					};
				}
				return _timeUnits;
			}
		}

		public esriTimeUnits TimeStepUnit
		{
			get { return _timeStepUnit; }
			set
			{
				SetProperty(ref _timeStepUnit, value);
				UpdateSizeInfo();
			}
		}

		public string SizeInfo
		{
			get { return _sizeInfo; }
			set => SetProperty(ref _sizeInfo, value);
		}

		private bool _addToView = true;
		public bool AddToView
		{
			get { return _addToView; }
			set => SetProperty(ref _addToView, value);
		}

		#region Export Notifications

		private Visibility _showSuccess = Visibility.Hidden;
		public Visibility ShowSuccess
		{
			get { return _showSuccess; }
			set => SetProperty(ref _showSuccess, value);
		}
		private Visibility _showError = Visibility.Hidden;
		public Visibility ShowError
		{
			get { return _showError; }
			set => SetProperty(ref _showError, value);
		}
		public Visibility _showCancelled = Visibility.Hidden;
		public Visibility ShowCancelled
		{
			get { return _showCancelled; }
			set => SetProperty(ref _showCancelled, value);
		}
		private string _exportedFolderPath = string.Empty;
		public string ExportedFolderPath
		{
			get { return _exportedFolderPath; }
			set => SetProperty(ref _exportedFolderPath, value);
		}
		#endregion

		/// <summary>
		/// Builds a search pattern, not a path, such as "Flood_WaterDepth_*.tif". It matches every
		/// per-frame TIF for one value type inside FolderPath.
		/// </summary>
		private void BuildFileNameTIF(string exportValueTypeName, ref StringBuilder fileNameTIF)
		{
			if (fileNameTIF == null)
				return;

			fileNameTIF.Append(FileName);
			fileNameTIF.Append("_");
			fileNameTIF.Append(exportValueTypeName.Replace(" ", ""));
			fileNameTIF.Append("_*.tif");
		}
		/// <summary>
		/// Builds the CRF output folder path, such as FolderPath + separator +
		/// "Flood_WaterSpeed.crf", which Directory.Exists checks.
		/// </summary>
		private void BuildCRFPath(string exportValueTypeName, ref StringBuilder pathToCRF)
		{
			if (pathToCRF == null)
				return;

			pathToCRF.Append(FolderPath);
			pathToCRF.Append(Path.DirectorySeparatorChar);
			pathToCRF.Append(FileName);
			pathToCRF.Append("_");
			pathToCRF.Append(exportValueTypeName.Replace(" ", ""));
			pathToCRF.Append(".crf");
		}
		public bool ExportFilePathExists
		{
			get
			{
				// Returns false while an export is running, so the indicator does not react to
				// files the export is still writing.
				if (_isExporting)
					return false;

				if (Format == SimExportFormatType.TIF)
				{
					foreach (SimExportValueType svt in ExportValueTypes)
					{
						if (svt.Include)
						{
							StringBuilder fileNameTIF = new StringBuilder();

							string exportValueTypeName = _waterDepthName;

							if (svt.Name == LocalResources.SimulationRes.WaterAbsoluteHeight)
								exportValueTypeName = _waterAbsoluteHeightName;
							else if (svt.Name == LocalResources.SimulationRes.WaterVelocity)
								exportValueTypeName = _waterVelocityName;
							else if (svt.Name == LocalResources.SimulationRes.WaterSpeed)
								exportValueTypeName = _waterSpeedName;

							BuildFileNameTIF(exportValueTypeName, ref fileNameTIF);

							try
							{
								// Returns true at the first included value type that already has a
								// matching TIF. Any file system error, such as a missing folder,
								// reports that nothing exists.
								if (Directory.GetFiles(FolderPath, fileNameTIF.ToString()).Length > 0)
									return true;
							}
							catch
							{
								return false;
							}
						}
					}
				}
				else if (Format == SimExportFormatType.CRF)
				{
					// When a CRF is locked by another process, the overwrite indicator is
					// suppressed. The lock is reported through ExportFilePathLocked instead.
					if (ExportFilePathLocked)
						return false;

					foreach (SimExportValueType svt in ExportValueTypes)
					{
						if (svt.Include)
						{
							StringBuilder pathToCRF = new StringBuilder();

							string exportValueTypeName = _waterDepthName;

							if (svt.Name == LocalResources.SimulationRes.WaterAbsoluteHeight)
								exportValueTypeName = _waterAbsoluteHeightName;
							else if (svt.Name == LocalResources.SimulationRes.WaterVelocity)
								exportValueTypeName = _waterVelocityName;
							else if (svt.Name == LocalResources.SimulationRes.WaterSpeed)
								exportValueTypeName = _waterSpeedName;

							BuildCRFPath(exportValueTypeName, ref pathToCRF);
							// As a side effect, reading this property sets the tooltip to the last
							// CRF path checked, which is then formatted into the disabled-export
							// message.
							ExportDisabledTooltip = pathToCRF.ToString();

							if (Directory.Exists(pathToCRF.ToString()))
								return true;
						}
					}
				}
				return false;
			}
		}

		private RelayCommand _browseFolderCmd;
		/// <summary>
		/// Gets the BrowseFolder command.
		/// </summary>
		public ICommand BrowseFolderCmd
		{
			get
			{
				// The command is created once, on first access, and always reports that it can
				// execute.
				return _browseFolderCmd ?? (_browseFolderCmd = new RelayCommand(() =>
				{
					BrowseFolder();
				}, () => true, true, true));
			}
		}

		public void BrowseFolder()
		{

			string InitialFolder = FolderPath;
			// When the current folder no longer exists, the dialog opens in an "ArcGIS" folder
			// under the user's Documents instead.
			if (!Directory.Exists(InitialFolder))
			{
				InitialFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS");
			}

			BrowseEnvironment openEnv = new BrowseEnvironment("esri_browseDialogFilters_folders")
			{
				Title = LocalResources.SimulationRes.ExportFileBrowserTitle,
				IsMultipleSelect = false,
				InitialLocation = InitialFolder,
				AlwaysUseInitialLocation = true,
				SaveLocation = true
			};

			bool? ok = BrowseDialog.ShowDialog(openEnv);

			if (!ok.GetValueOrDefault())
			{
				return;
			}

			foreach (Item item in openEnv.SelectedItems)
			{
				// Only the first selected item that is a directory is taken. Other selections are
				// ignored.
				if (!string.IsNullOrEmpty(item.Path) && File.GetAttributes(item.Path).HasFlag(FileAttributes.Directory))
				{
					FolderPath = item.Path;
					break;
				}
			}
		}

		/// <summary>
		/// Set only around the awaited ExportSimulation call. It blocks a second export through
		/// CanExport and hides the overwrite indicator during the run.
		/// </summary>
		private bool _isExporting;

		private RelayCommand _exportCmd;
		/// <summary>
		/// Gets the Export command.
		/// </summary>
		public ICommand ExportCmd
		{
			get
			{
				return _exportCmd ?? (_exportCmd = new RelayCommand(() =>
				{
					Export();
				}, () => CanExport(), true, true));
			}
		}

		public async void Export()
		{
			if (!CanExport())
			{
				return;
			}

			// The target folder is created if needed. If creation fails, the error notice is shown
			// and nothing is exported.
			if (!Directory.Exists(FolderPath))
			{
				try
				{
					Directory.CreateDirectory(FolderPath);
				}
				catch (Exception)
				{
					ShowSuccess = Visibility.Hidden;
					ShowCancelled = Visibility.Hidden;
					ShowError = Visibility.Visible;
					return;
				}
			}

			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;

			if (mapView == null)
				return;

			if (_simLayer == null)
				return;

			bool exportWaterDepth = false;
			bool exportWaterAbsoluteHeight = false;
			bool exportVelocityVector = false;
			bool exportWaterSpeed = false;

			// Each included entry is matched to its flag through its localized display name, so
			// the names here must match those used in ExportValueTypes.
			foreach (SimExportValueType svt in ExportValueTypes)
			{
				if (svt.Include)
				{
					if (svt.Name == LocalResources.SimulationRes.WaterDepth)
					{
						exportWaterDepth = true;
					}
					else if (svt.Name == LocalResources.SimulationRes.WaterAbsoluteHeight)
					{
						exportWaterAbsoluteHeight = true;
					}
					else if (svt.Name == LocalResources.SimulationRes.WaterVelocity)
					{
						exportVelocityVector = true;
					}
					else if (svt.Name == LocalResources.SimulationRes.WaterSpeed)
					{
						exportWaterSpeed = true;
					}
				}
			}

			// The step is converted to seconds before it is passed on. For example, 0.5 hours
			// becomes 1800 and 15 minutes becomes 900.
			double timeStepSeconds = TimeStep;
			if (TimeStepUnit == esriTimeUnits.esriTimeUnitsMinutes)
			{
				timeStepSeconds *= 60;
			}
			else if (TimeStepUnit == esriTimeUnits.esriTimeUnitsHours)
			{
				timeStepSeconds *= 3600;
			}

			// -1 is passed as the time when not exporting only the current frame. Otherwise the
			// current play position is passed in seconds.
			double time = CurrentStateOnly ? Convert.ToDouble(mapView.Controls.SimPlayPosition.TotalSeconds) : -1;
			bool isCrf = Format == SimExportFormatType.CRF;
			// The start date is passed as an OLE Automation date number, or NaN when no date is
			// set.
			double startTime = StartDate.HasValue ? StartDate.Value.ToOADate() : double.NaN;

			_isExporting = true;
			var result = await mapView.Controls.ExportSimulation(FileName, FolderPath, UseCacheInterval,
				UseIterations, UseTimeStep, time, Iterations, timeStepSeconds, exportWaterDepth, exportWaterAbsoluteHeight,
				exportVelocityVector, exportWaterSpeed, IncludeInitialState, VerticalUnit.MetersPerUnit,
				isCrf, startTime, CurrentStateOnly);
			_isExporting = false;

			// The overwrite and lock indicators are re-queried now that the export has written or
			// failed to write files.
			NotifyPropertyChanged("ExportFilePathExists");
			NotifyPropertyChanged("ExportFilePathLocked");

			// Success is judged by both the returned flag and whether the expected output now
			// exists. A null result or a missing file shows the error notice. false means the run
			// was cancelled.
			if (ExportFilePathExists && result != null)
			{
				ShowSuccess = (result.Value) ? Visibility.Visible : Visibility.Hidden;
				ShowCancelled = (!result.Value) ? Visibility.Visible : Visibility.Hidden;
				ShowError = Visibility.Hidden;
				ExportedFolderPath = FolderPath;
			}
			else
			{
				ShowSuccess = Visibility.Hidden;
				ShowCancelled = Visibility.Hidden;
				ShowError = Visibility.Visible;
			}
		}
		public bool CanExport()
		{
			// The notifications are raised on every evaluation, so the overwrite and lock
			// indicators stay current whenever the command re-queries whether it can run.
			NotifyPropertyChanged("ExportFilePathExists");
			NotifyPropertyChanged("ExportFilePathLocked");

			// All of these must hold: at least one value type is selected, a folder and a file
			// name are set, the active view has drawn and is ready, at least one frame mode is
			// usable, no export is running, and no CRF bundle is locked. A usable frame mode means
			// the cache interval, a time step in the range (0, _simDuration], a positive iteration
			// count, or a current play position past 0.
			if (IncludeAll != false &&
				!string.IsNullOrWhiteSpace(FolderPath) &&
				!string.IsNullOrWhiteSpace(FileName) &&					
				(MappingModule.ActiveMapViewInternal?.InitialDrawCompleted ?? false) &&
				MappingModule.ActiveMapViewInternal.IsReady &&
				(UseCacheInterval ||

					(UseTimeStep &&
					TimeStep > 0 &&
					TimeStep <= _simDuration) ||

					(UseIterations &&
					Iterations > 0) ||

					(CurrentStateOnly &&
					(MappingModule.ActiveMapViewInternal?.Controls?.SimPlayPosition.TotalSeconds ?? 0) > 0)
				) &&
				!_isExporting &&
				!ExportFilePathLocked)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds the bundle folder inside a CRF, such as
		/// ...\Flood_WaterDepth.crf\_alllayers\WaterDepth, which is where ExportFilePathLocked
		/// looks for .bundle files.
		/// </summary>
		private void BuildCRFBundlePath(string exportValueTypeName, ref StringBuilder pathToCRFBundle)
		{
			if (pathToCRFBundle == null)
				return;

			pathToCRFBundle.Append(FolderPath);
			pathToCRFBundle.Append(Path.DirectorySeparatorChar);
			pathToCRFBundle.Append(FileName);
			pathToCRFBundle.Append("_");
			pathToCRFBundle.Append(exportValueTypeName.Replace(" ", ""));
			pathToCRFBundle.Append(".crf");
			pathToCRFBundle.Append(Path.DirectorySeparatorChar);
			pathToCRFBundle.Append("_alllayers");
			pathToCRFBundle.Append(Path.DirectorySeparatorChar);
			pathToCRFBundle.Append(exportValueTypeName.Replace(" ", ""));
		}

		private string _exportDisabledTooltip = string.Empty;
		public string ExportDisabledTooltip
		{
			get { return _exportDisabledTooltip; }
			set
			{
				// The stored value is the resource template with the given path formatted in, not
				// the raw path.
				var result = string.Format(LocalResources.SimulationRes.ExportDisabledToolTip, value);
				SetProperty(ref _exportDisabledTooltip, result);
			}
		}

		/// <summary>
		/// Reports true when any .bundle file under an included value type's CRF cannot be opened
		/// for writing because of an IOException. It is always false for TIF.
		/// </summary>
		public bool ExportFilePathLocked
		{
			get
			{
				if (Format == SimExportFormatType.CRF)
				{
					foreach (var svt in ExportValueTypes)
					{
						if (svt.Include)
						{
							var pathToCRFBundle = new StringBuilder();

							string exportValueTypeName = _waterDepthName;

							if (svt.Name == LocalResources.SimulationRes.WaterAbsoluteHeight)
								exportValueTypeName = _waterAbsoluteHeightName;
							else if (svt.Name == LocalResources.SimulationRes.WaterVelocity)
								exportValueTypeName = _waterVelocityName;
							else if (svt.Name == LocalResources.SimulationRes.WaterSpeed)
								exportValueTypeName = _waterSpeedName;

							BuildCRFBundlePath(exportValueTypeName, ref pathToCRFBundle);
							var crfBundlePath = pathToCRFBundle.ToString();

							if (Directory.Exists(crfBundlePath))
							{
								string[] files = null;
								try
								{
									// A bundle folder that cannot be listed is skipped, not
									// treated as locked.
									files = Directory.GetFiles(crfBundlePath, "*.bundle", SearchOption.AllDirectories);
								}
								catch (Exception)
								{
									continue;
								}

								if (files != null && files.Count() > 0)
								{
									foreach (var file in files)
									{
										try
										{
											// Each bundle is opened for writing and closed at
											// once. An IOException here is taken to mean that
											// another process holds the file. Other failures, such
											// as denied access, do not count as a lock.
											var stream = File.OpenWrite(file);
											stream?.Dispose();
											stream = null;
										}
										catch (IOException)
										{
											return true;
										}
										catch (Exception)
										{

										}
									}
								}
							}
						}
					}
				}
				return false;
			}
		}

		#endregion

		#region Event Handling

		private void OnLayerCountChanged(LayerEventsArgs obj)
		{
			// Events that add or remove no simulation layer are ignored. Otherwise the layer is
			// re-resolved on the UI thread.
			if (!obj.Layers.Where(l => l is SimulationLayer).Any())
				return;

			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(
			   () =>
			   {
				   AttachSimulationLayer();
			   });
		}
		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			// Ignored when no view is active any more. When a view is active, bindings that depend
			// on the project folder and on files on disk are refreshed.
			if (MappingModule.ActiveMapViewInternal == null || e.IncomingView == null)
				return;

			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(
				() =>
				{
					AttachSimulationLayer();
					NotifyPropertyChanged("FolderPath");
					NotifyPropertyChanged("ExportFilePathExists");
					NotifyPropertyChanged("ExportFilePathLocked");
				});
		}
		/// <summary>
		/// Updates data dependent on whatever layer is active.  Does not check if the layer affects the map.
		/// </summary>
		/// <param name="args">Event args.</param>
		private void OnLayerPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
		{
			// The layer is re-resolved for every property change, for example a visibility toggle
			// can change which layer is chosen.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(
			() =>
			{
				AttachSimulationLayer();
			});

			// Only a change to the layer currently bound refreshes the size summary. The
			// re-resolve above is queued, so this check sees the layer held before it runs.
			if (args?.MapMembers?.FirstOrDefault() is FloodSimulationLayer simLayer && simLayer == _simLayer)
			{
				UpdateSizeInfo();
			}
		}

		private void OnSimulationDefaultNumberOfCacheSlicesChanged(EventArgs args)
		{
			UpdateSizeInfo();
		}

		/// <summary>
		/// This updates the Size Info if the map spatial reference changes since the camera holds the spatial reference info
		/// </summary>
		/// <param name="args">Event args</param>
		private void OnMapSpatialReferenceChanged(MapViewCameraChangedEventArgs args)
		{
			// Only a change of well-known ID triggers a refresh, so ordinary panning and zooming
			// do not recompute the size.
			var prevWkid = args.PreviousCamera?.SpatialReference?.Wkid;
			var curWkid = args.CurrentCamera?.SpatialReference?.Wkid;

			if (prevWkid != curWkid)
			{
				UpdateSizeInfo();
			}
		}

		private void MapLinearUnits_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(
			() =>
			{
				LoadLinearUnits();
			});
		}

		#endregion

		#region Private Methods

		private void LoadLinearUnits()
		{
			// Keeps the current selection across a rebuild. The first time, the map's default
			// linear unit is used.
			LinearDisplayUnit unit = _verticalUnit;
			_units = new ObservableCollection<LinearDisplayUnit>(DisplayUnitEnvironment.GetEnvironment.MapLinearUnits);
			if (unit == null)
				unit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
			// Matches units by PECode, because the rebuilt collection holds different instances.
			// An unmatched unit is appended so that the selection still appears in the list.
			if (_units.Any(u => u.PECode == unit.PECode))
				unit = _units.Where(u => u.PECode == unit.PECode).First();
			else
				_units.Add(unit);
			// Units is a new collection each time, so the binding must be told to pick it up.
			NotifyPropertyChanged("Units");
			VerticalUnit = unit;
		}

		private async Task UpdateSimulationDuration()
		{
			// Does nothing unless time stepping is on. The layer is read first so the definition
			// comes from the same layer even if _simLayer changes during the await.
			if (UseTimeStep)
			{
				Layer simLayer = _simLayer;
				CIMFloodSimulationLayer simLayerDef = await QueuedTask.Run(() =>
				{
					return simLayer.GetDefinition() as CIMFloodSimulationLayer;
				});

				// The definition's duration is scaled as hours into the selected unit: 2 becomes
				// 120 for minutes and 7200 for seconds.
				double simDuration = simLayerDef.Duration;
				if (TimeStepUnit == esriTimeUnits.esriTimeUnitsMinutes)
				{
					simDuration *= 60;
				}
				else if (TimeStepUnit == esriTimeUnits.esriTimeUnitsSeconds)
				{
					simDuration *= 3600;
				}

				_simDuration = simDuration;
			}
		}

		private async void CalcNewTimeStepUnit()
		{
			await UpdateSimulationDuration();

			double timeStep = TimeStep;
			double simDuration = _simDuration;

			// Moves to a finer unit when the simulation is shorter than one of the current unit.
			// For example, 0.5 hours becomes 30 minutes and a 0.5 step becomes 30. A length still
			// under one minute then moves on to seconds.
			if (TimeStepUnit == esriTimeUnits.esriTimeUnitsHours && _simDuration < 1)
			{
				TimeStepUnit = esriTimeUnits.esriTimeUnitsMinutes;
				simDuration *= 60;
				timeStep *= 60;
			}

			if (TimeStepUnit == esriTimeUnits.esriTimeUnitsMinutes && simDuration < 1)
			{
				TimeStepUnit = esriTimeUnits.esriTimeUnitsSeconds;
				simDuration *= 60;
				timeStep *= 60;
			}

			_simDuration = simDuration;
			// Assigned after _simDuration is updated, so the step is clamped against the duration
			// in the new unit.
			TimeStep = timeStep;
		}

		private void AttachSimulationLayer()
		{
			// Picks the first visible flood simulation layer in the active map's flattened layer
			// list, or null when there is none.
			Layer simLayer = MappingModule.ActiveMapViewInternal?.Map?.GetLayersAsFlattenedList()?.Where(l => l is FloodSimulationLayer && l.IsVisible)?.FirstOrDefault();

			// Set the caption to include the layer name.
			if (!FrameworkApplication.TestMode)
			{
				// The caption is updated on every call, even when the layer is unchanged, so that
				// a rename shows up.
				Caption = (simLayer?.Name != null ? LocalResources.SimulationRes.ExportSimulation + " - " + simLayer.Name : LocalResources.SimulationRes.ExportSimulation);
			}

			// Nothing more is done when the layer is the same, so the user's file name and start
			// date survive repeated events.
			if (simLayer == _simLayer)
				return;

			_simLayer = simLayer;
			string simLayerName = _simLayer?.Name ?? string.Empty;
			// Together with the check below, this sets FileName to the new layer's name whenever
			// the layer changes, or to empty when no layer is found.
			if (_fileName != simLayerName)
			{
				_fileName = string.Empty;
			}

			HasSimulationLayer = _simLayer != null;
			if (string.IsNullOrEmpty(_fileName))
			{
				FileName = simLayerName;
			}
			UpdateSizeInfo();
			DateTime now = DateTime.Now;
			// The start date resets to the current hour, with minutes and seconds dropped. For
			// example, 14:37 becomes 14:00.
			StartDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
		}

		private void OnIncludeChanged()
		{
			// Toggling a value type changes the tri-state checkbox, the expected output paths and
			// the output count, so all of them are refreshed.
			NotifyPropertyChanged("IncludeAll");
			NotifyPropertyChanged("ExportFilePathExists");
			NotifyPropertyChanged("ExportFilePathLocked");
			UpdateSizeInfo();
		}

		private async void UpdateSizeInfo()
		{
			// The summary is cleared first, so it stays empty when there is no active view or
			// layer or the definition cannot be read.
			SizeInfo = string.Empty;
			MapViewInternal mapView = MappingModule.ActiveMapViewInternal;

			if (mapView == null)
				return;

			if (_simLayer == null)
				return;

			double aoiHeight = 0, aoiWidth = 0;

			Layer simLayer = _simLayer;
			CIMFloodSimulationLayer simLayerDef = await QueuedTask.Run(() =>
			{
				CIMFloodSimulationLayer def = simLayer.GetDefinition() as CIMFloodSimulationLayer;

				Polygon geometry = def?.AreaOfInterest;

				// Needs at least four points. Corner 0 to 1 gives one side and corner 1 to 2 the
				// other, measured in meters after projecting to the map's spatial reference. The
				// larger side, rounded up, is used for both, giving a square extent.
				if (geometry?.Points != null && geometry.PointCount > 3)
				{
					try
					{
						if (geometry.SpatialReference != null && mapView.SpatialReference != null)
						{
							geometry = GeometryEngine.Instance.Project(geometry, mapView.SpatialReference) as Polygon;
						}

						ArcGIS.Desktop.Internal.DesktopService.WKSPointZ p1 = new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ() { X = geometry.Points[0].X, Y = geometry.Points[0].Y, Z = geometry.Points[0].Z };
						ArcGIS.Desktop.Internal.DesktopService.WKSPointZ p2 = new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ() { X = geometry.Points[1].X, Y = geometry.Points[1].Y, Z = geometry.Points[1].Z };
						ArcGIS.Desktop.Internal.DesktopService.WKSPointZ p3 = new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ() { X = geometry.Points[2].X, Y = geometry.Points[2].Y, Z = geometry.Points[2].Z };
						aoiHeight = ArcGIS.Desktop.Internal.Mapping.MapPositionHelpers.CalcDistanceMeters3D(mapView, p1, p2);
						aoiWidth = ArcGIS.Desktop.Internal.Mapping.MapPositionHelpers.CalcDistanceMeters3D(mapView, p2, p3);
						aoiHeight = Math.Ceiling(Math.Max(aoiHeight, aoiWidth));
						aoiWidth = aoiHeight;
					}
					catch (Exception)
					{
					}
				}
				return def;
			});

			// This call is async void and can overlap with others. The result is dropped if the
			// bound layer changed during the await, so a stale layer cannot overwrite the summary.
			if (simLayer != _simLayer || simLayerDef == null)
				return;

			int exportInclude = 0;
			foreach (SimExportValueType svt in ExportValueTypes)
			{
				if (svt.Include)
					exportInclude++;
			}

			int iterations = Iterations;
			if (UseTimeStep)
			{
				if (TimeStep <= 0)
				{
					iterations = 0;
				}
				else
				{
					// Duration is read as hours and scaled to the step unit. The frame count is
					// then duration divided by step, rounded up. For example, 2 hours in minutes
					// with a 15-minute step gives ceil(120 / 15) = 8.
					double simDuration = simLayerDef.Duration;
					if (TimeStepUnit == esriTimeUnits.esriTimeUnitsMinutes)
					{
						simDuration *= 60;
					}
					else if (TimeStepUnit == esriTimeUnits.esriTimeUnitsSeconds)
					{
						simDuration *= 3600;
					}
					iterations = (int)Math.Ceiling(simDuration / TimeStep);
					_simDuration = simDuration;
				}
				// Re-clamps the step when the recomputed duration is shorter than the current
				// step.
				if (TimeStep > _simDuration)
				{
					TimeStep = _simDuration;
				}
			}
			else if (UseCacheInterval)
			{
				// With the default slice count, the application-wide display setting is used.
				// Otherwise frames are duration × (3600 / seconds per slice). For example, 2 hours
				// with 600-second slices gives 2 × 6 = 12.
				if (simLayerDef.UseDefaultNumberOfCacheSlices)
				{
					iterations = DisplaySettings.Instance.SimulationCacheNumberOfSlices;
				}
				else if (simLayerDef.SecondsPerSimulationCacheSlice == 0)
				{
					iterations = 0;
				}
				else
				{
					iterations = (int)Math.Ceiling(simLayerDef.Duration * (3600 / simLayerDef.SecondsPerSimulationCacheSlice));
				}
			}
			// At least one frame is always reported. Including the initial state adds one frame,
			// for example 8 becomes 9. Exporting only the current state overrides both and reports
			// exactly 1.
			if (iterations <= 0)
				iterations = 1;

			if (IncludeInitialState)
				iterations++; // exports initial state

			if (CurrentStateOnly)
				iterations = 1;

			string sizeStr = string.Empty;

			if (aoiHeight > 0 && aoiWidth > 0)
			{
				// The square extent is divided by the layer's manual cell resolution to give a
				// cell count. For example, 1000 with a resolution of 5 gives "200 x 200". The
				// count is left blank when no extent was measured.
				sizeStr = ((int)(aoiWidth / simLayerDef.ManualCellResolution)).ToString() + " x " + ((int)(aoiHeight / simLayerDef.ManualCellResolution)).ToString();
			}

			SizeInfo = string.Format(LocalResources.SimulationRes.ExportSizeInfo,
				exportInclude, iterations, sizeStr, ArcGIS.Desktop.Internal.Mapping.LocalResources.SimulationRes.FallbackCoordinateString);

			// DisplaySizeInfo derives from SizeInfo, so it is raised by hand for the pane to show
			// or hide the summary.
			NotifyPropertyChanged("DisplaySizeInfo");
		}
		#endregion
	}
}
