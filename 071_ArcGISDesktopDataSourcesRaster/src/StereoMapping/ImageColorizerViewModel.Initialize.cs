/*
 * Loads a raster colorizer and its image hints into the stereo colorizer view model, so the editor
 * opens showing the colorizer's current settings. Initialize first stores the colorizer and the
 * callback. It then builds the list of offered stretch types from what the hints say is available.
 * Next it reads contrast, brightness, gamma, band and stretch values from whichever colorizer kind
 * was passed, and wraps each in an observable property with a reset command. Only after every
 * property is set does it subscribe to the properties' change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal partial class ImageColorizerViewModel : ViewModelBase, IStereoModelColorizerHelper
  {
    public void Initialize(CIMRasterColorizer colorizer, ImageColorizerHints hints, Func<bool, Task> applyUpdatedColorizerCBAsync)
    {
      Colorizer = colorizer;
      _applyUpdatedColorizerCallbackAsync = applyUpdatedColorizerCBAsync;
      // Clearing first lets Initialize run again without duplicate stretch entries; None is always
      // offered because it needs no statistics or histogram.
      _stretchTypeInfos.Clear();
      _stretchTypeInfos.Add(CreateStretchTypeInfoProperty(RasterStretchType.None,
        StereoResources.None, StereoResources.NoneStretchDesc,
        Application.Current.Resources["RasterImageDisplayStretchTypeNone32"] as ImageSource));
      Properties.Hints = hints;

      if (hints != null)
      {
        // Keys each band name by its position, so names Red, Green and Blue become {0: Red, 1:
        // Green, 2: Blue}; the band indices read from an RGB colorizer below refer to these keys.
        Dictionary<int, string> _bandNames = hints.BandNames.Select((bn, idx) => new { bn, idx }).ToDictionary(i => i.idx, i => i.bn);

         Properties.ImageBands = new ReadOnlyDictionary<int, string>(_bandNames);

        // Min-max and standard deviation stretches need band statistics, and percent clip needs a
        // histogram; when all are available the order is None, MinMax, PercentClip, StdDev.
        if (hints.HasStats)
        {
          _stretchTypeInfos.Add(CreateStretchTypeInfoProperty(RasterStretchType.MinimumMaximum,
            StereoResources.MinMax, StereoResources.MinMaxDesc,
            Application.Current.Resources["RasterImageDisplayStretchTypeMinMaximum32"] as ImageSource));
        }
        if (hints.HasHist)
        {
          _stretchTypeInfos.Add(CreateStretchTypeInfoProperty(RasterStretchType.PercentMinimumMaximum,
            StereoResources.PercentMinMax, StereoResources.PercentMinMaxDesc,
            Application.Current.Resources["RasterImageDisplayStretchTypePercentClip32"] as ImageSource));
        }
        if (hints.HasStats)
        {
          _stretchTypeInfos.Add(CreateStretchTypeInfoProperty(RasterStretchType.StandardDeviations,
            StereoResources.StdDev, StereoResources.StdDevDesc,
            Application.Current.Resources["RasterImageDisplayStretchTypeStandardDeviation32"] as ImageSource));
        }
      }
      else
        Properties.ImageBands = null; // no band names; the band lists below read it

      // Neutral defaults apply when no colorizer is passed or its kind does not carry the value,
      // and the -1 band indices stay in place unless an RGB colorizer supplies real ones.
      int colorizerContrast = 0;
      int colorizerBrightness = 0;

      if (Colorizer != null)
      {
        colorizerContrast = Colorizer.Contrast;
        colorizerBrightness = Colorizer.Brightness;
      }

      bool isDRAChkChecked = false;
      var colorizerGamma = 1.0;
      int colorizerSaturation = 100;
      int colorizerSharpen = 0;

      int colorizerRedBandIndex = -1;
      int colorizerGreenBandIndex = -1;
      int colorizerBlueBandIndex = -1;

      // A stretch colorizer supplies one gamma and its sharpening straight to Properties, while an
      // RGB colorizer supplies per-channel gamma, saturation, sharpening and band indices; any
      // other kind, or null, keeps the defaults above.
      CIMRasterStretchColorizer colorizerRasterStretch = Colorizer as CIMRasterStretchColorizer;

      if (colorizerRasterStretch != null)
      {
        colorizerGamma = colorizerRasterStretch.GammaValue;
        Properties.SharpenValue = colorizerRasterStretch.Sharpening;
        Properties.StretchType = colorizerRasterStretch.StretchType;

        Properties.PercentMin = colorizerRasterStretch.MinPercent;
        Properties.PercentMax = colorizerRasterStretch.MaxPercent;
        Properties.NumStdDevs = colorizerRasterStretch.StandardDeviationParam;
        // The DRA checkbox starts checked only when the stretch statistics are computed for the
        // area of view.
        isDRAChkChecked = colorizerRasterStretch.StatsType == RasterStretchStatsType.AreaOfView;
      }
      else
      {
        CIMRasterRGBColorizer colorizerRGB = Colorizer as CIMRasterRGBColorizer;
        if (colorizerRGB != null)
        {
          Properties.GammaRValue = colorizerRGB.GammaR;
          Properties.GammaGValue = colorizerRGB.GammaG;
          Properties.GammaBValue = colorizerRGB.GammaB;
          colorizerSaturation = colorizerRGB.Saturation;
          colorizerSharpen = colorizerRGB.Sharpening;

          colorizerRedBandIndex = colorizerRGB.RedBandIndex;
          colorizerGreenBandIndex = colorizerRGB.GreenBandIndex;
          colorizerBlueBandIndex = colorizerRGB.BlueBandIndex;

          Properties.StretchType = colorizerRGB.StretchType;

          Properties.PercentMin = colorizerRGB.MinPercent;
          Properties.PercentMax = colorizerRGB.MaxPercent;
          Properties.NumStdDevs = colorizerRGB.StandardDeviationsParam;
          isDRAChkChecked = colorizerRGB.StretchStatsType == RasterStretchStatsType.AreaOfView;
        }
      }

      // The ESRI stretch type is shown as a standard deviation stretch, and the two flags below
      // are derived from this mapped value.
      if (Properties.StretchType == RasterStretchType.ESRI)
        Properties.StretchType = RasterStretchType.StandardDeviations;

      Properties.IsStdDevStretch = (Properties.StretchType == RasterStretchType.StandardDeviations);
      Properties.IsPercentMinMaxStretch = (Properties.StretchType == RasterStretchType.PercentMinimumMaximum);

      // Each slider property gets its start value, -100 and 100 as its bounds, and a reset command
      // that restores the neutral value, here contrast back to 0.
      Properties.ContrastInfo = CreateObservableProperty("Contrast", StereoResources.Contrast, colorizerContrast, -100, 100,
      new CommandInfo(new RelayCommand(() => { Properties.ContrastInfo.Value = 0.0; }, () => { return true; }, true, true),
      StereoResources.Reset, StereoResources.Reset, Application.Current.Resources["EffectsContrast16"] as ImageSource, "resetContrast"), true, 1.0, "_contrastSlider", "_contrastEditBox");

      Properties.BrightnessInfo = CreateObservableProperty("Brightness", StereoResources.Brightness, colorizerBrightness, -100, 100,
      new CommandInfo(new RelayCommand(() => { Properties.BrightnessInfo.Value = 0.0; }, () => { return true; }, true, true),
      StereoResources.Reset, StereoResources.Reset, Application.Current.Resources["EffectsBrightness16"] as ImageSource, "resetBrightness"), true, 1.0, "_brightnessSlider", "_brightnessEditBox");

      // Gamma resets to 1.0 within 0.1 to 10.0; for an RGB colorizer this single value stays at
      // 1.0, because its gamma was set in the per-channel properties above.
      Properties.GammaInfo = CreateObservableProperty("Gamma", StereoResources.Gamma, colorizerGamma, 0.1, 10.0,
      new CommandInfo(new RelayCommand(() => { Properties.GammaInfo.Value = 1.0; }, () => { return true; }, true, true),
      StereoResources.Reset, StereoResources.Reset, Application.Current.Resources["RasterImageAnalysisGamma16"] as ImageSource, "_resetGamma"), false, 1.0, "_gammaSlider", "_gammaEditBox");

      // Saturation is neutral at 100 on a 0 to 200 scale, so reset restores 100 rather than 0.
      Properties.SaturationInfo = CreateObservableProperty("Saturation", "Saturation", colorizerSaturation, 0, 200,
       new CommandInfo(new RelayCommand(() => { Properties.SaturationInfo.Value = 100.0; }, () => { return true; }, true, true),
       StereoResources.Reset, StereoResources.Reset, Application.Current.Resources["Saturation16"] as ImageSource, "resetSaturation"), true, 1.0, "_saturationSlider", "_saturationEditBox");

      // Sharpen starts from the RGB colorizer's value, or 0 for any other colorizer.
      Properties.SharpenInfo = CreateObservableProperty("Sharpen", "Sharpen", colorizerSharpen, 0, 100,
       new CommandInfo(new RelayCommand(() => { Properties.SharpenInfo.Value = 0.0; }, () => { return true; }, true, true),
       StereoResources.Reset, StereoResources.Reset, Application.Current.Resources["Sharpen16"] as ImageSource, "resetSharpen"), true, 1.0, "_sharpenSlider", "_sharpenEditBox");

      // All three band combo boxes are built from the same index-to-name map, which is null when
      // no hints were given.
      Properties.RedBandInfo = CreateObservableImageBandProperty("RedBandID", StereoResources.RedBandID, Properties.ImageBands, colorizerRedBandIndex, "_redCbo");
      Properties.GreenBandInfo = CreateObservableImageBandProperty("GreenBandID", StereoResources.GreenBandID, Properties.ImageBands, colorizerGreenBandIndex, "_grnCbo");
      Properties.BlueBandInfo = CreateObservableImageBandProperty("BlueBandID", StereoResources.BlueBandID, Properties.ImageBands, colorizerBlueBandIndex, "_bluCbo");

      Properties.DRAInfo = CreateObservableBoolProperty("DRA", StereoResources.DRA, isDRAChkChecked, "_draChkBox");
      // With no hints there is no histogram data, so the histogram stays disabled.
      Properties.IsHistogramEnabled = hints != null && hints.HasHist;
      // The can-execute check reads IsHistogramEnabled, which is set just above, so the command
      // stays disabled without histogram data.
      Properties.ShowHistogramCmd = new CommandInfo(new RelayCommand(OnShowHistogram,
                                                          () => { return Properties.IsHistogramEnabled; }, true, true)
                                                          );

      Properties.HistogramToolTip = (Properties.IsHistogramEnabled == true) ? ImageClassificationResources.Histogram : StereoResources.NoHistogram;

      // Runs after Colorizer and all properties are assigned, so it sees their final state.
      UpdateColorizerTypeFlags();

      ((INotifyPropertyChanged)this.Properties).PropertyChanged += OnPropertyChanged;
    }
  }
}
