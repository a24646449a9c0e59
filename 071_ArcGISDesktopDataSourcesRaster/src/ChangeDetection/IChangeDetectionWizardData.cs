/*
 * Defines the change-detection methods and the shared state that the pages of a change-detection
 * wizard read and write. That state covers the rasters or slices being compared, their class-name
 * fields, parameters for the categorical and time-series change tools, the virtual output images,
 * the processing extent and clipping option, and the skip factors.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    internal enum ChangeDetectionMethod
    {
        /// <summary>
        /// Values are set explicitly, so reordering the members does not change the number that
        /// stands for each method.
        /// </summary>
        CategoricalChange = 0,
        PixelValueChange = 1,
        TimeSeriesDateOfChange = 2,
        SpectralChange = 3,
        TwoColorViewChange = 4
    }

    internal interface IChangeDetectionWizardData
    {
        ChangeDetectionMethod ChangeDetectionMethod { get; set; }
        string FromRaster { get; set; }
        string ToRaster { get; set; }
        CIMRasterDimensionalDefinition FromSlice { get; set; }
        CIMRasterDimensionalDefinition ToSlice { get; set; }
        string FromClassNameField { get; set; }
        string ToClassNameField { get; set; }
        IList<string> ComputeCategoricalChangeParams { get; set; }
        string VirtualComputeChangeImage { get; set; }
        string VirtualClassifiedDifferenceImage { get; set; }
        bool IsClassifyDifferenceEnabled { get; set; }
        string TimeSeriesInputRaster { get; set; }
        string ChangeAnalysisMethod { get; set; }
        IReadOnlyDictionary<string, object> AnalyzeTimeSeriesChangeParams { get; set; }
        object ProcessingExtent { get; set; }
        bool UseFeaturesForClipping { get; set; }
        int SkipFactorX { get; set; }
        int SkipFactorY { get; set; }
        bool SpectralChangeBandWithMostDifference { get; set; }

        bool IsMultidimensional { get; }

        string WizardDataChangedPropertyName { get; set; }
    }
}
