using ArcGIS.Core.Internal.Data.DDL;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Service to provide editing capabilities of Knowledge Graph types and instances
  /// </summary>
  [ComImport,
   Guid("791EA61D-DE95-433B-B58F-C57214069042"),
   InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKnowledgeGraphEditingService
  {
    /// <summary>
    /// The I1 return marshals the native result as a one-byte bool, not a four-byte BOOL.
    /// newTypesCount gives the element count of newTypes; newProps has no count of its own here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool AddNewTypes(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML, // MagaKGDataConnection represented as XML
      [MarshalAs(UnmanagedType.LPArray)] NewType[] newTypes, // New types with their topology descripion
      int newTypesCount,                                // Elements in newTypes
      [MarshalAs(UnmanagedType.LPArray)] NewProp[] newProps);                                // Properties of the new types
    /// <summary>
    /// The string[] parameter carries no explicit marshaling attribute, so the COM default for
    /// arrays applies to the list of type names.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool DeleteTypes(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string[] types);                                        // Fully qualified type names
    /// <summary>
    /// Every new property is added to each type in typeNames; newPropsCount must equal the length
    /// of newProps.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool AddNewProperties(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string[] typeNames,  // The types that must get a new property
      [MarshalAs(UnmanagedType.LPArray)] NewProp[] newProps,// The new properties
      int newPropsCount);                                 // Elements in newProps
    /// <summary>
    /// typeNames and propertyNames are separate arrays with no count arguments, so the native side
    /// takes their lengths from the marshaled arrays.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool DeleteProperties(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string[] typeNames,     // The types from which the deletion happens
      string[] propertyNames);                           // The fully qualified names of the properties to delete
    /// <summary>
    /// editOpName names the undo/redo step. Each value in propValues is applied to every instance
    /// in typedOIDs; both counts must match their array lengths.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool SetPropertyValues(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string editOpName,                                                  // For undo/redo
      [MarshalAs(UnmanagedType.LPArray)] TypedOIDs[] typedOIDs,  // Set the props from all instances identified by typedOIDs
      int typedOIDsCount,                                // Elements in typedOIDs
      [MarshalAs(UnmanagedType.LPArray)] PropValue[] propValues,  // The property values to set
      int propValuesCount);                               // Elements in propValues
    /// <summary>
    /// The global ID comes back through the out object as a VARIANT. The long return is a separate
    /// result from the native call.
    /// </summary>
    long CreateNewEntity(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string editOpName,                                                  // For undo/redo
      string typeName,                                                    // The fully qualified type name
      [MarshalAs(UnmanagedType.LPArray)] PropValue[] propValues,  // The properties of the new node
      int propValuesCount,                                // Elements in propValues
      out object gloablID);                                               // This needs to be passed through the VARIANT COM mechanism
    /// <summary>
    /// propValues is one flat array covering all new entities; propValuesCountPerEntity gives, in
    /// order, how many of its elements belong to each entity. For example, counts {2, 3} mean
    /// elements 0 to 1 go to the first entity and 2 to 4 to the second.
    /// </summary>
    long[] CreateNewEntities(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string editOpName,                                                  // For undo/redo
      string typeName,                                                    // The fully qualified type name
      [MarshalAs(UnmanagedType.LPArray)] PropValue[] propValues,                        // The properties of the new node
      int[] propValuesCountPerEntity,                                 // Elements in propValues
      out object[] IDs);                                                  // This needs to be passed through the VARIANT COM mechanism
    /// <summary>
    /// fromGID and toGID are passed as VARIANTs and give the relationship's two endpoints; the new
    /// global ID comes back the same way.
    /// </summary>
    long CreateNewRelationship(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string editOpName,                                                  // For undo/redo
      string typeName,                                                    // The fully qualified type name
      [MarshalAs(UnmanagedType.LPArray)] PropValue[] propValues,  // The properties of the new relationship
      int propValuesCount,                                // Elements in propValues
      object fromGID,                                                     // The fromGID
      object toGID,                                                       // The toGID
      out object globalID);                                               // This needs to be passed through the VARIANT COM mechanism
    /// <summary>
    /// All instances in typedOIDs are deleted under the single edit operation named by editOpName.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool DeleteTypedOIDs(
      int repoID,                                                         // ID of the repo in MagaRepo::repos
      string dataConnXML,                                                 // MagaKGDataConnection represented as XML
      string editOpName,                                                  // For undo/redo
      [MarshalAs(UnmanagedType.LPArray)] TypedOIDs[] typedOIDs,  // Delete these TypedOIDs
      int typedOIDsCount);                                // Elements in typedOIDs

    // Schema edits are applied in a knowledge graph data connection. These edits consist of property changes (add or remove, for vertices or edges),
    // description changes, and alias changes.  The edits are applied as a the smallest set of changes needed to transform the original to the new schema.
    // All new fields begin as empty (standard set to null)
    bool ApplySchemaEdits(
      int repoID, // ID of the repo in MagaRepo::repos
      IntPtr workspaceHandle,
      ISchemaBuilderCallBack schemaCallback,
      [In, Out, MarshalAs(UnmanagedType.Struct)] ref SchemaOperationDetails operationParams);

    // Update the property definition for a single property.
    [return: MarshalAs(UnmanagedType.I1)]
    bool UpdateProperty(
      int repoID, // ID of the repo in MagaRepo::repos
      string dataConnXML, // MagaKGDataConnection represented as XML
      string typeName, // Name of the type of the property
      string propertyName, // Name of the property to change
      NewProp newPropDefinition, // Structure defining the new property
      int newDefinitionMask // One of the LPD_NewDefinitionMask constants from KGLoader.h
    );

    /// <summary>
    /// Load a JSON defined as a nodes.json file into a Knowledge Graph repository.
    /// </summary>
    int LoadTable(
      int repoID, // ID of the repo in MagaRepo::repos
      string investigationURI,
      uint ID,
      string editOpName,
      string catalogPath,
      string loadTableConfigXML,
      out string[] typeNamesProcessed,
      out long[] encodedOIDsProcessed);

    /// <summary>
    /// Performs a merge operation as a single edit.
    /// </summary>
    /// <param name="dataConnXML">the data connection xml</param>
    /// <param name="newRelationships">Input Relationships to add. Optionally output new relationships that could not be added while adding new entities</param>
    [return: MarshalAs(UnmanagedType.I1)]
    bool PerformMergeOperation(
      int repoID, // ID of the repo in MagaRepo::repos
      string dataConnXML,
      string editOpName,
      [MarshalAs(UnmanagedType.LPArray)] AddProperties[] addProps,
      int addPropsCount,
      [MarshalAs(UnmanagedType.LPArray)] NewProp[] newProps,
      [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] ref NewRelationship[] newRelationships,
      int newRelationshipsCount,
      [MarshalAs(UnmanagedType.LPArray)] UpdateProperties[] updateProperties,
      int updatePropertiesCount,
      [MarshalAs(UnmanagedType.LPArray)] PropValue[] propValues,
      [MarshalAs(UnmanagedType.LPArray)] TypedOIDs[] typedOIDs_delete,
      int typedOIDs_deleteCount);

    /// <summary>
    /// This API is currently not used as Schema Changes are applied immediately
    /// Begin schema change session. Will only process Schema edit (Add or Delete types / Add or remove properties) while bulk changes are enabled
    /// </summary>
    void StartBulkSchemaChanges(int repoID, string dataConnXML);

    /// <summary>
    /// This API is currently not used as Schema Changes are applied immediately
    /// End schema changes. flush out all unprocessed schema changes.
    /// </summary>
    void FinishBulkSchemaChanges(int repoID, string dataConnXML);

    /// <summary>
    /// Unlike the other edit calls, this and DeleteIndexes return nothing, so no success flag is
    /// available to callers.
    /// </summary>
    void AddNewIndexes(
      int repoID, // ID of the repo in MagaRepo::repos
      string dataConnXML, // MagaKGDataConnection represented as XML
      [MarshalAs(UnmanagedType.LPArray)] NewIndex[] newIndexes,// The new indexes to add
      int newIndexesCount);                                 // Elements in newIndexes
    /// <summary>
    /// typedIndexNamesCount must equal the length of typedIndexNames.
    /// </summary>
    void DeleteIndexes(
      int repoID, // ID of the repo in MagaRepo::repos
      string dataConnXML, // MagaKGDataConnection represented as XML
      [MarshalAs(UnmanagedType.LPArray)] TypedIndexNames[] typedIndexNames,// The serach index name in a single open knowledge graph
      int typedIndexNamesCount);                                 // Elements in typedIndexNames
  }
}
