/*
 * Applies one changed property of the settings object to the wizard's image collection loader
 * options, and refreshes which option groups are shown and whether the page is valid. Each call
 * first looks up the options object through the parent's wizard data and marks the page invalid if
 * either is missing. Some keys get default values only when they are absent. Listed property names
 * overwrite the stored value, and elevation properties go into the nested geometric parameters
 * instead. A pass that runs to the end marks both the parent and this page dirty, and any
 * exception goes to a shared handler.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class ImageCollectionLoaderOptionsViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase, IContentProviderSubPage
  {
    internal void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      try
      {
        // If _parent is not an OrthoWksProviderBase, the as-cast yields null and reading
        // OWCWizardData throws a NullReferenceException, which the catch below handles.
        IOrthoWorkspaceWizardData workspaceWizardData = (_parent as OrthoWksProviderBase).OWCWizardData;
        if (workspaceWizardData == null)
        {
          IsValid = false;
          return;
        }

        var styleCombinationData = workspaceWizardData.ImageCollectionLoaderOptions;
        if (styleCombinationData == null)
        {
          IsValid = false;
          return;
        }

        // These defaults are written only when the key is absent, so a value the user already set
        // is never replaced here.
        if (!styleCombinationData.HasDynamicMember("EstimateStatistics")) styleCombinationData["EstimateStatistics"] = Settings.EstimateStatistics;
        if (!styleCombinationData.HasDynamicMember("CalcStatsPerImage")) styleCombinationData["CalcStatsPerImage"] = Settings.CalcStatsPerImage;
        if (e.PropertyName == "BandCombination")
        {
          if (!styleCombinationData.HasDynamicMember("BandCombinationMethod")) styleCombinationData["BandCombinationMethod"] = Settings.BandCombinationMethod;
          // Band IDs get a default only when the combination method's integer value is zero.
          if ((int)Settings.BandCombinationMethod == 0)
          {
            if (!styleCombinationData.HasDynamicMember("BandIDs")) styleCombinationData["BandIDs"] = Settings.BandIDs;
          }
        }
        switch (e.PropertyName)
        {
          case "ActiveItemTemplate":
          case "EstimateStatistics":
          case "StandardDeviations":
          case "BandCombinationMethod":
          case "BandIDs":
          case "BandNames":
          case "OutputMin":
          case "OutputMax":
          case "BandCombination":
          case "CalcStatsPerImage":
          case "SharpenFilterType":
          case "NColsToSkip":
          case "NRowsToSkip":
          case "MaxCellSize":
          case "StretchType":
          case "BuildPyramids":
          case "MaximumLevels":
          case "MinRowsOrCols":
          case "FileFilter":
          case "PercentMin":
          case "PercentMax":
          case "Gamma":
          case "PansharpenType":
          case "RadiometricQuantityType":
            // The indexer reads the raw value by property name. A null value is skipped, so this
            // path can change a stored option but never clear it.
            object o = ((Settings as ObservableDynamicObject))[e.PropertyName];
            if (o != null) styleCombinationData[e.PropertyName] = o;
            break;
          default:
            break;
        }

        // These visibility flags are recomputed on every call, whatever property changed. The
        // minimum flight height group needs both a drone collection and the AverageZFromDEM
        // elevation source.
        Settings.ShowConstantZ = Settings.ElevationSourceType == esriElevationSrcType.ConstantZ;
        Settings.ShowAdjustmentParameters = Settings.ElevationSourceType == esriElevationSrcType.DEM || Settings.ElevationSourceType == esriElevationSrcType.AverageZFromDEM;
        Settings.ShowDEMParameters = Settings.ElevationSourceType == esriElevationSrcType.DEM;
        Settings.ShowMinFlightHeightParameters = (_imgCollectionType == esriOrthoWksType.Drone) && (Settings.ElevationSourceType == esriElevationSrcType.AverageZFromDEM);
        if (e.PropertyName == "BandCombinationMethod")
        {
          // Changing the method discards the band combination built so far.
          Settings.BandCombination = "";
        }
        if (e.PropertyName == "SelectedBandID" || e.PropertyName == "SelectedBandName")
        {
          // Each selected band is appended with a space separator. For example, "1 2" plus a
          // selected 3 gives "1 2 3", and an empty string plus 3 gives "3".
          string bandCombination = Settings.BandCombination;
          if (!string.IsNullOrEmpty(bandCombination)) bandCombination += " ";
          bandCombination += (Settings as ObservableDynamicObject)[e.PropertyName].ToString();
          Settings.BandCombination = bandCombination;
        }

        switch (e.PropertyName)
        {
          case "ElevationSourceType":
          case "ConstantZ":
          case "DEMConnection":
          case "ZFactor":
          case "ZOffset":
          case "CorrectGeoid":
          case "DEM":
            var v = ((Settings as ObservableDynamicObject))[e.PropertyName];
            if (v != null)
            {
              // If the nested parameters are missing or not an ObservableDynamicObject, the
              // elevation value is not stored anywhere.
              var geomFx = styleCombinationData["GeometricFxParameters"] as ObservableDynamicObject;
              if (geomFx != null)
              {
                // CorrectGeoid is stored as a bool: any positive int becomes true. A value that is
                // not a boxed int makes the cast throw, and the catch handles it.
                if (e.PropertyName == "CorrectGeoid")
                  geomFx[e.PropertyName] = (int)v > 0;
                else
                  geomFx[e.PropertyName] = v;
              }
            }
            if (e.PropertyName == "DEM" || e.PropertyName == "ElevationSourceType")
            {
              // This relies on ShowConstantZ having been recomputed earlier in the same pass. When
              // DEM is not a string, the as-cast stores null.
              workspaceWizardData.DefaultReferenceDEM = Settings.ShowConstantZ ? Settings.DefaultElevationSource : Settings.DEM as string;
            }
            break;
          default:
            break;
        }
        // The skip counts get defaults only while per-image statistics are enabled.
        if (Settings.CalcStatsPerImage)
        {
          if (!styleCombinationData.HasDynamicMember("NColsToSkip")) styleCombinationData["NColsToSkip"] = Settings.NColsToSkip;
          if (!styleCombinationData.HasDynamicMember("NRowsToSkip")) styleCombinationData["NRowsToSkip"] = Settings.NRowsToSkip;
        }
        // Pyramid defaults get filled in only while building pyramids is turned on.
        if (Settings.BuildPyramids)
        {
          if (!styleCombinationData.HasDynamicMember("MaximumLevels")) styleCombinationData["MaximumLevels"] = Settings.MaximumLevels;
          if (!styleCombinationData.HasDynamicMember("MinRowsOrCols")) styleCombinationData["MinRowsOrCols"] = Settings.MinRowsOrCols;
          if (!styleCombinationData.HasDynamicMember("MaxCellSize")) styleCombinationData["MaxCellSize"] = Settings.MaxCellSize;
        }
        if (e.PropertyName == "ActiveItemTemplate")
        {
          UpdateProcessingParamsVisibility();
        }

        if (e.PropertyName == "StretchType")
        {
          UpdateStretchParametersVisibility(Settings.StretchType);
          // Visibility is updated first, then the stretch values are pushed into the options.
          EnsureSetStretchParameters(styleCombinationData);
        }

        if (e.PropertyName == "GammaType")
        {
          // The user-defined gamma flag is set only when GammaType is zero.
          Settings.IsGammaUserDefined = Settings.GammaType == 0;
        }

        if (e.PropertyName == "GammaType" || e.PropertyName == "Gamma")
        {
          EnsureSetGammaParameters(styleCombinationData);
        }

        if (e.PropertyName == "PansharpenType")
        {
          // Weights are shown for every pansharpen type except 3.
          Settings.ShowWeights = (Settings.PansharpenType != 3);
        }

        if (e.PropertyName == "RedBandWeight" || e.PropertyName == "GreenBandWeight" ||
            e.PropertyName == "BlueBandWeight" || e.PropertyName == "IRBandWeight")
        {
          SetPansharpenWeights(styleCombinationData);
        }

        // Template-specific radiometric choices apply only to raster types accepted by
        // IsSpecialUAVSensorType.
        if (OrthoUtils.IsSpecialUAVSensorType(workspaceWizardData.RasterType))
        {
          if (e.PropertyName == "ActiveItemTemplate")
          {
            // The template name is compared without regard to case.
            if (string.Compare(Settings.ActiveItemTemplate, "Multispectral", true) == 0)
            {
              Settings.RadiometricQuantityTypeOptions = Settings.RadiometricQuantityTypeOptionsMS;
            }
            else if (string.Compare(Settings.ActiveItemTemplate, "Thermal", true) == 0)
            {
              _parent?.HideNotification();
              Settings.RadiometricQuantityTypeOptions = Settings.RadiometricQuantityTypeOptionsThermal;

              // The thermal template resets the quantity type to 0. The check skips the write when
              // it is already 0.
              if (Settings.RadiometricQuantityType != 0)
              {
                Settings.RadiometricQuantityType = 0;
              }
            }
          }
        }
        if (e.PropertyName == "RadiometricQuantityType")
        {
          // Panel calibration is allowed only when the quantity type is 2. Otherwise any earlier
          // choice to calibrate is turned off.
          Settings.CanCalibrateUsingPanels = Settings.RadiometricQuantityType == 2;
          if (!Settings.CanCalibrateUsingPanels)
          {
            Settings.CalibrateUsingPanels = false;
          }
        }
        // The factors grid is shown only when calibration is both allowed and chosen.
        if (e.PropertyName == "CanCalibrateUsingPanels" || e.PropertyName == "CalibrateUsingPanels")
        {
          Settings.ShowBandReflectanceFactorsGrid = Settings.CanCalibrateUsingPanels && (Settings.CalibrateUsingPanels == true);
        }
        if (e.PropertyName == "ShowBandReflectanceFactorsGrid")
        {
          // Turning calibration on builds the factors grid. Otherwise the factors string is
          // cleared and any notification is hidden.
          if (Settings.CalibrateUsingPanels)
          {
            SetupPanelReflectanceFactorsGrid();
          }
          else
          {
            Settings.PanelReflectanceFactors = "";
            _parent?.HideNotification();
          }
        }
        // The factors are copied to the options only after every band has one, so a partial set is
        // never stored.
        if (e.PropertyName == "BandReflectanceFactor" && AllReflectanceFactorsComputed())
        {
          styleCombinationData["PanelReflectanceFactors"] = GetReflectanceFactorsAsParams();
        }

        if (e.PropertyName == "MinimumFlightHeight")
        {
          styleCombinationData["MinimumFlightHeight"] = Settings.MinimumFlightHeight;
        }

        // The page is invalid only while the factors grid is shown and some factor is still
        // missing.
        IsValid = Settings.ShowBandReflectanceFactorsGrid ? AllReflectanceFactorsComputed() : true;

        _parent?.SetDirty(true);
        IsDirty = true;

      }
      catch (Exception ex)
      {
        // The exception is not rethrown. IsValid and the dirty flags keep whatever values they had
        // when the failing step ran.
        OrthoUtils.ProcessException("ImageCollectionLoaderOptionsViewModel", "OnSettingsChanged", ex);
      }
    }
  }
}
