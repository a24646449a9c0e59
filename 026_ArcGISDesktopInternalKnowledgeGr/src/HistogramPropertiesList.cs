/*
 * Groups the user-visible properties of entity and relationship types into histogram categories
 * and builds a property query for one category. GetCategoryNameTypeListDict reads each type named
 * by the keys of the two input dictionaries, drops OID, GlobalID, the uniform unique identifier
 * and any name starting with "ESRI__", and files every remaining property under its name with its
 * owning type, kind and value type. GetNewHistogramCategoryQueryBase takes one such list, adds
 * every type and value type to a new filter built from the current FilterParams, and wraps it in a
 * HistogramCategoryQueryProperty.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;
using quaraRel;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class HistogramPropertiesList : HistogramListBase
    {
        /// <summary>
        /// The base receives an empty FilterParams_Prop, so the `as` cast on FilterParams in the
        /// query builder expects this filter type.
        /// </summary>
        public HistogramPropertiesList(CIMKnowledgeGraphDataConnection dataConnection)
            : base(dataConnection, new FilterParams_Prop())
        {
        }
        protected override HistogramCategoryQueryBase GetNewHistogramCategoryQueryBase(List<HLB_Info> hlbInfoList)
        {
            // The type and value-type additions below go onto this new filter object, not onto
            // FilterParams itself, so each call starts from the same current filter.
            FilterParams_Prop filterParams_Prop = new FilterParams_Prop(FilterParams as FilterParams_Prop);

            // With a null list the query carries only what was built from FilterParams.
            if (hlbInfoList != null)
            {
                foreach (HLB_Info hlbInfo in hlbInfoList)
                {
                    // A property shared by two types adds both types and each one's value type, so
                    // the query spans every type holding that property name.
                    filterParams_Prop.AddObjectType(hlbInfo.typeName, hlbInfo.typeKind);
                    filterParams_Prop.AddValueType(hlbInfo.propType);
                }
            }

            return new HistogramCategoryQueryProperty(DataConnection, filterParams_Prop);
        }
        /// <summary>
        /// Only the dictionary keys (type names) are used; the object lists are ignored. Example:
        /// entity Person with Name and Age, relationship Knows with Name gives {"Name":
        /// [Person/Entity, Knows/Relationship], "Age": [Person/Entity]}.
        /// </summary>
        protected override Dictionary<string, List<HLB_Info>> GetCategoryNameTypeListDict(Dictionary<string, List<object>> typeIDDict_entities, Dictionary<string, List<object>> typeIDDict_relationships)
        {
            // Null inputs become empty dictionaries, so the matching loop runs zero times instead
            // of failing.
            if (typeIDDict_entities == null)
            {
                typeIDDict_entities = new Dictionary<string, List<object>>();
            }
            if (typeIDDict_relationships == null)
            {
                typeIDDict_relationships = new Dictionary<string, List<object>>();
            }

            // Looked up once, since the uniform unique identifier name is the same for every type.
            string UUIDName = DataModelHelper.GetUniformUniqueIdentifierName(DataConnection);

            Dictionary<string, List<HLB_Info>> retDict = new Dictionary<string, List<HLB_Info>>();

            //// Enumerate properties of entity types
            foreach (var kv1 in typeIDDict_entities)
            {
                string entityTypeName = kv1.Key;

                var entityType = DataModelHelper.GetEntityType(entityTypeName, DataConnection);

                // OID and GlobalID and UUID fields should be specialized, skip processing them here
                string oidPropName = null, guidPropName = null;
                // When the type lookup returns null, both names stay null and only the UUID and
                // "ESRI__" checks filter properties.
                if (entityType != null)
                {
                    if (entityType.HasOID)
                    {
                        oidPropName = entityType.OIDPropertyName;
                    }
                    if (entityType.HasGlobalID)
                    {
                        guidPropName = entityType.GlobalIDPropertyName;
                    }
                }
                // Enumerate all fields

                List<IGraphProperty> fieldsNameAndType = DataModelHelper.GetEntityPropertiesNameAndType(entityTypeName, DataConnection);

                if (fieldsNameAndType != null)
                {
                    foreach (var graphProperty in fieldsNameAndType)
                    {
                        string fieldName = graphProperty.Name;
                        if (fieldName == oidPropName || fieldName == guidPropName || fieldName == UUIDName || fieldName.StartsWith("ESRI__"))
                        {
                            // Skip properties that are specialized
                            continue;
                        }

                        List<HLB_Info> typeNameList;
                        // The first type holding this name creates the list; later types append,
                        // so entities come before relationships within a list.
                        if (!retDict.TryGetValue(fieldName, out typeNameList))
                        {
                            typeNameList = new List<HLB_Info>();
                            retDict.Add(fieldName, typeNameList);
                        }
                        // The value type is stored per entry, so one name with different value
                        // types on different types keeps each one.
                        typeNameList.Add(new HLB_Info(entityTypeName, ObjectTypeKind.Entity) { propType = graphProperty.Type });
                    }
                }
            }

            ////// Enumerate properties of relationship types

            foreach (var kv2 in typeIDDict_relationships)
            {
                string relationshipTypeName = kv2.Key;

                // Relationship types are filtered by the same rules as entity types and merge into
                // the same name keys.
                var relationshipType = DataModelHelper.GetRelationshipType(relationshipTypeName, DataConnection);
                // OID and GlobalID and UUID fields should be specialized, skip processing them here

                string oidPropName = null, guidPropName = null;
                if (relationshipType != null)
                {
                    if (relationshipType.HasOID)
                    {
                        oidPropName = relationshipType.OIDPropertyName;
                    }
                    if (relationshipType.HasGlobalID)
                    {
                        guidPropName = relationshipType.GlobalIDPropertyName;
                    }
                }

                // Enumerate all fields
                List<IGraphProperty> fieldsNameAndType = DataModelHelper.GetRelationshipPropertiesNameAndType(relationshipTypeName, DataConnection);
                if (fieldsNameAndType != null)
                {
                    foreach (var graphProperty in fieldsNameAndType)
                    {
                        string fieldName = graphProperty.Name;
                        if (fieldName == oidPropName || fieldName == guidPropName || fieldName == UUIDName || fieldName.StartsWith("ESRI__"))
                        {
                            // Skip properties that are specialized
                            continue;
                        }

                        List<HLB_Info> typeNameList;
                        if (!retDict.TryGetValue(fieldName, out typeNameList))
                        {
                            typeNameList = new List<HLB_Info>();
                            retDict.Add(fieldName, typeNameList);
                        }
                        // A name found on both an entity and a relationship type ends up in one
                        // list with mixed kinds.
                        typeNameList.Add(new HLB_Info(relationshipTypeName, ObjectTypeKind.Relationship) { propType = graphProperty.Type });
                    }
                }
            }

            // Empty when no type yields an eligible property.
            return retDict;
        }
    }

}
