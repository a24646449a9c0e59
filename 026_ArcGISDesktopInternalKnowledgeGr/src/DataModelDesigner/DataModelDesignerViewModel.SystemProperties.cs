/*
 * Builds the system-maintained properties and indexes that each knowledge graph type gets in the
 * data model designer. CreateSystemProperties adds global ID and object ID properties, an optional
 * default spatial property, and any editor-tracking properties, all read from nullable
 * property-info fields on the view model. Each property is built by CreateSystemProperty, which
 * locks the name, alias, nullability and default value. CreateSystemIndexes reads the same fields
 * to add unique indexes on the global ID and object ID fields. It then adds or removes the spatial
 * index depending on whether the type is spatial.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using KnowledgeGraphResources = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
public partial class DataModelDesignerViewModel : ViewStatePane, IContentsProvider, ISupportGraphControlCommands, IKnowledgeGraphDataModelPane
{
    /// <summary>
    /// Properties are appended in a fixed order: global ID, object ID, the spatial property, then
    /// creator, create date, editor and edit date. Unlike CreateSystemIndexes, no Contains check is
    /// made before each Add.
    /// </summary>
    private void CreateSystemProperties(ISupportTypeProperties propertyHost, bool isSpatialType, SupportedMitaDorType geometryType = SupportedMitaDorType.None)
    {
      // If _globalIdPropertyInfo is null, the property still gets added, with an empty name and
      // alias and the enum's default field type. All five flags are false, so it is non-nullable,
      // read-only and offers no edit options.
      TypePropertyInfo globalId = CreateSystemProperty(propertyHost,
                                      _globalIdPropertyInfo is null ? string.Empty : _globalIdPropertyInfo.Value.FieldName,
                                      _globalIdPropertyInfo is null ? default : (SupportedEsriFieldType)_globalIdPropertyInfo.Value.FieldType,
                                      _globalIdPropertyInfo is null ? string.Empty : _globalIdPropertyInfo.Value.FieldName,
                                      false, false, false, false, false);

      // The object ID follows the same null fallback as the global ID. Both are built before
      // either is added, and the global ID goes into Properties first.
      TypePropertyInfo oid = CreateSystemProperty(propertyHost,
                                      _oidPropertyInfo is null ? string.Empty : _oidPropertyInfo.Value.FieldName,
                                      _oidPropertyInfo is null ? default : (SupportedEsriFieldType)_oidPropertyInfo.Value.FieldType,
                                      _oidPropertyInfo is null ? string.Empty : _oidPropertyInfo.Value.FieldName,
                                      false, false, false, false, false);
      propertyHost.Properties.Add(globalId);
      propertyHost.Properties.Add(oid);

      if (isSpatialType)
      {
        // The spatial property uses the shared default spatial name as both name and alias. It is
        // nullable and editable, and its field type can be changed, while visibility and
        // editability stay locked.
        TypePropertyInfo defaultSpatialProperty = CreateSystemProperty(propertyHost,
                KnowledgeGraphConstants.DefaultSpatialPropertyName,
                SupportedEsriFieldType.eSupportedFieldTypeGeometry,
                KnowledgeGraphConstants.DefaultSpatialPropertyName,
                true, true, true, false, false);

        // CreateSystemProperty takes no geometry type, so it is set here. Callers that omit the
        // argument get SupportedMitaDorType.None.
        defaultSpatialProperty.GeometryType = geometryType;
        propertyHost.Properties.Add(defaultSpatialProperty);
      }

      // Editor-tracking properties are only created when their info is present. They take their
      // alias from the info's Alias, not from FieldName as the global ID and object ID do. Each
      // one is nullable but not editable.
      if (_editorTrackingCreatorPropertyInfo is not null)
      {
        TypePropertyInfo creatorPropertyInfo = CreateSystemProperty(propertyHost,
                                        _editorTrackingCreatorPropertyInfo.Value.FieldName,
                                        (SupportedEsriFieldType)_editorTrackingCreatorPropertyInfo.Value.FieldType,
                                        _editorTrackingCreatorPropertyInfo.Value.Alias,
                                        true, false, false, false, false);

        propertyHost.Properties.Add(creatorPropertyInfo);
      }

      if (_editorTrackingCreateDatePropertyInfo is not null)
      {
        TypePropertyInfo createDatePropertyInfo = CreateSystemProperty(propertyHost,
                                      _editorTrackingCreateDatePropertyInfo.Value.FieldName,
                                      (SupportedEsriFieldType)_editorTrackingCreateDatePropertyInfo.Value.FieldType,
                                      _editorTrackingCreateDatePropertyInfo.Value.Alias,
                                      true, false, false, false, false);
        propertyHost.Properties.Add(createDatePropertyInfo);
      }

      if (_editorTrackingEditorPropertyInfo is not null)
      {
        TypePropertyInfo editorPropertyInfo = CreateSystemProperty(propertyHost,
                                      _editorTrackingEditorPropertyInfo.Value.FieldName,
                                      (SupportedEsriFieldType)_editorTrackingEditorPropertyInfo.Value.FieldType,
                                      _editorTrackingEditorPropertyInfo.Value.Alias,
                                      true, false, false, false, false);
        propertyHost.Properties.Add(editorPropertyInfo);
      }

      if (_editorTrackingEditDatePropertyInfo is not null)
      {
        TypePropertyInfo editDatePropertyInfo = CreateSystemProperty(propertyHost,
                                      _editorTrackingEditDatePropertyInfo.Value.FieldName,
                                      (SupportedEsriFieldType)_editorTrackingEditDatePropertyInfo.Value.FieldType,
                                      _editorTrackingEditDatePropertyInfo.Value.Alias,
                                      true, false, false, false, false);

        propertyHost.Properties.Add(editDatePropertyInfo);
      }
    }

    /// <summary>
    /// Builds every system property through one object initializer. The parent's reserved property
    /// names and supported geometry types are passed to the constructor. Only the field type,
    /// visibility and editability permissions vary by caller. Default visibility is on, and the
    /// default value is null. IsNew and IsModified are false, so the property starts as existing
    /// and unchanged.
    /// </summary>
    private TypePropertyInfo CreateSystemProperty(ISupportTypeProperties parent, string name, SupportedEsriFieldType fieldType, string alias,
                                                                  bool isNullable, bool isEditable, bool canEditFieldType, bool canEditVisibility, bool canEditEditability)
    {
      return new TypePropertyInfo(_systemReservedPropertyNames, _supportedGeometryTypes)
      {
        IsNew = false,
        Parent = parent,
        IsSystemMaintained = true,
        Name = name,
        FieldType = fieldType,
        AliasName = alias,
        IsNullable = isNullable,
        DefaultVisibility = true,
        Editable = isEditable,
        DefaultValue = null,

        CanEditName = false,
        CanEditFieldType = canEditFieldType,
        CanEditAliasName = false,
        CanEditDefaultVisibility = canEditVisibility,
        CanEditNullability = false,
        CanEditEditability = canEditEditability,
        CanEditDefaultValue = false,
        IsModified = false
      };
    }

    /// <summary>
    /// A null host is ignored. Each index goes through a Contains check before Add, so a call on a
    /// host that already holds an equal index does not add it again. What counts as equal is
    /// decided by TypeIndexInfo's equality.
    /// </summary>
    private void CreateSystemIndexes(ISupportTypeIndexes indexHost, bool isSpatialType)
    {
      if (indexHost == null)
      {
        return;
      }

      if (_globalIdPropertyInfo is not null)
      {
        // The index name fills DefaultIndexNameTemplate with "globalid". The index is unique and
        // ascending on the global ID field, and no part of it can be edited.
        string indexName = string.Format(KnowledgeGraphConstants.DefaultIndexNameTemplate, "globalid");
        TypeIndexInfo globalidIndex = new TypeIndexInfo()
        {
          Name = indexName,
          Parent = indexHost,
          IsUnique = true,
          IsAscending = true,
          Fields = new List<string>(1) { _globalIdPropertyInfo.Value.FieldName },
          CanEditName = false,
          CanEditIsUnique = false,
          CanEditIsAscending = false,
          CanEditFields = false,
          IsSystemMaintained = true,
          IsNew = false,
          IsModified = false
        };

        if (!indexHost.Indexes.Contains(globalidIndex))
        {
          indexHost.Indexes.Add(globalidIndex);
        }
      }

      if (_oidPropertyInfo is not null)
      {
        string indexName = string.Format(KnowledgeGraphConstants.DefaultIndexNameTemplate, "oid");
        // This index is built the same way, but over the object ID field and named with "oid".
        TypeIndexInfo globalidIndex = new TypeIndexInfo()
        {
          Name = indexName,
          Parent = indexHost,
          IsUnique = true,
          IsAscending = true,
          Fields = new List<string>(1) { _oidPropertyInfo.Value.FieldName },
          CanEditName = false,
          CanEditIsUnique = false,
          CanEditIsAscending = false,
          CanEditFields = false,
          IsSystemMaintained = true,
          IsNew = false,
          IsModified = false
        };

        if (!indexHost.Indexes.Contains(globalidIndex))
        {
          indexHost.Indexes.Add(globalidIndex);
        }
      }

      // The spatial index name is computed before the branch because both the add path and the
      // removal path match on it. It is the default spatial property name with "_geo" appended,
      // placed into the same template.
      string spatialIndexName = string.Format(KnowledgeGraphConstants.DefaultIndexNameTemplate, KnowledgeGraphConstants.DefaultSpatialPropertyName + "_geo");
      if (isSpatialType)
      {
        // Unlike the ID indexes, the spatial index is not unique.
        TypeIndexInfo spatialIndex = new TypeIndexInfo()
        {
          Name = spatialIndexName,
          Parent = indexHost,
          IsUnique = false,
          IsAscending = true,
          Fields = new List<string>(1) { KnowledgeGraphConstants.DefaultSpatialPropertyName },
          CanEditName = false,
          CanEditIsUnique = false,
          CanEditIsAscending = false,
          CanEditFields = false,
          IsSystemMaintained = true,
          IsNew = false,
          IsModified = false
        };
        if (!indexHost.Indexes.Contains(spatialIndex))
        {
          indexHost.Indexes.Add(spatialIndex);
        }
      }
      else
      {
        // For a non-spatial type, the system spatial index is found by name and removed. A type
        // that was spatial before loses it, and if none exists nothing changes. Only the first
        // index with that name is removed.
        TypeIndexInfo indexToDelete = indexHost.Indexes.FirstOrDefault(idx => idx.Name == spatialIndexName);
        if (indexToDelete is not null)
        {
          indexHost.Indexes.Remove(indexToDelete);
        }
      }
    }
}
}
