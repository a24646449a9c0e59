using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>SAModelsUtil's readers of a raster layer's colorizer colors, its layers found in the contents, and the pane's environments.</summary>
  internal partial class SAModelsUtil
  {
    /// <summary>The colors of the layer's unique value colorizer (of its group at the index), by class value (else by class index) with the class label.</summary>
    internal async Task<Dictionary<int, Tuple<string, CIMColor>>> GetUniqueColorizerColors(Layer layer, string xmlConn, int groupIndex)
    {
      var colorizer = await GetRasterColorizer(layer) as CIMRasterUniqueValueColorizer;
      var group = colorizer?.Groups?.ElementAtOrDefault(groupIndex);
      if (group?.Classes == null)
        return null;
      var colors = new Dictionary<int, Tuple<string, CIMColor>>();
      for (int i = 0; i < group.Classes.Length; i++)
      {
        var cls = group.Classes[i];
        int key = int.TryParse(cls.Values?.FirstOrDefault(), out int value) ? value : i;
        colors[key] = Tuple.Create(cls.Label, cls.Color);
      }
      return colors;
    }

    /// <summary>The colors of the layer's classify colorizer, by class index (from 0) with the class label.</summary>
    internal async Task<Dictionary<int, Tuple<string, CIMColor>>> GetClassifyColorizerColors(Layer layer)
    {
      var colorizer = await GetRasterColorizer(layer) as CIMRasterClassifyColorizer;
      if (colorizer?.ClassBreaks == null)
        return null;
      var colors = new Dictionary<int, Tuple<string, CIMColor>>();
      for (int i = 0; i < colorizer.ClassBreaks.Length; i++)
        colors[i] = Tuple.Create(colorizer.ClassBreaks[i].Label, colorizer.ClassBreaks[i].Color);
      return colors;
    }

    /// <summary>The colors of the layer's stretch colorizer's ramp (its parts' from and to colors, in order), by index.</summary>
    internal async Task<Dictionary<int, Tuple<string, CIMColor>>> GetStretchColorizerColors(Layer layer)
    {
      var colorizer = await GetRasterColorizer(layer) as CIMRasterStretchColorizer;
      if (colorizer?.ColorRamp == null)
        return null;
      var ramps = colorizer.ColorRamp is CIMMultipartColorRamp multi ? multi.ColorRamps ?? Array.Empty<CIMColorRamp>() : new[] { colorizer.ColorRamp };
      var colors = new Dictionary<int, Tuple<string, CIMColor>>();
      foreach (var ramp in ramps.OfType<CIMContinuousColorRamp>())
      {
        colors[colors.Count] = Tuple.Create(string.Empty, ramp.FromColor);
        colors[colors.Count] = Tuple.Create(string.Empty, ramp.ToColor);
      }
      return colors;
    }

    /// <summary>The color ramp of the raster layer's colorizer (stretch, classify or unique value); null without one.</summary>
    internal async Task<CIMColorRamp> GetColorRampFromLayer(Layer layer)
    {
      switch (await GetRasterColorizer(layer))
      {
        case CIMRasterStretchColorizer stretch: return stretch.ColorRamp;
        case CIMRasterClassifyColorizer classify: return classify.ColorRamp;
        case CIMRasterUniqueValueColorizer unique: return unique.ColorRamp;
        default: return null;
      }
    }

    /// <summary>The ramp and the colors (by class value) of the layer's unique value colorizer; null when it has none.</summary>
    internal async Task<Tuple<CIMColorRamp, Dictionary<int, CIMColor>>> GetUniqueColorRampAndColors(Layer layer)
    {
      if (!(await GetRasterColorizer(layer) is CIMRasterUniqueValueColorizer unique))
        return null;
      var colors = (await GetUniqueColorizerColors(layer, null, 0))?.ToDictionary(kv => kv.Key, kv => kv.Value.Item2);
      return Tuple.Create(unique.ColorRamp, colors);
    }

    /// <summary>
    /// The ramp of the layer's colorizer and its class colors: keyed by their count (as GetColorInfo keys the unique
    /// classes' colors) and by class with their labels; null when the layer has neither a ramp nor classes.
    /// </summary>
    internal async Task<Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, Tuple<string, CIMColor>>>> GetColorRampAndColors(Layer layer)
    {
      var ramp = await GetColorRampFromLayer(layer);
      var classColors = await GetClassifyColorizerColors(layer);
      if (ramp == null && classColors == null)
        return null;
      Dictionary<int, CIMColor[]> colors = null;
      if (classColors != null)
      {
        var colorList = classColors.OrderBy(kv => kv.Key).Select(kv => kv.Value.Item2).ToArray();
        colors = new Dictionary<int, CIMColor[]> { { colorList.Length, colorList } };
      }
      return Tuple.Create(ramp, colors, classColors);
    }

    private static Task<CIMRasterColorizer> GetRasterColorizer(Layer layer)
    {
      if (!(layer is BasicRasterLayer raster))
        return Task.FromResult<CIMRasterColorizer>(null);
      return QueuedTask.Run(() => raster.GetColorizer());
    }

    /// <summary>The layer of the name among the layers that is connected to its data; null when none is.</summary>
    internal Layer FindConnectedLayerFromContents(IEnumerable<Layer> layers, string name)
    {
      return layers?.FirstOrDefault(l => l.Name == name && l.ConnectionStatus == ConnectionStatus.Connected);
    }

    /// <summary>The layer among the layers whose data connection is the one given (as XML); null when none is.</summary>
    internal async Task<Layer> FindLayerFromDataConnection(IEnumerable<Layer> layers, string dataConnectionXml)
    {
      if (layers == null || string.IsNullOrEmpty(dataConnectionXml))
        return null;
      foreach (var layer in layers)
      {
        if (await GetDatasetConnectionFromLayerOrDatasetAsync(layer, "") == dataConnectionXml)
          return layer;
      }
      return null;
    }

    /// <summary>Gives the map member the name.</summary>
    internal Task UpdateMapMemberProperty(MapMember member, string name)
    {
      if (member == null || string.IsNullOrEmpty(name))
        return Task.CompletedTask;
      return QueuedTask.Run(() => member.SetName(name));
    }

    /// <summary>The value of the suitability pane's environment of the name; empty when the pane has no such environment.</summary>
    internal string GetSuitabilityEnvironmentValue(ObservableCollection<SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem> envs, string name)
    {
      return envs?.FirstOrDefault(e => e.ctrl?.paramName == name)?.ctrl.Value ?? string.Empty;
    }
  }
}
