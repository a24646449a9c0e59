using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core.DeviceLocation;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core.DeviceLocation
{
    /// <summary>
    /// A location snapshot read from an NMEA device.
    /// </summary>
    public sealed class NMEASnapshot : Snapshot
    {
        #region Member Variables
        /// <summary>
        /// Cached result of GetPositionAsMapPoint; once set it is returned even if the spatial
        /// reference setting later changes.
        /// </summary>
        private MapPoint _point;

        // Member variables that might be null
        private double? _longitude;
        private double? _latitude;
        private double? _altitude;
        private double? _effectiveZ;
        private DateTime? _dateTime;
        private double? _speedOverGround;
        private double? _courseOverGround;
        private double? _hDOP;
        private double? _vDOP;
        private double? _pDOP;
        private QualityIndicator? _ggaQualityIndicator;
        private double? _geoidSeparation;
        private double? _differentialRecordAge;
        private int? _stationId;
        private double? _horizontalAccuracy;
        private double? _verticalAccuracy;
        private int? _numSatelliteVehiclesInUse;
        private int? _numSatelliteVehiclesInView;
        private double? _averageSNR;
        private bool? _meetsAccuracyThreshold;
        private List<SatelliteVehicle> _satelliteVehicles;
        #endregion

        private NMEASnapshot()
        { }

        /// <summary>
        /// Every field stays null unless the matching TryGet call succeeds, so null means the
        /// device gave no value.
        /// </summary>
        internal NMEASnapshot(Internal.DesktopService.INMEASnapshotInterop interop)
        {
            // The scratch variables are reused across calls; a value is kept only when its TryGet
            // returns true.
            double dblVal = 0, dblVal2 = 0;
            int intVal = 0;

            Internal.DesktopService.WKSPoint point = new Internal.DesktopService.WKSPoint() { X = 0, Y = 0 };
            if (interop.TryGetLocation(ref point))
            {
                _longitude = point.X;
                _latitude = point.Y;
            }
            // The effective Z, not the orthometric height, becomes Position's Z.
            if (interop.TryGetEffectiveZ(ref dblVal))
            {
                _effectiveZ = dblVal;
            }
            if (interop.TryGetOrthometricHeight(ref dblVal))
            {
                _altitude = dblVal;
            }
            if (interop.TryGetAccuracy(ref dblVal, ref dblVal2))
            {
                HorizontalAccuracy = dblVal;
                VerticalAccuracy = dblVal2;
            }
            if (interop.TryGetDateTime(ref dblVal))
            {
                // The device time arrives as an OLE Automation date, for example 45000.5 is noon
                // on that day.
                _dateTime = System.DateTime.FromOADate(dblVal);
            }
            if (interop.TryGetHDOP(ref dblVal))
            {
                _hDOP = dblVal;
            }
            if (interop.TryGetVDOP(ref dblVal))
            {
                _vDOP = dblVal;
            }
            if (interop.TryGetPDOP(ref dblVal))
            {
                _pDOP = dblVal;
            }
            if (interop.TryGetSpeedOverGround(ref dblVal))
            {
                _speedOverGround = dblVal;
            }
            if (interop.TryGetGGAQualityIndicator(ref intVal))
            {
                // The raw integer is cast without a range check, so a value with no named enum
                // member can be stored.
                _ggaQualityIndicator = (Core.DeviceLocation.QualityIndicator)intVal;
            }
            if (interop.TryGetCourseOverGround(ref dblVal))
            {
                _courseOverGround = dblVal;
            }
            if (interop.TryGetStationId(ref intVal))
            {
                _stationId = intVal;
            }
            if (interop.TryGetDifferentialRecordAge(ref dblVal))
            {
                _differentialRecordAge = dblVal;
            }
            if (interop.TryGetNumSatelliteVehiclesInUse(ref intVal))
            {
                _numSatelliteVehiclesInUse = intVal;
            }
            if (interop.TryGetNumSatelliteVehiclesInView(ref intVal))
            {
                _numSatelliteVehiclesInView = intVal;
            }
            if (interop.TryGetAverageSNR(ref dblVal))
            {
                _averageSNR = dblVal;
            }
            if (interop.TryGetGeoidSeparation(ref dblVal))
            {
                _geoidSeparation = dblVal;
            }
            bool val = false;
            if (interop.TryGetMeetsAccuracyThreshold(ref val))
            {
                _meetsAccuracyThreshold = val;
            }

            // Always created, so SatelliteVehicles is empty, never null, when no satellites are
            // reported.
            _satelliteVehicles = new List<Internal.Core.DeviceLocation.SatelliteVehicle>();
            if (_numSatelliteVehiclesInView.HasValue &&
                _numSatelliteVehiclesInView.Value > 0)
            {
                // Indexes run from 0 to count minus 1; a satellite whose lookup fails is skipped,
                // so the list can be shorter than NumSatelliteVehiclesInView.
                for (uint i = 0; i < _numSatelliteVehiclesInView.Value; i++)
                {
                    uint uintVal = 0;
                    double dblElevation = 0.0, dblAzimuth = 0.0;
                    uint uintStatus = 0;
                    if (interop.TryGetSatelliteVehicle(i, ref uintVal, ref dblElevation, ref dblAzimuth, ref uintStatus))
                    {
                        _satelliteVehicles.Add(new Internal.Core.DeviceLocation.SatelliteVehicle((int)uintVal, dblElevation, dblAzimuth, (int)uintStatus));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the position as a projected map point.
        /// </summary>
        /// <returns>Position as a MapPoint</returns>
        public override MapPoint GetPositionAsMapPoint()
        {
            // Returns the cached point so the spatial reference is resolved only once per
            // snapshot.
            if (_point != null)
                return _point;
            Coordinate3D? location = this.Position;
            if (!location.HasValue)
                return null;
            // Checks the calling thread before geometry work; the exception it raises is thrown
            // outside the try below.
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            try
            {
                // The configured source's spatial reference wins; the default is used when there
                // is no source or it returns null.
                SpatialReference spatialRef = null;
                var deviceLocationSource = DeviceLocationService.InternalInstance.UserSettings.DeviceLocationSource;
                if(deviceLocationSource != null)
                {
                    spatialRef = deviceLocationSource.GetSpatialReference();
                }
                if (spatialRef == null)
                {
                    spatialRef = DeviceLocationUtil.GetDefaultDeviceLocationSpatialReference();
                }


                // Any exception while projecting is swallowed, so the result is null and the next
                // call tries again.
                _point = location.Value.ToMapPoint(spatialRef);
            }
            catch (Exception) { }
            return _point;
        }

        #region Properties
        /// <summary>
        /// Get: Position (lat/long/alt) stored as a coordinate3D.
        /// </summary>
        public override Coordinate3D? Position
        {
            get
            {
                // Both coordinates are required; a missing effective Z becomes 0.0 rather than
                // making Position null.
                if (_longitude.HasValue && _latitude.HasValue)
                    return new Coordinate3D(_longitude.Value, _latitude.Value, _effectiveZ.HasValue ? _effectiveZ.Value : 0.0);
                return null;
            }
        }

        /// <summary>
        /// Get: Estimated horizontal accuracy (in meters)
        /// </summary>
        public override double? HorizontalAccuracy
        {
            get { return _horizontalAccuracy; }
            internal set { _horizontalAccuracy = value; }
        }
        /// <summary>
        /// Get: Estimated vertical accuracy (in meters)
        /// </summary>
        public override double? VerticalAccuracy
        {
            get { return _verticalAccuracy; }
            internal set { _verticalAccuracy = value; }
        }

        /// <summary>
        /// Get: Longitude (decimal degrees)
        /// </summary>
        public double? Longitude
        {
            get { return _longitude; }
        }

        /// <summary>
        /// Get: Latitude (decimal degrees)
        /// </summary>
        public double? Latitude
        {
            get { return _latitude; }
        }

        /// <summary>
        /// Get: Orthometric height
        /// </summary>
        public double? Altitude
        {
            get { return _altitude; }
        }

        /// <summary>
        /// Get: Date and Time for this location
        /// </summary>
        public DateTime? DateTime
        {
            get { return _dateTime; }
        }

        /// <summary>
        /// Get: Speed above ground in knots.
        /// </summary>
        public double? SpeedOverGround
        {
            get { return _speedOverGround; }
        }

        /// <summary>
        /// Get: Track angle (course over ground).
        /// </summary>
        public double? CourseOverGround
        {
            get { return _courseOverGround; }
        }

        /// <summary>
        /// Get: the Horizontal Dilution of Precision
        /// </summary>
        public double? HDOP
        {
            get { return _hDOP; }
        }

        /// <summary>
        /// Get: the Vertical Dilution of Precision
        /// </summary>
        public double? VDOP
        {
            get { return _vDOP; }
        }

        /// <summary>
        /// Get: the Positional Dilution of Precision
        /// </summary>
        public double? PDOP
        {
            get { return _pDOP; }
        }

        /// <summary>
        /// Get: the GGA Quality Indicator
        /// </summary>
        public QualityIndicator? GGAQualityIndicator
        {
            get { return _ggaQualityIndicator; }
        }

        /// <summary>
        /// Get: GeoidSeparation
        /// </summary>
        internal double? GeoidSeparation
        {
            get { return _geoidSeparation; }
        }

        /// <summary>
        /// the time in seconds since the last Type 1 or Type 9 update
        /// </summary>
        internal double? DifferentialRecordAge
        {
            get { return _differentialRecordAge; }
        }

        /// <summary>
        /// the base Station ID Number
        /// </summary>
        internal int? StationId
        {
            get { return _stationId; }
        }

        /// <summary>
        /// Get: the number of satellites used to derive location (from GSA)
        /// </summary>
        public int? NumSatelliteVehiclesInUse
        {
            get { return this._numSatelliteVehiclesInUse; }
        }

        /// <summary>
        /// Get: the total number of GSV satellites in view
        /// </summary>
        public int? NumSatelliteVehiclesInView
        {
            get { return this._numSatelliteVehiclesInView; }
        }
        
        /// <summary>
        /// Get: the Average SNR
        /// </summary>
        public double? AverageSNR
        {
            get { return this._averageSNR; }
        }

        /// <summary>
        /// Get: defines if the Accuracy Threshold is met (always true is the Accuracy Threshold isn't set, or the Horizontal accuracy isn't defined)
        /// </summary>
        public bool? MeetsAccuracyThreshold
        {
            get { return this._meetsAccuracyThreshold; }
        }

        /// <summary>
        /// Get: List of individual SatelliteVehicle instances for all Satellite Vehiclesin view
        /// </summary>
        public IList<Internal.Core.DeviceLocation.SatelliteVehicle> SatelliteVehicles
        {
            get { return this._satelliteVehicles; }
        }
        #endregion 
    }
}
