using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO.Ports;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core.DeviceLocation
{
	/// <summary>Represents a device location service.</summary>
	public sealed class DeviceLocationService : ArcGIS.Desktop.Internal.DesktopService.IDeviceLocationListenerServiceCallback, Internal.Core.DeviceLocation.IDeviceLocationLogger, IDeviceLocationService
	{
		/// <summary>
		/// Replaced on every accepted field change and never cleared, so after Close and a later
		/// reconnect it can hold the previous connection's last snapshot until a new update
		/// arrives.
		/// </summary>
		private Snapshot _snapshot = null;

		private Internal.Core.DeviceLocation.DeviceLocationUserSettings _userSettings = null;
		private Internal.Core.DeviceLocation.NMEAMessageDetectorService _detectorService = null;

		/// <summary>
		/// Duplicates are never added. The service advises the listener service when the count goes
		/// 0 to 1 and unadvises when it goes back to 0.
		/// </summary>
		private readonly SynchronizedCollection<Internal.Core.DeviceLocation.IDeviceLocationServiceListener> _locationServiceListeners =
			new SynchronizedCollection<Internal.Core.DeviceLocation.IDeviceLocationServiceListener>();

		private static DeviceLocationService _instance;
		/// <summary>
		/// Re-entrancy guard. Field changes that arrive while listeners are still running are
		/// dropped, not queued.
		/// </summary>
		private bool _executingFieldChange = false;

        // private constructor for the DeviceLocationService service
		private DeviceLocationService()
		{
            // ensure we default to "not initialized" (to be sure)
            FrameworkApplication.State.Deactivate("esri_core_locationSourceInitializedState");

            //Get the previously persisted DeviceLocation
            var JsonSerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
			{
				TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
				SerializationBinder = new Internal.Core.DeviceLocation.KnownDeviceLocationTypesSerializationBinder()
			};

            // The binder limits which types TypeNameHandling.Auto may create. Bad JSON or a
            // rejected type leaves _userSettings null, and the check below falls back to defaults.
            try
            {
				_userSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Internal.Core.DeviceLocation.DeviceLocationUserSettings>(
					Internal.Core.Properties.Settings.Default.DeviceLocationUserSettings, JsonSerializeSettings);
			}
            catch { }

			// Null when nothing was stored or deserialization failed. A restored source is then
			// re-initialized on the MCT without being awaited, so the initialized state can still
			// be off when Instance returns.
			if (_userSettings == null)
            {
				//Create a new DeviceLocationUserSettings
				_userSettings = new Internal.Core.DeviceLocation.DeviceLocationUserSettings();
			}

			//Reinit the LocationProvider
			if (_userSettings.DeviceLocationSource != null)
            {
                // we want to initialize the com device from the previous session
                ReInitLocationProvider();
            }
        }

        /// <summary>Gets a singleton instance of IDeviceLocationService which can be used to interact with locations from GNSS-enabled devices and receivers.</summary>
        public static IDeviceLocationService Instance
		{
			get
			{
				// The first access runs the constructor, which may queue a provider re-init.
				if(_instance == null) _instance = new DeviceLocationService();
				return _instance;
			}
		}

		internal static DeviceLocationService InternalInstance => (DeviceLocationService)Instance;

		~DeviceLocationService()
		{
			Dispose(true);
		}

		internal void Dispose(bool garbageCollection = false)
		{
		}

		/// <summary>
		/// A replacement detector can be set. A mock detector makes ReInitLocationProviderInternal
		/// skip the real provider call.
		/// </summary>
		internal Internal.Core.DeviceLocation.NMEAMessageDetectorService DetectorService
		{
			get
			{
				_detectorService ??= new Internal.Core.DeviceLocation.NMEAMessageDetectorService();
				return _detectorService;
			}
			set { _detectorService = value; }
		}


		#region Internal APIs

		internal Internal.Core.DeviceLocation.DeviceLocationUserSettings UserSettings => _userSettings;

		/// <summary>
		/// Exceptions are swallowed, so callers learn the outcome only through the
		/// locationSourceInitialized state.
		/// </summary>
		internal async Task ReInitLocationProvider(Internal.Core.DeviceLocation.DeviceLocationUserSettings settings = null)
        {
            await QueuedTask.Run(() =>
            {
                try
                {
                    ReInitLocationProviderInternal(settings);
                }
                catch
                { }
            });
        }

        /// <summary>
        /// Must run on the MCT. With null settings, the persisted settings are re-applied with no
        /// copy and no events. Otherwise the given settings become the persisted ones, with an
        /// event only for each part that differs.
        /// </summary>
        internal void ReInitLocationProviderInternal(Internal.Core.DeviceLocation.DeviceLocationUserSettings settings)
		{
            //Will throw if called from a non MCT. Use case is to allow an MCT queued task to perform the following work.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			var dls = CoreModule.Current.DeviceLocationListenerService;
			// Returns before touching any state, so both application states keep their previous
			// values.
			if (dls == null)
			{
				return;
			}

			Internal.Core.DeviceLocation.SerialPortInfo newDls = null;
			Internal.DesktopService.InitDeviceLocationArgs initArgs;

			//Init the COM port
			//from settings
			if (settings != null)
			{
                // Only SerialPortInfo is passed on. Any other source, or null, gives a null URL
                // and antenna height 0, which is how Close disconnects.
                newDls = settings.DeviceLocationSource as Internal.Core.DeviceLocation.SerialPortInfo;

                initArgs = new Internal.DesktopService.InitDeviceLocationArgs
				{
					SpatialReference = newDls?.SpatialReferenceXml,
					AntennaHeight = (newDls != null) ? newDls.AntennaHeight : 0,
					AccuracyThreshold = settings.DeviceLocationProperties.AccuracyThreshold
				};
			}
			else //from persisted
			{
				newDls = _userSettings.DeviceLocationSource as Internal.Core.DeviceLocation.SerialPortInfo;

				initArgs = new Internal.DesktopService.InitDeviceLocationArgs
				{
					SpatialReference = newDls?.SpatialReferenceXml,
					AntennaHeight = newDls != null ? newDls.AntennaHeight : 0,
					AccuracyThreshold = _userSettings.DeviceLocationProperties.AccuracyThreshold
				};
			}

			bool success;
			// A mock detector reports success without contacting a device.
			if (!DetectorService.IsMockDetector())
			{
				success = dls.InitDeviceLocationProvider(newDls?.GetURL(), initArgs);
			}
			else
			{
				success = true; //Just for the mock test
			}

			if (settings != null)
			{
				// Both checks compare against _userSettings, so they must run before CopyFrom.
				// Afterwards they would see no change.
				bool deviceSourceModified = Internal.Core.DeviceLocation.DeviceLocationUtil.IsDeviceLocationSourceModified(settings);
				bool devicePropertyModified = Internal.Core.DeviceLocation.DeviceLocationUtil.IsDeviceLocationPropertiesModified(settings);

				//Copy settings to persisted user settings
				_userSettings.CopyFrom(settings);

				if (deviceSourceModified)
				{
					DeviceLocation.Events.DeviceLocationSourceChangedEvent.Publish(new Events.DeviceLocationSourceChangedEventArgs(settings.DeviceLocationSource));
				}

				if(devicePropertyModified)
				{
					DeviceLocation.Events.DeviceLocationPropertiesUpdatedEvent.Publish(new Events.DeviceLocationPropertiesUpdatedEventArgs(settings.DeviceLocationProperties));
				}

				_userSettings.UpdateSettings();
			}

			// fire off events - we aren't doing anything different based on the state - but the apps might
            if (_userSettings.DeviceLocationSource != null)
            {
				// The selected state follows only whether a source is stored, even when
				// initialization failed.
				FrameworkApplication.State.Activate("esri_core_locationSourceSelectedState");
			}
			else
            {
                FrameworkApplication.State.Deactivate("esri_core_locationSourceSelectedState");
			}

            if (success)
            {
                // IsDeviceConnected reads this state, so a failed init makes the service report
                // disconnected while a source is still selected.
                FrameworkApplication.State.Activate("esri_core_locationSourceInitializedState");
			}
			else
            {
                FrameworkApplication.State.Deactivate("esri_core_locationSourceInitializedState");
			}
		}

		#endregion Internal APIs

		#region Listener API's

		/// <summary>
		/// Adding the same listener twice is a no-op. The returned task completes once Advise has
		/// run on the MCT, and Advise failures are swallowed.
		/// </summary>
		internal Task AddLocationServiceListener(Internal.Core.DeviceLocation.IDeviceLocationServiceListener listener)
		{
			if (_locationServiceListeners.Contains(listener))
			{
				return Task.CompletedTask;
			}
			_locationServiceListeners.Add(listener);

			//If this is not the first listener, subscription already exists
			if (_locationServiceListeners.Count != 1)
            {
				return Task.CompletedTask;
            }

			//Register for callbacks only with the first listener, to minimize unnecessary subscriptions
			var dls = CoreModule.Current.DeviceLocationListenerService;
			// If the listener service is missing when the first listener is added, no Advise
			// happens. Later adds don't retry, because the count is then above 1.
			if (dls == null)
			{
				return Task.CompletedTask;
			}

			//Call Advise on the MCT to prevent marshalling issues
			return QueuedTask.Run(() =>
			{
				try
				{
					(dls as Internal.Framework.Utilities.IDesktopServiceRegisterSync)?.Advise(this);
				}
				catch { }
			});
		}

		internal Task RemoveLocationServiceListener(Internal.Core.DeviceLocation.IDeviceLocationServiceListener listener)
		{
			// Removing an unknown listener changes nothing. Unadvise runs only once the count
			// reaches 0.
			_locationServiceListeners.Remove(listener);

			//If this is not the only listener - don't unsububscribe
			if (_locationServiceListeners.Count != 0)
            {
				return Task.CompletedTask;
            }

			var dls = CoreModule.Current.DeviceLocationListenerService;
			if (dls == null)
            {
				return Task.CompletedTask;
            }

			//Call Unadvise on the MCT to prevent marshalling issues
			return QueuedTask.Run(() =>
			{
				try
				{
					(dls as Internal.Framework.Utilities.IDesktopServiceRegisterSync)?.Unadvise();
				}
				catch { }
			});
		}

		#endregion

		#region IDeviceLocationService Members

		/// <summary>
		/// Connects to a GNSS device or receiver for location information.
		/// </summary>
		/// <param name="source">The DeviceLocationSource to connect to.</param>
		/// <param name="props">The DeviceLocationProperties to use while connected to DeviceLocationSource. Pass null to use defaults.</param>
		/// <exception cref="System.ArgumentNullException">source is null</exception>
		/// <exception cref="System.ArgumentException">source ComPort cannot be null</exception>
		/// <exception cref="System.ArgumentException">source ComPort is not valid</exception>
		public void Open(DeviceLocationSource source, DeviceLocationProperties props = null)
		{
			// Any source that isn't a serial-port source, including null, is reported as a null
			// argument.
			var dls = source as SerialPortDeviceLocationSource;
			if (dls == null)
			{
				throw new ArgumentNullException("source");
			}

			if (string.IsNullOrWhiteSpace(dls.ComPort))
			{
				throw new ArgumentException("DeviceLocationSource ComPort cannot be null");
			}

			// The port is checked before any settings are touched, so an invalid port leaves the
			// current connection as it is.
			if (!Internal.Core.DeviceLocation.DeviceLocationUtil.IsComPortValid(dls.ComPort))
			{
				throw new ArgumentException("DeviceLocationSource ComPort is not valid");
			}

			Internal.Core.DeviceLocation.SerialPortInfo newSource = null;
			// A SerialPortInfo is copy-constructed. A plain SerialPortDeviceLocationSource is
			// copied field by field. The caller's object is never stored, so editing it later has
			// no effect.
			if (source is Internal.Core.DeviceLocation.SerialPortInfo)
			{
				newSource = new Internal.Core.DeviceLocation.SerialPortInfo(source as Internal.Core.DeviceLocation.SerialPortInfo);
			}

			if (newSource == null)
			{
				newSource = new Internal.Core.DeviceLocation.SerialPortInfo
				{
					ComPort = dls.ComPort,
					BaudRate = dls.BaudRate,
					DataBits = dls.DataBits,
					Parity = dls.Parity,
					StopBits = dls.StopBits,
					SpatialReferenceXml = dls.SpatialReferenceXml,
					AntennaHeight = dls.AntennaHeight
				};
			}

			// The change is built on a copy. _userSettings must stay unchanged until
			// ReInitLocationProviderInternal has compared against it.
			var userSettings = new Internal.Core.DeviceLocation.DeviceLocationUserSettings(this._userSettings);
			userSettings.DeviceLocationSource = newSource;

			if (props != null)
            {
				userSettings.DeviceLocationProperties.CopyFrom(props);
			}

			// Runs synchronously, so Open must be called on the MCT.
			InternalInstance.ReInitLocationProviderInternal(userSettings);
		}

        /// <summary>
        /// Disconnects from a GNSS device or receiver.
        /// </summary>
        public void Close()
        {
            // Not connected includes a selected source whose init failed; in that case Close
            // leaves the stored source in place.
            if (!IsDeviceConnected())
            {
                return;
            }

            var userSettings = new Internal.Core.DeviceLocation.DeviceLocationUserSettings(this._userSettings);
			userSettings.DeviceLocationSource = null;

			InternalInstance.ReInitLocationProviderInternal(userSettings);
        }

		/// <summary>
		/// Updates the DeviceLocationSource
		/// </summary>
		/// <param name="source">The new DeviceLocationSource to use.</param>
		/// <remarks>
		/// Call Open to Connect and Close to Disconnect from a GNSS device or receiver. 
		/// This method is useful if you wish to update properties (Baud Rate, etc) on a connected DeviceLocationSource.
		/// Pass null to disconnect from connected DeviceLocationSource.
		/// </remarks>
		public void UpdateSource(DeviceLocationSource source)
        {
			// if the sources are the same there's nothing we need to do
			if (source == null)
            {
				if (_userSettings.DeviceLocationSource != null)
                {
					this.Close();
				}
			}
			else
			{
				// Value equality: a source with identical serial settings does not reopen. Open
				// without props keeps the current properties.
				if (!source.Equals(_userSettings.DeviceLocationSource))
				{
					this.Open(source);
				}
			}
        }

        /// <summary>
        /// Updates the DeviceLocationProperties
        /// </summary>
        /// <param name="props">The new properties to be used with a connected DeviceLocationSource.</param>
        /// <remarks>Call Open to Connect and Close to Disconnect from a GNSS device or receiver. This method is useful if you wish to update properties 
        /// (Baud Rate, etc) on a connected DeviceLocationSource.</remarks>
        public void UpdateProperties(DeviceLocationProperties props)
		{
			if (props == null)
				return;

            // Equal properties publish nothing.
            if (props.Equals(_userSettings.DeviceLocationProperties))
				return;

            // When connected, re-init publishes the properties event through its change detection.
            // When not connected, the event must be published here.
            if (IsDeviceConnected())
			{
                // this will also fire the event
                var settings = new Internal.Core.DeviceLocation.DeviceLocationUserSettings(this._userSettings);
				settings.DeviceLocationProperties.CopyFrom(props);
				InternalInstance.ReInitLocationProviderInternal(settings);
			}
			else
            {
                // directly publish the properties changed, since it won't otherwise be picked
				this._userSettings.DeviceLocationProperties.CopyFrom(props);
                DeviceLocation.Events.DeviceLocationPropertiesUpdatedEvent.Publish(new DeviceLocation.Events.DeviceLocationPropertiesUpdatedEventArgs(props));
			}
		}

        /// <summary>
        /// Determines whether device is connected via Open.
        /// </summary>
        /// <returns><b>True</b> if Open has been called with a valid connection.</returns>
        /// <remarks>This does not necessarily mean that a valid GGA message has been received.</remarks>
        public bool IsDeviceConnected()
		{
			// A stored source whose initialization failed still reads as disconnected.
			if (_userSettings.DeviceLocationSource == null)
			{
				return false;
			}

			return (FrameworkApplication.State.Contains("esri_core_locationSourceInitializedState"));
		}

		/// <summary>
		/// Gets the DeviceLocationSource.
		/// </summary>
		/// <returns>DeviceLocationSource</returns>
		public DeviceLocationSource GetSource()
		{
			if (!IsDeviceConnected())
				return null;

			// Returns a copy, so callers can't alter the stored source.
			return new Internal.Core.DeviceLocation.SerialPortInfo(_userSettings.DeviceLocationSource as Internal.Core.DeviceLocation.SerialPortInfo);
		}

		/// <summary>
		/// Gets the DeviceLocationProperties.
		/// </summary>
		/// <returns>DeviceLocationProperties</returns>
		public DeviceLocationProperties GetProperties()
		{
			// Returns a copy even when disconnected, so edits must go through UpdateProperties.
			return new DeviceLocationProperties(_userSettings.DeviceLocationProperties);
		}

		/// <summary>
		/// Gets latest Snapshot.
		/// </summary>
		/// <returns>Snapshot. Returns null if device is not connected.</returns>
		public Snapshot GetCurrentSnapshot()
		{
			if (!IsDeviceConnected())
				return null;

			return _snapshot;
		}

		#endregion IDeviceLocationService Members

		#region ILocationServiceListenerCallback Members

		/// <summary>
		/// Not exposed to the end-user.
		/// </summary>
		/// <param name="interop">pointer to the NMEASnapshot native code object</param>
		void Internal.DesktopService.IDeviceLocationListenerServiceCallback.OnDeviceLocationFieldChange(Internal.DesktopService.INMEASnapshotInterop interop)
		{
            //Ignore events that will take us into an unsafe or unneeded state
            if (_executingFieldChange)
            {
                return;
            }

            if (CoreModule.IsProjectOpening)
            {
                return;
            }
            
			// Stored even when no listener exists, so GetCurrentSnapshot stays current. Updates
			// are not stored while a project is opening or while listeners are running.
			_snapshot = new NMEASnapshot(interop);

			if (_locationServiceListeners.Count == 0)
            {
				return;
            }

			// Each listener call has its own try, so an exception in one listener does not skip
			// the listeners after it for this update.
			try
			{
				_executingFieldChange = true;

                //Copy to arry to avoid problems with changes to _locationServiceListeners while we are executing
                foreach (Internal.Core.DeviceLocation.IDeviceLocationServiceListener listener in _locationServiceListeners.ToArray())
                {
                    try
                    {
                        listener.OnDeviceLocationFieldChange((NMEASnapshot)_snapshot);
                    }
                    catch { }
                }
            }
			catch { }
			finally
			{
				_executingFieldChange = false;
			}
		}

		void Internal.DesktopService.IDeviceLocationListenerServiceCallback.OnDeviceLocationConnectionState(Internal.Framework.esriStreamingConnectionState state)
		{
			if (_locationServiceListeners.Count == 0)
				return;

			foreach (var listener in _locationServiceListeners.ToArray())
            {
				try
				{
					listener.OnDeviceLocationConnectionStateChange(state);
				}
				catch { }
            }
		}

		#endregion ILocationServiceListenerCallback Members

		#region IDeviceLocationLogger Members

		#region IDeviceLocationLogger Members

		/// <summary>
		/// The status of continously logging the GPS positions.
		/// </summary>
		/// <returns>True is currently logging.</returns>
		public bool IsLogging
        {
            get
            {
                // Logging state comes from the device location dock pane. It is false when that
                // pane hasn't been created or doesn't implement the logger.
                if (!FrameworkApplication.DockPaneManager.IsDockPaneCreated(Internal.Core.DeviceLocation.DeviceLocationContentProvider.DAMLID))
                {
                    return false;
                }

                var dockPaneContentProvider = FrameworkApplication.DockPaneManager.Find(Internal.Core.DeviceLocation.DeviceLocationContentProvider.DAMLID) as Internal.Core.DeviceLocation.IDeviceLocationLogger;
                if (dockPaneContentProvider == null)
                {
                    return false;
                }

                return dockPaneContentProvider.IsLogging;
            }
        }

        /// <summary>
        /// The logging target that will be queried when IsLogging is true. This FeatureClass will be disposed once the DeviceLocationService no longer needs it.
        /// </summary>
        /// <returns>Target feature class that the LogRecord will be written to.</returns>
        public ArcGIS.Core.Data.FeatureClass QueryLoggingTarget()
		{
            if (!FrameworkApplication.DockPaneManager.IsDockPaneCreated(Internal.Core.DeviceLocation.DeviceLocationContentProvider.DAMLID))
            {
                return null;
            }

            var dockPaneContentProvider = FrameworkApplication.DockPaneManager.Find(Internal.Core.DeviceLocation.DeviceLocationContentProvider.DAMLID) as Internal.Core.DeviceLocation.IDeviceLocationLogger;
            if (dockPaneContentProvider == null)
            {
                return null;
            }

            return dockPaneContentProvider.QueryLoggingTarget();
        }

		#endregion IDeviceLocationLogger Members

		#endregion // IDeviceLocationLogger Members
	}

	/// <summary>Represents a DeviceLocationSource.</summary>
	/// <remarks>DeviceLocationSource contains information about the GNSS device or receiver to connect to.</remarks>
	public class DeviceLocationSource : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		/// <summary>
		/// Constructor for DeviceLocationSource.
		/// </summary>
		internal DeviceLocationSource()
		{
		}

		internal virtual string GetURL()
		{
			return null;
		}

		public virtual ArcGIS.Core.Geometry.SpatialReference GetSpatialReference()
        {
			return Internal.Core.DeviceLocation.DeviceLocationUtil.GetDefaultDeviceLocationSpatialReference();
		}

		public virtual void SetSpatialReference(ArcGIS.Core.Geometry.SpatialReference sr)
        {
        }
	}

	/// <summary>Represents a DeviceLocationSource of type COM.</summary>
	/// <remarks>DeviceLocationSource contains information about the GNSS device or receiver to connect to.</remarks>
	public class SerialPortDeviceLocationSource : DeviceLocationSource, IEquatable<SerialPortDeviceLocationSource>
	{
		/// <summary>
		/// Constructor for SerialPortDeviceLocationSource.
		/// </summary>
		public SerialPortDeviceLocationSource() : base() { }

		private string _comPort = null;
		/// <summary>
		/// Defaults for a new source: 38400 baud, 8 data bits, no parity, one stop bit.
		/// </summary>
		int _baudRate = 38400;
		int _dataBits = 8;
		Parity _parity = Parity.None;
		StopBits _stopBits = StopBits.One;

		string _srXml = null;

		ArcGIS.Core.Geometry.SpatialReference _sr = null;

		double _antennaHeight = 0;

		internal override string GetURL()
		{
			// An empty port gives an empty string, whereas the base class returns null.
			if (string.IsNullOrEmpty(this.ComPort))
            {
				return string.Empty;
            }

			string retVal = string.Format("COM://{0}", this.ComPort.Substring(3));
			string urlParams = string.Empty;

			// A zero or negative baud rate is sent as 4800.
			if (this.BaudRate > 0)
            {
				urlParams = string.Format("baud_rate={0}", this.BaudRate);
			}
            else
            {
				urlParams = string.Format("baud_rate={0}", 4800);
			}

            // Zero or negative data bits leave data_bits out of the URL.
            if (this.DataBits > 0)
			{
                if (!string.IsNullOrEmpty(urlParams))
                {
					urlParams += "&";
                }

				urlParams += string.Format("data_bits={0}", this.DataBits);
			}

            if (!string.IsNullOrEmpty(urlParams))
            {
				urlParams += "&";
            }

			// Stop bits go out as the enum's integer value, while parity goes out as the enum
			// name.
			urlParams += string.Format("stop_bits={0}", Convert.ToInt32(StopBits));
            urlParams += string.Format("&parity={0}", this.Parity);
            urlParams += "&flow_control=None";

            if (!string.IsNullOrEmpty(urlParams))
            {
                retVal += string.Format("?{0}", urlParams);
            }

			return retVal;
		}

		/// <summary>
		/// A cached reference returns on any thread. Building it from XML requires the MCT.
		/// </summary>
		public override ArcGIS.Core.Geometry.SpatialReference GetSpatialReference()
		{
			if (_sr != null)
				return _sr;

			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			if (!string.IsNullOrEmpty(_srXml))
            {
				var cimsr = ArcGIS.Desktop.Internal.Models.Utilities.Util.DeserializeCIMObject<ArcGIS.Core.Internal.CIM.SpatialReference>(_srXml);
				if (cimsr != null)
                {
					_sr = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreSpatialReference(cimsr);
				}
			}
			
			//When not set, default to WGS84
			if (_sr == null)
            {
				// Empty XML, or XML that doesn't deserialize, falls back to WGS84, and the
				// fallback is cached.
				_sr = ArcGIS.Core.Geometry.SpatialReferences.WGS84;
            }

			return _sr;
		}

        /// <summary>
        /// Keeps the object and its XML in step. A null reference clears the XML, so the next Get
        /// returns WGS84.
        /// </summary>
        public override void SetSpatialReference(ArcGIS.Core.Geometry.SpatialReference sr)
        {
            _sr = sr;
            _srXml = _sr?.ToXml();
            this.NotifyPropertyChanged(nameof(SpatialReferenceXml));
        }

        /// <summary>Gets or sets the com port to connect to.</summary>
        public string ComPort
		{
			get
			{
				return this._comPort;
			}
			set
			{
				this.SetProperty(ref _comPort, value, () => this.ComPort);
			}
		}

		/// <summary>Gets or sets the baud rate of the serial connection.</summary>
		public int BaudRate
		{
			get
			{
				return this._baudRate;
			}
			set
			{
				this.SetProperty(ref _baudRate, value, () => this.BaudRate);
			}
		}

		/// <summary>Gets or sets the number of data bits of the serial connection.</summary>
		public int DataBits
		{
			get
			{
				return this._dataBits;
			}
			set
			{
				this.SetProperty(ref _dataBits, value, () => this.DataBits);
			}
		}

		/// <summary>Gets or sets the parity of the serial connection.</summary>
		public Parity Parity
		{
			get
			{
				return this._parity;
			}
			set
			{
				this.SetProperty(ref _parity, value, () => this.Parity);
			}
		}

		/// <summary>Gets or sets the stop bit of the serial connection.</summary>
		public StopBits StopBits
		{
			get
			{
				return this._stopBits;
			}
			set
			{
				this.SetProperty(ref _stopBits, value, () => this.StopBits);
			}
		}

		/// <summary>Gets or sets the height of the antenna on the GNSS device or receiver.</summary>
		/// <remarks>Value includes the height of the metal ground plane beneath the antenna.</remarks>
		public double AntennaHeight
		{
			get { return this._antennaHeight; }
			set
			{
				this.SetProperty(ref this._antennaHeight, value, () => this.AntennaHeight);
			}
		}

		/// <summary>
		/// Persisted through Newtonsoft as XML. The SpatialReference object itself is not
		/// serialized.
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		internal string SpatialReferenceXml
		{
			get
			{
				return this._srXml;
			}
			set
			{
				this.SetProperty(ref _srXml, value, () => this.SpatialReferenceXml);
				// Drops the cached reference so the next Get rebuilds it from the new XML.
				this._sr = null;
			}
		}

        public override bool Equals(object obj)
        {
            return Equals(obj as SerialPortDeviceLocationSource);
        }

        /// <summary>
        /// Delegates to ==, so equality is by value, not by reference.
        /// </summary>
        public bool Equals(SerialPortDeviceLocationSource other)
        {
            return this == other;
        }

        /// <summary>
        /// Uses the same seven fields as ==, and the two must stay in step. The hash changes when
        /// any property changes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -484332743;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_comPort);
            hashCode = hashCode * -1521134295 + _baudRate.GetHashCode();
            hashCode = hashCode * -1521134295 + _dataBits.GetHashCode();
            hashCode = hashCode * -1521134295 + _parity.GetHashCode();
            hashCode = hashCode * -1521134295 + _stopBits.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_srXml);
            hashCode = hashCode * -1521134295 + _antennaHeight.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Objects of different runtime types, such as SerialPortInfo and the base class, are never
        /// equal even when every field matches.
        /// </summary>
        public static bool operator ==(SerialPortDeviceLocationSource x, SerialPortDeviceLocationSource y)
        {
            if (x is null && y is null)
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            //Reference equality
            if (ReferenceEquals(x, y))
                return true;

            //Type
            if (x.GetType() != y.GetType())
                return false;

            // Antenna height is compared with exact double equality.
            return x._comPort == y._comPort
                && x._baudRate == y._baudRate
                && x._dataBits == y._dataBits
                && x._parity == y._parity
                && x._stopBits == y._stopBits
                && x._srXml == y._srXml
                && x._antennaHeight == y._antennaHeight;
        }

        public static bool operator !=(SerialPortDeviceLocationSource x, SerialPortDeviceLocationSource y)
        {
            return !(x == y);
        }
    }
}
