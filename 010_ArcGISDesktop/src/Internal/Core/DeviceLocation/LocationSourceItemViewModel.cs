/*
 * Represents serial GNSS location sources as list items. The base item wraps a SerialPortInfo
 * model and probes its port, moving the status from Detecting to Ready or DetectionFailed. On
 * success it enriches the model once with caption, device id, display name and hardware id from a
 * fresh lookup. Two subclasses are placeholder rows, a None choice and a looking-for-devices row,
 * that never probe and override their status text, enablement and visibility. A base item is
 * visible only when user-added or in the Ready or None state, so ports that are still detecting or
 * that failed stay hidden.
 */
using System;
using System.IO.Ports;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public class LocationSourceItemViewModel : ViewModelBase
	{
        /// <summary>
        /// Checked by FetchDisplayName before and after the lookup, so a disposed item does not
        /// write to its model.
        /// </summary>
        private bool _isDisposed;
        private string _tootTip;
        private bool _isModified;
        private bool _isUserAddedDevice;
        /// <summary>
        /// Makes the extra port lookup run at most once per item; passing true to the constructor
        /// skips it entirely.
        /// </summary>
        private bool _displayNameFetched;
        private GNSSDeviceType _deviceType;
        /// <summary>
        /// New items start as Detecting, which keeps base items hidden until a probe succeeds.
        /// </summary>
        private GNSSStatus _deviceStatus = GNSSStatus.Detecting;

        # region constructor

        /// <summary>
        /// Lets subclasses supply their own Model instead of a real port.
        /// </summary>
        protected LocationSourceItemViewModel() { }

        /// <summary>
        /// spi must be non-null. The tooltip is copied from DisplayName here and is not refreshed
        /// when FetchDisplayName later changes that name.
        /// </summary>
        public LocationSourceItemViewModel(SerialPortInfo spi, bool displayNameFetched = false) 
        {
            Model = spi;
            ToolTip = spi.DisplayName;
            _displayNameFetched = displayNameFetched;
        }

        #endregion

        #region Dispose code

        /// <summary>
        /// Dispose only sets _isDisposed, whatever the argument.
        /// </summary>
        ~LocationSourceItemViewModel() => Dispose(true);

        internal void Dispose(bool garbageCollection = false)
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
        }
        #endregion

        /// <summary>
        /// Blocking probe using the port's stored settings, with a timeout of 1000. The active port
        /// is treated as Ready without probing. Name lookup happens only on a Ready outcome, and it
        /// is skipped if the progressor's token is cancelled.
        /// </summary>
        internal virtual void DetectGNSSStatus(BackgroundProgressorSource bps)
        {
            if (SerialPortInfo == null) 
            {
                return;
            }

            DeviceStatus = GNSSStatus.Detecting;

            if (!string.IsNullOrEmpty(ActiveComPort) &&
                string.Equals(ActiveComPort, SerialPortInfo.ComPort, StringComparison.InvariantCultureIgnoreCase)) 
            {
                FetchDisplayName(bps?.CancellationTokenSource);
                DeviceStatus = GNSSStatus.Ready;
                return;
            }

            var (detectSucceeded, _) = DeviceLocationService.InternalInstance.DetectorService.Detect(SerialPortInfo.ComPort,
                bps, 
                SerialPortInfo.BaudRate, 
                SerialPortInfo.DataBits,
                SerialPortInfo.Parity, 
                SerialPortInfo.StopBits,
                1000);

            if (detectSucceeded)
            {
                FetchDisplayName(bps?.CancellationTokenSource);
                DeviceStatus = GNSSStatus.Ready;
            }
            else
            {
                DeviceStatus = GNSSStatus.DetectionFailed;
            }
        }

        internal string ActiveComPort { get; set; }

        /// <summary>
        /// Copies only the non-empty fields of a fresh SerialPortInfo for the same COM port onto
        /// the model; DeviceType is updated only when a PnP device id is found.
        /// </summary>
        internal void FetchDisplayName(System.Threading.CancellationTokenSource cts = null)
        {
            if (_isDisposed)
            {
                return;
            }
            if (cts != null && cts.IsCancellationRequested)
            {
                return;
            }
            if (!_displayNameFetched)
            {
                // The flag is set before the lookup, so a lookup that is cancelled or returns null
                // is never retried for this item.
                _displayNameFetched = true;
                SerialPortInfo spiMoreInfo = DeviceLocationUtil.CreateSerialPortInfo(this.SerialPortInfo.ComPort);
                if (_isDisposed)
                {
                    return;
                }
                // Cancellation is checked again because the lookup may take long enough for
                // cancellation or disposal to happen meanwhile.
                if (cts != null && cts.IsCancellationRequested)
                {
                    return;
                }
                if (spiMoreInfo != null)
                {
                    if (!string.IsNullOrEmpty(spiMoreInfo.Caption))
                    {
                        this.SerialPortInfo.Caption = spiMoreInfo.Caption;
                    }
                    if (!string.IsNullOrEmpty(spiMoreInfo.PNPDeviceId))
                    {
                        this.SerialPortInfo.PNPDeviceId = spiMoreInfo.PNPDeviceId;
                        this.DeviceType = spiMoreInfo.GetDeviceType();
                    }
                    if (!string.IsNullOrEmpty(spiMoreInfo.DisplayName))
                    {
                        this.SerialPortInfo.DisplayName = spiMoreInfo.DisplayName;
                    }
                    if (!string.IsNullOrEmpty(spiMoreInfo.HardwareId))
                    {
                        this.SerialPortInfo.HardwareId = spiMoreInfo.HardwareId;
                    }
                }
            }
        }

        /// <summary>
        /// Null when Model is not a SerialPortInfo.
        /// </summary>
        public SerialPortInfo SerialPortInfo
        {
            get { return Model as SerialPortInfo; }
        }
        public string ToolTip
        {
            get { return _tootTip; }
            set
            {
                SetProperty(ref _tootTip, value, () => ToolTip);
            }
        }

        /// <summary>
        /// Maps Detecting, Ready and DetectionFailed to their resource strings; any other status,
        /// such as None, shows NoDeviceSelected.
        /// </summary>
        public virtual string DeviceStatusString 
        {
            get 
            {
                if (_deviceStatus == GNSSStatus.Detecting) 
                {
                    return DeviceLocationRes.Detecting;
                }
                else if (_deviceStatus == GNSSStatus.Ready)
                {
                    return DeviceLocationRes.DeviceReady;
                }
                else if (_deviceStatus == GNSSStatus.DetectionFailed)
                {
                    return DeviceLocationRes.DetectionFailed;
                }
                return DeviceLocationRes.NoDeviceSelected;
            }
        }

        public GNSSStatus DeviceStatus
        {
            get { return _deviceStatus; }
            set
            {
                SetProperty(ref _deviceStatus, value, () => DeviceStatus);
                // Both DeviceStatusString and IsVisible derive from the status, so the bindings
                // are told to re-read them.
                this.NotifyPropertyChanged("DeviceStatusString");
                this.NotifyPropertyChanged("IsVisible");
            }
        }

        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                SetProperty(ref _isModified, value, () => IsModified);
            }
        }

        public bool IsUserAddedDevice
        {
            get { return _isUserAddedDevice; }
            set
            {
                SetProperty(ref _isUserAddedDevice, value, () => IsUserAddedDevice);
                // IsVisible depends on this flag, so it is re-announced too.
                this.NotifyPropertyChanged("IsVisible");
            }
        }

        public GNSSDeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                SetProperty(ref _deviceType, value, () => DeviceType);
            }
        }

        public virtual bool IsEnabled 
        {
            get { return true; }
        }

        /// <summary>
        /// For example, a failed port that the user added stays visible, while the same port found
        /// by scanning is hidden.
        /// </summary>
        public virtual bool IsVisible
        {
            get 
            {
                return _isUserAddedDevice || _deviceStatus == GNSSStatus.Ready || _deviceStatus == GNSSStatus.None;
            }
        }
	}

    /// <summary>
    /// The no-device choice: its None status keeps it visible and enabled, and it never probes.
    /// </summary>
    public class NoneLocationSourceViewModel : LocationSourceItemViewModel 
    {
        public NoneLocationSourceViewModel() 
        {
            DeviceStatus = GNSSStatus.None;
            Model = new SerialPortInfo() {DisplayName = DeviceLocationRes.None};
        }
        public override string DeviceStatusString 
        {
            get { return DeviceLocationRes.NoDeviceSelected; }
        }

        internal override void DetectGNSSStatus(BackgroundProgressorSource bps)
        {
            //Do nothing
        }
    }

    /// <summary>
    /// Row shown only while a device search runs, controlled by IsDetecting rather than by status;
    /// it cannot be selected and never probes.
    /// </summary>
    public class DetectingLocationSourceViewModel : LocationSourceItemViewModel 
    {
        private bool _isDetecting;
        public DetectingLocationSourceViewModel()
        {
            // The status set here has no effect on visibility, because IsVisible is overridden
            // below.
            DeviceStatus = GNSSStatus.None;
            Model = new SerialPortInfo() { DisplayName = DeviceLocationRes.LookingForDevices };
        }
        public bool IsDetecting 
        {
            get { return _isDetecting; }
            set 
            {
                SetProperty(ref _isDetecting, value, ()=>IsDetecting);
                this.NotifyPropertyChanged("IsVisible");
            }
        }
        public override string DeviceStatusString
        {
            get { return DeviceLocationRes.DetectingDevicesMessage; }
        }
        public override bool IsEnabled
        {
            get { return false; }
        }
        public override bool IsVisible 
        {
            get { return _isDetecting; }
        }

        internal override void DetectGNSSStatus(BackgroundProgressorSource bps)
        {
            //Do nothing
        }
    }
}
