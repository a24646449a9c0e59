using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class ImportGPSInfoTests
  {
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) { RemoveKey(key); Add(key, value); }
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    private static PropertySet GpsParameters(string file, bool hasHeaders, string delimiter, bool consecutive)
    {
      var ps = new PropertySet().Add("OrientationFile", file).Add("HasHeaders", hasHeaders).Add("HeaderRow", 1)
        .Add("ImportRow", hasHeaders ? 2 : 1).Add("Delimiter", delimiter).Add("ConsecutiveDelimiters", consecutive)
        .Add("LoadStdInfo", false).Add("GPSLonRef", "").Add("GPSLatRef", "").Add("GPSAltRef", -1).Add("NameIndex", -1);
      foreach (var index in new[] { "ImageIDIndex", "LatitudeIndex", "LongitudeIndex", "AltitudeIndex", "OmegaIndex", "PhiIndex", "KappaIndex" })
        ps.Add(index, -1);
      return ps;
    }

    private static string GpsFile(params string[] lines)
    {
      var file = Path.GetTempFileName();
      File.WriteAllLines(file, lines);
      return file;
    }

    // The GPS import reads the file's header row, points each GPS value at the column its header names,
    // shows the first record's values and writes the picked columns back to the parameters it was given.
    [Fact]
    public void GpsImportMapsTheHeadersColumnsAndCommitsThem()
    {
      var file = GpsFile("Altitude,Image,Latitude,Longitude", "1200.5,IMG_01.JPG,34.5,-117.25");
      var ps = GpsParameters(file, true, ",", false);
      var vm = new ImportGPSInfoViewModel(ps, esriOrientationMode.ImportGPS);
      vm.Initialize();

      dynamic p = vm.OrientationParameters;
      Assert.Equal(1, p.ImageIDIndex);
      Assert.Equal(2, p.LatitudeIndex);
      Assert.Equal(3, p.LongitudeIndex);
      Assert.Equal(0, p.AltitudeIndex);
      Assert.True(vm.IsValid);
      Assert.Equal(-117.25, (double)p.Lon);
      Assert.Equal("E", p.GPSLonRef);
      Assert.Same(ps, vm.GetUpdatedOrientationParameters());
      Assert.Equal(2, ps.GetValue("LatitudeIndex"));
    }

    // Without a header row the values take the first columns in order; spaces and tabs in a run count
    // as one delimiter when consecutive delimiters are combined.
    [Fact]
    public void GpsFileWithoutHeadersTakesTheColumnsInOrder()
    {
      var file = GpsFile("IMG_01.JPG \t 34.5\t\t-117.25   1200");
      var vm = new ImportGPSInfoViewModel(GpsParameters(file, false, " \t", true), esriOrientationMode.ImportGPS);
      vm.Initialize();

      dynamic p = vm.OrientationParameters;
      Assert.Equal(new object[] { 0, 1, 2, 3 }, new object[] { p.ImageIDIndex, p.LatitudeIndex, p.LongitudeIndex, p.AltitudeIndex });
      Assert.Equal(34.5, (double)p.Lat);
      Assert.True(vm.IsValid);
    }

    // Without a header row and with fewer columns than the accuracy defaults ask for, the accuracy
    // values take the last columns the file has, never one past its end.
    [Fact]
    public void GpsFileWithoutHeadersKeepsTheAccuracyColumnsInTheFile()
    {
      var file = GpsFile("IMG_01.JPG,34.5,-117.25,1200,0,0,0,0.5,0.6");
      var ps = GpsParameters(file, false, ",", false);
      ps.SetValue("LoadStdInfo", true);
      foreach (var index in new[] { "StdXIndex", "StdYIndex", "StdZIndex", "StdOmegaIndex", "StdPhiIndex", "StdKappaIndex" })
        ps.Add(index, -1);
      var vm = new ImportGPSInfoViewModel(ps, esriOrientationMode.ImportGPS);
      vm.Initialize();

      dynamic p = vm.OrientationParameters;
      Assert.Equal(new object[] { 7, 8, 8, 8, 8, 8 },
        new object[] { p.StdXIndex, p.StdYIndex, p.StdZIndex, p.StdOmegaIndex, p.StdPhiIndex, p.StdKappaIndex });
    }
  }
}
