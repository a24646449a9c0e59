using System;
using System.IO;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The base of the formats a map view or layout is exported to (a file type and its settings).</summary>
  /// <remarks>The export pane saves a format as this type in XML, so the serializer is told of every format.</remarks>
  [XmlInclude(typeof(AIXFormat)), XmlInclude(typeof(BMPFormat)), XmlInclude(typeof(EMFFormat)), XmlInclude(typeof(EPSFormat)),
   XmlInclude(typeof(GIFFormat)), XmlInclude(typeof(JPEGFormat)), XmlInclude(typeof(PDFFormat)), XmlInclude(typeof(PNGFormat)),
   XmlInclude(typeof(SVGFormat)), XmlInclude(typeof(TGAFormat)), XmlInclude(typeof(TIFFFormat)), XmlInclude(typeof(XLSXFormat)),
   XmlInclude(typeof(AnimatedGIFFormat)), XmlInclude(typeof(AVIVideoFormat)), XmlInclude(typeof(MP4VideoFormat))]
  public abstract partial class ExportFormat
  {
    /// <summary>The full path of the file written.</summary>
    public string OutputFileName { get; set; }

    /// <summary>The width of the output in pixels (a map view's export; a page's comes from the page).</summary>
    public double Width { get; set; }

    /// <summary>The height of the output in pixels.</summary>
    public double Height { get; set; }

    /// <summary>The output's resolution in dots per inch.</summary>
    public int Resolution { get; set; } = 96;

    /// <summary>Whether a page's output is clipped to the extent of its graphics.</summary>
    public bool DoClipToGraphicExtent { get; set; }

    /// <summary>Whether selected features are drawn with their selection symbology.</summary>
    public bool DoShowSelectionSymbology { get; set; }

    /// <summary>
    /// Whether the output file name is a full path that can be written: a file name free of characters
    /// a name can't hold, in a folder that exists.
    /// </summary>
    public bool ValidateOutputFilePath()
    {
      if (string.IsNullOrWhiteSpace(OutputFileName) || OutputFileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        return false;
      try
      {
        if (!Path.IsPathRooted(OutputFileName))
          return false;
        var fileName = Path.GetFileName(OutputFileName);
        var folder = Path.GetDirectoryName(Path.GetFullPath(OutputFileName));
        return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && Directory.Exists(folder);
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>The file type the engine writes for the format.</summary>
    internal abstract Internal.DesktopService.AdvancedExportFormat EngineExportFormat { get; }

    /// <summary>Sets the format's settings in the engine's export parameters; each format adds its own to these.</summary>
    internal virtual void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      parameters.outputFileName = OutputFileName;
      parameters.width = Width;
      parameters.height = Height;
      parameters.resolution = Resolution;
      parameters.clipToGraphicExtent = DoClipToGraphicExtent;
      parameters.showSelectionSymbology = DoShowSelectionSymbology;
    }
  }
}
