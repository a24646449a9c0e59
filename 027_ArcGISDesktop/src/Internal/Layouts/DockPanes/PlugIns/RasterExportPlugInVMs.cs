/*
 * View models for the TGA, BMP, PNG and TIFF exports, built on the geo export base. Each format's
 * constructor passes the color modes it offers, and the shared class turns them into combo items.
 * Each Refresh hands RefreshGeo a loader that casts the saved settings to the format's own type.
 * The loader then copies that format's fields into the properties, picking the color item through
 * SetColorMode. TIFF adds a compression choice, JPEG quality, color profile and GeoTIFF tags.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// The raster formats' color depth choice (the first one offered is the default); a saved mode picks
  /// the offered item of the same number.
  /// </summary>
  internal abstract class ColorDepthExportPlugInVM : GeoExportPlugInVMBase
  {
    private ColorDepthItem _colorDepth;

    protected ColorDepthExportPlugInVM(params ColorMode[] modes)
    {
      ColorDepths = new ObservableCollection<ColorDepthItem>(modes.Select(mode => new ColorDepthItem(mode)));
      // Every format passes at least one mode, so index 0 exists and becomes the default until
      // saved settings pick another.
      _colorDepth = ColorDepths[0];
      // On a layout view switch, the base handler drops the chosen map frame and takes the new
      // layout's first one, but only while the layout pane is active.
      ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged);
    }

    internal override string Caption => Resources.TextSymbolProperties;
    internal override void OnShow(bool show) { }

    public ObservableCollection<ColorDepthItem> ColorDepths { get; }

    public ColorDepthItem ColorDepth
    {
      get => _colorDepth;
      set
      {
        // Assigned without an equality check, so setting the same item still marks the settings
        // modified and raises both notifications.
        _colorDepth = value;
        IsModified = true;
        NotifyPropertyChanged(() => ColorDepth);
        // The threshold control is enabled only for the one-bit threshold mode, so it must be
        // re-evaluated whenever the depth changes.
        NotifyPropertyChanged(() => IsThresholdEnabled);
      }
    }

    /// <summary>
    /// Null-safe: with no item chosen the comparison is false and the threshold stays disabled.
    /// </summary>
    public bool IsThresholdEnabled => _colorDepth?.ColorMode == ColorMode.OneBitThreshold;

    /// <summary>
    /// Matches the saved mode by its integer value against the offered items. A mode the format
    /// does not offer keeps the current item rather than setting null. For example, a saved mode
    /// absent from TGA's four leaves the present choice.
    /// </summary>
    protected void SetColorMode(int mode) =>
      ColorDepth = ColorDepths.FirstOrDefault(item => (int)item.ColorMode == mode) ?? _colorDepth;
  }

  internal class TGAExportPlugInVM : ColorDepthExportPlugInVM
  {
    public TGAExportPlugInVM() : base(ColorMode.TwentyFourBitBGR, ColorMode.EightBitAdaptivePalette, ColorMode.EightBitGray,
      ColorMode.ThirtyTwoBitBGRWithAlpha) { }

    /// <summary>
    /// TGA's loader restores only the color mode; world file and threshold keep their current
    /// values.
    /// </summary>
    internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings) =>
      RefreshGeo(exportPane, initialize, exportSettings, settings => SetColorMode((int)((TGAFormat)settings).ColorMode));
  }

  internal class BMPExportPlugInVM : ColorDepthExportPlugInVM
  {
    public BMPExportPlugInVM() : base(ColorMode.TwentyFourBitBGR, ColorMode.EightBitAdaptivePalette, ColorMode.EightBitGray,
      ColorMode.OneBitThreshold) { }

    internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings) =>
      RefreshGeo(exportPane, initialize, exportSettings, settings =>
      {
        var bmp = (BMPFormat)settings;
        SetColorMode((int)bmp.ColorMode);
        HasWorldFile = bmp.HasWorldFile;
        Threshold = bmp.Threshold;
      });
  }

  internal class PNGExportPlugInVM : ColorDepthExportPlugInVM
  {
    public PNGExportPlugInVM() : base(ColorMode.TwentyFourBitBGR, ColorMode.ThirtyTwoBitBGRWithAlpha, ColorMode.EightBitAdaptivePalette,
      ColorMode.EightBitGray, ColorMode.OneBitThreshold) { }

    internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings) =>
      RefreshGeo(exportPane, initialize, exportSettings, settings =>
      {
        var png = (PNGFormat)settings;
        SetColorMode((int)png.ColorMode);
        HasWorldFile = png.HasWorldFile;
        Threshold = png.Threshold;
      });
  }

  internal class TIFFExportPlugInVM : ColorDepthExportPlugInVM
  {
    private TIFFImageCompressionItem _selectedImageCompressionItem;
    /// <summary>
    /// A new TIFF export embeds a color profile and writes GeoTIFF tags unless saved settings say
    /// otherwise.
    /// </summary>
    private bool _embedColorProfile = true, _hasGeoTiffTags = true;

    public TIFFExportPlugInVM() : base(ColorMode.TwentyFourBitBGR, ColorMode.ThirtyTwoBitBGRWithAlpha, ColorMode.EightBitAdaptivePalette,
      ColorMode.EightBitGray, ColorMode.ThirtyTwoBitCMYK, ColorMode.FortyBitCMYKWithAlpha, ColorMode.OneBitThreshold)
    {
      ImageCompressionItems = new ObservableCollection<TIFFImageCompressionItem>
      {
        new TIFFImageCompressionItem(ReportRes.ImageCompressionNone, TIFFImageCompression.None),
        new TIFFImageCompressionItem(ReportRes.ImageCompressionPackBits, TIFFImageCompression.Packbits),
        new TIFFImageCompressionItem(ReportRes.ImageCompressionJPEG, TIFFImageCompression.JPEG),
        new TIFFImageCompressionItem(ReportRes.ImageCompressionLZW, TIFFImageCompression.LZW),
        new TIFFImageCompressionItem(ReportRes.ImageCompressionDeflate, TIFFImageCompression.Deflate),
      };
      // Index 4 is the Deflate item, the default compression.
      _selectedImageCompressionItem = ImageCompressionItems[4];
    }

    public ObservableCollection<TIFFImageCompressionItem> ImageCompressionItems { get; }

    public TIFFImageCompressionItem SelectedImageCompressionItem
    {
      get => _selectedImageCompressionItem;
      set
      {
        // Only a real change marks the settings modified and re-evaluates whether the JPEG quality
        // control is enabled.
        if (SetProperty(ref _selectedImageCompressionItem, value, () => SelectedImageCompressionItem))
        {
          IsModified = true;
          NotifyPropertyChanged(() => IsJPEGQualityEnabled);
        }
      }
    }

    /// <summary>The quality (0 to 100) of JPEG compression.</summary>
    public int JPEGQuality { get; set; } = 80;

    public bool IsJPEGQualityEnabled => _selectedImageCompressionItem?.Type == TIFFImageCompression.JPEG;

    public bool EmbedColorProfile
    {
      get => _embedColorProfile;
      set { if (SetProperty(ref _embedColorProfile, value, () => EmbedColorProfile)) IsModified = true; }
    }

    public bool HasGeoTiffTags
    {
      get => _hasGeoTiffTags;
      set { if (SetProperty(ref _hasGeoTiffTags, value, () => HasGeoTiffTags)) IsModified = true; }
    }

    internal override void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings) =>
      RefreshGeo(exportPane, initialize, exportSettings, settings =>
      {
        var tiff = (TIFFFormat)settings;
        SetColorMode((int)tiff.ColorMode);
        // A saved compression with no matching item keeps the current selection.
        SelectedImageCompressionItem = ImageCompressionItems.FirstOrDefault(item => item.Type == tiff.ImageCompression) ?? _selectedImageCompressionItem;
        JPEGQuality = tiff.ImageCompressionQuality;
        EmbedColorProfile = tiff.HasColorProfile;
        HasGeoTiffTags = tiff.HasGeoTiffTags;
        HasWorldFile = tiff.HasWorldFile;
        Threshold = tiff.Threshold;
      });
  }
}
