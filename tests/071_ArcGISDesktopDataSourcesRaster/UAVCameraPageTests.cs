using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class UAVCameraPageTests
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

    // The camera page's editor: a changed make offers that make's models and marks the camera edited; with
    // explicit sync the edits reach the camera's properties only when the page asks for them, without
    // the camera file's path.
    [Fact]
    public void CameraEditsReachThePropertiesWhenAskedFor()
    {
      var camera = new PropertySet().Add("Make", "A").Add("Model", "A1").Add("FocalLength", 8.8);
      var models = new PropertySet().Add("A", new[] { "A1" }).Add("B", new[] { "B1", "B2" });
      var vm = new EditCameraInfoViewModel(camera, "/cams.csv", new[] { "A", "B" }, models, ONPSWSyncMode.Explicit);
      vm.InitializeAsync().Wait();
      Assert.Equal(new[] { "A1" }, vm.CameraModels);
      Assert.False(vm.IsDirty);

      vm.CameraParameters.Make = "B";
      vm.CameraParameters.FocalLength = 10.5;
      Assert.True(vm.IsDirty);
      Assert.Equal(new[] { "B1", "B2" }, vm.CameraModels);
      Assert.Equal(8.8, camera.GetValue("FocalLength"));

      Assert.Same(camera, vm.GetUpatedProperties());
      Assert.Equal(10.5, camera.GetValue("FocalLength"));
      Assert.Equal("B", camera.GetValue("Make"));
      Assert.False(camera.ContainsKey("CameraFilePath"));
      Assert.Equal("/cams.csv", (string)vm.CameraParameters.CameraFilePath);
    }

    private class CameraSheetPage : UAVUASCameraViewModel
    {
      public void Open(RasterTypePropertiesManager manager)
      {
        typeof(Page).GetProperty(nameof(Data)).SetValue(this, new object[] { manager });
        InitializeAsync().Wait();
      }

      public void Close() => Uninitialize();
    }

    // The camera page of a raster type that has no properties shows no camera; the sheet closes
    // its pages when it closes, and this one closes too.
    [Fact]
    public void ACameraPageWithoutPropertiesCloses()
    {
      var page = new CameraSheetPage();
      page.Open(new RasterTypePropertiesManager("UAV/UAS", null, ""));
      Assert.Null(page.EditCameraInfoVM);

      page.Close();
    }
  }
}
