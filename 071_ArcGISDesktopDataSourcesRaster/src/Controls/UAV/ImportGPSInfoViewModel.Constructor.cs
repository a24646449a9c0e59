/*
 * Builds the view model that edits a set of orientation parameters for importing GPS or frame
 * data. The constructor wraps the given native property set in an observable object and clears a
 * group of helper entries. It publishes lookup tables for angle formats and units through that
 * wrapper. It then fills in defaults only for keys that are still null, so any values the set
 * already carries are kept. Further reads and writes in this class go through the observable
 * wrapper, not the raw set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Column names for GPS position records: image identifier, latitude, longitude and
        /// altitude.
        /// </summary>
        private readonly List<string> _gpsFields = new List<string>(new string[]
        {
                "ImageID",
                "Lat",
                "Lon",
                "Alt"
        });

        /// <summary>
        /// Column names for frame records: camera, image name and perspective centre coordinates.
        /// </summary>
        private readonly List<string> _framesFields = new List<string>(new string[]
        {
          "CameraID",
          "Name",
          "PerspectiveX",
          "PerspectiveY",
          "PerspectiveZ"
        });

        private readonly List<string> _ioFields = new List<string>(new string[]
        {
          "Omega",
          "Phi",
          "Kappa"
        });

        /// <summary>
        /// Column names for the standard deviations of the three positions and the three angles.
        /// </summary>
        private readonly List<string> _stdFields = new List<string>(new string[]
        {
          "StdX",
          "StdY",
          "StdZ",
          "StdOmega",
          "StdPhi",
          "StdKappa"
        });

        private readonly List<string> _optionalFields = new List<string>(new string[]
        {
          "CameraID",
          "FCS",
          "StripNum"
        });

        /// <summary>
        /// Maps each orientation angle format to its localized display text, so the view can show
        /// labels for the enum values.
        /// </summary>
        private readonly Dictionary<esriOrientationAngleFormat, string> _orientationAngleFmts = new Dictionary<esriOrientationAngleFormat, string>(new KeyValuePair<esriOrientationAngleFormat, string>[]
        {
          new KeyValuePair<esriOrientationAngleFormat, string>(esriOrientationAngleFormat.OPK, RasterResources.OrientationAngleFmtOPK),
          new KeyValuePair<esriOrientationAngleFormat, string>(esriOrientationAngleFormat.POK, RasterResources.OrientationAngleFmtPOK),
          new KeyValuePair<esriOrientationAngleFormat, string>(esriOrientationAngleFormat.RPY_FixedWing, RasterResources.OrientationAngleFmtRPKFW),
          new KeyValuePair<esriOrientationAngleFormat, string>(esriOrientationAngleFormat.RPY_Rotary, RasterResources.OrientationAngleFmtRPKROT)
        });

        /// <summary>
        /// Maps each angle unit to its localized display label.
        /// </summary>
        private readonly Dictionary<esriAngleUnit, string> _angleUnits = new Dictionary<esriAngleUnit, string>(new KeyValuePair<esriAngleUnit, string>[]
        {
          new KeyValuePair<esriAngleUnit, string>(esriAngleUnit.Degrees, RasterResources.AngleUnitDegrees),
          new KeyValuePair<esriAngleUnit, string>(esriAngleUnit.Gons, RasterResources.AngleUnitGons),
          new KeyValuePair<esriAngleUnit, string>(esriAngleUnit.Radians, RasterResources.AngleUnitRadians)
        });

        public ImportGPSInfoViewModel(INativePropertySet orientationParameters, esriOrientationMode mode, Func<Task> OnOKHandler = null)
        {
            // With a null property set the constructor returns early, leaving the mode, handler
            // and OrientationParameters unassigned.
            if (orientationParameters == null)
                return;
            this._mode = mode;
            this._orientationParams = orientationParameters;
            this._onOkHandler = OnOKHandler;
            this.OrientationParameters = OrthoUtils.MakeObservable(this._orientationParams, ONPSWSyncMode.Implicit);
            this.OrientationParameters.NotificationInfo = new NotificationInfo(true);
            // These helper entries are reset to null on every construction, whatever the set held
            // before.
            this.OrientationParameters.GPSFilePropInfo = (object)null;
            this.OrientationParameters.Delimiters = (object)null;
            this.OrientationParameters.FlightHeightOptions = (object)null;
            this.OrientationParameters.SpatialRefPropInfo = (object)null;
            this.OrientationParameters.CSTransformationsPropInfo = (object)null;
            this.OrientationParameters.OrientationAngleFormats = this._orientationAngleFmts;
            this.OrientationParameters.AngleUnits = this._angleUnits;
            // In EditGPS mode GPS import is turned off, so the default-seeding block below is
            // skipped.
            this.OrientationParameters.CanImportGPSInfo = this._mode != esriOrientationMode.EditGPS;
            this.OrientationParameters.CanImportFrames = this.IsImportingFrames;
            // This checks the original native set for the key, not the wrapper.
            this.OrientationParameters.CanDefineGTs = orientationParameters.ContainsKey("HorizontalGeoTransformations");
            if (this.OrientationParameters.CanImportGPSInfo)
            {
                this.OrientationParameters.LoadOrientationInfo = this.IsImportingFrames;
                // Each default is written only when the current value is null, so values that are
                // already set survive reopening the view.
                if (this.OrientationParameters["ConsecutiveDelimiters"] == null)
                    this.OrientationParameters.ConsecutiveDelimiters = false;
                if (this.OrientationParameters["FieldMappings"] == null)
                    this.OrientationParameters.FieldMappings = (object)null;
                if (this.OrientationParameters["SampleRecord"] == null)
                    this.OrientationParameters.SampleRecord = (object)null;
                // When no line count is stored yet, it defaults to 1.
                if (this.OrientationParameters["NumLines"] == null)
                    this.OrientationParameters.NumLines = 1;
            }
            // These flight-height defaults are seeded in every mode, including EditGPS.
            if (this.OrientationParameters["FlightHeightOption"] == null)
                this.OrientationParameters.FlightHeightOption = 0;
            if (this.OrientationParameters["ShowEstimatedFlightHeight"] == null)
                this.OrientationParameters.ShowEstimatedFlightHeight = false;
            if (this.OrientationParameters["ProvideEstimatedFlightHeight"] == null)
                this.OrientationParameters.ProvideEstimatedFlightHeight = false;
            // The reference-direction entries are cleared every time, and the busy flag starts as
            // false.
            this.OrientationParameters.GPSLongitudeRefDirections = (object)null;
            this.OrientationParameters.GPSLatitudeRefDirections = (object)null;
            this.OrientationParameters.GPSAltitudeRefDirections = (object)null;
            this.OrientationParameters.IsBusy = false;
        }
    }
}
