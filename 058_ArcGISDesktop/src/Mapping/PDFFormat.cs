namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export to a portable document (.pdf), with its security and document properties.</summary>
  public class PDFFormat : ExportFormat
  {
    /// <summary>Whether the whole output is written as one image instead of vectors.</summary>
    public bool DoFullRasterization { get; set; }

    /// <summary>Whether the fonts used are embedded.</summary>
    public bool DoEmbedFonts { get; set; } = true;

    /// <summary>Whether the document holds the georeference of its maps.</summary>
    public bool HasGeoRefInfo { get; set; }

    /// <summary>Whether the document holds the map's layers, and their feature attributes.</summary>
    public LayersAndAttributes LayersAndAttributes { get; set; } = LayersAndAttributes.LayersOnly;

    /// <summary>Whether the color profile is embedded.</summary>
    public bool HasColorProfile { get; set; }

    /// <summary>How the images in the document are compressed.</summary>
    public ImageCompression ImageCompression { get; set; } = ImageCompression.Adaptive;

    /// <summary>How finely rasterized parts are sampled.</summary>
    public ImageQuality ImageQuality { get; set; } = ImageQuality.Best;

    /// <summary>The quality (0 to 100) of JPEG compression.</summary>
    public int ImageCompressionQuality { get; set; } = 80;

    /// <summary>Whether the document's vector content is compressed.</summary>
    public bool DoCompressVectorGraphics { get; set; } = true;

    /// <summary>Whether the thin lines that appear between adjacent filled shapes are removed.</summary>
    public bool DoRemoveThinLineArtifact { get; set; }

    /// <summary>Whether a page's background is left out (transparent).</summary>
    public bool RemoveLayoutBackground { get; set; }

    /// <summary>Whether overprinting colors are drawn as a printer would.</summary>
    public bool DoSimulateOverprint { get; set; }

    /// <summary>Whether character marker symbols are written as polygons.</summary>
    public bool DoConvertCharacterMarkerSymbolsToPolygon { get; set; }

    /// <summary>Whether map layers that are not drawn are written too (hidden).</summary>
    public bool IncludeNonVisibleMapLayers { get; set; }

    /// <summary>The password that opens the document (none if empty).</summary>
    public string Password { get; set; }

    /// <summary>The password that lifts the document's restrictions.</summary>
    public string MasterPassword { get; set; }

    /// <summary>What a reader of a secured document may do.</summary>
    public PDFSecurityPermission SecurityPermission { get; set; }

    /// <summary>The document's title.</summary>
    public string Title { get; set; }

    /// <summary>The document's author.</summary>
    public string Author { get; set; }

    /// <summary>The document's subject.</summary>
    public string Subject { get; set; }

    /// <summary>The document's keywords.</summary>
    public string Keywords { get; set; }

    /// <summary>The language of the document's text (a culture name such as "en-US").</summary>
    public string LanguageCode { get; set; }

    /// <summary>Whether the document is tagged for screen readers.</summary>
    public bool IncludeAccessibilityTags { get; set; }

    /// <summary>The names of the page's elements in the order a screen reader reads them (null: drawing order).</summary>
    public string[] AccessibilityReadingOrder { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.PDF;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.fullRasterization = DoFullRasterization;
      parameters.embedFonts = DoEmbedFonts;
      parameters.hasGeoRefInfo = HasGeoRefInfo;
      parameters.layersAndAttributes = (int)LayersAndAttributes;
      parameters.hasColorProfile = HasColorProfile;
      parameters.imageCompression = (int)ImageCompression;
      parameters.imageQuality = (int)ImageQuality;
      parameters.imageCompressionQuality = ImageCompressionQuality;
      parameters.compressVectorGraphics = DoCompressVectorGraphics;
      parameters.removeThinLineArtifact = DoRemoveThinLineArtifact;
      parameters.transparentBackground = RemoveLayoutBackground;
      parameters.simulateOverprint = DoSimulateOverprint;
      parameters.convertCharacterMarkerSymbolsToPolygon = DoConvertCharacterMarkerSymbolsToPolygon;
      parameters.includeNonVisibleMapLayers = IncludeNonVisibleMapLayers;
      parameters.password = Password;
      parameters.masterPassword = MasterPassword;
      parameters.securityPermission = (uint)SecurityPermission;
      parameters.title = Title;
      parameters.author = Author;
      parameters.subject = Subject;
      parameters.keywords = Keywords;
      parameters.languageCode = LanguageCode;
      parameters.includeAccessibilityTags = IncludeAccessibilityTags;
      parameters.accessibilityReadingOrder = AccessibilityReadingOrder;
    }
  }
}
