/*
 * Utility helpers for knowledge graph property values. One routine reads a query result row
 * holding a type name, an instance ID and the requested property values, and turns it into a
 * per-instance list of name, value, value type and field type tuples. It stores that list in an
 * entity or relationship dictionary supplied by the caller. Another routine runs on the QueuedTask
 * thread and finds the properties shared by every selected type. Further helpers build
 * case-insensitively unique names, sort property roles into document, provenance and editor
 * tracking groups, pass placeholder-variable work in property filter predicates to the query
 * service (raising its error text as exceptions), and convert between text, field types and UI
 * value types. A nested helper maps index, role and property metadata into the objects used by the
 * AI assistant chat client.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using braroZo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using esriDataSourcesGDB;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static partial class Utilities
    {
        private static object _stopAggregationLock = new object();

        /// <summary>
        /// The row must hold the type name in column 0, the instance ID in column 1 and the
        /// property values from column 2 on, in the same order in which the matching holder's
        /// Properties set is enumerated. The finished list replaces any earlier entry for that
        /// instance ID in the dictionary chosen by forEntity.
        /// </summary>
        internal static void UpdateGetPropertyValuesForInstanceIDsValues(
            IGraphRow pGraphRow,
            List<GetInstancePropertyValueDataHolder> gipvdh,
            bool forEntity,
            CIMWorkspaceConnection dataConnection,
            Dictionary<object, List<Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>>> _getPropertyValuesForInstanceIDsValues_entities,
            Dictionary<object, List<Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>>> _getPropertyValuesForInstanceIDsValues_relationships)
        {
            // A type name that is not a string becomes null, and then it matches only a holder
            // whose TypeName is also null.
            string typeName = pGraphRow[0] as string;
            object instanceID = pGraphRow[1];

            List<Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>> pv =
                new List<Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>>();

            // Only the first holder whose type name is ordinally equal is used. If no holder
            // matches, the property set is empty, no columns are read, and the instance is stored
            // with an empty list.
            HashSet<string> propertyNames = gipvdh.FirstOrDefault(x => string.Equals(x.TypeName, typeName))?.Properties;
            if (propertyNames == null)
                propertyNames = new HashSet<string>();

            // i is the position within propertyNames, so property k is read from column 2 + k. It
            // advances for every property, including ones that failed or were dropped, and this
            // keeps the later properties aligned with their columns.
            int i = 0;
            List<quaraRel.IGraphProperty> graphProperties = new List<quaraRel.IGraphProperty>();
            // The data model lookup supplies each property's declared field type. Its result
            // replaces the empty list created just above.
            if (forEntity)
                graphProperties = DataModelHelper.GetEntityPropertiesNameAndType(typeName, dataConnection, false);
            else
                graphProperties = DataModelHelper.GetRelationshipPropertiesNameAndType(typeName, dataConnection);

            foreach (string property in propertyNames)
            {
                try
                {
                    // For example, with Properties enumerated as name then age, name is read from
                    // column 2 and age from column 3.
                    object propertyValue = pGraphRow[2 + i];
                    var valueType = pGraphRow.get_DataType(2 + i);
                    // A property that the data model does not know leaves graphProperty null. Its
                    // column is still read, but the value is dropped at the add below.
                    var graphProperty = graphProperties.FirstOrDefault(x => string.Equals(x.Name, property));

                    // A geometry value itself is not kept. It is replaced by whatever
                    // GetGeometryString returns for the property definition, and that definition
                    // may be null at this point.
                    if (valueType == esriGraphDataValueType.esriGraphDataValueTypeGeometry)
                    {
                        propertyValue = GetGeometryString(graphProperty);
                    }
                    else if (valueType == esriGraphDataValueType.esriGraphDataValueTypeDateTime)
                    {
                        // A date that arrives as ITimestampOffset becomes a DateTimeOffset. Its
                        // clock time comes from the OLE Automation date in TimeStamp, and its
                        // offset comes from the minutes value, so -300 gives an offset of minus
                        // five hours. Any other date value is kept as read.
                        ITimestampOffset valueInterface = propertyValue as ITimestampOffset;
                        if (valueInterface != null)
                        {
                            propertyValue = new DateTimeOffset(
                                DateTime.FromOADate(valueInterface.TimeStamp),
                                TimeSpan.FromMinutes(valueInterface.GetOffsetInMinutes()));
                        }
                    }

                    if (graphProperty != null)
                        pv.Add(new Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>(property, propertyValue, valueType, graphProperty.Type));
                }
                catch (Exception)
                {
                    // Any failure while reading or converting a column still records the property,
                    // with a null value typed as string. Unlike the normal path, this entry is
                    // added even when the data model has no such property.
                    pv.Add(new Tuple<string, object, esriDataSourcesGDB.esriGraphDataValueType, quaraRel.esriFieldType>(property, null, esriDataSourcesGDB.esriGraphDataValueType.esriGraphDataValueTypeString, quaraRel.esriFieldType.esriFieldTypeString));
                }
                i++;
            }
            // Both dictionaries belong to the caller. Assigning through the indexer overwrites an
            // existing instance ID instead of throwing on a duplicate.
            if (forEntity)
                _getPropertyValuesForInstanceIDsValues_entities[instanceID] = pv;
            else
                _getPropertyValuesForInstanceIDsValues_relationships[instanceID] = pv;
        }

        /// <summary>
        /// Returns the properties whose names appear in every selected type that has instances and
        /// at least one property. The returned objects come from the first such type. All data
        /// model lookups run inside QueuedTask.Run, and the set is complete once the awaited task
        /// finishes. With no selection the result is an empty set.
        /// </summary>
        internal static async Task<HashSet<quaraRel.IGraphProperty>> ExtractCommonProperties(SelectionChangedInViewEventArgs selectedItemsInView, CIMWorkspaceConnection dataConnection)
        {
            var propertyNames = new HashSet<quaraRel.IGraphProperty>();

            await QueuedTask.Run(() =>
            {
                if (selectedItemsInView.SelectedInstances != null &&
                    selectedItemsInView.SelectedInstances != null)
                {
                    foreach (var subInstance in selectedItemsInView.SelectedInstances)
                    {
                        // Types with no name or no selected instances are skipped, so they never
                        // narrow the result.
                        if (subInstance.InstanceTypeName == null ||
                            subInstance.Instances == null ||
                            subInstance.Instances.Count == 0)
                            continue;

                        List<quaraRel.IGraphProperty> graphProperties;
                        if (subInstance.IsEntity)
                            graphProperties = DataModelHelper.GetEntityPropertiesNameAndType(subInstance.InstanceTypeName, dataConnection, false);
                        else
                            graphProperties = DataModelHelper.GetRelationshipPropertiesNameAndType(subInstance.InstanceTypeName, dataConnection);

                        // Tracked every loop to find property names which are in all the previous qualifying types
                        HashSet<string> applicablePropertyNames = new HashSet<string>(graphProperties.Select(x => x.Name));
                        // A type with no properties is skipped rather than being allowed to empty
                        // the intersection.
                        if (applicablePropertyNames.Count == 0)
                            continue;

                        // The loop stops as soon as the set becomes empty, so an empty set here
                        // can only mean that no qualifying type has been seen yet. If a type lists
                        // the same name twice, First picks the earliest property with that name.
                        if (propertyNames.Count == 0)
                        foreach (var propertyName in applicablePropertyNames)
                        {
                            // Only the first qualifying type adds its own property objects; later
                            // types narrow the set by property name below.
                            propertyNames.Add(graphProperties.First(x => string.Equals(x.Name, propertyName)));
                        }

                        // Remove non-applicable property names. These become actually propertyNames
                        propertyNames.RemoveWhere(p => !applicablePropertyNames.Contains(p.Name));
                        // Example: types A {name, date} and B {name, shape} seed the set with A's
                        // name and date. B then removes date, which leaves A's name. A later type
                        // that lacks name empties the set and ends the scan early.
                        if (propertyNames.Count == 0)
                            break;
                    }
                }
            });

            return propertyNames;
        }

        /// <summary>
        /// Names are compared case-insensitively by lowering both sides with ToLowerInvariant. Null
        /// or empty existing names are ignored, and a null existingNames returns the default
        /// unchanged. Each numbered candidate is defaultName followed by a number counting from 1.
        /// For example, default Graph with existing graph and GRAPH1 tries Graph, then Graph1, and
        /// returns Graph2.
        /// </summary>
        internal static string GenerateUniqueName(string defaultName, IEnumerable<string> existingNames)
        {
            // A null or empty default falls back to the DefaultName resource before any comparison
            // is made.
            if (string.IsNullOrEmpty(defaultName))
                defaultName = Resources.DefaultName;

            string outputName = defaultName;

            if (existingNames != null)
            {
                var existingNamesHash = new HashSet<string>();
                foreach (var name in existingNames.Where(name => !string.IsNullOrEmpty(name)))
                {
                    existingNamesHash.Add(name.ToLowerInvariant());
                }

                int i = 1;
                while (existingNamesHash.Contains(outputName.ToLowerInvariant()))
                {
                    outputName = $"{defaultName}{i}";
                    i++;
                }
            }

            return outputName;
        }

        /// <summary>
        /// Returns true only for the eight document roles listed here. Every other role, provenance
        /// and editor tracking roles included, gives false.
        /// </summary>
        internal static bool HasGraphPropertyDocumentRole(esriGraphPropertyRole propertyRole)
        {
            switch (propertyRole)
            {
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentDate:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentExtent:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentIdentifier:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentName:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentStatus:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentString:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentText:
                case esriGraphPropertyRole.esriGraphPropertyRoleDocumentUri:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true only for the seven provenance roles listed here. Every other role gives
        /// false.
        /// </summary>
        internal static bool HasGraphPropertyProvenanceRole(esriGraphPropertyRole propertyRole)
        {
            switch (propertyRole)
            {
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceGeorefPrecision:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceGeorefMethod:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceAccuracy:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSource:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceProcessStep:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceGroup:
                case esriGraphPropertyRole.esriGraphPropertyRoleProvenanceUser:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true only for the four create and update user and date roles. Every other role
        /// gives false.
        /// </summary>
        internal static bool HasGraphPropertyEditorTrackingRole(esriGraphPropertyRole propertyRole)
        {
            switch (propertyRole)
            {
                case esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingCreateUser:
                case esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingCreateDate:
                case esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingUpdateUser:
                case esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingUpdateDate:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The service receives the predicate expression first and the replacement second, which is
        /// the reverse of this method's parameter order. When the error text is not empty according
        /// to IsEmpty, it is raised as a plain Exception. Otherwise the rewritten condition is
        /// returned.
        /// </summary>
        internal static string ReplacePropertyFilterPlaceholderVariable(string placeholderVariableReplacement, string propertyFilterPredicateExpression)
        {
            KnowledgeGraphModule.KnowledgeGraphQueryService.ReplacePropertyFilterPlaceholderVariable(propertyFilterPredicateExpression, placeholderVariableReplacement, out string propertyFilterPredicatePlaceholderVariableCondition, out string error);
            if (!error.IsEmpty())
            {
                throw new Exception(error);
            }

            return propertyFilterPredicatePlaceholderVariableCondition;
        }

        /// <summary>
        /// Returns the placeholder variable that the query service finds in the predicate. It
        /// throws a plain Exception carrying the service's error text when IsEmpty reports that
        /// text as not empty.
        /// </summary>
        internal static string FindPropertyFilterPlaceholderVariable(string propertyFilterPredicate)
        {
            KnowledgeGraphModule.KnowledgeGraphQueryService.FindPropertyFilterPlaceholderVariable(propertyFilterPredicate, out string foundPropertyFilterPredicatePlaceholderVariable, out string error);
            if (!error.IsEmpty())
            {
                throw new Exception(error);
            }

            return foundPropertyFilterPredicatePlaceholderVariable;
        }

        /// <summary>
        /// Holds one example value for each listed CIM field type. The GlobalID and GUID values are
        /// created once, during static initialization, and stay the same for the life of the
        /// process. Types with no entry here, such as Blob, Raster or Geometry, make the indexer
        /// throw KeyNotFoundException, so lookups for arbitrary types need ContainsKey or
        /// TryGetValue.
        /// </summary>
        private static Dictionary<ArcGIS.Core.CIM.esriFieldType, object> sampleValues = new Dictionary<ArcGIS.Core.CIM.esriFieldType, object>
                                                                                        {
                                                                                            {ArcGIS.Core.CIM.esriFieldType.BigInteger,  Int64.MaxValue},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.Date,        new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc)},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.DateOnly,    new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc)},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.TimeOnly,    new DateTime(2021, 1, 1, 10, 10, 10, DateTimeKind.Utc)},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.Double,      1.7976931},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.GlobalID,    Guid.NewGuid()},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.GUID,        Guid.NewGuid()},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.Integer,     64},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.OID,         Int32.MaxValue},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.Single,      3.4028234},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.SmallInteger, 86},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.String,      Resources.SampleString},
                                                                                            {ArcGIS.Core.CIM.esriFieldType.TimestampOffset,     new DateTimeOffset(new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeSpan.FromHours(0))},
                                                                                        };

        /// <summary>
        /// This overload and the next one convert their enum to ArcGIS.Core.CIM.esriFieldType by
        /// numeric cast. They rely on the enums sharing the same underlying numbers.
        /// </summary>
        internal static object ParseTextOnFieldType(string sourceText, SupportedEsriFieldType fieldType)
        {
            return ParseTextOnFieldType(sourceText, (ArcGIS.Core.CIM.esriFieldType)fieldType);
        }

        internal static object ParseTextOnFieldType(string sourceText, quaraRel.esriFieldType fieldType)
        {
            return ParseTextOnFieldType(sourceText, (ArcGIS.Core.CIM.esriFieldType)fieldType);
        }

        /// <summary>
        /// Returns a typed value when the text parses for the given field type, and the original
        /// string otherwise, so callers must handle both. Null and empty input come back unchanged.
        /// Types with no case here, such as String, always return the text.
        /// </summary>
        internal static object ParseTextOnFieldType(string sourceText, ArcGIS.Core.CIM.esriFieldType fieldType)
        {
            object result = sourceText;

            if (!String.IsNullOrEmpty(sourceText))
            {
                switch (fieldType)
                {
                    case ArcGIS.Core.CIM.esriFieldType.SmallInteger:
                        {
                            // The integer types parse with the current culture and the default
                            // integer style. As a result, 1,000 and 12.0 stay as text, and 70000
                            // stays as text for SmallInteger because it exceeds the range of
                            // short.
                            if (short.TryParse(sourceText, out short value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.Integer:
                    case ArcGIS.Core.CIM.esriFieldType.OID:
                        {
                            if (int.TryParse(sourceText, out int value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.BigInteger:
                    case ArcGIS.Core.CIM.esriFieldType.Blob:
                        {
                            if (long.TryParse(sourceText, out long value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.Single:
                        {
                            // Single and Double use the invariant culture with NumberStyles.Float.
                            // So 3.5 and 1e3 parse the same on every machine, while 3,5 and
                            // thousands separators are left as text.
                            if (float.TryParse(sourceText, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.Double:
                        {
                            if (double.TryParse(sourceText, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                                result = value;
                            break;
                        }
                    // Raster text is read as a 64-bit integer.
                    case ArcGIS.Core.CIM.esriFieldType.Raster:
                        {
                            if (Int64.TryParse(sourceText, out long value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.GlobalID:
                    case ArcGIS.Core.CIM.esriFieldType.GUID:
                        {
                            if (Guid.TryParse(sourceText, out Guid value))
                                result = value;
                            break;
                        }
                    // Date, DateOnly and TimeOnly all parse to a full DateTime using
                    // current-culture rules. A text holding only a time therefore gets the current
                    // date attached.
                    case ArcGIS.Core.CIM.esriFieldType.Date:
                        {
                            if (DateTime.TryParse(sourceText, out DateTime value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.DateOnly:
                        {
                            if (DateTime.TryParse(sourceText, out DateTime value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.TimeOnly:
                        {
                            if (DateTime.TryParse(sourceText, out DateTime value))
                                result = value;
                            break;
                        }
                    case ArcGIS.Core.CIM.esriFieldType.TimestampOffset:
                        {
                            // An explicit offset in the text is kept. Text without an offset is
                            // given the local time zone offset.
                            if (DateTimeOffset.TryParse(sourceText, out DateTimeOffset value))
                                result = value;
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a stored value to the CLR type the UI uses for that field type. The Convert
        /// calls turn null into zero and use banker's rounding, so a double 2.5 cast for Integer
        /// gives 2. They throw when a value cannot be converted. The date types need a boxed
        /// DateTime, and unboxing null or any other type throws. Any field type without a case
        /// returns null.
        /// </summary>
        internal static object CastValueToUIType(object value, SupportedEsriFieldType dataType)
        {
            object result = null;

            switch (dataType)
            {
                case SupportedEsriFieldType.BigInteger:
                    result = Convert.ToInt64(value);
                    break;
                case SupportedEsriFieldType.Integer:
                    result = Convert.ToInt32(value);
                    break;
                case SupportedEsriFieldType.Double:
                    result = Convert.ToDouble(value);
                    break;
                case SupportedEsriFieldType.SmallInteger:
                    result = Convert.ToInt16(value);
                    break;
                case SupportedEsriFieldType.Single:
                    result = Convert.ToSingle(value);
                    break;
                case SupportedEsriFieldType.Date:
                case SupportedEsriFieldType.DateOnly:
                case SupportedEsriFieldType.TimeOnly:
                    result = (DateTime)value;
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// This helper class is being used to convert concrete inputs to the input format profile for the AI assistant
        /// Classes defined in the ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration
        /// </summary>
        internal partial class AiAssistantHelper
        {
            /// <summary>
            /// Convert indexes used for KG graph object in concrete format object used by the chat client
            /// </summary>
            internal static FieldIndex[] ConvertTypeIndexes(IIndexes indexes)
            {
                // A null indexes object counts as having no indexes, so the result is an empty
                // array rather than null.
                List<FieldIndex> type = new List<FieldIndex>();
                var indexesCount = indexes?.IndexCount ?? 0;
                if (indexesCount > 0)
                {
                    for (int i = 0; i < indexesCount; i++)
                    {
                        // Each index keeps its name and its uniqueness flag. Its fields become an
                        // array of field names in index order.
                        var index = new FieldIndex
                        {
                            Name = indexes[i].Name,
                            IsUnique = indexes[i].IsUnique,
                            Fields = ConvertTypeFieldIndex(indexes[i].Fields)
                        };

                        type.Add(index);
                    }
                }

                return type.ToArray();
            }

            /// <summary>
            /// Convert fields array for feature indexes
            /// </summary>
            private static string[] ConvertTypeFieldIndex(IFields fields)
            {
                // A null fields object gives an empty array, so every converted index always has a
                // non-null Fields value.
                List<string> type = new List<string>();
                var fieldCount = fields?.FieldCount ?? 0;
                if (fieldCount > 0)
                {
                    for (int i = 0; i < fieldCount; i++)
                    {
                        type.Add(fields[i].Name);
                    }
                }
                return type.ToArray();
            }

            /// <summary>
            /// Convert Enum type
            /// </summary>
            internal static esriGraphNamedObjectRole ConvertTypeRole(esriGraphNamedObjectTypeRole role)
            {
                // Only the document and provenance type roles map to their named roles. Every
                // other value falls back to the regular role.
                switch (role)
                {
                    case esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeDocument:
                        return esriGraphNamedObjectRole.esriGraphNamedObjectDocument;
                    case esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeProvenance:
                        return esriGraphNamedObjectRole.esriGraphNamedObjectProvenance;
                    default:
                        return esriGraphNamedObjectRole.esriGraphNamedObjectRegular;
                }
            }

            /// <summary>
            /// Convert graph properties
            /// </summary>
            internal static GraphProperty[] ConvertTypeProperties(List<IGraphProperty> graphProperties)
            {
                // graphProperties must not be null, because unlike the index converters this loop
                // does not guard against it. Output order follows the input list. Each property's
                // type, geometry definition and role are converted through ConvertTypeFieldType,
                // ConvertGeometryDef and ConvertTypePropertyRole.
                List<GraphProperty> type = new List<GraphProperty>();
                foreach (var graphProperty in graphProperties)
                {
                    var property = new GraphProperty
                    {
                        Name = graphProperty.Name,
                        FieldType = ConvertTypeFieldType(graphProperty.Type),
                        GeometryDef = ConvertGeometryDef(graphProperty.GeometryDef),
                        Role = ConvertTypePropertyRole(graphProperty.Role)
                    };
                    type.Add(property);
                }

                return type.ToArray();
            }
        }
    }
}
