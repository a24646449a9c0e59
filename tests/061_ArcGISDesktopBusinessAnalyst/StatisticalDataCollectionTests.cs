/*
 * Checks the statistical data collection helpers: loading a collection file from disk, finding a
 * dataset by geography name, splitting a variable name into its collection path and variable, and
 * checking a file's extension. The tests are independent. Only the load test touches disk, through
 * a temporary file that its finally block deletes.
 */
using System.IO;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class StatisticalDataCollectionTests
  {
    [Fact]
    public void ACollectionIsLoadedFromItsFileAndAnUnreadableFileGivesNone()
    {
      // A random name in the temp folder keeps concurrent runs from writing the same file.
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sdcx");
      var document = new CIMStatisticalDataCollectionDocument { StatisticalDataCollection = new CIMStatisticalDataCollection() };
      // The file holds a serialized document whose collection is empty, which is the smallest
      // content the loader accepts.
      File.WriteAllText(path, document.ToXml());
      try
      {
        var sdcx = SDCXTools.LoadSDCX(path);
        Assert.Equal(path, sdcx.SDCXPath);
        Assert.NotNull(sdcx.Document.StatisticalDataCollection);

        // The same path now holds text that is no collection, and the loader is expected to return
        // null rather than throw.
        File.WriteAllText(path, "not a collection");
        Assert.Null(SDCXTools.LoadSDCX(path));
      }
      finally
      {
        File.Delete(path);
      }
    }

    [Fact]
    public void TheDatasetIsFoundByTheGeographyNameWithItsTrailingDigitsDropped()
    {
      // Two candidates: only the tract one should match.
      var datasets = new[] { new DatasetItem("block_15001"), new DatasetItem("tract_15001r5003") };
      // Dropping the trailing digits of "tract13234567899" leaves "tract", and the expected match
      // is the tract dataset, not the block one.
      Assert.Equal("tract_15001r5003", SDCXTools.SearchEqualsDataset(datasets, "tract13234567899").DatasetID);
      // Letters are never dropped.
      Assert.Null(SDCXTools.SearchEqualsDataset(datasets, "tractX"));
    }

    [Fact]
    public void AVariableNameNamesItsCollectionOnlyWithAPathSeparator()
    {
      Assert.True(SDCXTools.TryParseSdcxVariableName("/data/sales.sdcx/POP", out var sdcxPath, out var varName));
      Assert.Equal("/data/sales.sdcx", sdcxPath);
      Assert.Equal("POP", varName);
      // A bare name with no separator yields false.
      Assert.False(SDCXTools.TryParseSdcxVariableName("POP", out _, out _));
    }

    [Fact]
    public void OnlyTheLowerCaseExtensionIsValidAndAPathWithoutOneGetsIt()
    {
      // The extension check is case-sensitive, so ".SDCX" counts as invalid.
      Assert.True(SDCXFactory.IsInvalidExtension("sales.SDCX"));
      Assert.False(SDCXFactory.IsInvalidExtension("sales.sdcx"));
      // A path without an extension gets ".sdcx" appended, and one with another extension is
      // returned unchanged.
      Assert.Equal("sales.sdcx", SDCXFactory.GetFullPath("sales"));
      Assert.Equal("sales.txt", SDCXFactory.GetFullPath("sales.txt"));
    }
  }
}
