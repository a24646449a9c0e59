/*
 * Builds a DataModelVisualizationConfiguration from a stored CIMKGDataModelVisualization. All
 * entity types are converted first, each with its colours, diagram position, properties and
 * indexes. Then each relationship type becomes one group, plus one relationship for each endpoint
 * whose origin and destination entity types can be found among those already converted. The
 * caller's descriptions of special properties and the two document type names decide which loaded
 * items are flagged as system maintained. Loaded properties and indexes have their new, deleted
 * and modified flags cleared, and HasChanges is cleared last, so the result shows the stored model
 * with no pending edits.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DataModelVisualizationConfiguration : PropertyChangedBase
  {
    /// <summary>
    /// The property tuples give a name (Item1) and a field type (Item2); the third item of the four
    /// date and user tuples is not read here. A null tuple means that special property is not
    /// looked for, and an empty documentTypeName or hasDocumentTypeName means no type is flagged
    /// for it. The CIM configuration itself is dereferenced without a null check, so it must not be
    /// null, but its EntityTypes and RelationshipTypes lists may be null and are then skipped.
    /// </summary>
    public static DataModelVisualizationConfiguration CreateDataModelVisualizationConfiguration(string serviceURI,
                                                                                                    CIMWorkspaceConnection workspaceConnection,
                                                                                                    List<string> systemReservedPropertyNames,
                                                                                                    List<SupportedMitaDorType> supportedGeometryTypes,
                                                                                                    string documentTypeName,
                                                                                                    string hasDocumentTypeName,
                                                                                                    (string, esriFieldType)? globalIdPropertyInfo,
                                                                                                    (string, esriFieldType)? objectIdPropertyInfo,
                                                                                                    (string, esriFieldType, string)? creatorPropertyInfo,
                                                                                                    (string, esriFieldType, string)? createDatePropertyInfo,
                                                                                                    (string, esriFieldType, string)? editorPropertyInfo,
                                                                                                    (string, esriFieldType, string)? editDatePropertyInfo,
                                                                                                    bool serviceSupportsDescendingIndexes,
                                                                                                    bool serviceSupportsRelationshipIndexes,
                                                                                                    bool serviceSupportsRelationshipUniqueConstraints,
                                                                                                    CIMKGDataModelVisualization cimDataModelVisualizationConfiguration)
    {
      // Every entity type, relationship group and relationship below is added to this one
      // instance, which is returned at the end.
      DataModelVisualizationConfiguration dataModelVisualizationConfiguration = new DataModelVisualizationConfiguration(serviceURI);
      if (cimDataModelVisualizationConfiguration.EntityTypes != null)
      {
        //Configure the Entity Type color cache with the matching Entity Type name and custom color
        foreach (CIMKGEntityType cimEntityType in cimDataModelVisualizationConfiguration.EntityTypes)
        {
          // The colour cache is filled from the custom item colour when ColorInfo is present.
          // Each colour takes its first three Values as red, green and blue, and each is
          // truncated to a byte.
          if (cimEntityType.ColorInfo != null)
            dataModelVisualizationConfiguration.ConfigureEntityTypeColorCache(cimEntityType.TypeName, Color.FromRgb((byte)cimEntityType.ColorInfo.CustomItemColor.Values[0], (byte)cimEntityType.ColorInfo.CustomItemColor.Values[1], (byte)cimEntityType.ColorInfo.CustomItemColor.Values[2]));
          // A fresh EntityTypeInfo per CIM entity type; the Add calls at the end of the loop hand
          // it to the configuration only after its properties and indexes are filled in.
          EntityTypeInfo entityTypeInfo = new EntityTypeInfo();
          entityTypeInfo.Name = cimEntityType.TypeName;
          // The type is system maintained only when a non-empty documentTypeName equals its name,
          // ignoring case under the current culture; e.g. "Document" matches "document".
          entityTypeInfo.IsSystemMaintained = !string.IsNullOrEmpty(documentTypeName) && string.Equals(documentTypeName, cimEntityType.TypeName, StringComparison.CurrentCultureIgnoreCase);
          if (cimEntityType.DiagramPosition != null)
          {
            // The stored X and Y restore the diagram position; without DiagramPosition the entity
            // keeps whatever position EntityTypeInfo starts with.
            entityTypeInfo.SetDiagramPosition(cimEntityType.DiagramPosition.X, cimEntityType.DiagramPosition.Y, false, false);
          }

          // Without ColorInfo the entity keeps its default colours and UseCustomColors setting.
          // With it, the default and custom item and text colours are each built from the first
          // three channel values.
          if (cimEntityType.ColorInfo != null)
          {
            entityTypeInfo.UseCustomColors = cimEntityType.ColorInfo.UseCustomColors;
            entityTypeInfo.DefaultItemColor = Color.FromRgb((byte)cimEntityType.ColorInfo.DefaultItemColor.Values[0], (byte)cimEntityType.ColorInfo.DefaultItemColor.Values[1], (byte)cimEntityType.ColorInfo.DefaultItemColor.Values[2]);
            entityTypeInfo.DefaultTextColor = Color.FromRgb((byte)cimEntityType.ColorInfo.DefaultTextColor.Values[0], (byte)cimEntityType.ColorInfo.DefaultTextColor.Values[1], (byte)cimEntityType.ColorInfo.DefaultTextColor.Values[2]);
            entityTypeInfo.ItemColor = Color.FromRgb((byte)cimEntityType.ColorInfo.CustomItemColor.Values[0], (byte)cimEntityType.ColorInfo.CustomItemColor.Values[1], (byte)cimEntityType.ColorInfo.CustomItemColor.Values[2]);
            entityTypeInfo.TextColor = Color.FromRgb((byte)cimEntityType.ColorInfo.CustomTextColor.Values[0], (byte)cimEntityType.ColorInfo.CustomTextColor.Values[1], (byte)cimEntityType.ColorInfo.CustomTextColor.Values[2]);
          }

          // The found flags are declared inside this block, so they restart for each entity type:
          // every special property is looked for anew in each type.
          if (cimEntityType.Properties != null)
          {
            // Each flag lets only the first matching property of a type be marked for that role. A
            // second property with the same name and type is loaded as an ordinary property.
            bool foundGlobalIdProperty = false;
            bool foundObjectIdProperty = false;
            bool foundGeometryProperty = false;
            bool foundCreatorProperty = false;
            bool foundCreateDateProperty = false;
            bool foundEditorProperty = false;
            bool foundEditDateProperty = false;

            foreach (CIMKGTypeProperty cimProperty in cimEntityType.Properties)
            {
              // The CIM field type is converted to SupportedEsriFieldType by its numeric enum
              // value. The reserved names and supported geometry types are passed to each
              // property, presumably for Validate to use.
              TypePropertyInfo propertyInfo = new TypePropertyInfo(systemReservedPropertyNames, supportedGeometryTypes)
              {
                Parent = entityTypeInfo,
                Name = cimProperty.PropertyName,
                FieldType = (SupportedEsriFieldType)cimProperty.PropertyType,
                AliasName = cimProperty.AliasName,
                IsNullable = cimProperty.IsNullable,
                Editable = cimProperty.Editable,
                DefaultVisibility = cimProperty.DefaultVisibility,
                DefaultValue = cimProperty.DefaultValue
              };

              // Only geometry properties take the entity's geometry type, and only when the entity
              // declares one other than mitaDorNull; otherwise GeometryType is left unset.
              if (cimProperty.PropertyType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry && cimEntityType.GeometryType != ArcGIS.Core.CIM.mitaDorType.mitaDorNull)
              {
                propertyInfo.GeometryType = (SupportedMitaDorType)cimEntityType.GeometryType;
              }
              // A property matches the global id role when its name equals the given name,
              // ignoring case, and its field type has the same integer value as the given type.
              // The comparison goes through int because the tuple uses the quaraRel field type
              // enum while the property uses SupportedEsriFieldType. The same name-and-type test
              // is repeated for the object id, creator, create date, editor and edit date roles
              // below.
              if (globalIdPropertyInfo != null && string.Equals(propertyInfo.Name, globalIdPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)globalIdPropertyInfo.Value.Item2 && !foundGlobalIdProperty)
              {
                foundGlobalIdProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (objectIdPropertyInfo != null && string.Equals(propertyInfo.Name, objectIdPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)objectIdPropertyInfo.Value.Item2 && !foundObjectIdProperty)
              {
                foundObjectIdProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              // The geometry role needs no name from the caller: the first property that reports
              // itself as a geometry property and has the geometry field type is marked.
              if (propertyInfo.IsGeometryProperty && propertyInfo.FieldType == SupportedEsriFieldType.eSupportedFieldTypeGeometry && !foundGeometryProperty)
              {
                foundGeometryProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (creatorPropertyInfo != null && string.Equals(propertyInfo.Name, creatorPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)creatorPropertyInfo.Value.Item2 && !foundCreatorProperty)
              {
                foundCreatorProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (createDatePropertyInfo != null && string.Equals(propertyInfo.Name, createDatePropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)createDatePropertyInfo.Value.Item2 && !foundCreateDateProperty)
              {
                foundCreateDateProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (editorPropertyInfo != null && string.Equals(propertyInfo.Name, editorPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)editorPropertyInfo.Value.Item2 && !foundEditorProperty)
              {
                foundEditorProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (editDatePropertyInfo != null && string.Equals(propertyInfo.Name, editDatePropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                (int)propertyInfo.FieldType == (int)editDatePropertyInfo.Value.Item2 && !foundEditDateProperty)
              {
                foundEditDateProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              // The flags are cleared after Validate and after all setters have run, so whatever
              // they left in IsNew, IsDeleted and IsModified does not survive. The loaded property
              // then counts as existing and unchanged.
              propertyInfo.Validate();
              propertyInfo.IsNew = false;
              propertyInfo.IsDeleted = false;
              propertyInfo.IsModified = false;
              entityTypeInfo.Properties.Add(propertyInfo);
            }
          }

          // Indexes are read after properties but keep only property names in Fields, not
          // references to the TypePropertyInfo objects.
          if (cimEntityType.Indexes != null)
          {
            foreach (CIMKGTypeIndex cimIndex in cimEntityType.Indexes)
            {
              // Fields is a new list copied from PropertyNames, so edits to it do not reach the
              // CIM object; a null PropertyNames would make the List constructor throw. An index
              // is system maintained when its name starts with any reserved prefix, ignoring case.
              // The three service capability flags are copied onto every index, whether it belongs
              // to an entity or a relationship type.
              TypeIndexInfo indexInfo = new TypeIndexInfo
              {
                Parent = entityTypeInfo,
                Name = cimIndex.IndexName,
                IsUnique = cimIndex.IsUnique,
                IsAscending = cimIndex.IsAscending,
                Fields = new List<string>(cimIndex.PropertyNames),
                IsSystemMaintained = KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => cimIndex.IndexName.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)),
                ServiceSupportsDescendingIndexes = serviceSupportsDescendingIndexes,
                ServiceSupportsRelationshipIndexes = serviceSupportsRelationshipIndexes,
                ServiceSupportsRelationshipUniqueConstraints = serviceSupportsRelationshipUniqueConstraints
              };
              indexInfo.Validate();
              indexInfo.IsNew = false;
              indexInfo.IsDeleted = false;
              indexInfo.IsModified = false;
              entityTypeInfo.Indexes.Add(indexInfo);
            }
          }

          // Entity types must all be added before relationship types are read, because endpoint
          // lookups further down search the configuration's EntityTypes by name.
          dataModelVisualizationConfiguration.AddEntityType(entityTypeInfo);
        }
      }

      if (cimDataModelVisualizationConfiguration.RelationshipTypes != null)
      {
        //Configure the Relationship Type color cache with the matching Relationship Type name and custom color
        foreach (CIMKGRelationshipType cimRelationshipType in cimDataModelVisualizationConfiguration.RelationshipTypes)
        {
          if (cimRelationshipType.ColorInfo != null)
            dataModelVisualizationConfiguration.ConfigureRelationshipTypeColorCache(cimRelationshipType.TypeName, Color.FromRgb((byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[0], (byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[1], (byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[2]));
          // One group per CIM relationship type holds its properties, indexes, colours and every
          // relationship built from its endpoints.
          RelationshipTypeGroupInfo relationshipTypeGroupInfo = new RelationshipTypeGroupInfo(cimRelationshipType.TypeName);
          if (cimRelationshipType.Properties != null)
          {
            // As for entity types, these flags restart for each relationship type so each role is
            // marked at most once per type.
            bool foundGlobalIdProperty = false;
            bool foundObjectIdProperty = false;
            bool foundGeometryProperty = false;
            bool foundCreatorProperty = false;
            bool foundCreateDateProperty = false;
            bool foundEditorProperty = false;
            bool foundEditDateProperty = false;

            foreach (CIMKGTypeProperty cimProperty in cimRelationshipType.Properties)
            {
              TypePropertyInfo propertyInfo = new TypePropertyInfo(systemReservedPropertyNames, supportedGeometryTypes)
              {
                Parent = relationshipTypeGroupInfo,
                Name = cimProperty.PropertyName,
                FieldType = (SupportedEsriFieldType)cimProperty.PropertyType,
                AliasName = cimProperty.AliasName,
                IsNullable = cimProperty.IsNullable,
                Editable = cimProperty.Editable,
                DefaultVisibility = cimProperty.DefaultVisibility,
                DefaultValue = cimProperty.DefaultValue
              };

              // Unlike the entity test, relationship properties match a role by name alone,
              // ignoring case; the field type is not compared. So a relationship property named
              // like the global id property but with another type is still marked.
              if (globalIdPropertyInfo != null && string.Equals(propertyInfo.Name, globalIdPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundGlobalIdProperty)
              {
                foundGlobalIdProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (objectIdPropertyInfo != null && string.Equals(propertyInfo.Name, objectIdPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundObjectIdProperty)
              {
                foundObjectIdProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              // The geometry role here takes the first property reporting itself as geometry,
              // without also checking its field type.
              if (propertyInfo.IsGeometryProperty && !foundGeometryProperty)
              {
                foundGeometryProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (creatorPropertyInfo != null && string.Equals(propertyInfo.Name, creatorPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundCreatorProperty)
              {
                foundCreatorProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (createDatePropertyInfo != null && string.Equals(propertyInfo.Name, createDatePropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundCreateDateProperty)
              {
                foundCreateDateProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (editorPropertyInfo != null && string.Equals(propertyInfo.Name, editorPropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundEditorProperty)
              {
                foundEditorProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              if (editDatePropertyInfo != null && string.Equals(propertyInfo.Name, editDatePropertyInfo.Value.Item1, StringComparison.CurrentCultureIgnoreCase) &&
                !foundEditDateProperty)
              {
                foundEditDateProperty = true;
                propertyInfo.IsSystemMaintained = true;
              }
              // Same reset as for entity properties: the loaded property starts as existing and
              // unchanged.
              propertyInfo.Validate();
              propertyInfo.IsNew = false;
              propertyInfo.IsDeleted = false;
              propertyInfo.IsModified = false;
              relationshipTypeGroupInfo.Properties.Add(propertyInfo);
            }
          }
          if (cimRelationshipType.Indexes != null)
          {
            foreach (CIMKGTypeIndex cimIndex in cimRelationshipType.Indexes)
            {
              // Built the same way as entity indexes, with the relationship group as the parent.
              TypeIndexInfo indexInfo = new TypeIndexInfo
              {
                Parent = relationshipTypeGroupInfo,
                Name = cimIndex.IndexName,
                IsUnique = cimIndex.IsUnique,
                IsAscending = cimIndex.IsAscending,
                Fields = new List<string>(cimIndex.PropertyNames),
                IsSystemMaintained = KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => cimIndex.IndexName.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)),
                ServiceSupportsDescendingIndexes = serviceSupportsDescendingIndexes,
                ServiceSupportsRelationshipIndexes = serviceSupportsRelationshipIndexes,
                ServiceSupportsRelationshipUniqueConstraints = serviceSupportsRelationshipUniqueConstraints
              };
              indexInfo.Validate();
              indexInfo.IsNew = false;
              indexInfo.IsDeleted = false;
              indexInfo.IsModified = false;
              relationshipTypeGroupInfo.Indexes.Add(indexInfo);
            }
          }
          // Each endpoint is resolved separately, so a relationship type with three resolvable
          // endpoints yields three RelationshipTypeInfo objects in one group.
          if (cimRelationshipType.Endpoints != null)
          {
            foreach (CIMKGRelationshipTypeEndpoint cimEndpoint in cimRelationshipType.Endpoints)
            {
              // Both ends are found by case-insensitive name among the entity types added above;
              // FirstOrDefault returns null when no entity type has that name.
              EntityTypeInfo originEntityTypeInfo = dataModelVisualizationConfiguration.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, cimEndpoint.OriginEntityTypeName, StringComparison.CurrentCultureIgnoreCase));
              EntityTypeInfo destinationEntityTypeInfo = dataModelVisualizationConfiguration.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, cimEndpoint.DestinationEntityTypeName, StringComparison.CurrentCultureIgnoreCase));
              // A relationship is created only when both ends resolve, and it holds both each
              // entity's Id and a reference to the EntityTypeInfo itself.
              if (originEntityTypeInfo != null && destinationEntityTypeInfo != null)
              {
                // Every relationship created from this type's endpoints has the same name, the
                // relationship type's name.
                RelationshipTypeInfo relationshipTypeInfo = new RelationshipTypeInfo
                {
                  Name = cimRelationshipType.TypeName,
                  OriginEntityTypeId = originEntityTypeInfo.Id,
                  OriginEntityType = originEntityTypeInfo,
                  DestinationEntityTypeId = destinationEntityTypeInfo.Id,
                  DestinationEntityType = destinationEntityTypeInfo
                };

                relationshipTypeGroupInfo.AddRelationship(relationshipTypeInfo);

                // The same relationship object goes both into its group and into the
                // configuration's own relationship list.
                dataModelVisualizationConfiguration.AddRelationshipType(relationshipTypeInfo);
              }
              else if (!string.IsNullOrEmpty(cimEndpoint.OriginEntityTypeName) && !string.IsNullOrEmpty(cimEndpoint.DestinationEntityTypeName))
              {
                // An endpoint naming both ends but with at least one end unresolved is kept in
                // _missingEndpointRelationships under its relationship type name, one list per
                // name. An endpoint with an empty or null origin or destination name is dropped
                // without being recorded.
                if (!dataModelVisualizationConfiguration._missingEndpointRelationships.ContainsKey(cimRelationshipType.TypeName))
                {
                  dataModelVisualizationConfiguration._missingEndpointRelationships.Add(cimRelationshipType.TypeName, new List<CIMKGRelationshipTypeEndpoint>());
                }
                dataModelVisualizationConfiguration._missingEndpointRelationships[cimRelationshipType.TypeName].Add(cimEndpoint);
              }
            }
          }

          // The group is system maintained only when a non-empty hasDocumentTypeName equals its
          // name, ignoring case; this is set after endpoints are processed and does not depend on
          // them.
          relationshipTypeGroupInfo.IsSystemMaintained = !string.IsNullOrEmpty(hasDocumentTypeName) && string.Equals(hasDocumentTypeName, cimRelationshipType.TypeName, StringComparison.CurrentCultureIgnoreCase);

          // The group's colour settings are read from ColorInfo the same way as an entity's;
          // without ColorInfo the group keeps its defaults.
          if (cimRelationshipType.ColorInfo != null)
          {
            relationshipTypeGroupInfo.UseCustomColors = cimRelationshipType.ColorInfo.UseCustomColors;
            relationshipTypeGroupInfo.DefaultItemColor = Color.FromRgb((byte)cimRelationshipType.ColorInfo.DefaultItemColor.Values[0], (byte)cimRelationshipType.ColorInfo.DefaultItemColor.Values[1], (byte)cimRelationshipType.ColorInfo.DefaultItemColor.Values[2]);
            relationshipTypeGroupInfo.DefaultTextColor = Color.FromRgb((byte)cimRelationshipType.ColorInfo.DefaultTextColor.Values[0], (byte)cimRelationshipType.ColorInfo.DefaultTextColor.Values[1], (byte)cimRelationshipType.ColorInfo.DefaultTextColor.Values[2]);
            relationshipTypeGroupInfo.ItemColor = Color.FromRgb((byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[0], (byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[1], (byte)cimRelationshipType.ColorInfo.CustomItemColor.Values[2]);
            relationshipTypeGroupInfo.TextColor = Color.FromRgb((byte)cimRelationshipType.ColorInfo.CustomTextColor.Values[0], (byte)cimRelationshipType.ColorInfo.CustomTextColor.Values[1], (byte)cimRelationshipType.ColorInfo.CustomTextColor.Values[2]);
          }
          // The group is added after all of its relationships were created and added, including
          // when no endpoint resolved and the group has none.
          dataModelVisualizationConfiguration.AddRelationshipTypeGroup(relationshipTypeGroupInfo);
        }
      }
      // Cleared after every Add call above, so the newly loaded configuration reports no pending
      // changes to the caller.
      dataModelVisualizationConfiguration.HasChanges = false;
      return dataModelVisualizationConfiguration;
    }
  }
}
