/*
 * Builds histogram categories from the properties of the single provenance type and the property
 * query for one category. Each eligible provenance property becomes its own key holding one entry
 * of kind Provenance; binary, geometry, identifier and XML field types, the provenance-instance-id
 * role and the uniform unique identifier name are left out. The query builder copies the current
 * FilterParams into a new FilterParams_ProvProp, adds each entry's type and value type, and
 * returns a HistogramCategoryQueryProvenanceProperty.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;
using quaraRel;
using System;
using ArcGIS.Core.Data.Knowledge;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public class HistogramProvenancePropertiesList : HistogramListBase
    {
        /// <summary>
        /// The base gets an empty FilterParams_ProvProp, which the `as` cast in the query builder
        /// relies on.
        /// </summary>
        public HistogramProvenancePropertiesList(CIMKnowledgeGraphDataConnection dataConnection)
            : base(dataConnection, new FilterParams_ProvProp())
        {
        }
        protected override HistogramCategoryQueryBase GetNewHistogramCategoryQueryBase(List<HLB_Info> hlbInfoList)
        {
            // Additions go to this new filter, leaving FilterParams itself untouched between
            // calls.
            FilterParams_ProvProp filterParams_ProvProp = new FilterParams_ProvProp(FilterParams as FilterParams_ProvProp);

            if (hlbInfoList != null)
            {
                foreach (HLB_Info hlbInfo in hlbInfoList)
                {
                    filterParams_ProvProp.AddObjectType(hlbInfo.typeName, hlbInfo.typeKind);
                    filterParams_ProvProp.AddValueType(hlbInfo.propType);
                }
            }

            return new HistogramCategoryQueryProvenanceProperty(DataConnection, filterParams_ProvProp);
        }
        /// <summary>
        /// Both type dictionaries are ignored; the result depends only on the provenance properties
        /// of the connection.
        /// </summary>
        protected override Dictionary<string, List<HLB_Info>> GetCategoryNameTypeListDict(Dictionary<string, List<object>> typeIDDict_entities, Dictionary<string, List<object>> typeIDDict_relationships)
        {
            // OID and GlobalID will  be specialized, skip processing them here
            string UUIDName = DataModelHelper.GetUniformUniqueIdentifierName(DataConnection);
            // Every entry uses this one type name, resolved through the workspace connection.
            string provenanceTypeName = DataModelHelper.GetProvenanceTypeName(Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(DataConnection));

            Dictionary<string, List<HLB_Info>> retDict = new Dictionary<string, List<HLB_Info>>();
            foreach (var graphProperty in DataModelHelper.GetProvenancePropertiesNameAndType(DataConnection).Safe())
            {
                esriFieldType fieldType = graphProperty.Type;
                // Properties whose field type is on this list never appear as categories.
                if (fieldType == esriFieldType.esriFieldTypeBlob || fieldType == esriFieldType.esriFieldTypeGeometry || fieldType == esriFieldType.esriFieldTypeGlobalID ||
                    fieldType == esriFieldType.esriFieldTypeGUID || fieldType == esriFieldType.esriFieldTypeOID || fieldType == esriFieldType.esriFieldTypeRaster ||
                    fieldType == esriFieldType.esriFieldTypeXML)
                {
                    // Skip the unsupported data types
                    continue;
                }

                esriGraphPropertyRole role = graphProperty.Role;
                // The provenance instance id property is excluded by role, whatever its name.
                if (role == esriGraphPropertyRole.esriGraphPropertyRoleProvenanceInstanceId)
                {
                    continue;
                }

                string fieldName = graphProperty.Name;
                // Ordinal comparison, so only an exact, case-sensitive match with the identifier
                // name is skipped.
                if (string.Compare(fieldName, UUIDName, StringComparison.Ordinal) == 0)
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
                // Each list normally holds a single entry, since every name belongs to the one
                // provenance type.
                typeNameList.Add(new HLB_Info(provenanceTypeName, ObjectTypeKind.Provenance) { propType = fieldType});
            }

            return retDict;
        }
    }
}
