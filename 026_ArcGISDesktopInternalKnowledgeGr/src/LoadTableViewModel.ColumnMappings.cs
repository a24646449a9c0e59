/*
 * Builds the initial list of column-to-property mappings for loading a table into a knowledge
 * graph, and reads the graph's data model to set up property type information.
 * GetInitialColumnMappings opens compiled load data over the current entity and relationship
 * models and prepares it. It then walks each entity and then each relationship, matching
 * ImportColumns to their properties, struct fields and spatial property, and compares each against
 * what the data loading specification already holds. Along the way it records which column names
 * were consumed and collects warnings; at the end it logs those warnings once, together with any
 * unmapped columns, and returns the new mappings. InitializePropertyTypes queries the data
 * connection for reserved names, object ID and document type information and per-type property
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
  {
    /// <summary>
    /// Returns only mappings that still have to be created: a property whose column already matches
    /// by name, or that the specification already holds, is just marked used. It reads
    /// EntityInfoModels, RelationshipInfoModels, ImportColumns, ImportSourceDataType,
    /// _geometryColumnSources and _associatedKnowledgeGraph, so these must be set first. With an
    /// empty ImportColumns, each entity or relationship the specification does not already cover
    /// gets an ID warning, and no unmapped columns are reported.
    /// </summary>
    public async Task<List<ColumnMappingInfoModel>> GetInitialColumnMappings()
    {
      List<ColumnMappingInfoModel> columnMappings = new();
      List<string> reservedPropertyNames = new();
      List<EntityInfoModel> entityInfoModels = new();
      List<RelationshipInfoModel> relationshipInfoModels = new();
      List<SpatialInfoModel> entitySpatialInfoModels = new();
      // Warnings gathered across all entities and relationships; repeats are removed only when
      // they are logged at the end.
      List<string> logMessages = new();
      // Names of import columns consumed by any entity or relationship, compared against
      // ImportColumns names at the end to report leftovers. It can hold repeats. Struct field
      // entries are source (original) names, while the final comparison uses each column's current
      // Name, so those entries only count when the two names agree.
      List<string> columnsUsed = new();
      reservedPropertyNames.AddRange(SystemProperties);
      reservedPropertyNames.AddRange(SystemIdProperties);
      // await using disposes the compiled data asynchronously after the return inside the block
      // has produced its value, so every read of loadData has to stay inside this block.
      await using (var loadData = new EntityLoadTableCompiledData(EntityInfoModels, RelationshipInfoModels, _associatedKnowledgeGraph.DataConnection))
      {
        // Awaited before any read of DataLoadingSpecification or of the per-item property
        // dictionaries, which all come from this prepared object.
        await loadData.PrepareForDataGeneration();
        foreach (EntityInfoModel entity in EntityInfoModels)
        {
          // Set when some source for the entity's ID is known; otherwise a warning is logged after
          // the entity's properties and spatial property have been processed.
          bool idPropFound = false;
          // Still loop through exisiting enties in case there is a new column name match.
          bool idColSupportsEntity = ImportColumns.Any(c => c.Name == entity.Type.Name);
          // Uses the same ordinal, case-sensitive test as the line above, so idCol is non-null
          // exactly when idColSupportsEntity is true; the ID branch below relies on that when it
          // reads idCol.Name.
          ImportColumnInfoModel idCol = ImportColumns.FirstOrDefault(c => c.Name == entity.Type.Name);
          // An ID source counts as found if a column is named after the entity type, or the
          // specification already has a data loading entity or a property with the entity's name.
          // For example, entity type Person with a column named Person passes, but a column named
          // person does not, because == is case-sensitive.
          if (idColSupportsEntity ||
              loadData.DataLoadingSpecification.DataLoadingEntities.Any(e => e.Name == entity.Name) || // Exisiting entity
              loadData.DataLoadingSpecification.Properties.Any(p => p.Name == entity.Name)) // Reference to exisiting entity for relationship.
          {
            idPropFound = true;
            entityInfoModels.Add(entity);
          }
          // Properties the specification already defines for this entity, keyed by property name;
          // a property found here only reaches the branches below that create no mapping.
          Dictionary<string, ArcGIS.Core.CIM.CIMKnowledgeGraphProperty> dataLoadingEntityProperties = loadData.GetDataLoadingEnityProperties(entity);
          string mappingTypesClass = entity.FullName;
          foreach (PropertyInfoModel property in entity.Properties)
          {
            // A column matches when its Name equals the property name, ignoring case under the
            // current culture, or when its OriginalName equals the property's SourceColumnName.
            // All matches are kept, but at most the first is marked used.
            List<ImportColumnInfoModel> propColumns = ImportColumns.Where(c => string.Equals(c.Name, property.Name, StringComparison.CurrentCultureIgnoreCase) ||
              // Added to improve matching for instance where entity was already existing in the data loading specification and the column with ID satifies the entity.
              (string.Equals(c.Name, entity.Type.Name, StringComparison.CurrentCultureIgnoreCase) && string.Equals(c.Name, property.Name, StringComparison.CurrentCultureIgnoreCase)) ||
              (property.SourceColumnName != null && string.Equals(c.OriginalName, property.SourceColumnName, StringComparison.CurrentCultureIgnoreCase))).ToList();
            // Struct properties map each composite field on its own, matching the field's
            // SourceColumnName against column OriginalName, before the property itself goes
            // through the checks below.
            if (property.StructFields?.Any() ?? false)
            {
              List<CompositeField> fieldModels = property.StructFields;
              foreach (CompositeField fieldModel in fieldModels)
              {
                // When no column is found here, only the first case below can still mark the
                // field's source used; the other two add nothing.
                ImportColumnInfoModel structField = ImportColumns.Where(c => string.Equals(c.OriginalName, fieldModel.SourceColumnName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                // Exists in entity and also in the load specification, nothing more to do.
                if (fieldModel.IsExisting && dataLoadingEntityProperties.Keys.Any(k => k == fieldModel.Name))
                {
                  columnsUsed.Add(fieldModel.SourceColumnName);
                }
                // Exists in entity but is not in the load specification, only add property mapping.
                else if (fieldModel.IsExisting && dataLoadingEntityProperties.Keys.All(k => k != fieldModel.Name) && structField != null)
                {
                  // An IsExisting field missing from the specification keys gets a mapping built
                  // from the field's own name, maximum length and value type; IsIdProp is true
                  // when the field name equals the type's ID property.
                  columnMappings.Add(new ColumnMappingInfoModel
                  {
                    ColumnSource = fieldModel.SourceColumnName,
                    EntityRelationshipType = entity.Type.Name,
                    IdProperty = entity.Type.IDProperty,
                    IsIdProp = fieldModel.Name == entity.Type.IDProperty,
                    PropertyMaximumLength = fieldModel.MaximumLength,
                    PropertyName = fieldModel.Name,
                    PropertyValueType = (MapFieldType)fieldModel.PropertyValueType
                  });
                  columnsUsed.Add(fieldModel.SourceColumnName);
                }
                else if (!fieldModel.IsExisting && structField != null)
                {
                  // New fields get the same mapping whether or not the specification already has a
                  // key for them.
                  columnMappings.Add(new ColumnMappingInfoModel
                  {
                    ColumnSource = fieldModel.SourceColumnName,
                    EntityRelationshipType = entity.Type.Name,
                    IdProperty = entity.Type.IDProperty,
                    IsIdProp = fieldModel.Name == entity.Type.IDProperty,
                    PropertyMaximumLength = fieldModel.MaximumLength,
                    PropertyName = fieldModel.Name,
                    PropertyValueType = (MapFieldType)fieldModel.PropertyValueType
                  });
                  columnsUsed.Add(fieldModel.SourceColumnName);
                }
              }
            }

            // The four branches are exclusive: a property with no matching column and no
            // specification entry is resolved through FixedValue or SourceColumnName; otherwise an
            // ID column owned by this entity is marked used; otherwise the first matching column
            // is. For an IsAbsent entity property only the source is marked used, and no mapping
            // is added.
            if (property.IsAbsent && !propColumns.Any() && !dataLoadingEntityProperties.Any(p => p.Key == property.Name))
            {
              // With neither a fixed value nor a source column there is nothing to load from, so
              // only a warning is recorded.
              if (string.IsNullOrEmpty(property.FixedValue) &&
                string.IsNullOrEmpty(property.SourceColumnName))
              {
                logMessages.Add($"Entity '{entity.Name}' was expected to have a source column for its property '{property.Name}' but the source could not be determined, this '{entity.Name} row may not be inserted during the Import Knowledge Graph Data geoprocessing operation.");
              }
              else
              {
                // When only FixedValue is set, SourceColumnName is null or empty and that value is
                // what gets added to columnsUsed.
                columnsUsed.Add(property.SourceColumnName);
              }
            }
            else if (!property.IsAbsent && !propColumns.Any() && !dataLoadingEntityProperties.Any(p => p.Key == property.Name))
            {
              // Same no-source warning as the IsAbsent case above.
              if (string.IsNullOrEmpty(property.FixedValue) &&
                string.IsNullOrEmpty(property.SourceColumnName))
              {
                logMessages.Add($"Entity '{entity.Name}' was expected to have a source column for its property '{property.Name}' but the source could not be determined, this '{entity.Name} row may not be inserted during the Import Knowledge Graph Data geoprocessing operation.");
              }
              else
              {
                // A present property with no column matched by name gets a mapping from its
                // SourceColumnName.
                columnsUsed.Add(property.SourceColumnName);
                // Looked up by exact FieldInfo.Name, unlike the case-insensitive matching above;
                // with no hit the column type is recorded as Unknown. For example,
                // SourceColumnName FULL_NAME against a column whose FieldInfo.Name is full_name
                // yields Unknown.
                ImportColumnInfoModel columnInfoModel = ImportColumns.FirstOrDefault(ic => ic.FieldInfo.Name == property.SourceColumnName);
                // Length and value type come from the property itself, and IsIdProp is false in
                // this branch.
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = property.SourceColumnName,
                  ColumnValueType = columnInfoModel == null ? MapFieldType.Unknown : (MapFieldType)columnInfoModel.FieldInfo.Type,
                  EntityRelationshipType = entity.Type.Name,
                  IdProperty = entity.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = property.Length,
                  PropertyName = property.Name,
                  PropertyValueType = (MapFieldType)property.Type
                });
              }
            }
            else if (idColSupportsEntity &&
              (dataLoadingEntityProperties.FirstOrDefault(p => p.Key == idCol.Name).Value?.Value as CIMKnowledgeGraphIDPropertyValue)?.DataLoadingItemName == entity.Name)
            {
              // Reached only when the specification's value under the ID column's name is an ID
              // property value whose DataLoadingItemName is this entity. Any other value kind
              // makes the as-cast yield null, so the test fails and the last branch runs instead.
              columnsUsed.Add(idCol.Name);
            }
            else
            {
              if (propColumns.Any())
              {
                // A property matched by name, or already in the specification, needs no new
                // mapping; only the first matching column in ImportColumns order is marked used.
                // For example, property Age with columns age and AGE marks only age.
                columnsUsed.Add(propColumns.FirstOrDefault().Name);
              }
            }
          }
          if (entity.Spatial != null)
          {
            // Matched by Name against the spatial property name, ignoring case.
            ImportColumnInfoModel geometryColumn = ImportColumns.FirstOrDefault(c => string.Equals(c.Name, entity.Spatial.PropertyName, StringComparison.CurrentCultureIgnoreCase));
            // An absent spatial property is taken from a detected geometry source: a Spatial
            // source for database input, an Xy source for structured text. Any other combination
            // adds no mapping.
            if (entity.Spatial.IsAbsent)
            {
              if ((ImportSourceDataType == ImportDataType.Database && _geometryColumnSources.Any(kvp => kvp.Key == Geometry.GeometrySourceType.Spatial)) ||
                (ImportSourceDataType == ImportDataType.StructuredText && _geometryColumnSources.Any(kvp => kvp.Key == Geometry.GeometrySourceType.Xy)))
              {
                // Uses the first geometry source of the chosen kind. The mapping gets maximum
                // length -1 and a type converted through GetMapFieldTypeFromCIMFieldType from the
                // source's CIM field type.
                Geometry.GeometrySource geomSource = ImportSourceDataType == ImportDataType.Database ?
                  _geometryColumnSources.FirstOrDefault(kvp => kvp.Key == Geometry.GeometrySourceType.Spatial).Value.FirstOrDefault()
                  : _geometryColumnSources.FirstOrDefault(kvp => kvp.Key == Geometry.GeometrySourceType.Xy).Value.FirstOrDefault();
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = geomSource.GeometrySourceName,
                  EntityRelationshipType = entity.Type.Name,
                  IdProperty = entity.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = -1,
                  PropertyName = entity.Spatial.PropertyName,
                  PropertyValueType = GetMapFieldTypeFromCIMFieldType((CIMFieldType)geomSource.Type)
                });
                columnsUsed.Add(geomSource.GeometrySourceName);
              }
              // Recorded whether or not a geometry source was found.
              entitySpatialInfoModels.Add(entity.Spatial);
            }
            else if (geometryColumn == null)
            {
              // A present spatial property with no same-named column only produces a warning.
              string errorMessage = $"Entity '{entity.Name}' was expected to have a source column for its property '{entity.Spatial.PropertyName}' but the source could not be determined, this '{entity.Name} row may not be inserted during the Import Knowledge Graph Data geoprocessing operation.";
              logMessages.Add(errorMessage);
            }
            else
            {
              columnsUsed.Add(geometryColumn.Name);
              // Repeats the lookup that set geometryColumn, so it passes whenever geometryColumn
              // is non-null.
              if (ImportColumns.Any(ic => string.Equals(ic.Name, entity.Spatial.PropertyName, StringComparison.CurrentCultureIgnoreCase)))
              {
                // The entity form uses entity.Name as EntityRelationshipType and the column's own
                // name, length and type. The relationship form below instead uses Spatial.Name as
                // the property name and skips columns that are already used.
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = geometryColumn.Name,
                  EntityRelationshipType = entity.Name,
                  IdProperty = entity.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = geometryColumn.FieldInfo.Length,
                  PropertyName = geometryColumn.Name,
                  PropertyValueType = (MapFieldType)geometryColumn.FieldInfo.Type
                });
              }
            }
          }
          // Checked after property processing, so an entity with no ID source still contributes
          // its other mappings.
          if (!idPropFound)
          {
            logMessages.Add($"Entity '{entity.Name}' was expected to have a source column for its ID property '{entity.Type.IDProperty}' but the source could not be determined, this '{entity.Name} row may not be inserted during the Import Knowledge Graph Data geoprocessing operation.");
          }
        }
        // Relationship Columns
        foreach (RelationshipInfoModel relationship in RelationshipInfoModels)
        {
          bool idPropFound = false;
          // For a case where the relationship the id column did not contain the relationship as well as other relationships/entity.
          bool idColSupportsRelationship = ImportColumns.Any(c => c.Name == relationship.Type.Name);
          // idCol ignores case while idColSupportsRelationship does not; whenever the flag is
          // true, idCol is therefore non-null.
          ImportColumnInfoModel idCol = ImportColumns.FirstOrDefault(c => string.Equals(c.Name, relationship.Type.Name, StringComparison.CurrentCultureIgnoreCase));
          // Same ID-source test as for entities, checked against the specification's Relationships
          // instead of its data loading entities.
          if (idColSupportsRelationship ||
              loadData.DataLoadingSpecification.Relationships.Any(e => e.Name == relationship.Name) || // Already existing relationships.
              loadData.DataLoadingSpecification.Properties.Any(e => e.Name == relationship.Name)) // A reference column exists to be used based on previously created relationship.
          {
            idPropFound = true;
            relationshipInfoModels.Add(relationship);
          }
          // Properties the specification already defines for this relationship, keyed by property
          // name.
          Dictionary<string, ArcGIS.Core.CIM.CIMKnowledgeGraphProperty> dataLoadingRelationshipProperties = loadData.GetDataLoadingRelationshipProperties(relationship);
          foreach (PropertyInfoModel property in relationship.Properties)
          {
            // Same matching rules as for entity properties.
            List<ImportColumnInfoModel> propColumns = ImportColumns.Where(c => string.Equals(c.Name, property.Name, StringComparison.CurrentCultureIgnoreCase) ||
              // Added to improve matching for instance where relationship was already existing in the data loading specification and the column with ID satifies the relationship.
              (string.Equals(c.Name, relationship.Type.Name, StringComparison.CurrentCultureIgnoreCase) && string.Equals(c.Name, property.Name, StringComparison.CurrentCultureIgnoreCase)) ||
              (property.SourceColumnName != null && string.Equals(c.OriginalName, property.SourceColumnName, StringComparison.CurrentCultureIgnoreCase))).ToList();
            if (property.StructFields?.Any() ?? false)
            {
              List<CompositeField> fieldModels = property.StructFields;
              foreach (CompositeField fieldModel in fieldModels)
              {
                // Relationship struct fields have only two cases: an IsExisting field already
                // keyed in the specification is neither mapped nor marked used, unlike in the
                // entity loop.
                ImportColumnInfoModel structField = ImportColumns.Where(c => string.Equals(c.OriginalName, fieldModel.SourceColumnName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                if (fieldModel.IsExisting && dataLoadingRelationshipProperties.Keys.All(k => k != fieldModel.Name) && structField != null)
                {
                  columnMappings.Add(new ColumnMappingInfoModel
                  {
                    ColumnSource = fieldModel.SourceColumnName,
                    EntityRelationshipType = relationship.Type.Name,
                    IdProperty = relationship.Type.IDProperty,
                    IsIdProp = fieldModel.Name == relationship.Type.IDProperty,
                    PropertyMaximumLength = fieldModel.MaximumLength,
                    PropertyName = fieldModel.Name,
                    PropertyValueType = (MapFieldType)fieldModel.PropertyValueType
                  });
                  columnsUsed.Add(fieldModel.SourceColumnName);
                }
                else if (!fieldModel.IsExisting && structField != null)
                {
                  columnMappings.Add(new ColumnMappingInfoModel
                  {
                    ColumnSource = fieldModel.SourceColumnName,
                    EntityRelationshipType = relationship.Type.Name,
                    IdProperty = relationship.Type.IDProperty,
                    IsIdProp = fieldModel.Name == relationship.Type.IDProperty,
                    PropertyMaximumLength = fieldModel.MaximumLength,
                    PropertyName = fieldModel.Name,
                    PropertyValueType = (MapFieldType)fieldModel.PropertyValueType
                  });
                  columnsUsed.Add(fieldModel.SourceColumnName);
                }
              }
            }

            // For relationships the roles are swapped relative to entities: an IsAbsent property
            // with a source gets a mapping, and a present one is only marked used.
            if (property.IsAbsent && !propColumns.Any() && !dataLoadingRelationshipProperties.Any(p => p.Key == property.Name))
            {
              if (string.IsNullOrEmpty(property.FixedValue) &&
                string.IsNullOrEmpty(property.SourceColumnName))
              {
                logMessages.Add($"Relationship '{relationship.Name}' was expected to have a source column for its property '{property.Name}' but the source could not be determined, this relationship may not be created during the Import Knowledge Graph Data geoprocessing operation.");
              }
              else
              {
                columnsUsed.Add(property.SourceColumnName);
                // Exact FieldInfo.Name lookup, falling back to Unknown when no column has that
                // name. EntityRelationshipType here is the relationship's Name, not its type name.
                ImportColumnInfoModel columnInfoModel = ImportColumns.FirstOrDefault(ic => ic.FieldInfo.Name == property.SourceColumnName);
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = property.SourceColumnName,
                  ColumnValueType = columnInfoModel == null ? MapFieldType.Unknown : (MapFieldType)columnInfoModel.FieldInfo.Type,
                  EntityRelationshipType = relationship.Name,
                  IdProperty = relationship.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = property.Length,
                  PropertyName = property.Name,
                  PropertyValueType = (MapFieldType)property.Type
                });
              }
            }
            else if (!property.IsAbsent && !propColumns.Any() && !dataLoadingRelationshipProperties.Any(p => p.Key == property.Name))
            {
              if (string.IsNullOrEmpty(property.FixedValue) &&
                string.IsNullOrEmpty(property.SourceColumnName))
              {
                logMessages.Add($"Relationship '{relationship.Name}' was expected to have a source column for its property '{property.Name}' but the source could not be determined, this relationship may not be created during the Import Knowledge Graph Data geoprocessing operation.");
              }
              else
              {
                // A present property with a source is only marked used; no mapping is added.
                columnsUsed.Add(property.SourceColumnName);
              }
            }
            else if (idColSupportsRelationship &&
              (dataLoadingRelationshipProperties.FirstOrDefault(p => p.Key == idCol.Name).Value?.Value as CIMKnowledgeGraphIDPropertyValue)?.DataLoadingItemName == relationship.Name)
            {
              // Same ownership test as for entities: the ID column is marked used only when its
              // specification value names this relationship.
              columnsUsed.Add(idCol.Name);
            }
            else
            {
              if (propColumns.Any())
              {
                // Only the first matching column is marked used.
                columnsUsed.Add(propColumns.FirstOrDefault().Name);
              }
            }
          }
          if (relationship.Spatial != null)
          {
            // Matched by Name against the spatial property name, ignoring case.
            ImportColumnInfoModel geometryColumn = ImportColumns.FirstOrDefault(c => string.Equals(c.Name, relationship.Spatial.PropertyName, StringComparison.CurrentCultureIgnoreCase));
            if (relationship.Spatial.IsAbsent)
            {
              // Same geometry source selection as for entities: Spatial for database input, Xy for
              // structured text.
              if ((ImportSourceDataType == ImportDataType.Database && _geometryColumnSources.Any(kvp => kvp.Key == Geometry.GeometrySourceType.Spatial)) ||
                (ImportSourceDataType == ImportDataType.StructuredText && _geometryColumnSources.Any(kvp => kvp.Key == Geometry.GeometrySourceType.Xy)))
              {
                Geometry.GeometrySource geomSource = ImportSourceDataType == ImportDataType.Database ?
                  _geometryColumnSources.FirstOrDefault(kvp => kvp.Key == Geometry.GeometrySourceType.Spatial).Value.FirstOrDefault()
                  : _geometryColumnSources.FirstOrDefault(kvp => kvp.Key == Geometry.GeometrySourceType.Xy).Value.FirstOrDefault();
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = geomSource.GeometrySourceName,
                  EntityRelationshipType = relationship.Name,
                  IdProperty = relationship.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = -1,
                  PropertyName = relationship.Spatial.PropertyName,
                  PropertyValueType = GetMapFieldTypeFromCIMFieldType((CIMFieldType)geomSource.Type)
                });
                columnsUsed.Add(geomSource.GeometrySourceName);
              }
              relationshipInfoModels.Add(relationship);
            }
            else if (geometryColumn == null)
            {
              // A present spatial property with no same-named column only produces a warning.
              string errorMessage = $"Relationship '{relationship.Name}' was expected to have a source column for its property '{relationship.Spatial.PropertyName}' but the source could not be determined, the relationship may not be created during the Import Knowledge Graph Data geoprocessing operation.";
              logMessages.Add(errorMessage);
            }
            else
            {
              // Skips the mapping when the geometry column was already consumed, for example by a
              // property of this or an earlier item, so one column is not mapped twice.
              if (!columnsUsed.Any(c => c == geometryColumn.Name))
              {
                columnsUsed.Add(geometryColumn.Name);
                columnMappings.Add(new ColumnMappingInfoModel
                {
                  ColumnSource = geometryColumn.Name,
                  EntityRelationshipType = relationship.Name,
                  IdProperty = relationship.Type.IDProperty,
                  IsIdProp = false,
                  PropertyMaximumLength = geometryColumn.FieldInfo.Length,
                  PropertyName = relationship.Spatial.Name,
                  PropertyValueType = (MapFieldType)geometryColumn.FieldInfo.Type
                });
              }
            }
          }
          if (!idPropFound)
          {
            // Checked after property processing, so the relationship still contributes its other
            // mappings.
            logMessages.Add($"Relationship '{relationship.Name}' was expected to have a source column for its ID property '{relationship.Type.IDProperty}' but the source could not be determined, this relationship may not be created during the Import Knowledge Graph Data geoprocessing operation.");
          }
        }
        // Current column names of every import column, including ones no item matched.
        List<string> columnsDefined = ImportColumns.Select(x => x.Name).ToList();
        // Except is a set difference using ordinal, case-sensitive comparison, so duplicates
        // collapse. For example, table columns {A, B, A} with columnsUsed {A} report only B.
        // Only table columns that were never marked used are listed.
        IEnumerable<string> columnsNotMapped = columnsDefined.Except(columnsUsed);
        if (columnsNotMapped.Any())
        {
          // Names are joined with commas and no spaces, for example "Columns not mapped: B,C".
          logMessages.Add("Columns not mapped: " + string.Join(',', columnsNotMapped));
        }
        // Distinct drops repeated warnings before one Debug-level log call under the given tag;
        // the caller receives only the mappings.
        _associatedKnowledgeGraph.Logger.LogString(LogLevel.Debug, logMessages.Distinct().ToList(), "LoadTable.PopulateKnowledgeGraphPropertiesAsync");
        return columnMappings;
      }
    }

    /// <summary>
    /// Reads the data model through DataModelHelper on the graph's DataConnection. It sets
    /// _oidPropertyInfo and DocumentTypeName, then gathers per-type property lists and display
    /// property names for entity and relationship types.
    /// </summary>
    private void InitializePropertyTypes()
    {
      List<string> reservedSystemProperties = DataModelHelper.GetReservedPropertyNames(_associatedKnowledgeGraph.DataConnection);
      List<string> reservedSystemIdProperties = DataModelHelper.GetReservedIdPropertyNames(_associatedKnowledgeGraph.DataConnection);
      (string Name, esriFieldType Type)? globalIdPropertyInfo = DataModelHelper.GetGlobalIdPropertyInfo(_associatedKnowledgeGraph.DataConnection);
      _oidPropertyInfo = DataModelHelper.GetOIDPropertyInfo(_associatedKnowledgeGraph.DataConnection);
      DocumentTypeName = DataModelHelper.GetDocumentTypeName(_associatedKnowledgeGraph.DataConnection);
      Dictionary<string, List<IGraphProperty>> entityTypes = new();
      Dictionary<string, string> entityDisplayPropertyNames = new();
      Dictionary<string, List<IGraphProperty>> relationshipTypes = new();
      Dictionary<string, string> relationshipDisplayPropertyNames = new();

      // The type pattern skips the block when the helper returns null.
      if (DataModelHelper.GetDataModelEntityTypeNames(_associatedKnowledgeGraph.DataConnection) is string[] entityNames)
      {
        foreach (var entityName in entityNames)
        {
          // A repeated name reuses the existing list instead of throwing from Add.
          if (!entityTypes.ContainsKey(entityName))
          {
            entityTypes.Add(entityName, new());
          }
          List<IGraphProperty> properties = DataModelHelper.GetEntityPropertiesNameAndType(entityName, _associatedKnowledgeGraph.DataConnection, false);
          // A type whose property list is null keeps its empty entry and gets no display property
          // name.
          if (properties != null)
          {
            foreach (var property in properties)
              entityTypes[entityName].Add(property);

            string displayPropertyName = DataModelHelper.GetEntityDisplayProperty(_associatedKnowledgeGraph.DataConnection, entityName);
            entityDisplayPropertyNames.Add(entityName, displayPropertyName);

          }
        }
      }

      // Same gathering for relationship types, skipped when the helper returns null.
      if (DataModelHelper.GetDataModelRelationshipTypeNames(_associatedKnowledgeGraph.DataConnection) is string[] relationshipNames)
      {
        foreach (var reationshipName in relationshipNames)
        {
          // A repeated relationship name reuses the existing list instead of throwing from Add.
          if (!relationshipTypes.ContainsKey(reationshipName))
          {
            relationshipTypes.Add(reationshipName, new());
          }
          // Unlike the entity call, no boolean option is passed here.
          List<IGraphProperty> properties = DataModelHelper.GetRelationshipPropertiesNameAndType(reationshipName, _associatedKnowledgeGraph.DataConnection);
          // A relationship type whose property list is null keeps its empty entry and gets no
          // display property name.
          if (properties != null)
          {
            foreach (var property in properties)
              relationshipTypes[reationshipName].Add(property);

            string displayPropertyName = DataModelHelper.GetRelationshipDisplayProperty(_associatedKnowledgeGraph.DataConnection, reationshipName);
            relationshipDisplayPropertyNames.Add(reationshipName, displayPropertyName);

          }
        }
      }
    }
  }
}
