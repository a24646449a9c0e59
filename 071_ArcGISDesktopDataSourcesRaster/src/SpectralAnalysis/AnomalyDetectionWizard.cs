/*
 * Data contracts for two spectral-analysis wizards. Anomaly detection holds the tool's input
 * image, output raster, pixel-selector raster and image name. Target detection adds the target
 * spectra, method, an optional thematic output, and target names and thresholds.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System.Text.Json;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal interface IAnomalyDetectionWizardData
    {
        string DIAToolInputImage { get; set; }
        string DIAToolOutputRaster { get; set; }
        string PixelSelectorRaster { get; set; }
        string InputImageName { get; set; }
    }

    internal interface ITargetDetectionWizardData
    {
        string TDToolInputImage { get; set; }
        string TDToolInputSpectra { get; set; }
        string TDToolOutputRaster { get; set; }
        string PixelSelectorRaster { get; set; }
        bool DefineThematicOutput { get; set; }
        string ThematicRaster { get; set; }
        string InputImageName { get; set; }
        /// <summary>
        /// Unlike the other members, this has no setter, so the implementer alone supplies it.
        /// </summary>
        string WorkflowMapURI { get; }
        string TargetDetectionMethod { get; set; }
        /// <summary>
        /// TargetNames and TargetThresholds are two separate arrays, and nothing in the interface
        /// ties their lengths together.
        /// </summary>
        string[] TargetNames { get; set; }
        double[] TargetThresholds { get; set; }
    }
}
