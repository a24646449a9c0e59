/*
 * Turns a JSON test case into a partial CIM filtered-find-paths configuration.
 * FFPTestCase.FromJSON fills the public fields, and ffp_partial_config then converts origin and
 * destination item sets into entity lists, the include and exclude filters into one path-filter
 * list, and the traversal settings into CIM direction values. Both item-set converters emit
 * instances first, then bare types, then types with property filter predicates. Instance IDs pass
 * through FormatID on the way.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FFP
{
    using ArcGIS.Core.CIM;
    using ArcGIS.Core.Internal.CIM;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    /// <summary>
    /// FromJSON binds these public fields because it sets IncludeFields, and with default naming
    /// each JSON key must match a field name exactly, underscores included.
    /// </summary>
    public class FFPPartialConfig
    {
        public string property_filter_placeholder;
        public ItemSet origin;
        public ItemSet destination;
        public PathFilter include;
        public PathFilter exclude;
        public RelationshipTraversal relationship_traversal;
        public ShortestPaths shortest_paths;


        /// <summary>
        /// Builds the configuration from origin, destination, include/exclude filters and traversal
        /// settings. The item sets, filters and traversal settings must be non-null; a null selector
        /// list inside an item set, or a null per-type traversal dictionary, is skipped.
        /// </summary>
        internal CIMFilteredFindPathsConfiguration ToPartialCIMFilteredFindPathsConfiguration()
        {
            // Path filters come out as include relationships, include entities, exclude
            // relationships, then exclude entities; ToArray forces the lazy Concat chain at this
            // point.
            return new CIMFilteredFindPathsConfiguration
            {
                Name = "ComplexQueries",
                OriginEntities = ToCIMFilteredFindPathsEntities(origin).ToArray(),
                DestinationEntities = ToCIMFilteredFindPathsEntities(destination).ToArray(),
                PathFilters = ToCIMFilteredFindPathsPathFilters(include, exclude).ToArray(),
                DefaultTraversalDirectionType = ConvertEnum(relationship_traversal.default_traversal),
                TraversalDirections = ToCIMKGTraversalDirection(relationship_traversal.traversal_by_type)
            };
        }

        /// <summary>
        /// Maps each of the three directions to its CIM counterpart; any other value throws
        /// NotImplementedException and aborts the whole conversion.
        /// </summary>
        KGTraversalDirectionType ConvertEnum(TraversalDirectionType val)
        {
            switch (val)
            {
                case TraversalDirectionType.Any: return KGTraversalDirectionType.Any;
                case TraversalDirectionType.Forward: return KGTraversalDirectionType.Forward;
                case TraversalDirectionType.Backward: return KGTraversalDirectionType.Backward;
                default: throw new NotImplementedException();
            }
        }

        /// <summary>
        /// One CIM entry per relationship type, in dictionary order; a null or empty dictionary gives
        /// an empty array.
        /// </summary>
        private CIMKGTraversalDirection[] ToCIMKGTraversalDirection(Dictionary<string, TraversalDirectionType> traversalByType)
        {
            var lst = new List<CIMKGTraversalDirection>();
            // A missing traversal_by_type leaves only the default direction in effect.
            if (traversalByType != null)
            foreach (var kvp in traversalByType)
                lst.Add(new CIMKGTraversalDirection { RelationshipTypeName = kvp.Key, TraversalDirectionType = ConvertEnum(kvp.Value) });
            return lst.ToArray();
        }

        /// <summary>
        /// Parses the text according to the field type, using the current culture for Convert; an
        /// out-of-range number throws OverflowException, bad text throws FormatException, and any
        /// other field type throws NotImplementedException.
        /// </summary>
        private object ToValue(esriFieldType dataType, string value)
        {
            switch (dataType)
            {
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeOID:
                    return Convert.ToInt32(value);
                case esriFieldType.esriFieldTypeBigInteger:
                    return Int64.Parse(value);
                case esriFieldType.esriFieldTypeSingle:
                    return Convert.ToSingle(value);
                case esriFieldType.esriFieldTypeDouble:
                    return Convert.ToDouble(value);
                case esriFieldType.esriFieldTypeString:
                    return value;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Matches the operator text exactly against six forms, so "!=" or "==" throws an exception
        /// that carries the rejected operator.
        /// </summary>
        private PropertyFilterCompareType ToCompareType(string operation)
        {
            if (operation == "=") return PropertyFilterCompareType.Equal;
            else if (operation == "<>") return PropertyFilterCompareType.NotEqual;
            else if (operation == "<") return PropertyFilterCompareType.Less;
            else if (operation == "<=") return PropertyFilterCompareType.LessOrEqual;
            else if (operation == ">") return PropertyFilterCompareType.Greater;
            else if (operation == ">=") return PropertyFilterCompareType.GreaterOrEqual;
            else throw new Exception("ToCompareType:" + operation);
        }

        /// <summary>
        /// Returns the type of the first property in the item type's list whose name matches
        /// exactly; no match throws.
        /// </summary>
        private esriFieldType PropertyType(DataModel datamodel, string itemType, string propertyName)
        {
            foreach (var prop in datamodel.properties[itemType])
                if (prop.name == propertyName)
                    return ToEsriType(prop.type);
            throw new Exception("incomplete DataModel:" + itemType + " " + propertyName);
        }

        /// <summary>
        /// The TryParse result is ignored, so an unrecognised name yields the enum's default value
        /// rather than an error; matching is case-sensitive, and numeric strings are also accepted.
        /// </summary>
        private esriFieldType ToEsriType(string strType)
        {
            Enum.TryParse(strType, out esriFieldType result);
            return result;
        }

        /// <summary>
        /// Instance entries carry an ID, plain type entries only a type name, and property-filtered
        /// entries a predicate instead of an ID; items itself must be non-null.
        /// </summary>
        private List<CIMFilteredFindPathsPathFilter> ToCIMFilteredFindPathsPathFilters(ItemSet items, KGPathFilterType filterType, KGPathFilterItemType itemType)
        {
            var lst = new List<CIMFilteredFindPathsPathFilter>();

            if (items.instances != null)
            foreach (var instance in items.instances)
                lst.Add(new CIMFilteredFindPathsPathFilter
                {
                    FilterType = filterType,
                    ItemType = itemType,
                    ItemTypeName = instance.type,
                    ID = FormatID(instance.id)
                });

            if (items.types != null)
            foreach (var type in items.types)
                lst.Add(new CIMFilteredFindPathsPathFilter
                {
                    FilterType = filterType,
                    ItemType = itemType,
                    ItemTypeName = type
                });

            if (items.types_with_property_filters != null)
            foreach (var typeandprop in items.types_with_property_filters)
                lst.Add(new CIMFilteredFindPathsPathFilter
                {
                    FilterType = filterType,
                    ItemType = itemType,
                    ItemTypeName = typeandprop.type,
                    PropertyFilterPredicate = typeandprop.property_filter
                });

            return lst;
        }

        /// <summary>
        /// Relationship filters are placed before entity filters; both lists are built eagerly, so
        /// a null relationships or entities set fails here.
        /// </summary>
        private IEnumerable<CIMFilteredFindPathsPathFilter> ToCIMFilteredFindPathsPathFilters(PathFilter filter, KGPathFilterType filterType)
        {
            var relationships = ToCIMFilteredFindPathsPathFilters(filter.relationships, filterType, KGPathFilterItemType.Relationship);
            var entities = ToCIMFilteredFindPathsPathFilters(filter.entities, filterType, KGPathFilterItemType.Entity);
            return relationships.Concat(entities);
        }

        /// <summary>
        /// Both include and exclude must be non-null even when one of them selects nothing.
        /// </summary>
        private IEnumerable<CIMFilteredFindPathsPathFilter> ToCIMFilteredFindPathsPathFilters(PathFilter include, PathFilter exclude)
        {
            var includes = ToCIMFilteredFindPathsPathFilters(include, KGPathFilterType.IncludeOnly);//relationships & entities combined
            var excludes = ToCIMFilteredFindPathsPathFilters(exclude, KGPathFilterType.Exclude);//relationships & entities combined
            return includes.Concat(excludes);
        }

        /// <summary>
        /// Same three-pass order as the path filter builder, producing origin or destination
        /// entities with an ID only for explicit instances.
        /// </summary>
        private List<CIMFilteredFindPathsEntity> ToCIMFilteredFindPathsEntities(ItemSet items)
        {
            var lst = new List<CIMFilteredFindPathsEntity>();

            if (items.instances != null)
            foreach (var instance in items.instances)
                lst.Add(new CIMFilteredFindPathsEntity
                {
                    EntityTypeName = instance.type,
                    ID = FormatID(instance.id)
                });

            if (items.types != null)
            foreach (var type in items.types)
                lst.Add(new CIMFilteredFindPathsEntity
                {
                    EntityTypeName = type//no ID
                });

            if (items.types_with_property_filters != null)
            foreach (var typeandprop in items.types_with_property_filters)
                lst.Add(new CIMFilteredFindPathsEntity
                {
                    EntityTypeName = typeandprop.type,
                    PropertyFilterPredicate = typeandprop.property_filter
                });
            return lst;

        }

        /// <summary>
        /// Upper-cases the ID and adds only the braces it lacks, so "abc-12" becomes "{ABC-12}" and
        /// "{abc}" becomes "{ABC}"; the content is not checked, and a null ID throws
        /// NullReferenceException.
        /// </summary>
        public static string FormatID(string id)
        {
            id = id.ToUpperInvariant();
            if (!id.StartsWith('{')) id = "{" + id;
            if (!id.EndsWith('}')) id = id + "}";
            return id;
        }

    }

    /// <summary>
    /// Top-level shape of a test case JSON document: connection details plus the partial
    /// configuration to convert.
    /// </summary>
    public class FFPTestCase
    {
        public Portal portal;
        public KnowledgeGraph knowledge_graph;
        public FFPPartialConfig ffp_partial_config;

        /// <summary>
        /// JsonStringEnumConverter lets enums such as the traversal directions be written by name,
        /// for example "Forward"; WriteIndented has no effect on reading. JSON text "null" returns
        /// null.
        /// </summary>
        public static FFPTestCase FromJSON(string jsonString)
        {
            var options = new JsonSerializerOptions()
            {
                IncludeFields = true,
                WriteIndented = true
            };
            var enumConverter = new JsonStringEnumConverter();
            options.Converters.Add(enumConverter);
            return JsonSerializer.Deserialize<FFPTestCase>(jsonString, options);
        }

    }
}
