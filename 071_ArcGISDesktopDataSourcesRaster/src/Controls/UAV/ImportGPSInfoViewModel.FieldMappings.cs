/*
 * Builds the field-mapping rows that link each import attribute to a source column index, plus a
 * parallel sample-record collection, and stores both on OrientationParameters. Which groups appear
 * depends on the GPS/frames import mode and on the orientation, standard-deviation, FCS and
 * strip-number flags. Groups are appended in a fixed order, so the resulting row order follows
 * that sequence. If mappings already exist, they are kept, and only their change notifications are
 * wired to OnFieldIndexChanged.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private void ConstructFieldMappings()
        {
            // Existing mappings take priority, so their chosen column indexes stay as they are and
            // nothing below is rebuilt.
            if (OrientationParameters.FieldMappings != null)
            {
                // subscribe to the PropertyChanged event of each field mapping item
                foreach (INotifyPropertyChanged fieldMappingItem in OrientationParameters.FieldMappings)
                {
                    // Each existing item must implement INotifyPropertyChanged, or the cast in the
                    // foreach throws at run time.
                    fieldMappingItem.PropertyChanged += OnFieldIndexChanged;
                }
                // Returning here leaves the existing SampleRecord untouched as well.
                return;
            }

            // Mapping rows and sample entries are collected in plain lists first, then wrapped
            // into observable collections once at the end.
            List<object> fieldMappings = [];
            List<object> sampleRecord = [];
            // GPS and frames modes are not exclusive; if both are set, both groups are added one
            // after the other.
            if (IsImportingGPSInfo)
            {
                fieldMappings.Add(CreateRecord("ImageID", LocalResources.RasterResources.RTUAVUASImageID, null, OrientationParameters.ImageIDIndex));
                fieldMappings.Add(CreateRecord("Lat", LocalResources.RasterResources.RTUAVUASLatitude, null, OrientationParameters.LatitudeIndex));
                fieldMappings.Add(CreateRecord("Lon", LocalResources.RasterResources.RTUAVUASLongitude, null, OrientationParameters.LongitudeIndex));
                fieldMappings.Add(CreateRecord("Alt", LocalResources.RasterResources.RTUAVUASAltitude, null, OrientationParameters.AltitudeIndex));

                _gpsFields.ForEach(field => sampleRecord.Add(CreateSampleRecord(field)));
            }

            // The CameraID row passes false in a position where the other rows use the default;
            // CreateRecord decides what that flag means.
            if (IsImportingFrames)
            {
                fieldMappings.Add(CreateRecord("CameraID", LocalResources.RasterResources.RTApplanixCameraID, null, OrientationParameters.CameraIDIndex, false));
                fieldMappings.Add(CreateRecord("Name", LocalResources.RasterResources.Name, null, OrientationParameters.NameIndex));
                fieldMappings.Add(CreateRecord("PerspectiveX", LocalResources.RasterResources.PerspectiveX, null, OrientationParameters.XIndex));
                fieldMappings.Add(CreateRecord("PerspectiveY", LocalResources.RasterResources.PerspectiveY, null, OrientationParameters.YIndex));
                fieldMappings.Add(CreateRecord("PerspectiveZ", LocalResources.RasterResources.PerspectiveZ, null, OrientationParameters.ZIndex));

                _framesFields.ForEach(field => sampleRecord.Add(CreateSampleRecord(field)));
            }

            // Frames imports always get Omega/Phi/Kappa, even when LoadOrientationInfo is false.
            // These rows are still added only once when both modes are on. For example, GPS-only
            // with orientation yields 4 + 3 = 7 rows before the optional groups.
            if (OrientationParameters.LoadOrientationInfo
                || IsImportingFrames)
            {
                // The fifth argument flips with HasStripNum, so the angle rows are built
                // differently when a strip-number column is present.
                fieldMappings.Add(CreateRecord("Omega", LocalResources.RasterResources.RTUAVUASOmega, null, OrientationParameters.OmegaIndex, !HasStripNum, true));
                fieldMappings.Add(CreateRecord("Phi", LocalResources.RasterResources.RTUAVUASPhi, null, OrientationParameters.PhiIndex, !HasStripNum, true));
                fieldMappings.Add(CreateRecord("Kappa", LocalResources.RasterResources.RTUAVUASKappa, null, OrientationParameters.KappaIndex, !HasStripNum, true));

                _ioFields.ForEach(field => sampleRecord.Add(CreateSampleRecord(field)));
            }

            if (OrientationParameters.LoadStdInfo)
            {
                fieldMappings.Add(CreateRecord("StdX", LocalResources.RasterResources.DisplayStdX, null, OrientationParameters.StdXIndex));
                fieldMappings.Add(CreateRecord("StdY", LocalResources.RasterResources.DisplayStdY, null, OrientationParameters.StdYIndex));
                fieldMappings.Add(CreateRecord("StdZ", LocalResources.RasterResources.DisplayStdZ, null, OrientationParameters.StdZIndex));
                fieldMappings.Add(CreateRecord("StdOmega", LocalResources.RasterResources.DisplayStdOmega, null, OrientationParameters.StdOmegaIndex));
                fieldMappings.Add(CreateRecord("StdPhi", LocalResources.RasterResources.DisplayStdPhi, null, OrientationParameters.StdPhiIndex));
                fieldMappings.Add(CreateRecord("StdKappa", LocalResources.RasterResources.DisplayStdKappa, null, OrientationParameters.StdKappaIndex));

                _stdFields.ForEach(field => sampleRecord.Add(CreateSampleRecord(field)));

            }

            // FCS and StripNum each add a single sample entry by name, not a list of sample
            // fields.
            if (HasFCS)
            {
                fieldMappings.Add(CreateRecord("FCS", LocalResources.OrthoMappingResources.FilmCoordinateSystem, null, OrientationParameters.FCSIndex, false, isFCS: true));
                sampleRecord.Add(CreateSampleRecord("FCS"));
            }

            if (HasStripNum)
            {
                fieldMappings.Add(CreateRecord("StripNum", LocalResources.RasterResources.StripNum, null, OrientationParameters.StripNumIndex, false));
                sampleRecord.Add(CreateSampleRecord("StripNum"));
            }

            // New collections replace any earlier ones. A non-null FieldMappings then sends later
            // calls down the early-return path.
            OrientationParameters.FieldMappings = new ObservableCollection<object>(fieldMappings);
            OrientationParameters.SampleRecord = new ObservableCollection<object>(sampleRecord);
        }
    }
}
