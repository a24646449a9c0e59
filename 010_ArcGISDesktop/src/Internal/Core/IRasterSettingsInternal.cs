/*
 * Declares the internal raster options: wavelength use, default color ramps, three-band and
 * multispectral colors, and rendering defaults such as resampling, stretch, gamma and background.
 * It also covers pyramid and statistics building, geoprocessing output, mosaic sublayer visibility
 * and time-series choices. Most options are plain get/set properties. Paired values such as
 * colors, clip percents and background values are read through Get methods returning tuples and
 * written by Set methods taking every part, so all parts change in one call.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IRasterSettingsInternal
  {
    bool UseWavelengthInformation { get; set; }

    // color ramps
    IReadOnlyList<string> GetValidColorRampCategories();

    bool EnableCustomColorSchemes { get; set; }

    string StretchedColorRampName { get; set; }
    /// <summary>
    /// The ramp XML has no setter, so through this interface it changes only by setting the ramp
    /// name above.
    /// </summary>
    string StretchedColorRampXml { get; }

    string ClassifyColorRampName { get; set; }
    string ClassifyColorRampXml { get; }

    string DiscreteColorRampName { get; set; }
    string DiscreteColorRampXml { get; }

    string UniqueValueColorRampName { get; set; }
    string UniqueValueColorRampXml { get; }

    // 3B and MS colors:
    (int r, int g, int b) Get3BandColor();
    void Set3BandColor(int r, int g, int b);

    (int r, int g, int b) GetMSColor();
    void SetMSColor(int r, int g, int b);

    /////////////////////
    /// rendering defaults
    /////////////////////
    bool EnableCustomRenderingDefaults { get; set; }
    RasterResamplingType ResampleType { get; set; }
    /// <summary>
    /// IsValidResampleType and IsValidStretchType let a caller test a value before assigning
    /// ResampleType or StretchType.
    /// </summary>
    bool IsValidResampleType(RasterResamplingType resampleType);

    RasterStretchType StretchType { get; set; }
    bool IsValidStretchType(RasterStretchType stretchType);
    double NumberOfStandardDeviation { get; set; }

    (double minPercent, double maxPercent) GetClipPercent();
    /// <summary>
    /// Clip percents are read as a named (minPercent, maxPercent) tuple but set through parameters
    /// named minValue and maxValue.
    /// </summary>
    void SetClipPercent(double minValue, double maxValue);

    double GammaValueRed { get; set; }
    double GammaValueGreen { get; set; }
    double GammaValueBlue { get; set; }

    bool DisplayBackground { get; set; }
    (double r, double g, double b) GetBackgroundValue();
    void SetBackgroundValue(double r, double g, double b);

    string BackgroundColorXml { get; set; }
    CIMColor DefaultBackgroundColor { get; }

    string NoDataColorXml { get; set; }
    CIMColor DefaultNoDataColor { get; }

    bool UseImageServiceCache { get; set; }

    BuildPyramidOption PyramidOption { get; set; }
    PyramidResamplingMode PyramidResampleMode { get; set; }
    PyramidCompressionType PyramidCompressionMode { get; set; }
    int PyramidCompressionQuality { get; set; }
    CalculateStatisticOption StatisticsOption { get; set; }
    int SkipFactorX { get; set; }
    int SkipFactorY { get; set; }

    /////////////////////
    /// geoprocessing defaults
    /////////////////////
    bool UseWorldFile { get; set; }
    bool CreateTiledTiff { get; set; }
    int MaximumUniqueValues { get; set; }

    /////////////////////
    /// raster layer settings
    /////////////////////
    string ProxyFileLocation { get; set; }
    bool IsMosaicLayerExpanded { get; set; }
    bool IsBoundarySubLayerVisible { get; set; }
    bool IsFootprintSubLayerVisible { get; set; }
    bool IsSeamlineSubLayerVisible { get; set; }
    bool IsPreviewSubLayerVisible { get; set; }

    /////////////////////
    /// temporal 
    /////////////////////
    bool UseFirstPerspectiveImageryLayer { get; set; }
    bool IsDatasetTiledForTimeSeries { get; set; }
  }
}
