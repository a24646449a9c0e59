/*
 * Looks up map layers or standalone tables by name and checks that each match carries a given set
 * of field names. It gives one SearchResult per match and one NotFound entry per name with no
 * match. FindLayers and FindTables both feed Find with a getter and a schema checker, and
 * HasSchema does the field counting for either kind. The out flag reports whether any name was
 * missing, duplicated or short of fields.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    internal static class MapContentsSearch
    {
        internal enum SearchStatus
        {
            Found,
            MultipleResults,
            IncorrectSchema,
            NotFound,
        }
        /// <summary>
        /// Name is the name that was searched for, not a name read from the layer. The one-argument
        /// constructor marks the entry NotFound.
        /// </summary>
        internal class SearchResult(string name, SearchStatus status)
        {
            public string Name { get; private set; } = name;
            public SearchStatus Status { get; private set; } = status;

            public SearchResult(string name) : this(name, SearchStatus.NotFound) { }
        }

        internal class SearchResult<T>(string name, T foundItem, SearchStatus status) : SearchResult(name, status)
        {
            /// <summary>
            /// For NotFound entries this is default, which is null for the Layer and
            /// StandaloneTable classes used here.
            /// </summary>
            public T? FoundItem { get; private set; } = foundItem;

            public SearchResult(string name) : this(name, default!, SearchStatus.NotFound) { }
        }

        internal static List<SearchResult<StandaloneTable>> FindTables(out bool issuesFound, Map map, Dictionary<string, HashSet<string>> searchCriteria)
        {
            return Find(out issuesFound, map, searchCriteria, GetTables, TableHasSchema);
        }

        internal static List<SearchResult<Layer>> FindLayers(out bool issuesFound, Map map, Dictionary<string, HashSet<string>> searchCriteria)
        {
            return Find(out issuesFound, map, searchCriteria, GetLayers, LayerHasSchema);
        }

        // Read only, so OK to run off of the MCT
        internal static List<SearchResult<T>> Find<T>(out bool issuesFound, Map map, Dictionary<string, HashSet<string>> searchCriteria, System.Func<Map, string, IReadOnlyList<T>> getCollectionFunction, System.Func<T, HashSet<string>, bool> schemaCheckFunction)
        {
            // Results follow the dictionary's order for names with matches, and all unmatched
            // names come last. Example: criteria Units, Levels and Sites, with one Units that has
            // the right fields, two Levels and no Sites, give Units Found, Levels MultipleResults
            // twice, then Sites NotFound, with issuesFound true.
            var results = new List<SearchResult<T>>();
            issuesFound = false;

            // Starts with every name, and names are removed as they match, so only names with zero
            // matches are left for the NotFound pass.
            HashSet<string> namesToSearchFor = new HashSet<string>(searchCriteria.Keys);
            foreach (var searchItem in searchCriteria)
            {
                var foundLayers = getCollectionFunction(map, searchItem.Key);
                if (foundLayers.Count > 0)
                {
                    // Any match, even a duplicate, takes the name out of the NotFound pass.
                    namesToSearchFor.Remove(searchItem.Key);
                }
                // Happy Path.  There is only one instance of this layer name in the map
                if (foundLayers.Count == 1)
                {
                    var layer = foundLayers[0];
                    // The schema is checked only when exactly one match exists; duplicates are
                    // reported without a schema check.
                    var status = schemaCheckFunction(layer, searchItem.Value) ? SearchStatus.Found : SearchStatus.IncorrectSchema;
                    // The |= keeps an issue already raised by an earlier name.
                    issuesFound |= status != SearchStatus.Found;
                    results.Add(new(searchItem.Key, layer, status));
                    continue;
                }

                // Multiple layers in the map share the same name
                if (foundLayers.Count > 0)
                {
                    issuesFound = true;
                    foreach (var layer in foundLayers)
                    {
                        // One entry per duplicate, each carrying its own layer, so callers that
                        // take the first entry by name still get a non-null item.
                        results.Add(new(searchItem.Key, layer, SearchStatus.MultipleResults));
                    }
                }
            }

            // Now catch any layers that were not found
            foreach (var layerName in namesToSearchFor)
            {
                results.Add(new(layerName));
            }
            // Any unmatched name also counts as an issue.
            issuesFound |= namesToSearchFor.Count > 0;
            return results;
        }

        private static IReadOnlyList<Layer> GetLayers(Map map, string name)
        {
            // The true argument makes the search go into group layers as well.
            return map.FindLayers(name, true);
        }

        private static List<ArcGIS.Desktop.Mapping.FieldDescription> GetLayerFields(Layer layer)
        {
            List<ArcGIS.Desktop.Mapping.FieldDescription> fields = [];

            // Any other layer type gives an empty field list, so it passes only when the required
            // set is empty.
            switch (layer)
            {
                case FeatureLayer featureLayer:
                    fields = featureLayer.GetFieldDescriptions();
                    break;
                case FeatureSceneLayer featureSceneLayer:
                    fields = featureSceneLayer.GetFieldDescriptions();
                    break;
            }
            return fields;
        }

        private static IReadOnlyList<StandaloneTable> GetTables(Map map, string name)
        {
            return map.FindStandaloneTables(name);
        }

        private static List<FieldDescription> GetTableFields(StandaloneTable table)
        {
            return table.GetFieldDescriptions();
        }
        private static bool HasSchema<T>(T table, HashSet<string> fieldNames, System.Func<T, List<FieldDescription>> getFieldsFunction)
        {
            // An empty required set passes without reading any fields.
            if (fieldNames.Count == 0)
            {
                return true;
            }
            var currentFields = getFieldsFunction(table);
            var counted = 0;
            foreach (var line in currentFields)
            {
                // Contains uses the required set's own comparer. Example: required A, B and C
                // against layer fields A, B and D counts 2, so the check fails and the status
                // becomes IncorrectSchema.
                if (fieldNames.Contains(line.Name))
                {
                    counted++;
                }
            }
            return counted == fieldNames.Count;
        }

        private static bool LayerHasSchema(Layer layer, HashSet<string> fieldNames)
        {
            return HasSchema(layer, fieldNames, GetLayerFields);
        }

        private static bool TableHasSchema(StandaloneTable table, HashSet<string> fieldNames)
        {
            return HasSchema(table, fieldNames, GetTableFields);
        }
    }
}
