/*
 * Backs the flood simulation settings window by mirroring the active map view's rain parameters
 * and forwarding commands to that view's Controls. GetRainParams reads values from the view and
 * fills the backing fields directly. Editing Duration, RainfallPerHour, RainfallUnit or
 * Evaporation sends values the other way through UpdateRainParams. Rainfall is converted only when
 * the selected unit entry carries esriInches. The model follows active view changes and moves its
 * PropertyChanged listener, so PlaybackPosition tracks the current view's SimPlayPosition.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping
{
	internal class FloodSimulationSettingsViewModel : ViewModelBase
	{
		private double _duration = 1.0;
		private double _rainfallPerHour = 10.0;
		/// <summary>
		/// Selected entry of Units; it stays null until Units is first read or a value is assigned,
		/// and while null, rainfall values pass through without conversion.
		/// </summary>
		private NameValuePair _rainfallUnit;
		private ObservableCollection<NameValuePair> _units;
		private double _evaporation = 0.0;
		private string _playbackPosition;
		private RelayCommand _runCmd;
		private RelayCommand _playCmd;
		private RelayCommand _pauseCmd;
		private RelayCommand _resetCmd;

		/// <summary>
		/// Loads current rain values before listening for view changes; registering with
		/// PropertyChangedEventManager and an empty property name receives every property change
		/// raised by the active view's Controls.
		/// </summary>
		public FloodSimulationSettingsViewModel()
		{
			GetRainParams();
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);

			if (MappingModule.ActiveMapViewInternal != null)
				PropertyChangedEventManager.AddHandler(MappingModule.ActiveMapViewInternal.Controls, ViewControls_PropertyChanged, string.Empty);
		}

		/// <summary>
		/// On finalization, detaches from the active-view event and from whichever view is active
		/// at that moment.
		/// </summary>
		~FloodSimulationSettingsViewModel()
		{
			ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
			if (MappingModule.ActiveMapViewInternal != null)
				MappingModule.ActiveMapViewInternal.Controls.PropertyChanged -= ViewControls_PropertyChanged;

		}

		public double Duration
		{
			get	{	return _duration; }
			set
			{
				// SetProperty returns true only when the value actually changed, so assigning the
				// same duration does not push parameters to the view.
				if (SetProperty(ref _duration, value, () => Duration))
				{
					UpdateRainParams();
				}
			}
		}

		public double RainfallPerHour
		{
			get { return _rainfallPerHour; }
			set
			{
				if (SetProperty(ref _rainfallPerHour, value, () => RainfallPerHour))
				{
					UpdateRainParams();
				}
			}
		}

		public NameValuePair RainfallUnit
		{
			get { return _rainfallUnit; }
			set
			{
				if (SetProperty(ref _rainfallUnit, value, () => RainfallUnit))
				{
					UpdateRainParams();
				}
			}

		}



		public ObservableCollection<NameValuePair> Units
		{
			get
			{
				// Built lazily on first read: each of the two units with PE codes 1025 and 109008
				// is taken from the map's linear units, or, when absent there, created from names
				// queried from the geodesy service.
				if (_units == null)
				{
					LinearDisplayUnit foot = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.Where(unit => unit.PECode == 1025).FirstOrDefault();
					LinearDisplayUnit footUs;
					if (foot == null)
					{
						string unitName = string.Empty, abbreviationName = string.Empty, description = string.Empty;
						GeodesyUtilities.GeodesyService.QueryLinearUnitNameValues(1025, ref unitName, ref abbreviationName, ref description);
						foot = new LinearDisplayUnit(unitName, abbreviationName, description, 1025);
					}

					footUs = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.Where(unit => unit.PECode == 109008).FirstOrDefault();
					if (footUs == null)
					{
						string unitName = string.Empty, abbreviationName = string.Empty, description = string.Empty;
						GeodesyUtilities.GeodesyService.QueryLinearUnitNameValues(109008, ref unitName, ref abbreviationName, ref description);
						footUs = new LinearDisplayUnit(unitName, abbreviationName, description, 109008);
					}

					// The first entry pairs the 1025 unit with esriMillimeters and the second
					// pairs the 109008 unit with esriInches; only the esriInches value triggers
					// conversion in GetRainParams and UpdateRainParams.
					_units = new ObservableCollection<NameValuePair>()
					{
						new NameValuePair(foot.AbbreviationName, esriUnits.esriMillimeters, foot),
						new NameValuePair(footUs.AbbreviationName, esriUnits.esriInches, footUs),
					};

					// Defaults the selection to the first entry by writing the field, so
					// UpdateRainParams is not called; the change notification is queued on the
					// dispatcher instead and is skipped in test mode.
					if (_rainfallUnit == null)
					{
						_rainfallUnit = _units[0];

						if (!FrameworkApplication.TestMode)
						{
							System.Windows.Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>{
								NotifyPropertyChanged(() => RainfallUnit);
							}));
						}
					}
				}

				return _units;
			}
		}




		public double Evaporation
		{
			get { return _evaporation; }
			set
			{
				if (SetProperty(ref _evaporation, value, () => Evaporation))
				{
					UpdateRainParams();
				}
			}
		}

		public string PlaybackPosition
		{
			get { return _playbackPosition; }
			set {SetProperty(ref _playbackPosition, value, () => PlaybackPosition); }
		}

		public ICommand RunCmd
		{
			get
			{
				if (_runCmd == null)
				{
					// Can-execute is CanRun, so the command is enabled only while the active view
					// has a flood simulation.
					_runCmd = new RelayCommand(() => Run(), () => CanRun(), true, true);
				}

				return _runCmd;
			}
		}

		public void Run()
		{
			// Re-checks the guard because Run is public and can be called without going through
			// the command.
			if (!CanRun())
				return;

			MappingModule.ActiveMapViewInternal.Controls.RunSimulation();
		}

		public bool CanRun()
		{
			return MappingModule.ActiveMapViewInternal?.Controls.HasFloodSimulation == true;
		}

		public ICommand PlayCmd
		{
			get
			{
				if (_playCmd == null)
				{
					_playCmd = new RelayCommand(() => Play(), () => CanPlay(), true, true);
				}

				return _playCmd;
			}
		}

		public void Play()
		{
			if (!CanPlay())
				return;

			MappingModule.ActiveMapViewInternal.Controls.PlaySimulation();
		}

		/// <summary>
		/// Play, pause and reset also require that FloodSimNeedsRun is false, so they stay disabled
		/// while it is true.
		/// </summary>
		public bool CanPlay()
		{
			return MappingModule.ActiveMapViewInternal?.Controls.HasFloodSimulation == true &&
				MappingModule.ActiveMapViewInternal.Controls.FloodSimNeedsRun == false;
		}


		public ICommand PauseCmd
		{
			get
			{
				if (_pauseCmd == null)
				{
					_pauseCmd = new RelayCommand(() => Pause(), () => CanPause(), true, true);
				}

				return _pauseCmd;
			}
		}

		public void Pause()
		{
			if (!CanPause())
				return;

			MappingModule.ActiveMapViewInternal.Controls.PauseSimulation();
		}

		public bool CanPause()
		{
			return MappingModule.ActiveMapViewInternal?.Controls.HasFloodSimulation == true &&
				MappingModule.ActiveMapViewInternal.Controls.FloodSimNeedsRun == false;
		}

		public ICommand ResetCmd
		{
			get
			{
				if (_resetCmd == null)
				{
					_resetCmd = new RelayCommand(() => Reset(), () => CanReset(), true, true);
				}

				return _resetCmd;
			}
		}

		public void Reset()
		{
			if (!CanReset())
				return;

			MappingModule.ActiveMapViewInternal.Controls.ResetSimulation();
		}

		public bool CanReset()
		{
			return MappingModule.ActiveMapViewInternal?.Controls.HasFloodSimulation == true &&
				MappingModule.ActiveMapViewInternal.Controls.FloodSimNeedsRun == false;
		}

		/// <summary>
		/// Fire-and-forget async read of the view's rain parameters; it does nothing when there is
		/// no active view or the view has no flood simulation.
		/// </summary>
		private async void GetRainParams()
		{
			var view = MappingModule.ActiveMapViewInternal;
			if (view == null || !view.Controls.HasFloodSimulation)
				return;

			var p = await view.Controls.GetRainParams();
			// Discards the result if the active view changed while awaiting, so values from the
			// previous view are not shown.
			if (view != MappingModule.ActiveMapViewInternal)
				return;

			double mapValue = p.rainfall;
			// With the esriInches entry selected, the view's value is divided by 1000 and then by
			// MetersPerUnit; for example, 10 with MetersPerUnit 0.5 becomes 0.01, then 0.02.
			if(RainfallUnit != null && (esriUnits)RainfallUnit.Value == esriUnits.esriInches)
			{
				LinearDisplayUnit ld = RainfallUnit.Info as LinearDisplayUnit;
				if (ld != null)
					mapValue = (mapValue / 1000) / ld.MetersPerUnit;
			}

			// Backing fields are set directly so the property setters do not call UpdateRainParams
			// and send the just-read values back to the view; notifications are raised explicitly
			// afterwards.
			_duration = p.duration;
			_evaporation = p.evaporation;
			_rainfallPerHour = mapValue;

			NotifyPropertyChanged(() => Duration);
			NotifyPropertyChanged(() => Evaporation);
			NotifyPropertyChanged(() => RainfallPerHour);
		}

		private void UpdateRainParams(bool unitChanged = false)
		{
			double mapValue = RainfallPerHour;
			// Inverse of the read conversion: with esriInches selected, 0.02 at MetersPerUnit 0.5
			// becomes 0.01, then 10.
			if (RainfallUnit != null && (esriUnits)RainfallUnit.Value == esriUnits.esriInches)
			{
				LinearDisplayUnit ld = RainfallUnit.Info as LinearDisplayUnit;
				if (ld != null)
					mapValue = (ld.MetersPerUnit * mapValue) * 1000;

			}

			// Does nothing when no map view is active.
			MappingModule.ActiveMapViewInternal?.Controls.UpdateRainParams(Duration, Evaporation, mapValue);
		}


		/// <summary>
		/// Moves the listener from the outgoing view to the incoming view, then refreshes position
		/// and rain values; with no incoming view, only the removal happens.
		/// </summary>
		private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
		{
			if (e.OutgoingView?.MapViewInternal != null)
				PropertyChangedEventManager.RemoveHandler(e.OutgoingView.MapViewInternal.Controls, ViewControls_PropertyChanged, string.Empty);

			if (e.IncomingView?.MapViewInternal != null)
			{
				PropertyChangedEventManager.AddHandler(e.IncomingView.MapViewInternal.Controls, ViewControls_PropertyChanged, string.Empty);
				// F2 formats with two decimals, so 3.14159 becomes 3.14.
				PlaybackPosition = e.IncomingView.MapViewInternal.Controls.SimPlayPosition.ToString("F2");
				GetRainParams();

				if (!e.IncomingView.MapViewInternal.Controls.HasFloodSimulation)
				{
					// An incoming view without a flood simulation closes the settings dialog.
					ArcGIS.Desktop.Mapping.MappingModule.Current.CloseFloodSettingsDlg();
				}
			}
		}

		private void ViewControls_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Compares against the literal name SimPlayPosition and reads the value from the
			// active view rather than from sender.
			if (e.PropertyName == nameof(MappingModule.ActiveMapViewInternal.Controls.SimPlayPosition))
			{
				if(MappingModule.ActiveMapViewInternal != null)
					PlaybackPosition = MappingModule.ActiveMapViewInternal.Controls.SimPlayPosition.ToString("F2");
			}
		}
	}
}
