/*
 * Helpers that test whether a lone layer is time enabled, count features, and resolve layer URIs.
 * The synchronous versions call ThrowOnWrongThread, so they must run on the thread QueuedTask
 * uses. Each Async version does its cheap argument checks on the caller's thread and then runs the
 * synchronous version inside QueuedTask.Run. Feature counting goes through the IFeatureLayer
 * overload, which the FeatureLayer overloads reach by wrapping the layer in a FeatureLayerProxy.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Proxy;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForLayer
    {
        internal static bool IsSingleLayerSelectedAndTimeEnabled(this IReadOnlyList<Layer> layers)
        {
            // Only a list of exactly one layer can pass; a null, empty or multi-layer list returns
            // false.
            if (layers == null)
                return false;

            if (!layers.Any())
                return false;

            if (layers.Count > 1)
                return false;

            return layers.FirstOrDefault().IsLayerTimeEnabled();
        }

        internal static Task<bool> IsSingleLayerSelectedAndTimeEnabledAsync(this IReadOnlyList<Layer> layers)
        {
            if (layers == null)
                return Task.FromResult(false);

            if (!layers.Any())
                return Task.FromResult(false);

            if (layers.Count > 1)
                return Task.FromResult(false);

            // The layer is taken before queuing, and the early returns above complete without
            // queuing any work.
            var selectedLayer = layers.FirstOrDefault();
            return QueuedTask.Run(() =>
            {
                return selectedLayer.IsLayerTimeEnabled();
            });
        }

        internal static bool IsLayerTimeEnabled(this Layer layer)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            // A layer whose definition is not a CIMFeatureLayer casts to null and so counts as not
            // time enabled.
            return (layer?.GetDefinition() as CIMFeatureLayer).IsLayerTimeEnabled();
        }

        internal static bool IsLayerTimeEnabled(this CIMFeatureLayer layer)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            // Time enabled means the feature table names a non-blank start time field; a missing
            // table or missing time fields also give false.
            return !string.IsNullOrWhiteSpace(layer?.FeatureTable?.TimeFields?.StartTimeField);
        }

        public static int GetFeatureCount(this IFeatureLayer featureLayer, bool honorDefinitionQuery = true)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (featureLayer == null)
                return 0;

            // With no definition query, or when it is ignored, the whole feature class is counted.
            // Otherwise the table is counted with the definition query as the where clause, so a
            // DefinitionQuery of "STATUS = 1" counts only matching rows. Either long count is cast
            // to int.
            if (!honorDefinitionQuery || string.IsNullOrWhiteSpace(featureLayer.DefinitionQuery))
                return (int)(featureLayer.GetFeatureClass()?.GetCount() ?? 0);

            var queryFilter = new ArcGIS.Core.Data.QueryFilter
            {
                WhereClause = featureLayer.DefinitionQuery
            };
            return (int)(featureLayer.GetTable()?.GetCount(queryFilter) ?? 0);
        }

        internal static Task<int> GetFeatureCountAsync(this FeatureLayer featureLayer, bool honorDefinitionQuery = true)
        {
            if (featureLayer == null)
                return Task.FromResult(0);

            // The proxy is built on the caller's thread, and only the count runs queued.
            var proxy = new FeatureLayerProxy(featureLayer);
            return QueuedTask.Run(() =>
            {
                return ((IFeatureLayer)proxy).GetFeatureCount(honorDefinitionQuery);
            });
        }

        internal static int GetFeatureCount(this FeatureLayer featureLayer, bool honorDefinitionQuery = true)
        {
            if (featureLayer == null)
                return 0;

            var proxy = new FeatureLayerProxy(featureLayer);
            return ((IFeatureLayer)proxy).GetFeatureCount(honorDefinitionQuery);
        }

        internal static string[] GetLayerUris(this IEnumerable<Layer> layers)
        {
            if (layers == null)
                return new string[0];

            var allLayers = layers as Layer[] ?? layers.ToArray();

            var layerUris = new List<string>();
            foreach (var layer in allLayers)
            {
                // A group layer contributes the URIs of its flattened contents in place of its own
                // URI. Distinct then drops a layer that was also selected inside a selected group.
                if (layer is ILayerContainer container)
                    layerUris.AddRange(container.GetLayersAsFlattenedList().Select(p => p.URI));
                else
                    layerUris.Add(layer.URI);
            }

            return layerUris.Distinct().ToArray();
        }

        internal static int GetFeatureCountForLayerURIs(this IList<string> layerURIs)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            if (layerURIs == null)
                return 0;

            var cnt = 0;
            // URIs that do not resolve to a feature layer are skipped, and each resolved layer is
            // counted with its definition query honoured.
            for (var ndx = 0; ndx < layerURIs.Count; ndx++)
            {
                var featureLayer = layerURIs[ndx].GetFeatureLayerFromURI();
                if (featureLayer != null)
                    cnt += featureLayer.GetFeatureCount();
            }
            return cnt;
        }

        internal static Task<int> GetFeatureCountForLayerURIsAsync(this IList<string> layerURIs)
        {
            // The null check of the synchronous version also runs on the queued thread.
            return QueuedTask.Run(() =>
            {
                return layerURIs.GetFeatureCountForLayerURIs();
            });

        }

        internal static List<FeatureLayer> GetFeatureLayersForLayerURIs(this IList<string> layerURIs)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            var layers = new List<FeatureLayer>();
            // A null list gives an empty list, never null.
            if (layerURIs == null)
                return layers;

            for (var ndx = 0; ndx < layerURIs.Count; ndx++)
            {
                var featureLayer = layerURIs[ndx].GetFeatureLayerFromURI();
                if (featureLayer != null)
                    layers.Add(featureLayer);
            }
            return layers;
        }

        internal static Task<List<FeatureLayer>> GetFeatureLayersForLayerURIsAsync(this IList<string> layerURIs)
        {
            return QueuedTask.Run(() =>
            {
                return layerURIs.GetFeatureLayersForLayerURIs();
            });

        }

    }
}
