/*
 * Sets up the starting state of the loader-options view model. The constructor stores the
 * collection type, then fills the observable `Settings` object with defaults for the raster type,
 * elevation source, image exclusion, bands, radiometric calibration, stretch, pansharpening,
 * statistics and pyramids. It also adds title and tooltip tuples for the info popups. Two flags
 * come from the arguments: `IsSatellite` from the collection type, and `IsRMSat` from both
 * arguments together. `IsRMSat` then changes the percent-clip maximum, per-image statistics and
 * the skip factors. Both lookup dictionaries start empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
    {
        #region private members

        /// <summary>
        /// Maps each string key to a pair of flags. It is created empty, so adding entries needs no
        /// null check.
        /// </summary>
        Dictionary<string, Tuple<bool, bool>> _templateCapMap = new Dictionary<string, Tuple<bool, bool>>();
        /// <summary>
        /// Maps each string key to a native property set. It starts empty.
        /// </summary>
        Dictionary<string, INativePropertySet> _rasterTypeParamsLookup = new Dictionary<string, INativePropertySet>();

        #endregion

        /// <summary>
        /// `imgWksType` defaults to Ortho, so `IsRMSat` stays false unless the caller passes
        /// Reality for a satellite collection.
        /// </summary>
        public ImageCollectionLoaderOptionsViewModel(
                                                esriOrthoWksType imgCollectionType,        
                                                esriImageMappingWksType imgWksType = esriImageMappingWksType.Ortho)
        {
            // The field is set before the popups are built, because the elevation-source tooltip
            // below reads `_imgCollectionType`.
            _imgCollectionType = imgCollectionType;
            // `Settings` members are created by name at runtime, so the compiler does not catch a
            // misspelled name here. It would simply give a different member from the one that
            // bindings or other code read.
            this.Settings = new ObservableDynamicObject();

            //loader
            this.Settings.CurrentRasterType = string.Empty;

            //elevation related
            this.Settings.ElevationSourceTypes = null;
            // The default elevation source is a constant height of 0.0, matching the `ConstantZ`
            // value set below.
            this.Settings.ElevationSourceType = esriElevationSrcType.ConstantZ;
            this.Settings.ShowAdjustmentParameters = false;
            this.Settings.ShowDEMParameters = false;
            this.Settings.ShowConstantZ = false;
            this.Settings.ConstantZ = 0.0;
            this.Settings.DEMConnection = string.Empty;
            this.Settings.ZFactor = 1.0;
            this.Settings.ZOffset = 0.0;
            // A value of 0 selects the None entry of `GeoidCorrectionOptions`, which is built near
            // the end of the constructor.
            this.Settings.CorrectGeoid = 0;
            this.Settings.EnableGeoid = false;
            this.Settings.DEM = string.Empty;
            this.Settings.DEMPropInfo = null;
            this.Settings.DefaultElevationSource = string.Empty;
            this.Settings.MinimumFlightHeight = 5.0;
            this.Settings.ShowMinFlightHeightParameters = false;

            //image exclusion related
            this.Settings.ShowFileFilter = false;
            this.Settings.FileFilter = string.Empty;
            this.Settings.ShowItemTemplates = false;
            this.Settings.ItemTemplates = null;
            this.Settings.ActiveItemTemplate = string.Empty;

            //band related
            this.Settings.SensorGroups = null;
            this.Settings.SupportsRadiometricCalibration = false;
            // The integer keys are the values stored in `RadiometricQuantityType`. The
            // multispectral choices use 0, 1 and 2.
            this.Settings.RadiometricQuantityTypeOptionsMS = new List<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int,string>(0, OrthoMappingResources.DigitalNumber),
                new KeyValuePair<int,string>(1, OrthoMappingResources.Radiance),
                new KeyValuePair<int,string>(2, OrthoMappingResources.Reflectance)
            }.AsReadOnly();

            // The thermal choices use 0 and 4, so the codes are not contiguous. Code 0 (digital
            // number) exists in both lists, so the default of 0 is valid whichever list is active.
            this.Settings.RadiometricQuantityTypeOptionsThermal = new List<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int,string>(0, OrthoMappingResources.DigitalNumber),
                new KeyValuePair<int,string>(4, OrthoMappingResources.RQTemperature)
            }.AsReadOnly();
            this.Settings.IsSatellite = imgCollectionType == esriOrthoWksType.Satellite;
            // Both conditions must hold. For example, Satellite with the default Ortho workspace
            // gives false, and Aerial with Reality also gives false.
            this.Settings.IsRMSat = this.Settings.IsSatellite && imgWksType == esriImageMappingWksType.Reality;
            // The multispectral list is the initial set of choices, and `RadiometricQuantityType`
            // 0 picks its digital-number entry.
            this.Settings.RadiometricQuantityTypeOptions = this.Settings.RadiometricQuantityTypeOptionsMS;
            this.Settings.RadiometricQuantityType = 0;
            this.Settings.CanCalibrateUsingPanels =  false;
            this.Settings.CalibrateUsingPanels = false;
            this.Settings.ShowBandReflectanceFactorsGrid = false;
            this.Settings.PerformCalibrationCmd = null;
            this.Settings.ResetCalibrationFactorCmd = null;
            this.Settings.CalibrationReflectanceFactors = null;
            this.Settings.PanelReflectanceFactors = string.Empty;
            this.Settings.BandReflectanceFactor = null;
            this.Settings.ShowBandCombinations = true;
            this.Settings.ShowBandComboMethods = false;
            // Each method name maps to an integer code. `BandCombinationMethod` 0 below selects
            // band IDs.
            this.Settings.BandCombinationMethods = new Dictionary<string, int>()
            {
                { RasterResources.BandIDs, 0},
                { RasterResources.BandNames, 1}
            };
            this.Settings.BandCombinationMethod = 0;
            // `Enumerable.Range(1, 10)` yields the ten IDs 1 through 10. The `SelectedBandID` of
            // -1 lies outside that range, so no ID starts out selected.
            this.Settings.BandIDs = Enumerable.Range(1, 10);
            this.Settings.SelectedBandID = -1;
            this.Settings.BandNames = null;
            this.Settings.SelectedBandName = string.Empty;
            this.Settings.BandCombination = string.Empty;
            this.Settings.BandCount = 4; 
            this.Settings.SupportsStretch = false;
            this.Settings.StretchTypesList = RasterTypeUtils.GetStretchTypesList();
            // The percent-clip stretch is the default, which is why `IsPercentClip` is true and
            // `IsStdDev` is false just below.
            this.Settings.StretchType = RasterStretchType.PercentMinimumMaximum;
            this.Settings.ShowMinMax = true;
            this.Settings.IsPercentClip = true;
            this.Settings.IsStdDev = false;
            this.Settings.OutputMin = -1;
            this.Settings.OutputMax = 1;
            this.Settings.PercentMin = -1.0;
            // The cast is needed because `IsRMSat` is read back from the dynamic `Settings`
            // object. The result is 0.25 when `IsRMSat` is true, and 1 otherwise.
            this.Settings.PercentMax = (bool)this.Settings.IsRMSat ? 0.25 : 1;
            this.Settings.StandardDeviations = 2.0;
            this.Settings.GammaTypesList = RasterTypeUtils.GetGammaTypesList();
            this.Settings.GammaType = 1;
            this.Settings.IsGammaUserDefined = false;
            this.Settings.Gamma = 1.0;
            this.Settings.SupportsPansharpen = false;
            this.Settings.PansharpenTypesList = RasterTypeUtils.GetPansharpenTypesList();
            this.Settings.PansharpenType = 0;
            this.Settings.SharpenFiltersList = RasterTypeUtils.GetSharpenFilterTypesList();
            this.Settings.SharpenFilterType = 0;
            this.Settings.RedBandWeight = 0.00;
            this.Settings.GreenBandWeight = 0.00;
            this.Settings.BlueBandWeight = 0.00;
            this.Settings.IRBandWeight = 0.00;
            this.Settings.EstimateStatistics = true;
            // Statistics are calculated per image only when `IsRMSat` is true, so the same
            // condition also drives the skip factors below.
            this.Settings.CalcStatsPerImage = this.Settings.IsRMSat;
            // Both skip factors are 5 when `IsRMSat` is true and 1 otherwise, so columns and rows
            // always share the same setting.
            this.Settings.NColsToSkip = (bool)this.Settings.IsRMSat ? 5 : 1;
            this.Settings.NRowsToSkip = (bool)this.Settings.IsRMSat ? 5 : 1;
            this.Settings.BuildPyramids = false;
            this.Settings.MaximumLevels = -1;
            this.Settings.MaxCellSize = 0.0;
            this.Settings.MinRowsOrCols = 1500;

            // Code 0 is None and code 1 is EGM96. The earlier `CorrectGeoid` value of 0 selects
            // None.
            this.Settings.GeoidCorrectionOptions = new List<KeyValuePair<int, string>>()
            {
                new KeyValuePair<int,string>(0, OrthoMappingResources.None),
                new KeyValuePair<int,string>(1, OrthoMappingResources.EGM96)
            }.AsReadOnly();

            #region tips

            // Each popup is a tuple of title, tooltip text and a third item left null. This is the
            // only popup whose text depends on the collection type: satellite collections get
            // their own elevation-source tooltip.
            this.Settings.ElevationSrcInfoPopup = new Tuple<string, string, string>(
                OrthoMappingResources.ElevationSource,
                _imgCollectionType == esriOrthoWksType.Satellite ? OrthoMappingResources.SatWksElevationSrcInfoTooltip : OrthoMappingResources.WksElevationSrcInfoTooltip,
                null);

            // Unlike the elevation popup, this popup and those after it use fixed resource strings
            // whatever the constructor arguments are.
            this.Settings.ImageExclusionHtInfoPopup = new Tuple<string, string, string>(
                OrthoMappingResources.ImageExclusionHeight,
                OrthoMappingResources.ImageExclusionHeightTooltip,
                    null);

            this.Settings.ProcessingTemplatesInfoPopup = new Tuple<string, string, string>(
                RasterResources.ProcessingTemplate,
                OrthoMappingResources.WksProcessingTemplatesInfoTooltip,
                    null);     

            this.Settings.RadiometricQuantityTypeInfoPopup = new Tuple<string, string, string>(
                OrthoMappingResources.RadiometricQuantityType,
                OrthoMappingResources.RadiometricQuantityTypeInfoTooltip,
                    null);

            this.Settings.CalibrateUsingPanelsInfoPopup = new Tuple<string, string, string>(
                OrthoMappingResources.CalibrateUsingPanels,
                OrthoMappingResources.CalibrateUsingPanelsInfoTooltip,
                    null);

            this.Settings.BandComboInfoPopup = new Tuple<string, string, string>(
                RasterResources.BandCombination,
                OrthoMappingResources.WksBandComboInfoTooltip,
                    null);

            this.Settings.EstimateStatsInfoPopup = new Tuple<string, string, string>(
                RasterResources.EstimateStats,
                OrthoMappingResources.WksEstimateStatsInfoTooltip,
                    null);

            this.Settings.CalcStatsInfoPopup = new Tuple<string, string, string>(
                RasterResources.CalculateStatistics,
                OrthoMappingResources.WksCalculateStatsInfoTooltip,
                    null);

            // This is the last popup tuple built. The constructor sets no further members after
            // it.
            this.Settings.BuildPyramidsInfoPopup = new Tuple<string, string, string>(
                RasterResources.BuildPyramids,
                OrthoMappingResources.WksBuildPyramidsInfoTooltip,
                    null);

            #endregion
        }
    }
}
