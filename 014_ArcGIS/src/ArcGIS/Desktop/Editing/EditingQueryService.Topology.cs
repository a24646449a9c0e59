using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingQueryService
  {
    /// <summary>
    /// The errors (and exceptions) of the layer's topology that involve a selected feature of the layer's layers: for each,
    /// the URIs of the layers that draw its origin class, the origin feature's object id, the same for the destination, the
    /// rule type, whether it is an exception, its shape and (in Rest) the id of its rule.
    /// </summary>
    public Task<IReadOnlyList<Tuple<string[], long, string[], long, esriTopologyRuleType, bool, Geometry, Tuple<int>>>> QueryTopologyErrorFeatures(Layer topologyLayer, SelectionSet selection) =>
      QueuedTask.Run(() =>
      {
        var errors = new List<Tuple<string[], long, string[], long, esriTopologyRuleType, bool, Geometry, Tuple<int>>>();
        using (var topology = EditOperation.OpenTopology(topologyLayer))
        {
          if (topology == null || selection == null)
            return (IReadOnlyList<Tuple<string[], long, string[], long, esriTopologyRuleType, bool, Geometry, Tuple<int>>>)errors;
          // The layer's feature layers by the name of the class each draws, and the selected object ids of each class.
          var layers = ((CompositeLayer)topologyLayer).GetLayersAsFlattenedList().OfType<FeatureLayer>()
            .Select(layer => { using (var featureClass = layer.GetFeatureClass()) return (Layer: layer, Class: featureClass?.GetName()); })
            .Where(layer => layer.Class != null).ToList();
          var selected = selection.ToDictionary().Where(member => member.Key is FeatureLayer)
            .SelectMany(member => layers.Where(layer => layer.Layer == member.Key).Select(layer => (layer.Class, Oids: member.Value)))
            .GroupBy(member => member.Class).ToDictionary(group => group.Key, group => group.SelectMany(member => member.Oids).ToHashSet());
          bool IsSelected(string className, long oid) => className != null && selected.TryGetValue(className, out var oids) && oids.Contains(oid);
          string[] LayersOf(string className) => layers.Where(layer => layer.Class == className).Select(layer => layer.Layer.URI).ToArray();
          foreach (var error in topology.GetErrors(new ErrorDescription(topology.GetExtent())))
            if (IsSelected(error.OriginClassName, error.OriginObjectID) || IsSelected(error.DestinationClassName, error.DestinationObjectID))
              errors.Add(Tuple.Create(LayersOf(error.OriginClassName), error.OriginObjectID, LayersOf(error.DestinationClassName), error.DestinationObjectID,
                (esriTopologyRuleType)error.RuleType, error.IsException, error.Shape, error.RuleID));
          return errors;
        }
      });
  }
}
