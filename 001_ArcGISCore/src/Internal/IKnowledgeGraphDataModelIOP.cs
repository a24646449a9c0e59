/*
 * Declares a COM interface that reads a knowledge graph data model through opaque native handles.
 * The signatures form a drill-down. The data model handle leads to entity-type and
 * relationship-type collection handles, which give type names and individual type handles. A named
 * object type handle gives its name, alias, role, OID details, strictness, shape and a properties
 * collection. Relationship types also expose end-point collections.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Internal;

#region KnowledgeGraphDataModelIOP

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("1DB55D8A-5E62-473A-AF62-47BAF00FB242")]
internal interface IKnowledgeGraphDataModelIOP
{
    bool KnowledgeGraphDataModel_PropertyGetDefaultVisibility(IntPtr propertyHandle);

    bool KnowledgeGraphDataModel_PropertyGetIsSystemMaintained(IntPtr propertyHandle);

    KnowledgeGraphPropertyRole KnowledgeGraphDataModel_PropertyGetRole(IntPtr propertyHandle);

    /// <summary>
    /// Properties are read as a count plus an indexed getter. The two Find methods take a property
    /// name or an alias name and return an int position.
    /// </summary>
    int KnowledgeGraphDataModel_PropertiesGetCount(IntPtr propertiesHandle);

    int KnowledgeGraphDataModel_PropertiesFindProperty(IntPtr propertiesHandle,
        String propertyName);

    int KnowledgeGraphDataModel_PropertiesFindPropertyByAliasName(IntPtr propertiesHandle,
        String aliasName);

    IntPtr KnowledgeGraphDataModel_PropertiesGetProperty(IntPtr propertiesHandle, int index);

    string KnowledgeGraphDataModel_NamedObjectTypeGetName(IntPtr namedObjectTypeHandle);

    bool KnowledgeGraphDataModel_NamedObjectTypeGetHasOID(IntPtr namedObjectTypeHandle);

    string KnowledgeGraphDataModel_NamedObjectTypeGetOIDPropertyName(IntPtr namedObjectTypeHandle);

    string KnowledgeGraphDataModel_NamedObjectTypeGetAliasName(IntPtr namedObjectTypeHandle);

    KnowledgeGraphNamedObjectTypeRole KnowledgeGraphDataModel_NamedObjectTypeGetRole(IntPtr namedObjectTypeHandle);

    IntPtr KnowledgeGraphDataModel_NamedObjectTypeGetProperties(IntPtr namedObjectTypeHandle);

    bool KnowledgeGraphDataModel_NamedObjectTypeGetIsStrict(IntPtr namedObjectTypeHandle);

    /// <summary>
    /// Returns the shape definition as a native handle and reports the geometry type as a plain int
    /// through the out parameter.
    /// </summary>
    IntPtr KnowledgeGraphDataModel_NamedObjectTypeGetShapeDef(IntPtr namedObjectTypeHandle, out int GeometryType);

    string KnowledgeGraphDataModel_NamedObjectTypeGetShapeField(IntPtr featureClassDefinitionHandle);

    /// <summary>
    /// Entity types are looked up by name, not index: GetNames lists the names and GetEntityType
    /// takes one of them. Relationship types follow the same pattern.
    /// </summary>
    String[] KnowledgeGraphDataModel_EntityTypesGetNames(IntPtr entityTypesHandle);
    IntPtr KnowledgeGraphDataModel_EntityTypesGetEntityType(IntPtr entityTypesHandle, string typeName);

    string KnowledgeGraphDataModel_EndPointGetOriginEntityTypeName(IntPtr endPointHandle);

    string KnowledgeGraphDataModel_EndPointGetDestinationEntityTypeName(IntPtr endPointHandle);

    /// <summary>
    /// End points, unlike the type collections, are read by count and int index, and each end point
    /// gives its origin and destination entity type names.
    /// </summary>
    int KnowledgeGraphDataModel_EndPointsGetCount(IntPtr endPointsHandle);

    IntPtr KnowledgeGraphDataModel_EndPointsGetEndPoint(IntPtr endPointsHandle, int index);

    IntPtr KnowledgeGraphDataModel_RelationshipTypeGetEndPoints(IntPtr relTypeHandle);

    string[] KnowledgeGraphDataModel_RelationshipTypesGetNames(IntPtr relTypesHandle);
    IntPtr KnowledgeGraphDataModel_RelationshipTypesGetRelationshipType(IntPtr relTypesHandle, string typeName);

    /// <summary>
    /// Identifier generation is reached from an identifier-info handle, and its method hint comes
    /// back as a KnowledgeGraphUUIDMethodHint.
    /// </summary>
    KnowledgeGraphUUIDMethodHint KnowledgeGraphDataModel_IdentifierGenerationGetMethodHint(IntPtr identifierGenerationHandle);

    IntPtr KnowledgeGraphDataModel_IdentifierInfoGetIdentifierGeneration(IntPtr identifierInfoHandle);

    string KnowledgeGraphDataModel_UniformIdentifierGetIdentifierName(IntPtr uniformIdentifierHandle);

    /// <summary>
    /// The timestamp crosses COM as an OLE Automation DATE, which interop turns into a DateTime.
    /// </summary>
    DateTime KnowledgeGraphDataModel_GetTimestamp(IntPtr dataModelHandle);

    IntPtr KnowledgeGraphDataModel_GetSpatialReference(IntPtr dataModelHandle);

    bool KnowledgeGraphDataModel_GetIsStrict(IntPtr dataModelHandle);

    IntPtr KnowledgeGraphDataModel_GetEntityTypes(IntPtr dataModelHandle);

    IntPtr KnowledgeGraphDataModel_GetRelationshipTypes(IntPtr dataModelHandle);

    String KnowledgeGraphDataModel_GetOIDPropertyName(IntPtr dataModelHandle);

    /// <since>2.2</since>
    IntPtr KnowledgeGraphDataModel_GetMetaEntityTypes(IntPtr dataModelHandle);

    /// <since>2.2</since>
    bool KnowledgeGraphDataModel_GetIsArcGISManaged(IntPtr dataModelHandle);

    /// <since>2.7</since>
    IntPtr KnowledgeGraphDataModel_GetIdentifierInfo(IntPtr dataModelHandle, out IdentifierInfoType identifierInfoType);
}

#endregion KnowledgeGraphDataModelIOP
