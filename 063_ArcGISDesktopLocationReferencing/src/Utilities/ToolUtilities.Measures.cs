using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  internal static partial class ToolUtilities
  {
    /// <summary>The pixels around the cursor within which a route counts as under it.</summary>
    private const int CursorTolerancePixels = 3;

    /// <summary>
    /// The network layers of the active map (only the drawn ones when visibleOnly). Where there are none and
    /// showMessage, the user is told (the message, which names the layer to add, in a box with the tool's name).
    /// The part's network model carries no denormalization state, so checkForDenormalization leaves the list as it is.
    /// </summary>
    public static async Task<List<LrsLayerInfo>> GetPresentNetworkLayers(LocationReferencingExtension lrExtension, string message, string toolName, bool visibleOnly, bool showMessage = false, bool checkForDenormalization = true)
    {
      var networks = lrExtension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.network && info.Network != null)
        .Where(info => ExtendsLayer.GetLayer(MapUtilities.ActiveMap, info.LayerId) is Layer layer && (!visibleOnly || layer.IsVisible))
        .ToList();

      if (networks.Count == 0 && showMessage)
        await MapUtilities.ShowMessageBox(string.Format(message, ToolRes.Network), toolName, MessageBoxButton.OK, MessageBoxImage.Warning);
      return networks;
    }

    /// <summary>
    /// The routes under the cursor with their measures there, a line each ("route id: measure", several measures
    /// joined by commas); empty where no route is under it. Runs on the worker thread.
    /// </summary>
    public static async Task<string> UpdateCursorMeasure(Point clientPoint, List<LrsLayerInfo> networkLayers)
    {
      var mapView = MapView.Active;
      if (mapView == null || networkLayers == null || networkLayers.Count == 0)
        return string.Empty;

      MapPoint point = mapView.ClientToMap(clientPoint);
      MapPoint corner = mapView.ClientToMap(new Point(clientPoint.X + CursorTolerancePixels, clientPoint.Y + CursorTolerancePixels));
      if (point == null || corner == null)
        return string.Empty;
      double tolerance = Math.Max(Math.Abs(corner.X - point.X), Math.Abs(corner.Y - point.Y));
      var searchArea = EnvelopeBuilderEx.CreateEnvelope(point.X - tolerance, point.Y - tolerance, point.X + tolerance, point.Y + tolerance, point.SpatialReference);

      var lines = new List<string>();
      foreach (var info in networkLayers)
      {
        var layer = ExtendsLayer.GetLayer(MapUtilities.ActiveMap, info.LayerId);
        var featureClass = layer == null ? null : await layer.GetFeatureClass();
        if (featureClass == null)
          continue;

        var filter = new SpatialQueryFilter { FilterGeometry = searchArea, SpatialRelationship = SpatialRelationship.Intersects };
        using (RowCursor cursor = featureClass.Search(filter, false))
        {
          while (cursor.MoveNext())
          {
            using (var feature = cursor.Current as Feature)
            {
              if (!(feature?.GetShape() is Polyline route))
                continue;
              double[] measures = await ServiceMethods.GetMsAtPointAsync(route, point.GetRoutePoint(route, route.HasZ));
              if (measures.Length == 0)
                continue;
              string precision = "F" + info.Network.MeasuresDisplayPrecision;
              lines.Add(feature[info.Network.PersistedFeatureClassRouteIdFieldName] + ": " + string.Join(", ", measures.Select(m => m.ToString(precision))));
            }
          }
        }
      }
      return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// The measure the user picks among those of a point: NaN where there are none or the user cancels. A single
    /// measure is taken without asking unless alwaysAsk; several are offered in a list, shown with the network's precision.
    /// </summary>
    public static Task<double> OpenSelectMeasureDialogAsync(double[] measures, int precision, bool alwaysAsk)
    {
      if (measures == null || measures.Length == 0)
        return Task.FromResult(double.NaN);
      if (measures.Length == 1 && !alwaysAsk)
        return Task.FromResult(measures[0]);
      return AskForMeasureAsync(measures, precision);
    }

    private static Task<double> AskForMeasureAsync(double[] measures, int precision)
    {
      return FrameworkApplication.Current.Dispatcher.InvokeAsync(() =>
      {
        var list = new ListBox { ItemsSource = measures, ItemStringFormat = "F" + precision, SelectedIndex = 0, Margin = new Thickness(8) };
        var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
        var panel = new DockPanel();
        DockPanel.SetDock(ok, Dock.Bottom);
        panel.Children.Add(ok);
        panel.Children.Add(list);
        var window = new Window { Title = ToolNameRes.SelectMeasure, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = FrameworkApplication.Current.MainWindow };
        ok.Click += (s, e) => window.DialogResult = true;
        return window.ShowDialog() == true && list.SelectedItem is double measure ? measure : double.NaN;
      }).Task;
    }
  }
}
