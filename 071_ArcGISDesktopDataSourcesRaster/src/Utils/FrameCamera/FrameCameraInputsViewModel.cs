using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera
{
  /// <summary>
  /// The frame camera inputs of the aerial image collection page (its frames and cameras tables); the
  /// page listens to its changes and uninitializes it when the raster type changes. It also writes the
  /// cameras edited there into the cameras table the loader reads.
  /// </summary>
  internal class FrameCameraInputsViewModel : PropertyChangedBase
  {
    /// <summary>Releases what the inputs hold; the page drops them after.</summary>
    internal void Uninitialize()
    {
    }

    /// <summary>
    /// Writes the cameras (camera ID to its properties) as a CSV table: a CameraID column, then each
    /// property that any camera has, in the order first met; a camera without a property leaves its
    /// cell empty. False when there is no camera or the file can't be written.
    /// </summary>
    internal static bool WriteCamerasTable(Dictionary<string, object> cameras, string camerasFilePath)
    {
      if (cameras == null || cameras.Count == 0 || string.IsNullOrEmpty(camerasFilePath))
        return false;

      try
      {
        var records = cameras.ToDictionary(c => c.Key, c => ToProperties(c.Value));
        var columns = new List<string>();
        foreach (var property in records.Values.SelectMany(r => r.Keys))
        {
          if (!string.Equals(property, "CameraID", StringComparison.OrdinalIgnoreCase) && !columns.Contains(property))
            columns.Add(property);
        }

        using (var csvFile = new StreamWriter(camerasFilePath))
        {
          csvFile.WriteLine(RFxEditorUtils.ArrayToDelimitedString(new[] { "CameraID" }.Concat(columns), ","));
          foreach (var record in records)
          {
            var values = columns.Select(col => record.Value.TryGetValue(col, out var value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty);
            csvFile.WriteLine(RFxEditorUtils.ArrayToDelimitedString(new[] { record.Key }.Concat(values), ","));
          }
        }
        return true;
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(FrameCameraInputsViewModel), nameof(WriteCamerasTable), ex);
      }
      return false;
    }

    // A camera's properties as given: a dictionary of them, or (an observable record) its members.
    private static IDictionary<string, object> ToProperties(object camera)
    {
      if (camera is IDictionary<string, object> properties)
        return properties;
      if (camera is Internal.DataSourcesRaster.Utils.ObservableDynamicObject record)
        return record.GetDynamicMemberNames().ToDictionary(name => name, name => record[name]);
      if (camera is IDictionary dictionary)
        return dictionary.Keys.Cast<object>().ToDictionary(k => Convert.ToString(k, CultureInfo.InvariantCulture), k => dictionary[k]);
      return new Dictionary<string, object>();
    }
  }
}
