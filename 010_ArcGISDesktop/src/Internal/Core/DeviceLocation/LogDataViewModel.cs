/*
 * Backs the data-logging panel of the device location details: the user can pick, create or clear
 * the feature class that receives logged locations, and can set a sample interval and its unit.
 * The chosen target is stored in the content provider's OutputFeatureClass. Each change then
 * raises FeatureClassPath so the bound path text refreshes. A browsed dataset is accepted only
 * after it passes validation on the queued task. A new class is assembled directly from the
 * dialog's database and name. The commands are created once in the constructor and disconnected in
 * Dispose.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public class LogDataViewModel : LocationDetailsItem
	{
		private static readonly string _learnMoreHelpID = "120002625";

		/// <summary>
		/// Interval settings are only held here for binding; nothing in this class reads them to
		/// drive logging.
		/// </summary>
		private double _sampleIntervalValue = 0;

		private bool _useSampleInterval = false;

		private bool _isEnabled = true;

		private List<LinearDisplayUnit> _linearUnits;

		private LinearDisplayUnit _selectedSampleIntervalUnit;

		private RelayCommand _browseFeatureClassCmd;

		private RelayCommand _createNewFeatureClassCmd;

		private RelayCommand _clearFeatureClassCmd;

		private RelayCommand _learnMoreCmd;

		/// <summary>
		/// Holds the last item that passed ValidateLoggingTarget, including any changes the service
		/// made through the ref parameter.
		/// </summary>
		private ESRI.ArcGIS.ItemIndex.ItemInfoValue _validatedLoggingTarget;

		public LogDataViewModel(DeviceLocationContentProvider contentProvider)
			: base(contentProvider)
		{
			AutomationID = "LocationDetails_LogData_SharkFin";
			DisplayNameOrTooltip = DeviceLocationRes.LogDataPaneTitle;
			DisplayImage = Application.Current.Resources["GnssLogging32"] as ImageSource;
			_linearUnits = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits
				.ToList();

			// Ecode for Map's linear unit's MeterConversion
			// esriSRUnitConversionMeters = 9001,
			_selectedSampleIntervalUnit = _linearUnits.FirstOrDefault(p => p.PECode == 9001);

			_browseFeatureClassCmd = new RelayCommand(
				() => OnBrowseFeatureClass(),
				() => ContentProvider != null);

			_createNewFeatureClassCmd = new RelayCommand(
				() => OnCreateNewFeatureClass(),
				() => ContentProvider != null);

			// The clear command is available only while a target path is set, so an empty target
			// cannot be cleared again.
			_clearFeatureClassCmd = new RelayCommand(
				() => OnClearFeatureClass(),
				() => ContentProvider != null && !string.IsNullOrEmpty(ContentProvider.OutputFeatureClass.catalogPath));

			_learnMoreCmd = new RelayCommand(
				() => FrameworkApplication.ShowHelpTopic(_learnMoreHelpID),
				() => true);
		}

		#region IDisposable

		/// <summary>
		/// Disposes.
		/// </summary>
		~LogDataViewModel()
		{
			Dispose(true);
		}

		/// <summary>
		/// Disposes.
		/// </summary>
		public void Dispose(bool garbageCollector)
		{
			// Commands are disconnected only when the argument is false; the finalizer passes
			// true, so it never reaches this branch.
			if (!garbageCollector)
			{
				_browseFeatureClassCmd?.Disconnect();
				_createNewFeatureClassCmd?.Disconnect();
				_clearFeatureClassCmd?.Disconnect();
				_learnMoreCmd?.Disconnect();
			}
		}
		#endregion IDisposable

		/// <summary>
		/// Logging is stopped before the target is cleared, so the provider is not left writing to
		/// a target that has been removed.
		/// </summary>
		internal override void ResetData()
		{
			ContentProvider.OnStopLogging();

			OnClearFeatureClass();
		}

		internal override void Initialize()
		{
		}

		internal override void Uninitialize()
		{
		}

		/// <summary>
		/// Declared async void because it runs from a command; the method returns at the first
		/// await, so the target is assigned only after validation completes.
		/// </summary>
		private async void OnBrowseFeatureClass()
		{
			BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_gps_logging_point")
			{
				Title = DeviceLocationRes.LogDataSelectFeatureClassBrowseDialogTitle,
				IsSaveMode = false,
				SaveLocation = true,
				IsMultipleSelect = false
			};

			var bResult = BrowseDialog.ShowDialog(browseEnvironment);
			// A cancelled dialog or a selection other than exactly one item leaves the current
			// target unchanged.
			if (bResult is not true || browseEnvironment.SelectedItems.Count() != 1)
				return;

			var item = ((IItemInternal)browseEnvironment.SelectedItems.FirstOrDefault()).ItemInfoValue;
			if (!await ValidateLoggingTarget(item))
				return;

			ContentProvider.OutputFeatureClass = _validatedLoggingTarget;

			NotifyPropertyChanged(nameof(FeatureClassPath));
		}

		private async Task<bool> ValidateLoggingTarget(ESRI.ArcGIS.ItemIndex.ItemInfoValue item)
		{
			// Ensure that the destination is still a valid dataset.
			IDeviceLocationListenerService dlService = CoreModule.Current.DeviceLocationListenerService;

			string error = string.Empty;
			// The service may rewrite item through ref; the possibly updated copy is what gets
			// stored on success.
			await QueuedTask.Run(() => error = dlService.ValidateLoggingDestination(ref item));

			// A non-empty error string means the item is rejected: the message is shown and the
			// current target is kept.
			if (!string.IsNullOrEmpty(error))
			{
				MessageBox.Show(error, DeviceLocationRes.LogDataSelectFeatureClassBrowseDialogTitle);
				return false;
			}

			_validatedLoggingTarget = item;
			return true;
		}

		private void OnCreateNewFeatureClass()
		{
			NewFeatureClassViewModel nfcViewModel = new NewFeatureClassViewModel();
			NewFeatureClassView packageView = new NewFeatureClassView()
			{
				DataContext = nfcViewModel,
				VerticalAlignment = System.Windows.VerticalAlignment.Center
			};

			CustomContentDialogViewModel dialogVM = new CustomContentDialogViewModel(DeviceLocationRes.LogDataCreateNewFeatureClassTitle, packageView, 300, 85);
			nfcViewModel.ContainerDialog = dialogVM;
			DialogManager.ShowDialog(dialogVM, this);
			// A null or false result means the dialog was cancelled, and nothing changes.
			if (dialogVM.DialogResult == null || !(bool)dialogVM.DialogResult)
				return;

			// Both the name and the database path are needed; otherwise the target is reset to an
			// empty item, much like clearing it.
			if (!string.IsNullOrEmpty(nfcViewModel.FeatureClassName)
				&& !string.IsNullOrEmpty(nfcViewModel.OutputDatabase.catalogPath))
			{
				ContentProvider.OutputFeatureClass = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
				{
					workspaceFactoryID = "FileGDB",
					isContainer = "false",
					title = nfcViewModel.FeatureClassName,
					catalogPath = $"{nfcViewModel.OutputDatabase.catalogPath}{System.IO.Path.DirectorySeparatorChar}{nfcViewModel.FeatureClassName}",
					typeID = "fgdb_gc_point",
				};
			}
			else
			{
				ContentProvider.OutputFeatureClass = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
			}

			NotifyPropertyChanged(nameof(FeatureClassPath));
		}

		private void OnClearFeatureClass()
		{
			ContentProvider.OutputFeatureClass = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
			NotifyPropertyChanged(nameof(FeatureClassPath));
		}

		#region Properties

		public RelayCommand BrowseFeatureClassCmd => _browseFeatureClassCmd;

		public RelayCommand CreateNewFeatureClassCmd => _createNewFeatureClassCmd;

		public RelayCommand ClearFeatureClassCmd => _clearFeatureClassCmd;

		public RelayCommand LearnMoreCmd => _learnMoreCmd;

		/// <summary>
		/// Yields null when there is no content provider.
		/// </summary>
		public string FeatureClassPath => ContentProvider?.OutputFeatureClass.catalogPath;

		public List<LinearDisplayUnit> LinearUnits => _linearUnits;

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				// The dependent flag is raised only when the value actually changes, so the
				// bindings for CanModifyInterval re-evaluate.
				if (SetProperty(ref _isEnabled, value, () => IsEnabled))
				{
					NotifyPropertyChanged(nameof(CanModifyInterval));
				}
			}
		}

		public bool UseSampleInterval
		{
			get { return _useSampleInterval; }
			set
			{
				if (SetProperty(ref _useSampleInterval, value, () => UseSampleInterval))
				{
					NotifyPropertyChanged(nameof(CanModifyInterval));
				}
			}
		}

		/// <summary>
		/// The interval can be edited only when the panel is enabled and interval sampling is
		/// turned on.
		/// </summary>
		public bool CanModifyInterval => IsEnabled && UseSampleInterval;


		public double SampleIntervalValue
		{
			get { return _sampleIntervalValue; }
			set { SetProperty(ref _sampleIntervalValue, value, () => SampleIntervalValue); }
		}

		public LinearDisplayUnit SelectedSampleIntervalUnit
		{
			get { return _selectedSampleIntervalUnit; }
			set { SetProperty(ref _selectedSampleIntervalUnit, value, () => SelectedSampleIntervalUnit); }
		}
		#endregion Properties
	}
}
