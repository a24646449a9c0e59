/*
 * Writes a three-line CSV to a temporary file and reads it back as the preview view model's table.
 * It checks that a quoted comma stays inside one field and that a short row gets an empty trailing
 * cell.
 */
using System;
using System.IO;
using ArcGIS.Desktop.GeoProcessing.BDC.MetroWindows;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingBDC
{
  // The preview window's table, read from the delimited file that the preview tool writes.
  public class PreviewTableTests
  {
    [Fact]
    public void Preview_KeepsQuotedHeaderCommasAndFillsShortRows()
    {
      string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
      // The header line gives the three columns, so the two data lines give two rows, and "2,Reno"
      // has one field fewer than the header.
      File.WriteAllLines(file, new[] { "id,\"city, state\",pop", "1,\"Austin, TX\",950000", "2,Reno" });
      try
      {
        var table = new PreviewBDCFloatingViewModel(null, file).CSVDataGridTable;

        Assert.Equal(3, table.Columns.Count);
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal("Austin, TX", table.Rows[0][1]);
        Assert.Equal("950000", table.Rows[0][2]);
        Assert.Equal("Reno", table.Rows[1][1]);
        Assert.Equal(string.Empty, table.Rows[1][2]);
      }
      finally
      {
        File.Delete(file);
      }
    }
  }
}
