/*
 * Declares two COM interfaces for tables. ITableIOP acts on a live table handle: row buffers and
 * rows, search, select and update cursors, attachments, validation, statistics, archiving and
 * contingent values. ITableDefinitionIOP reads schema from a definition handle: alias and model
 * names, editor tracking fields, subtypes, ID fields, fields, indexes, attribute rules and field
 * groups. Object results come back as IntPtr handles or handle arrays, and multi-value results
 * come back as several out arrays. TableDefinition_GetTable turns a definition handle plus a
 * workspace handle into a table handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("74720008-BAB2-426D-98AF-5778BAFB3919")]
  internal interface ITableIOP
  {
    IntPtr Table_CreateRowBuffer(IntPtr tableHandle, IntPtr subtypeHandle);
    IntPtr Table_CreateRowBufferFromRow(IntPtr tableHandle, IntPtr rowHandle);
    void Table_Truncate(IntPtr tableHandle);
    /// <summary>
    /// Table_CreateRow takes a row buffer handle, and the producers of such a handle shown here are
    /// Table_CreateRowBuffer and Table_CreateRowBufferFromRow.
    /// </summary>
    IntPtr Table_CreateRow(IntPtr tableHandle, IntPtr rowBufferHandle);
    void Table_DeleteRows(IntPtr tableHandle, IntPtr filterHandle);
    IntPtr Table_Search(IntPtr tableHandle, IntPtr filterHandle, bool useRecyclingCursor);
    /// <summary>
    /// SelectionType and SelectionOption are managed enums from ArcGIS.Core.Data and cross the COM
    /// boundary as their underlying integer values.
    /// </summary>
    IntPtr Table_Select(IntPtr tableHandle, IntPtr filterHandle, SelectionType selectionType, SelectionOption selectionOption);
    long Table_AddAttachment(IntPtr tableHandle, long rowObjectID, IntPtr attachmentHandle);
    void Table_UpdateAttachment(IntPtr tableHandle, IntPtr updatedAttachmentHandle);
    void Table_DeleteAttachment(IntPtr tableHandle, IntPtr rowHandle, long attachmentObjectID);
    bool Table_IsAttachmentsEnabled(IntPtr tableHandle);
    /// <summary>
    /// The two attachment lookups share the infoOnly flag and differ only in whether the long array
    /// holds attachment object IDs or parent row object IDs.
    /// </summary>
    IntPtr[] Table_GetAttachmentsByAttachmentIDs(IntPtr tableHandle, long[] attachmentObjectIDs, bool infoOnly);
    IntPtr[] Table_GetAttachmentsByParentIDs(IntPtr tableHandle, long[] rowObjectIDs, bool infoOnly);
    /// <summary>
    /// Results come back as two out arrays, invalidRowObjectIDs and errorMessages, rather than as a
    /// list of pairs.
    /// </summary>
    void Table_Validate(IntPtr tableHandle, long[] rowObjectIDs, out long[] invalidRowObjectIDs, out string[] errorMessages);
    IntPtr Table_Differences(IntPtr sourceTableHandle, IntPtr targetTableHandle, int differenceType, IntPtr filterHandle, bool asynchronous);
    /// <summary>
    /// Besides the bool result, the out parameters report whether the table is a feature class or a
    /// route event source, and they return an extension CLSID as a Guid.
    /// </summary>
    bool Table_IsDerivedFromTable(IntPtr tableHandle, out bool isFeatureClass, out bool isRouteEventSource, out Guid extensionCLSID);
    void Table_IsControllerDatasetSupported(IntPtr tableHandle, out bool isControllerDatasetSupported);
    void Table_GetControllerMemberships(IntPtr definitionHandle, out DatasetType[] controllerDatasetTypes, out string[] controllerDatasetNames);
    string Table_GetAliasName(IntPtr tableHandle);
    long Table_GetCount(IntPtr tableHandle, IntPtr filterHandle);
    int Table_GetID(IntPtr tableHandle);
    /// <summary>
    /// Sort fields are passed twice: once as the single string inputFieldNamesToBeSorted and once
    /// as arrayOfInputFieldNames. Per-field bool arrays give the sort order and case sensitivity.
    /// </summary>
    IntPtr Table_Sort(IntPtr tableHandle, IntPtr filterHandle, string inputFieldNamesToBeSorted, string[] arrayOfInputFieldNames, bool[] arrayOfSortOrderForEachField, bool[] arrayOfCaseSensitivityForEachField);
    bool Table_CanStatisticsBeCalculatedUsingAdvancedImplementation(IntPtr tableHandle);
    /// <summary>
    /// The two statistics paths differ in shape. The advanced one takes arrays of field names,
    /// functions and result names plus group-by and order-by strings, and it returns a handle. The
    /// basic one below takes a single field and maxSampleSize and returns count, sum, min, max,
    /// average and standard deviation as out values.
    /// </summary>
    IntPtr Table_CalculateStatisticsUsingAdvancedImplementation(IntPtr tableHandle, string[] arrayOfFieldNames, StatisticsFunction[] arrayOfStatisticsFunctions, string[] arrayOfResultFieldNames, string groupByFieldNames, string orderByFieldNames, IntPtr filterHandle);
    void Table_CalculateStatisticsUsingBasicImplementation(IntPtr tableHandle, string fieldName, int maxSampleSize, IntPtr filterHandle, out int count, out double sum, out double min, out double max, out double average, out double standardDeviation);
    bool Table_IsArchiveEnabled(IntPtr tableHandle);
    /// <summary>
    /// isFeatureClass comes back with the archive table handle, so the kind of that handle is known
    /// without another call.
    /// </summary>
    IntPtr Table_GetArchiveTable(IntPtr tableHandle, out bool isFeatureClass);
    IntPtr Table_CreateInsertCursor(IntPtr tableHandle);
    IntPtr Table_CreateUpdateCursor(IntPtr tableHandle, IntPtr queryFilterHandle, bool useRecyclingCursor);
    /// <summary>
    /// Coded values travel as object[], so each element can carry a value of any field type, while
    /// numeric ranges travel as the minValue and maxValues double arrays.
    /// </summary>
    void Table_GetContingentValuesByFieldName(IntPtr tableHandle, IntPtr rowBufferHandle, string fieldName, out string[] fieldGroupNames, out bool[] fieldGroupIsEditingRestrictiveValues, out string[] fieldGroupCommaSeparatedFieldNames, out string[] contingentValueFieldGroupNames, out int[] contingentValueTypes, out object[] contingentValueCodedValues, out double[] minValue, out double[] maxValues);
    /// <summary>
    /// Matched and invalid contingencies come back as two separate handle arrays, next to the field
    /// group descriptions.
    /// </summary>
    void Table_GetContingentValueViolations(IntPtr tableHandle, IntPtr rowBufferHandle, out string[] fieldGroupNames, out bool[] fieldGroupIsEditingRestrictiveValues, out string[] fieldGroupCommaSeparatedFieldNames, out IntPtr[] matchedContingencyHandles, out IntPtr[] invalidContingencyHandles);
  }

  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("8872BC08-BAB2-426D-98AF-5778BAFB3919")]
  internal interface ITableDefinitionIOP
  {
    string TableDefinition_GetAliasName(IntPtr tableDefinitionHandle);
    string TableDefinition_GetModelName(IntPtr tableDefinitionHandle);
    bool TableDefinition_IsEditorTrackingEnabled(IntPtr tableDefinitionHandle);
    string TableDefinition_GetCreatedAtField(IntPtr tableDefinitionHandle);
    string TableDefinition_GetCreatorField(IntPtr tableDefinitionHandle);
    string TableDefinition_GetEditedAtField(IntPtr tableDefinitionHandle);
    string TableDefinition_GetEditorField(IntPtr tableDefinitionHandle);
    bool TableDefinition_IsTimeInUTC(IntPtr tableDefinitionHandle);
    string TableDefinition_GetSubtypeField(IntPtr tableDefinitionHandle);
    /// <summary>
    /// Subtypes come back as handles, while the subtype field name and the default subtype code are
    /// plain values.
    /// </summary>
    IntPtr[] TableDefinition_GetSubtypes(IntPtr tableDefinitionHandle);
    string TableDefinition_GetObjectIDField(IntPtr tableDefinitionHandle);
    string TableDefinition_GetGlobalIDField(IntPtr tableDefinitionHandle);
    bool TableDefinition_HasObjectID(IntPtr tableDefinitionHandle);
    bool TableDefinition_HasGlobalID(IntPtr tableDefinitionHandle);
    int TableDefinition_GetDefaultSubtypeCode(IntPtr tableDefinitionHandle);
    /// <summary>
    /// Both field calls take a table handle in addition to the definition handle.
    /// </summary>
    IntPtr[] TableDefinition_GetFields(IntPtr tableDefinitionHandle, IntPtr tableHandle);
    int TableDefinition_FindField(IntPtr tableDefinitionHandle, IntPtr tableHandle, string fieldName);
    IntPtr[] TableDefinition_GetIndexes(IntPtr tableDefinitionHandle);
    /// <summary>
    /// attributeRuleTypes is passed as plain ints rather than as an enum.
    /// </summary>
    IntPtr[] TableDefinition_GetAttributeRules(IntPtr tableDefinitionHandle, int[] attributeRuleTypes);
    void TableDefinition_GetFieldGroupsAndContingencies(IntPtr tableDefinitionHandle, IntPtr workspaceHandle, out string[] fieldGroupNames, out bool[] fieldGroupIsEditingRestrictiveValues, out string[] fieldGroupCommaSeparatedFieldNames, out IntPtr[] contingencyHandles);
    /// <summary>
    /// This takes one contingent value handle per call, such as an element of contingencyHandles
    /// from the call above.
    /// </summary>
    void TableDefinition_GetContingentValues(IntPtr contingentValueHandle, out int id, out string fieldGroupName, out int subtypeCode, out bool isRetired, out int[] contingentValueTypes, out object[] codedValues, out double[] minValues, out double[] maxValues);
    IntPtr TableDefinition_GetTable(IntPtr tableDefinitionHandle, IntPtr workspaceHandle);
  }
}
