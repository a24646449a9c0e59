/*
 * Holds the settings a SAR feature-detection wizard gathers. These include product type, sensor
 * and input, the feature type to find, and orbit-correction credentials. It also holds the DEM and
 * area of interest, size limits each paired with a Unit, masking and a shore buffer, outputs, and
 * the processing steps applied.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
    /// <summary>
    /// Values are implicit from 0 (SLC is 0, GRD is 1, SICD is 10), so appending keeps existing
    /// numbers while inserting renumbers later ones.
    /// </summary>
    internal enum esriSARProductType
    {
        SLC,
        GRD,
        SGX,
        SGF,
        SCN,
        SCW,
        SCF,
        SCS,
        GEC,
        GEO,
        SICD
    }

    internal enum esriSARProcessing
    {
        OrbitCorrection,
        RemoveThermalNoise,
        RadiometricCalibration,
        RadiometricTerrainFlattening,
        Despeckle,
        Deburst,
        ConvertSARUnits,
    }

    internal enum esriSARFeatureType
    {
        Shoreline, BrightOcean, DarkOcean
    }

    internal interface IFeatureDetectionWizardData
    {
        esriSARProductType ProductName { get; set; }
        string SensorName { get; set; }
        string Layer { get; set; }
        string Input { get; set; }
        string AcquisitionMode { get; set; }
        bool IsThermalNoiseRemoved { get; set; }
        esriSARFeatureType FeatureType { get; set; }


        string OrbitCorrectionUsername { get; set; }
        string OrbitCorrectionPassword { get; set; }
        string OrbitCorrectionACS { get; set; }

        string DEM { get; set; }
        bool ApplyGeoid { get; set; }
        string AreaOfInterest { get; set; }
        /// <summary>
        /// Each size limit is a double with its own Unit property, so set and read them together,
        /// since 30 in one unit is not 30 in another.
        /// </summary>
        double MinimumAreaOfDetection { get; set; }
        Unit MinimumAreaOfDetectionUnit { get; set; }
        double MinimumObjectWidth { get; set; }
        Unit MinimumObjectWidthUnit { get; set; }
        double MinimumArea { get; set; }
        Unit MinimumAreaUnit { get; set; }
        double MaximumObjectWidth { get;  set; }
        Unit MaximumObjectWidthUnit { get; set; }
        double MinimumObjectLength { get; set; }
        Unit MinimumObjectLengthUnit { get; set; }
        double MaximumObjectLength { get; set; }
        Unit MaximumObjectLengthUnit { get; set; }

        string Masking { get; set; }
        string MaskPolygon { get; set; }
        double ShoreExclusionBuffer { get; set; }
        Unit ShoreExclusionBufferUnit { get; set; }

        string OutputDetectionResult { get; set; }

        bool SaveProcessedDataset { get; set; }

        bool IsProcessingCompleted { get; set; }

        string OutputSARDataset { get; set; }

        /// <summary>
        /// Because this is an array, it keeps the order it was built in and can hold the same step
        /// more than once.
        /// </summary>
        esriSARProcessing[] ProcessingHistory { get; set; }

        List<string> PolarizationBands { get; set; }

    }
}
