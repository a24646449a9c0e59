/*
 * Turns a network source's directions settings into a flat list of editable field-mapping rows,
 * and writes assigned rows back into the model. Each row binds one property definition to a field,
 * stored as an index into the source schema's field names, with -1 meaning unassigned. Standard
 * rows carry a street-name priority and a name-part type. Auxiliary rows have name-part type None
 * and priority 0, and may come as a First/Second pair. The first factory rewrites the model's
 * StreetNameFields in place before reading it, and the Query methods turn assigned rows back into
 * street-name sets, name-class entries, the admin area field and auxiliary field mappings.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// One mapping row. Only FieldIndex and PropertyPairedType change after construction; the
  /// package, definition and priority stay fixed.
  /// </summary>
  public sealed class DirectionsFieldMappingNetworkSource
  {
    public DirectionsFieldMappingNetworkSource(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage,
                                               DirectionsDataSourceFieldPropertyDefinition propertyDefinition,
                                               int priority = 1, int fieldIndex = -1,
                                               PropertyPairedType propertyPairedType = PropertyPairedType.Distinct)
    {
      DataSchemaSourceInfoPackage = dataSchemaSourceInfoPackage;
      PropertyDefinition = propertyDefinition;
      Priority = priority;
      // A paired type given for a definition that is not paired is replaced by Distinct, so
      // construction gives First or Second only to paired definitions. The setter can still change
      // it later. The definition is dereferenced here, so passing null throws.
      PropertyPairedType = propertyDefinition.IsPairedType ? propertyPairedType : PropertyPairedType.Distinct;
      FieldIndex = fieldIndex;
    }

    public DataSchemaSourceInfoPackage DataSchemaSourceInfoPackage { get; }

    public DirectionsDataSourceFieldPropertyDefinition PropertyDefinition { get; }

    public int Priority { get; }

    public PropertyPairedType PropertyPairedType { get; set; }

    /// <summary>
    /// Position in SchemaSourceItemStruct.FieldNames, as found by Array.IndexOf in the factories;
    /// -1 means no field is assigned.
    /// </summary>
    public int FieldIndex { get; set; }

    public bool HasAssignment => FieldIndex >= 0;

    /// <summary>
    /// Looked up through the package on every read, so it follows later changes to FieldIndex.
    /// </summary>
    public string FieldName => DataSchemaSourceInfoPackage.QueryFieldName(FieldIndex);

    /// <summary>
    /// Rows whose definition has name-part type None are auxiliary; every other name part,
    /// NameClass included, is standard.
    /// </summary>
    public bool IsAuxiliary => PropertyDefinition == null
                                  || PropertyDefinition.NamePartType == DirectionsNamePartType.None;

    public bool IsStandard => !IsAuxiliary;

    /// <summary>
    /// The display name is requested with the row's paired type, so the two rows of a pair are
    /// asked for separately.
    /// </summary>
    public string Name => PropertyDefinition.QueryItemDisplayName(PropertyPairedType);

    #region factory

    /// <summary>
    /// Builds rows from the current model and returns an empty array if the package, its network
    /// source or its source directions is null. Standard rows come first, in enum order of
    /// name-part type, one per street-name set. For example, two priority sets and a source
    /// supporting BaseName and FullName give four standard rows. Auxiliary rows follow. This call
    /// changes the model, because it normalizes its StreetNameFields.
    /// </summary>
    internal static IEnumerable<DirectionsFieldMappingNetworkSource>
    EnumerableFactory(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage)
    {
      NetworkSource networkSourceModel = dataSchemaSourceInfoPackage?.NetworkSourceModel;

      if (networkSourceModel == null)
        return Array.Empty<DirectionsFieldMappingNetworkSource>();

      List<DirectionsFieldMappingNetworkSource> itemsList = new List<DirectionsFieldMappingNetworkSource>();

      NetworkSourceDirections sourceDirectionsModel = dataSchemaSourceInfoPackage.SourceDirectionsModel;

      if (sourceDirectionsModel == null)
        return Array.Empty<DirectionsFieldMappingNetworkSource>();

      // make sure source priority numbers are contiguous.
      NormalizeStreetNameFields(sourceDirectionsModel);

      // Read after normalization, so it includes any empty filler sets added for missing
      // priorities.
      StreetNameFields[] sourceStreetNameFieldSets = sourceDirectionsModel.StreetNameFields;

      // Fallback source of field names, taken from the network source's property set, for name
      // parts the directions model does not assign.
      IDictionary<string, object> directionsFieldMappings =
          DirectionsDataSourceFieldPropertyDefinition.QueryNetworkSourcePropertiesDirectionsFieldMappings
              (networkSourceModel.Properties);

      DirectionsDataSourceFieldPropertyDefinition[] propertyDefinitions =
          DirectionsPropertyDefinitionsManager.DirectionsDataSourceFieldPropertyDefinitionArray;

      // Contains compares Type objects by equality, so only a runtime type listed exactly in
      // SupportedNetworkSourceTypes qualifies; a derived type does not.
      Type _sourceDataType = networkSourceModel.GetType();

      foreach (var namePartType in Enum.GetValues<DirectionsNamePartType>())
      {
        if (namePartType == DirectionsNamePartType.None)
          continue;

        // Only the first definition with this name-part type is used.
        DirectionsDataSourceFieldPropertyDefinition propertyDefinition
            = propertyDefinitions.FirstOrDefault(ddsfpd => ddsfpd.NamePartType == namePartType);

        if (propertyDefinition == null || !propertyDefinition.SupportedNetworkSourceTypes.Contains(_sourceDataType))
          continue;

        foreach (StreetNameFields streetNameFieldSet in sourceStreetNameFieldSets)
        {
          int priority = streetNameFieldSet.Priority;

          // The name assigned in the directions model wins; the property-set mapping for the same
          // name part and priority is consulted only when that is null or empty.
          string fieldName = DirectionsDataSourceFieldNamePartPropertyDefinition
              .QueryAssignedNamePartSourceFieldName(sourceDirectionsModel, streetNameFieldSet, namePartType);

          if (string.IsNullOrEmpty(fieldName))
            fieldName = DirectionsDataSourceFieldPropertyDefinition.QueryDirectionsNameFieldMappingsFieldName
                (directionsFieldMappings, namePartType, priority);

          // A null name is searched as an empty string so IndexOf always gets a value; a name not
          // found among the schema fields gives -1, an unassigned row.
          int fieldIndex = Array.IndexOf(dataSchemaSourceInfoPackage.SchemaSourceItemStruct.FieldNames,
                                         fieldName ?? string.Empty);

          DirectionsFieldMappingNetworkSource dfmns = new DirectionsFieldMappingNetworkSource(
              dataSchemaSourceInfoPackage, propertyDefinition, priority, fieldIndex);

          itemsList.Add(dfmns);
        }
      }

      // Auxiliary definitions are those with name-part type None; each supported one yields one
      // row, or two when it is paired.
      foreach (
          DirectionsDataSourceFieldPropertyDefinition propertyDefinition in
              propertyDefinitions.Where(ddsfpd => ddsfpd.NamePartType == DirectionsNamePartType.None).ToArray())
      {
        if (propertyDefinition == null || !propertyDefinition.SupportedNetworkSourceTypes.Contains(_sourceDataType))
          continue;

        PropertyPairedType[] propertyPairedTypes =
            propertyDefinition.IsPairedType
                ? new[] { PropertyPairedType.First, PropertyPairedType.Second }
                : new[] { PropertyPairedType.Distinct };

        foreach (PropertyPairedType pairedType in propertyPairedTypes)
        {
          string fieldName = DirectionsDataSourceFieldPropertyDefinition
              .QueryAssignedAuxiliaryFieldName(sourceDirectionsModel, propertyDefinition, pairedType);

          int fieldIndex = Array.IndexOf(dataSchemaSourceInfoPackage.SchemaSourceItemStruct.FieldNames,
                                         fieldName ?? string.Empty);

          // Priority 0 keeps auxiliary rows out of the street-name sets, since
          // QueryStreetNameFieldSets groups only standard rows.
          DirectionsFieldMappingNetworkSource dfmns = new DirectionsFieldMappingNetworkSource(
              dataSchemaSourceInfoPackage, propertyDefinition, 0, fieldIndex, pairedType);
          itemsList.Add(dfmns);
        }
      }

      return itemsList.ToArray();
    }

    /// <summary>
    /// Creates blank standard rows for newly added priorities from firstNewPriority through
    /// firstNewPriority + delta - 1; for example 3 and 2 give priorities 3 and 4. All rows start
    /// unassigned, and no auxiliary rows are made. A null source or a delta of zero or less returns
    /// an empty array. Unlike the other factory, it does not read or normalize the directions
    /// model.
    /// </summary>
    internal static IEnumerable<DirectionsFieldMappingNetworkSource> EnumerableFactory(
        DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage,
        int firstNewPriority, int delta)
    {
      NetworkSource networkSourceModel = dataSchemaSourceInfoPackage?.NetworkSourceModel;

      if (networkSourceModel == null || delta <= 0)
        return Array.Empty<DirectionsFieldMappingNetworkSource>();

      List<DirectionsFieldMappingNetworkSource> itemsList = new List<DirectionsFieldMappingNetworkSource>();

      int lastPriority = firstNewPriority + delta - 1;

      DirectionsDataSourceFieldPropertyDefinition[] propertyDefinitions =
          DirectionsPropertyDefinitionsManager.DirectionsDataSourceFieldPropertyDefinitionArray;

      Type _sourceDataType = networkSourceModel.GetType();

      foreach (var namePartType in Enum.GetValues<DirectionsNamePartType>())
      {
        if (namePartType == DirectionsNamePartType.None)
          continue;

        DirectionsDataSourceFieldPropertyDefinition propertyDefinition
            = propertyDefinitions.FirstOrDefault(itm => itm.NamePartType == namePartType);

        if (propertyDefinition == null || !propertyDefinition.SupportedNetworkSourceTypes.Contains(_sourceDataType))
          continue;

        for (int priority = firstNewPriority; priority <= lastPriority; priority++)
        {
          int fieldIndex = -1;

          DirectionsFieldMappingNetworkSource dfmns = new DirectionsFieldMappingNetworkSource(
              dataSchemaSourceInfoPackage, propertyDefinition, priority, fieldIndex);

          itemsList.Add(dfmns);
        }
      }

      return itemsList.ToArray();
    }

    #endregion

    /// <summary>
    /// Rewrites the model's sets so priorities run from 1 with no gaps. Sets with priority below 1
    /// are dropped, each missing priority gets an empty set, and the result is sorted. For example,
    /// priorities {1, 3} gain an empty set 2 and become 1, 2, 3. A null or empty list becomes a
    /// single empty set with priority 1. Duplicate priorities are kept.
    /// </summary>
    internal static void NormalizeStreetNameFields(NetworkSourceDirections networkSourceDirectionsModel)
    {
      if (networkSourceDirectionsModel == null)
        return;

      List<StreetNameFields> cimStreetNameFieldsList =
          ((networkSourceDirectionsModel.StreetNameFields ?? Array.Empty<StreetNameFields>())
              .Where(fmSetItem => fmSetItem.Priority >= 1).ToList());

      HashSet<int> priorities = new HashSet<int>(
          cimStreetNameFieldsList.Select(fmSetItem => fmSetItem.Priority).Distinct());

      int maxPriority = priorities.Any() ? priorities.Max() : 1;

      for (int idx = 1; idx <= maxPriority; idx++)
      {
        if (priorities.Contains(idx))
          continue;

        cimStreetNameFieldsList.Add(new StreetNameFields() { Priority = idx });
      }

      // OrderBy is stable, so sets sharing a priority keep their relative order.
      StreetNameFields[] streetNameFields =
          cimStreetNameFieldsList.OrderBy(fmSetItem => fmSetItem.Priority).ToArray();

      networkSourceDirectionsModel.StreetNameFields = streetNameFields;
    }

    /// <summary>
    /// Reverses the factory for standard rows by grouping assigned standard rows by priority and
    /// building one set per group. A priority whose rows have no assignment produces no set, so the
    /// result can have gaps. Returns null for null or empty input, or when no set was produced.
    /// </summary>
    internal static StreetNameFields[] QueryStreetNameFieldSets(
        DirectionsFieldMappingNetworkSource[] directionsFieldMappingNetworkSources)
    {
      if (directionsFieldMappingNetworkSources == null || !directionsFieldMappingNetworkSources.Any())
        return null;

      var fieldMappingNetworkSourceGroups = directionsFieldMappingNetworkSources
                                            .Where(dfmns => dfmns.HasAssignment && dfmns.IsStandard).ToArray()
                                            .GroupBy(dfmns => dfmns.Priority,
                                                     x => x,
                                                     (key, g) => new { Priority = key, FieldMappingNetworkSources = g.ToArray() });

      List<StreetNameFields> cimStreetNameFieldsList = new List<StreetNameFields>();

      foreach (var g in fieldMappingNetworkSourceGroups)
      {
        int priority = g.Priority;

        DirectionsFieldMappingNetworkSource[] fieldMappingNetworkSources = g.FieldMappingNetworkSources;

        StreetNameFields cimStreetNameFields = QueryStreetNameFieldSet(priority, fieldMappingNetworkSources);

        if (cimStreetNameFields != null)
          cimStreetNameFieldsList.Add(cimStreetNameFields);
      }

      if (cimStreetNameFieldsList.Any())
        return cimStreetNameFieldsList.OrderBy(x => x.Priority).ToArray();

      return null;
    }

    /// <summary>
    /// Fills nameClassFields with one entry per street-name set and assigns the field names of
    /// NameClass rows belonging to the named source. Returns false without touching the property
    /// set if any argument is null or empty.
    /// </summary>
    internal static bool
    QueryDirectionsNameFieldMappingsNameClassFields(
        string sourceName,
        StreetNameFields[] streetNameFields, PropertySet nameClassFields,
        DirectionsFieldMappingNetworkSource[] directionsFieldMappingNetworkSources)
    {
      bool directionsFieldMappingNetworkSourcesAreValid
          = directionsFieldMappingNetworkSources != null && directionsFieldMappingNetworkSources.Any();

      bool streetNameFieldsAreValid = streetNameFields != null && streetNameFields.Any();

      if (!directionsFieldMappingNetworkSourcesAreValid || !streetNameFieldsAreValid
                                                        || string.IsNullOrEmpty(sourceName) || nameClassFields == null)
        return false;

      // The property array is replaced, not merged. Each key is the enum name followed by priority
      // - 1, so priority 2 gives "NameClass1", and every value starts as an empty string.
      nameClassFields.PropertyArray = streetNameFields.Select(
          strField => new PropertySetProperty
          {
            Key = $"{DirectionsNamePartType.NameClass}{strField.Priority - 1}",
            Value = string.Empty
          }).ToArray();

      DirectionsFieldMappingNetworkSource[] dfmns_nameClass = directionsFieldMappingNetworkSources
                                                              .Where(dfmns =>
                                                                         dfmns.HasAssignment && dfmns.IsStandard
                                                                                             && dfmns.PropertyDefinition.NamePartType == DirectionsNamePartType.NameClass
                                                                                             && dfmns.DataSchemaSourceInfoPackage
                                                                                                     .NetworkSourceModel.Name == sourceName).ToArray();

      foreach (DirectionsFieldMappingNetworkSource dfmns in dfmns_nameClass)
      {
        int priority = dfmns.Priority;

        // Priority p is written to the entry whose key ends in p - 1. A priority with no
        // street-name set has no entry and is skipped.
        PropertySetProperty slot = nameClassFields.PropertyArray.FirstOrDefault(
            prop => prop.Key == $"{DirectionsNamePartType.NameClass}{priority - 1}");

        if (slot != null)
          slot.Value = dfmns.FieldName;
      }

      // True when any assigned NameClass row for this source exists, even if none of them found a
      // matching entry.
      return dfmns_nameClass.Any();
    }

    /// <summary>
    /// Clears the admin area field, then sets it from assigned built-in rows whose definition is an
    /// administrative area. If several have non-blank names, the last one in array order wins. The
    /// reset runs before the null or empty check on the rows, so the field is cleared even when
    /// false is returned.
    /// </summary>
    internal static bool QueryBuiltInNetworkSourceFieldMappings(
        NetworkSourceDirections sourceDirections,
        DirectionsFieldMappingNetworkSource[] directionsFieldMappingNetworkSources)
    {
      if (sourceDirections == null)
        return false;

      ResetBuiltInSourceFieldMappings(sourceDirections);

      if (directionsFieldMappingNetworkSources == null || !directionsFieldMappingNetworkSources.Any())
        return false;

      DirectionsFieldMappingNetworkSource[] builtIns = directionsFieldMappingNetworkSources
                                                       .Where(dfmns => dfmns.HasAssignment
                                                                       && dfmns.PropertyDefinition.IsBuiltIn).ToArray();

      bool adminAreaFieldNameSet = false;

      foreach (DirectionsFieldMappingNetworkSource dfmns in builtIns)
      {
        if (dfmns.PropertyDefinition.IsAdministrativeArea)
        {
          string fieldName = dfmns.FieldName;
          if (!string.IsNullOrWhiteSpace(fieldName))
          {
            adminAreaFieldNameSet = true;
            sourceDirections.AdminAreaFieldName = fieldName;
          }
        }
      }

      return adminAreaFieldNameSet;
    }

    /// <summary>
    /// Builds auxiliary mappings from assigned non-built-in rows. Non-built-in standard rows are
    /// still dropped, because QueryAuxiliarySourceFieldMapping accepts only auxiliary rows. Returns
    /// null when there is no input or nothing was produced.
    /// </summary>
    internal static DirectionsFieldMapping[] QueryAuxiliaryNetworkSourceFieldMappings(
        DirectionsFieldMappingNetworkSource[] directionsFieldMappingNetworkSources)
    {
      if (directionsFieldMappingNetworkSources == null || !directionsFieldMappingNetworkSources.Any())
        return null;

      DirectionsFieldMappingNetworkSource[] auxiliaries =
          directionsFieldMappingNetworkSources.Where(dfmns => dfmns.HasAssignment
                                                              && !dfmns.PropertyDefinition.IsBuiltIn).ToArray();

      List<DirectionsFieldMapping> auxiliaryFieldMappings = new List<DirectionsFieldMapping>();

      // Each non-paired row gives its own mapping, filled in its undirected field name.
      foreach (DirectionsFieldMappingNetworkSource dfmns in auxiliaries
                                                                .Where(dfmns => !dfmns.PropertyDefinition.IsPairedType).ToArray())
      {
        string keyName = dfmns.PropertyDefinition.KeyName;

        DirectionsFieldMapping fm = new DirectionsFieldMapping() { KeyName = keyName };

        if (dfmns.QueryAuxiliarySourceFieldMapping(fm))
          auxiliaryFieldMappings.Add(fm);
      }

      // Paired rows are grouped by key name, and only a group with exactly two assigned rows is
      // kept, so a pair with one side unassigned produces nothing.
      var pairedGroup = auxiliaries.Where(dfmns => dfmns.PropertyDefinition.IsPairedType)
                                   .GroupBy(dfmns => dfmns.PropertyDefinition.KeyName,
                                            x => x,
                                            (key, g) => new
                                            {
                                              PropertyKey = key,
                                              FieldMappingNetworkSources = g.OrderBy(x => x.PropertyPairedType).ToArray()
                                            }).ToArray().Where(g => g.FieldMappingNetworkSources.Length == 2).ToArray();

      foreach (var fieldMappingNetworkSourcePair in pairedGroup)
      {
        DirectionsFieldMappingNetworkSource firstFieldMappingNetworkSource =
            fieldMappingNetworkSourcePair.FieldMappingNetworkSources[0];

        DirectionsFieldMappingNetworkSource secondFieldMappingNetworkSource =
            fieldMappingNetworkSourcePair.FieldMappingNetworkSources[1];

        string keyName = firstFieldMappingNetworkSource.PropertyDefinition.KeyName;

        DirectionsFieldMapping fm = new DirectionsFieldMapping() { KeyName = keyName };

        // Both rows fill the same mapping, each writing its own side chosen by its paired type.
        // The mapping is kept only if both succeed. The second call is skipped when the first
        // fails.
        if (firstFieldMappingNetworkSource.QueryAuxiliarySourceFieldMapping(fm)
            && secondFieldMappingNetworkSource.QueryAuxiliarySourceFieldMapping(fm))
          auxiliaryFieldMappings.Add(fm);
      }

      if (auxiliaryFieldMappings.Any())
        return auxiliaryFieldMappings.ToArray();

      return null;
    }

    #region privates

    /// <summary>
    /// Returns null when no row has a non-blank field name, so a priority made only of blank fields
    /// disappears.
    /// </summary>
    private static StreetNameFields QueryStreetNameFieldSet(
        int priority,
        DirectionsFieldMappingNetworkSource[] directionsFieldMappingNetworkSources)
    {
      if (directionsFieldMappingNetworkSources == null || !directionsFieldMappingNetworkSources.Any())
        return null;

      StreetNameFields cimStreetNameFields = new StreetNameFields() { Priority = priority };

      bool anySet = false;

      foreach (var dfmns in directionsFieldMappingNetworkSources)
      {
        // The |= operator does not short-circuit, so every row writes its field even after one has
        // succeeded.
        anySet |= dfmns.QueryStreetNameField(cimStreetNameFields);
      }

      return anySet ? cimStreetNameFields : null;
    }

    /// <summary>
    /// Copies this row's field name into the set property for its name part. NameClass rows write
    /// nothing here, yet they still return true when their name is non-blank. A set can therefore
    /// be kept with only its priority set.
    /// </summary>
    private bool QueryStreetNameField(StreetNameFields streetNameFields)
    {
      if (streetNameFields == null || !IsStandard)
        return false;

      string fieldName = FieldName;

      switch (PropertyDefinition.NamePartType)
      {
        case DirectionsNamePartType.PrefixDirection:
          streetNameFields.PrefixDirectionFieldName = fieldName;
          break;

        case DirectionsNamePartType.PrefixType:
          streetNameFields.PrefixTypeFieldName = fieldName;
          break;

        case DirectionsNamePartType.BaseName:
          streetNameFields.StreetNameFieldName = fieldName;
          break;

        case DirectionsNamePartType.SuffixType:
          streetNameFields.SuffixTypeFieldName = fieldName;
          break;

        case DirectionsNamePartType.SuffixDirection:
          streetNameFields.SuffixDirectionsFieldName = fieldName;
          break;

        case DirectionsNamePartType.HighwayDirection:
          streetNameFields.HighwayDirectionFieldName = fieldName;
          break;

        case DirectionsNamePartType.FullName:
          streetNameFields.FullNameFieldName = fieldName;
          break;

        case DirectionsNamePartType.Language:
          streetNameFields.LanguageFieldName = fieldName;
          break;

        case DirectionsNamePartType.None:
          break;

        case DirectionsNamePartType.NameClass:
          break;
      }

      return !string.IsNullOrWhiteSpace(fieldName);
    }

    private static void ResetBuiltInSourceFieldMappings(NetworkSourceDirections sourceDirections)
    {
      if (sourceDirections == null)
        return;

      sourceDirections.AdminAreaFieldName = string.Empty;
    }

    /// <summary>
    /// Fills one side of the mapping only for an auxiliary row with a non-blank field name whose
    /// key name matches the mapping's key. Distinct fills the undirected field, First the along
    /// field and Second the against field. Any other paired type returns false.
    /// </summary>
    private bool QueryAuxiliarySourceFieldMapping(DirectionsFieldMapping fieldMapping)
    {
      if (fieldMapping == null || !IsAuxiliary)
        return false;

      string fieldName = FieldName;

      if (string.IsNullOrWhiteSpace(fieldName))
        return false;

      if (fieldMapping.KeyName != PropertyDefinition.KeyName)
        return false;

      switch (PropertyPairedType)
      {
        case PropertyPairedType.Distinct:
          fieldMapping.UndirectedFieldName = fieldName;
          break;
        case PropertyPairedType.First:
          fieldMapping.AlongFieldName = fieldName;
          break;
        case PropertyPairedType.Second:
          fieldMapping.AgainstFieldName = fieldName;
          break;

        default:
          return false;
      }

      return true;
    }

    #endregion
  }
}
