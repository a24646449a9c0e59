/*
 * Holds the values that the target detection wizard's pages share. The input image, spectra,
 * output raster, pixel selector raster, thematic raster and thematic-output flag live in the base
 * class's keyed value store: they are read through GetValue with a default and written through
 * SetValue. The image name, map URI, detection method and the per-target names and thresholds are
 * plain auto-properties kept outside that store.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    #region Data object

    internal class TargetDetectionWizardData : BasicWizardData, ITargetDetectionWizardData
    {
        /// <summary>
        /// Every instance passes the same fixed name and the number 1 to BasicWizardData.
        /// </summary>
        public TargetDetectionWizardData()
            : base("TargetDetectionWizard", 1)
        {
        }

        public string TDToolInputImage
        {
            // An unset value returns the empty-string default, and the as-cast gives null rather
            // than throwing if the stored value is not a string.
            get => GetValue(() => TDToolInputImage, "") as string;
            set => SetValue(() => TDToolInputImage, value);
        }
        public string TDToolInputSpectra
        {
            get => GetValue(() => TDToolInputSpectra, "") as string;
            set => SetValue(() => TDToolInputSpectra, value);
        }
        public string TDToolOutputRaster
        {
            get => GetValue(() => TDToolOutputRaster, "") as string;
            set => SetValue(() => TDToolOutputRaster, value);
        }
        public string PixelSelectorRaster
        {
            get => GetValue(() => PixelSelectorRaster, "") as string;
            set => SetValue(() => PixelSelectorRaster, value);
        }
        public bool DefineThematicOutput
        {
            // Unlike the string getters, this direct cast throws if the stored value is null or
            // not a bool.
            get => (bool)GetValue(() => DefineThematicOutput, false);
            set => SetValue(() => DefineThematicOutput, value);
        }
        public string ThematicRaster
        {
            get => GetValue(() => ThematicRaster, "") as string;
            set => SetValue(() => ThematicRaster, value);
        }
        public string InputImageName { get; set;}
        public string WorkflowMapURI { get; set; }
        public string TargetDetectionMethod { get; set; }
        /// <summary>
        /// TargetNames and TargetThresholds are separate arrays, and nothing here makes their
        /// lengths match.
        /// </summary>
        public string[] TargetNames { get; set; }
        public double[] TargetThresholds { get; set; }
    }

    #endregion
}
