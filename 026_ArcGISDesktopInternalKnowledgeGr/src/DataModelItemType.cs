using System;
using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Type of item in the data model view.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum DataModelItemType
  {
    #region Values
    /// <summary>
    /// Group or item type not determined
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeNone")] None,
    /// <summary>
    /// Graph group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeGraph")] Graph,
    /// <summary>
    /// Entity types group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeEntityTypes")] EntityTypes,
    /// <summary>
    /// Entity type item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeEntityType")] EntityType,
    /// <summary>
    /// Relationship types group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeRelationshipTypes")] RelationshipTypes,
    /// <summary>
    /// Relationship type item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeRelationshipType")] RelationshipType,
    /// <summary>
    /// Properties group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeProperties")] Properties,
    /// <summary>
    /// Property item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeProperty")] Property,
    /// <summary>
    /// Indexes group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeIndexes")] Indexes,
    /// <summary>
    /// Index item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeIndex")] Index,
    /// <summary>
    /// Search indexes group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeSearchIndexes")] SearchIndexes,
    /// <summary>
    /// Search index item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeSearchIndex")] SearchIndex,
    /// <summary>
    /// Endpoints group node
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeEndpoints")] Endpoints,
    /// <summary>
    /// Endpoint item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeEndpoint")] Endpoint,
    /// <summary>
    /// Graph file item
    /// </summary>
    [LocalizedCaption(Token = "DataModel_ItemTypeFileKnowledgeGraph")] FileKnowledgeGraph,
    #endregion
  }
}
