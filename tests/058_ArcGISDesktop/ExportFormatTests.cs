/*
 * Checks export formats. A PDF format's settings are copied into the engine's export parameters,
 * an SVG setting picks the engine format, and an output path is tested for being valid. A format
 * written as XML through its base type comes back as its own subclass, and a failed export behind
 * the cancel dialog runs its cancel action only once.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ExportFormatTests
  {
    [Fact]
    public void APdfFormatsSettingsAreHandedToTheEngineAsPdfParameters()
    {
      var pdf = new PDFFormat
      {
        OutputFileName = Path.Combine(Path.GetTempPath(), "map.pdf"),
        Width = 800,
        Height = 600,
        Resolution = 300,
        HasGeoRefInfo = true,
        LayersAndAttributes = LayersAndAttributes.LayersAndAttributes,
        ImageCompression = ImageCompression.JPEG,
        ImageCompressionQuality = 60,
        Password = "open",
        SecurityPermission = PDFSecurityPermission.Print | PDFSecurityPermission.Copy,
        AccessibilityReadingOrder = new[] { "Title", "Map Frame" }
      };

      // Utilities.PopulateExportParameters hands the engine these (that class needs WPF to load).
      var parameters = new ExportParameters();
      // The parameters go in by ref, so the format fills the caller's variable and the asserts
      // below read what it wrote.
      pdf.SetExportParameters(ref parameters);

      Assert.Equal(AdvancedExportFormat.PDF, pdf.EngineExportFormat);
      Assert.Equal(pdf.OutputFileName, parameters.outputFileName);
      Assert.Equal(800, parameters.width);
      Assert.Equal(300, parameters.resolution);
      Assert.True(parameters.hasGeoRefInfo);
      // Enum settings reach the engine as integers, so the expected values are cast to match.
      Assert.Equal((int)LayersAndAttributes.LayersAndAttributes, parameters.layersAndAttributes);
      Assert.Equal((int)ImageCompression.JPEG, parameters.imageCompression);
      Assert.Equal(60, parameters.imageCompressionQuality);
      Assert.Equal("open", parameters.password);
      // The combined Print and Copy flags arrive as one unsigned number, and the test pins that
      // number rather than the separate flags.
      Assert.Equal(20u, parameters.securityPermission);
      Assert.Equal(new[] { "Title", "Map Frame" }, parameters.accessibilityReadingOrder);
    }

    [Fact]
    public void AnSvgWrittenCompressedIsTheSvgzFileType()
    {
      // The compress flag alone switches the engine format from SVG to SVGZ. A default SVGFormat
      // stays SVG.
      Assert.Equal(AdvancedExportFormat.SVGZ, new SVGFormat { DoCompressToSVGZ = true }.EngineExportFormat);
      Assert.Equal(AdvancedExportFormat.SVG, new SVGFormat().EngineExportFormat);
    }

    [Fact]
    public void AnOutputPathIsValidOnlyInAFolderThatExists()
    {
      var folder = Path.GetTempPath();
      Assert.True(new PNGFormat { OutputFileName = Path.Combine(folder, "view.png") }.ValidateOutputFilePath());
      // A fresh GUID folder does not exist, so the path fails. A bare file name has no folder and
      // also fails, and so does an unset name.
      Assert.False(new PNGFormat { OutputFileName = Path.Combine(folder, Guid.NewGuid().ToString("N"), "view.png") }.ValidateOutputFilePath());
      Assert.False(new PNGFormat { OutputFileName = "view.png" }.ValidateOutputFilePath());
      Assert.False(new PNGFormat().ValidateOutputFilePath());
    }

    [Fact]
    public void AFormatSavedAsXmlUnderItsBaseComesBackAsItsOwnType()
    {
      // The serializer is built for the base ExportFormat, so getting a TIFFFormat back shows that
      // the XML keeps the derived type and its settings.
      var serializer = new XmlSerializer(typeof(ExportFormat));
      var writer = new StringWriter();
      serializer.Serialize(writer, new TIFFFormat { ImageCompression = TIFFImageCompression.LZW, HasGeoTiffTags = true, Resolution = 150 });

      var format = serializer.Deserialize(new StringReader(writer.ToString())) as TIFFFormat;

      Assert.NotNull(format);
      Assert.Equal(TIFFImageCompression.LZW, format.ImageCompression);
      Assert.True(format.HasGeoTiffTags);
      Assert.Equal(150, format.Resolution);
    }

    // Job: an export that fails behind the cancel dialog runs its clean-up once, also when the dialog then
    // closes, and the dialog reports it as cancelled.
    [Fact]
    public async System.Threading.Tasks.Task AFailedExportRunsItsCancelActionOnce()
    {
      int cancels = 0;
      // The export action throws at once, and the cancel action only counts its calls.
      var vm = new ArcGIS.Desktop.Internal.Mapping.ExportCancelDialogViewModel("Export", "Exporting", "Cancelling",
        () => throw new InvalidOperationException(), () => cancels++);
      var closed = new System.Threading.Tasks.TaskCompletionSource();
      // The view closes on the request, and closing takes the cancel path.
      vm.RequestClose += (_, _) => { vm.OnClosing(); closed.TrySetResult(); };

      // Starting the dialog runs the export. The ten-second wait makes a close request that never
      // comes fail the test instead of hanging it.
      vm.OnInitialized();
      await closed.Task.WaitAsync(TimeSpan.FromSeconds(10));

      // Closing after the failure also takes the cancel path, yet the count must stay at one.
      Assert.Equal(1, cancels);
      Assert.True(vm.IsCancelled);
    }
  }
}
