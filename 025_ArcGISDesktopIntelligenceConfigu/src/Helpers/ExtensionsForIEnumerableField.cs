/*
 * Finds a field in a list by name or alias, or failing both, through the alias a feature layer
 * gives the field. The synchronous form checks that it runs on the QueuedTask thread, and the
 * async form queues it there.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForIEnumerableField
    {
        internal static Field GetMatchingField(this IEnumerable<Field> fields, string name,
            string layerUri = null)
        {
            Interop.ThrowOnWrongThread();

            if (fields == null || !fields.Any() || string.IsNullOrWhiteSpace(name))
                return null;

            // Comparisons are case-sensitive and the first hit wins.
            var directMatch = fields.FirstOrDefault(p => p.Name.Equals(name) || p.AliasName.Equals(name));

            // Without a layer URI there is no second lookup, so a missed name returns null here.
            if (directMatch != null || string.IsNullOrWhiteSpace(layerUri))
                return directMatch;

            var layer = layerUri.GetFeatureLayerFromURI();
            if (layer == null)
                return null;

            var fieldDescriptions = layer.GetFieldDescriptions();

            // If no description has that alias, the last lookup compares names against null and
            // returns null.
            var fieldDescription = fieldDescriptions?.FirstOrDefault(p => p.Alias.Equals(name));

            return fields.FirstOrDefault(p => p.Name.Equals(fieldDescription?.Name));
        }

        internal static Task<Field> GetMatchingFieldAsync(this IEnumerable<Field> fields, string name,
                    string layerUri = null)
        {
            return QueuedTask.Run(() => fields.GetMatchingField(name, layerUri));
        }
    }
}
