/*
 * Keeps the pane's per-type cache of graph property definitions (_entityTypeModels and
 * _relationshipTypeModels, each keyed by type name) in step with property edits, and fills the
 * provenance being edited from a chosen search result. ValidateNameProperty reads the pending name
 * from _newPropertyName and resolves it against allowed names, reserved system names, sibling
 * properties and the cache. It then writes the resolved name, field type and edit flags back onto
 * the property, registers new names through UpdateDataModelCache, and clears _newPropertyName on
 * every path. GetExistingPropertyFromDataModelCache reads the same cache but returns only
 * properties already in the graph schema.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.KnowledgeGraph;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
{
    /// <summary>
    /// Copies values from the selected search result into the provenance currently being edited. It
    /// does nothing unless both a result and an editing provenance exist. Each target field is
    /// overwritten only when it is flagged as holding a literal value, and only when the result
    /// carries a non-null value for it.
    /// </summary>
    private async void ProvenanceSearchManager_SelectedItemChanged(object sender, ItemSearchResultItem resultItem)
    {
        if (resultItem != null && _currentEditingProvenance != null)
        {
            var provenance = _currentEditingProvenance;
            // Source type is filled only when it is still empty, so a source type the user already
            // entered is never replaced.
            if (provenance.SourceTypeIsValue && string.IsNullOrEmpty(provenance.SourceType))
            {
                var sourceTypeProperty = resultItem.Properties.FirstOrDefault((PropertyValueInfo prop) => prop.PropertyName == "sourceType");
                if (sourceTypeProperty != null && !string.IsNullOrEmpty(sourceTypeProperty.PropertyValue))
                {
                    provenance.SourceType = sourceTypeProperty.PropertyValue;
                }
            }
            var sourceProperty = resultItem.Properties.FirstOrDefault((PropertyValueInfo prop) => prop.PropertyName == "source");
            if (sourceProperty != null && sourceProperty.OriginalValue != null)
            {
                // Unlike the other fields, Source is set whether or not it is flagged as a value.
                // The "as string" cast stores null when the original value is not a string.
                provenance.Source = sourceProperty.OriginalValue as string;
            }
            var sourceNameProperty = resultItem.Properties.FirstOrDefault((PropertyValueInfo prop) => prop.PropertyName == "sourceName");
            if (provenance.SourceNameIsValue && sourceNameProperty != null && sourceNameProperty.OriginalValue != null)
            {
                provenance.SourceName = sourceNameProperty.OriginalValue as string;
            }
            var commentProperty = resultItem.Properties.FirstOrDefault((PropertyValueInfo prop) => prop.PropertyName == "comment");
            if (provenance.CommentIsValue && commentProperty != null && commentProperty.OriginalValue != null)
            {
                provenance.Comment = commentProperty.OriginalValue as string;
            }
            // Custom provenance properties are matched by configured name and written at the
            // configured index. The Count check skips configurations whose index lies past the end
            // of this provenance's list. For example, with Index 3 and only 2 entries, nothing is
            // written.
            foreach (var propertyConfiguration in _customProvenancePropertyConfigurations)
            {
                var prop = resultItem.Properties.FirstOrDefault((PropertyValueInfo prop) => prop.PropertyName == propertyConfiguration.Name);
                if (prop != null && prop.OriginalValue != null && provenance.CustomProvenanceProperties.Count > propertyConfiguration.Index && provenance.CustomProvenanceProperties[propertyConfiguration.Index].ValueIsValue)
                {
                    // The displayed PropertyValue is stored here rather than OriginalValue, which
                    // is what the built-in fields above use.
                    provenance.CustomProvenanceProperties[propertyConfiguration.Index].Value = prop.PropertyValue;
                }
            }
            if (provenance.UseDocumentName)
            {
                var lc = new LocalQuery(_associatedKnowledgeGraph.DataConnection, delegate(int queryID, IGraphRow result, QueryHelper qh)
                {
                }, delegate(int queryID, bool wasCanceled, QueryHelper qh)
                {
                    qh.PopQuery(queryID);
                }, null, null);
                await QueuedTask.Run(delegate
                {
                    _ = lc;
                });
            }
            // Iterates over a ToList snapshot so the enumeration stays valid even if refreshing
            // names changes _selectedProvenanceProperties.
            foreach (ISupportProvenanceInfo item in _selectedProvenanceProperties.ToList())
            {
                item.RefreshProvenanceNames();
            }
            // Marks the source as a literal value and leaves edit mode, which ends the editing
            // session this handler was serving.
            provenance.SourceValueSource = PropertyValueSourceType.IsValue;
            provenance.IsSourceEditing = false;
        }
    }

    /// <summary>
    /// Import readiness is rechecked only when the save-edits manager's Visible property changes.
    /// Other property changes are ignored.
    /// </summary>
    private void SaveEditsManagerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Visible")
        {
            ValidateCanRunImport();
        }
    }

    /// <summary>
    /// Applies the name the user typed (held in _newPropertyName) to the given property. The first
    /// branch handles a name that is not on the allowed list or a property already marked
    /// duplicate. The second handles a name that matches an allowed name. Every path resets
    /// _newPropertyName to empty, so a later call never sees a stale name.
    /// </summary>
    private void ValidateNameProperty(PropertyInfoModel property)
    {
        // An empty name is rejected. PreserveValues is called so the property keeps its earlier
        // values.
        if (string.IsNullOrEmpty(_newPropertyName))
        {
            property.PreserveValues();
            _newPropertyName = string.Empty;
            return;
        }
        // Allowed names may carry "*" markers, which are stripped before a case-insensitive
        // comparison. For example, allowed "Name*" matches a typed "name".
        string match = _allowedPropertyNames.FirstOrDefault((string pn) => string.Equals(pn.Replace("*", ""), _newPropertyName, StringComparison.CurrentCultureIgnoreCase));
        if (match == null || property.HasDuplicate)
        {
            // Reserved system names are rejected unless they also appear in
            // _allowedSystemProperties. The reserved set is checked with a lowercased name, and
            // the allowed list is checked case-insensitively.
            if (_reservedSystemPropertyNames.Contains(_newPropertyName.ToLower()) && !_allowedSystemProperties.Any(((string name, esriFieldType fieldType) sp) => sp.name.Equals(_newPropertyName, StringComparison.CurrentCultureIgnoreCase)))
            {
                property.PreserveValues();
                _newPropertyName = string.Empty;
                return;
            }
            // canEdit ends up true when the name is new to both the sibling properties and the
            // type cache, or when the matching definition is itself new. duplicate records that
            // another property on the same entity or relationship already uses the name.
            bool canEdit = true;
            bool duplicate = false;
            if (_selectedEntity != null)
            {
                // Looks for another property (not this one) on the selected entity with the same
                // name, ignoring case. Its exact casing is adopted.
                PropertyInfoModel existingProp = _selectedEntity.Properties.FirstOrDefault((PropertyInfoModel prop) => prop != property && string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase));
                if (existingProp != null)
                {
                    _newPropertyName = existingProp.Name;
                    canEdit = existingProp.IsNewProperty;
                    duplicate = true;
                }
                if (_selectedEntity.Type.NameIsValue && _entityTypeModels.ContainsKey(_selectedEntity.Type.Name))
                {
                    // A definition found in the type cache overrides canEdit from the sibling
                    // check. Its name casing and field type are copied onto the property.
                    GraphPropertyInfoModel? existingPropertyType = _entityTypeModels[_selectedEntity.Type.Name].FirstOrDefault((GraphPropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase));
                    if (existingPropertyType != null)
                    {
                        canEdit = existingPropertyType.IsNewProperty;
                        SupportedEsriFieldType fieldType = existingPropertyType.Type;
                        // An object-ID field type is not carried over as is. It is set as Integer
                        // on the property.
                        if ((esriFieldType)existingPropertyType.Type == esriFieldType.esriFieldTypeOID)
                        {
                            fieldType = SupportedEsriFieldType.Integer;
                        }
                        property.FieldType = fieldType;
                        _newPropertyName = existingPropertyType.Name;
                    }
                }
            }
            // Repeats the sibling and type-cache checks for the selected relationship. If both an
            // entity and a relationship are selected, the relationship's results are applied last.
            if (_selectedRelationship != null)
            {
                PropertyInfoModel existingProp = _selectedRelationship.Properties.FirstOrDefault((PropertyInfoModel prop) => prop != property && string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase));
                if (existingProp != null)
                {
                    _newPropertyName = existingProp.Name;
                    canEdit = existingProp.IsNewProperty;
                    duplicate = true;
                }
                if (_selectedRelationship.Type.NameIsValue && _relationshipTypeModels.ContainsKey(_selectedRelationship.Type.Name))
                {
                    GraphPropertyInfoModel? existingPropertyType = _relationshipTypeModels[_selectedRelationship.Type.Name].FirstOrDefault((GraphPropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase));
                    if (existingPropertyType != null)
                    {
                        canEdit = existingPropertyType.IsNewProperty;
                        SupportedEsriFieldType fieldType = existingPropertyType.Type;
                        if ((esriFieldType)existingPropertyType.Type == esriFieldType.esriFieldTypeOID)
                        {
                            fieldType = SupportedEsriFieldType.Integer;
                        }
                        property.FieldType = fieldType;
                        _newPropertyName = existingPropertyType.Name;
                    }
                }
            }
            // An editable name becomes a new property that may change its field type. It is added
            // to _allowedPropertyNames so that later validations of the same name take the
            // allowed-name branch.
            if (canEdit)
            {
                property.IsNewProperty = true;
                if (!duplicate)
                {
                    // Duplicates are not added to the cache again, because the sibling property
                    // already uses that name.
                    UpdateDataModelCache(_newPropertyName, property.FieldType, removeWhenExistingProperty: false);
                }
                _allowedPropertyNames.Add(_newPropertyName);
                property.Name = _newPropertyName;
                property.CanEditFieldType = true;
            }
            else
            {
                // The name belongs to a schema property that cannot be edited. The property takes
                // that name, its field type is locked, and it is flagged as a duplicate.
                property.IsNewProperty = false;
                property.Name = _newPropertyName;
                property.CanEditFieldType = false;
                property.HasDuplicate = true;
            }
            _newPropertyName = string.Empty;
            return;
        }
        // From here the typed name matched an allowed name. updateExistingProperties is true when
        // the two differ only by case. For example, matched "Name" with typed "name" gives true.
        match = match.Replace("*", "");
        bool updateExistingProperties = !string.Equals(match, _newPropertyName, StringComparison.Ordinal);
        if (_selectedEntity != null && _selectedEntity.Type.NameIsValue && _entityTypeModels.ContainsKey(_selectedEntity.Type.Name))
        {
            GraphPropertyInfoModel? existingPropertyType = _entityTypeModels[_selectedEntity.Type.Name].FirstOrDefault((GraphPropertyInfoModel prop) => string.Equals(prop.Name, match, StringComparison.CurrentCultureIgnoreCase));
            if (existingPropertyType != null)
            {
                // The property inherits the cached definition's IsNewProperty. A new definition
                // can still be renamed and retyped, but an existing schema property cannot.
                property.IsNewProperty = existingPropertyType.IsNewProperty;
                if (existingPropertyType.IsNewProperty)
                {
                    property.CanEditFieldType = true;
                    if (updateExistingProperties)
                    {
                        // A case-only rename of a new definition is pushed to the cache entry and
                        // to every other non-placeholder valid entity of the same type that has
                        // this property. For example, "Name" becomes "name" everywhere.
                        existingPropertyType.Name = _newPropertyName;
                        property.Name = _newPropertyName;
                        foreach (PropertyInfoModel propertyToRename in from ent in _validEntities
                                                                       where ent != _selectedEntity && !ent.IsPlaceholder && ent.Type.Name == _selectedEntity.Type.Name && ent.Properties.Any((PropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase))
                                                                       select ent.Properties.First((PropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            propertyToRename.Name = _newPropertyName;
                        }
                    }
                    else
                    {
                        // Without a case change, the property takes the cached spelling.
                        property.Name = existingPropertyType.Name;
                    }
                }
                else
                {
                    // A schema property keeps the matched name and the cached field type (object
                    // ID shown as Integer), and its field type is locked.
                    property.CanEditFieldType = false;
                    property.Name = match;
                    SupportedEsriFieldType fieldType = existingPropertyType.Type;
                    if ((esriFieldType)existingPropertyType.Type == esriFieldType.esriFieldTypeOID)
                    {
                        fieldType = SupportedEsriFieldType.Integer;
                    }
                    property.FieldType = fieldType;
                }
            }
        }
        // Repeats the allowed-name handling for the selected relationship, renaming across
        // _validRelationships of the same relationship type.
        if (_selectedRelationship != null && _selectedRelationship.Type.NameIsValue && _relationshipTypeModels.ContainsKey(_selectedRelationship.Type.Name))
        {
            GraphPropertyInfoModel? existingPropertyType = _relationshipTypeModels[_selectedRelationship.Type.Name].FirstOrDefault((GraphPropertyInfoModel prop) => string.Equals(prop.Name, match, StringComparison.CurrentCultureIgnoreCase));
            if (existingPropertyType != null)
            {
                property.IsNewProperty = existingPropertyType.IsNewProperty;
                if (existingPropertyType.IsNewProperty)
                {
                    property.CanEditFieldType = true;
                    if (updateExistingProperties)
                    {
                        existingPropertyType.Name = _newPropertyName;
                        property.Name = _newPropertyName;
                        foreach (PropertyInfoModel propertyToRename in from rel in _validRelationships
                                                                       where rel != _selectedRelationship && !rel.IsPlaceholder && rel.Type.Name == _selectedRelationship.Type.Name && rel.Properties.Any((PropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase))
                                                                       select rel.Properties.First((PropertyInfoModel prop) => string.Equals(prop.Name, _newPropertyName, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            propertyToRename.Name = _newPropertyName;
                        }
                    }
                    else
                    {
                        property.Name = existingPropertyType.Name;
                    }
                }
                else
                {
                    property.CanEditFieldType = false;
                    property.Name = match;
                    SupportedEsriFieldType fieldType = existingPropertyType.Type;
                    if ((esriFieldType)existingPropertyType.Type == esriFieldType.esriFieldTypeOID)
                    {
                        fieldType = SupportedEsriFieldType.Integer;
                    }
                    property.FieldType = fieldType;
                }
            }
        }
        _newPropertyName = string.Empty;
    }

    /// <summary>
    /// Adds propertyName to the cache for an entity type and for a relationship type, or removes it
    /// when the flag is set. The entity side uses the entity argument, or _selectedEntity when none
    /// is passed. The relationship side uses the relationship argument, or _selectedRelationship.
    /// Both sides are processed independently, so one call can update one cached type of each kind.
    /// Names here are matched exactly, including case.
    /// </summary>
    private void UpdateDataModelCache(string propertyName, esriFieldType fieldType, bool removeWhenExistingProperty, EntityInfoModel? entity = null, RelationshipInfoModel? relationship = null)
    {
        // An empty name is ignored, so the cache never holds nameless definitions.
        if (string.IsNullOrEmpty(propertyName))
        {
            return;
        }
        if (entity != null)
        {
            // The cache key is the literal type name. For a multiple-type lookup it is the
            // lookup's default type name instead. If neither is available, the entity side is
            // skipped.
            string name = string.Empty;
            if (entity.Type.NameIsValue)
            {
                name = entity.Type.Name;
            }
            else if (entity.Type.NameIsTypeLookup && entity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(entity.Type.MultipleTypeLookup.DefaultTypeName))
            {
                name = entity.Type.MultipleTypeLookup.DefaultTypeName;
            }
            // For an explicitly passed entity, the type must already be a cache key. Unknown types
            // are left out here, whereas the _selectedEntity branch below creates the key.
            if (!string.IsNullOrEmpty(name) && _entityTypeModels.ContainsKey(name))
            {
                GraphPropertyInfoModel? existingProperty = _entityTypeModels[name].FirstOrDefault((GraphPropertyInfoModel et) => et.Name == propertyName);
                if (existingProperty != null)
                {
                    // Only definitions flagged IsNewProperty are removed. Properties that already
                    // exist in the graph schema stay cached.
                    if (existingProperty.IsNewProperty & removeWhenExistingProperty)
                    {
                        _entityTypeModels[name].Remove(existingProperty);
                    }
                }
                else
                {
                    // An absent name is cached as a new property with the given field type.
                    GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                    {
                        Name = propertyName,
                        Type = (SupportedEsriFieldType)fieldType,
                        IsNewProperty = true
                    };
                    _entityTypeModels[name].Add(newProperty);
                }
            }
        }
        else if (_selectedEntity != null)
        {
            string name = string.Empty;
            if (_selectedEntity.Type.NameIsValue)
            {
                name = _selectedEntity.Type.Name;
            }
            else if (_selectedEntity.Type.NameIsTypeLookup && _selectedEntity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(_selectedEntity.Type.MultipleTypeLookup.DefaultTypeName))
            {
                name = _selectedEntity.Type.MultipleTypeLookup.DefaultTypeName;
            }
            if (!string.IsNullOrEmpty(name))
            {
                if (_entityTypeModels.ContainsKey(name))
                {
                    GraphPropertyInfoModel? existingProperty = _entityTypeModels[name].FirstOrDefault((GraphPropertyInfoModel et) => et.Name == propertyName);
                    if (existingProperty != null)
                    {
                        if (existingProperty.IsNewProperty & removeWhenExistingProperty)
                        {
                            _entityTypeModels[name].Remove(existingProperty);
                        }
                    }
                    else
                    {
                        GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                        {
                            Name = propertyName,
                            Type = (SupportedEsriFieldType)fieldType,
                            IsNewProperty = true
                        };
                        _entityTypeModels[name].Add(newProperty);
                    }
                }
                else
                {
                    // An unseen type name gets a fresh list that starts with this property.
                    _entityTypeModels.Add(name, new List<GraphPropertyInfoModel>());
                    GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                    {
                        Name = propertyName,
                        Type = (SupportedEsriFieldType)fieldType,
                        IsNewProperty = true
                    };
                    _entityTypeModels[name].Add(newProperty);
                }
            }
        }
        if (relationship != null)
        {
            // Relationship types are resolved only from a literal type name. Multiple-type lookups
            // are not used on this side.
            if (relationship.Type.NameIsValue && _relationshipTypeModels.ContainsKey(relationship.Type.Name))
            {
                GraphPropertyInfoModel? existingProperty = _relationshipTypeModels[relationship.Type.Name].FirstOrDefault((GraphPropertyInfoModel et) => et.Name == propertyName);
                if (existingProperty != null)
                {
                    if (existingProperty.IsNewProperty & removeWhenExistingProperty)
                    {
                        _relationshipTypeModels[relationship.Type.Name].Remove(existingProperty);
                    }
                }
                else
                {
                    GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                    {
                        Name = propertyName,
                        Type = (SupportedEsriFieldType)fieldType,
                        IsNewProperty = true
                    };
                    _relationshipTypeModels[relationship.Type.Name].Add(newProperty);
                }
            }
        }
        else if (_selectedRelationship != null && _selectedRelationship.Type.NameIsValue)
        {
            if (_relationshipTypeModels.ContainsKey(_selectedRelationship.Type.Name))
            {
                GraphPropertyInfoModel? existingProperty = _relationshipTypeModels[_selectedRelationship.Type.Name].FirstOrDefault((GraphPropertyInfoModel et) => et.Name == propertyName);
                if (existingProperty != null)
                {
                    if (existingProperty.IsNewProperty & removeWhenExistingProperty)
                    {
                        _relationshipTypeModels[_selectedRelationship.Type.Name].Remove(existingProperty);
                    }
                }
                else
                {
                    GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                    {
                        Name = propertyName,
                        Type = (SupportedEsriFieldType)fieldType,
                        IsNewProperty = true
                    };
                    _relationshipTypeModels[_selectedRelationship.Type.Name].Add(newProperty);
                }
            }
            else
            {
                // As on the entity side, a missing key is created only for _selectedRelationship,
                // not for an explicitly passed relationship.
                _relationshipTypeModels.Add(_selectedRelationship.Type.Name, new List<GraphPropertyInfoModel>());
                GraphPropertyInfoModel newProperty = new GraphPropertyInfoModel
                {
                    Name = propertyName,
                    Type = (SupportedEsriFieldType)fieldType,
                    IsNewProperty = true
                };
                _relationshipTypeModels[_selectedRelationship.Type.Name].Add(newProperty);
            }
        }
    }

    /// <summary>
    /// Returns the cached definition of propertyName only if it is an existing schema property, not
    /// one added during this session. It returns null otherwise. Types are resolved the same way as
    /// in UpdateDataModelCache, but names are compared case-insensitively here. When both the
    /// entity side and the relationship side find a match, the relationship match is returned
    /// because it is assigned last.
    /// </summary>
    private GraphPropertyInfoModel GetExistingPropertyFromDataModelCache(string propertyName, EntityInfoModel? entity = null, RelationshipInfoModel? relationship = null)
    {
        GraphPropertyInfoModel result = null;
        if (entity != null)
        {
            string name = string.Empty;
            if (entity.Type.NameIsValue)
            {
                name = entity.Type.Name;
            }
            else if (entity.Type.NameIsTypeLookup && entity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(entity.Type.MultipleTypeLookup.DefaultTypeName))
            {
                name = entity.Type.MultipleTypeLookup.DefaultTypeName;
            }
            if (!string.IsNullOrEmpty(name) && _entityTypeModels.TryGetValue(name, out var typeProperties))
            {
                GraphPropertyInfoModel? property = typeProperties.FirstOrDefault((GraphPropertyInfoModel et) => string.Equals(et.Name, propertyName, StringComparison.CurrentCultureIgnoreCase));
                // Definitions with IsNewProperty set are skipped, so callers can tell a name
                // already in the graph from one added locally.
                if (property != null && !property.IsNewProperty)
                {
                    result = property;
                }
            }
        }
        else if (_selectedEntity != null)
        {
            string name = string.Empty;
            if (_selectedEntity.Type.NameIsValue)
            {
                name = _selectedEntity.Type.Name;
            }
            else if (_selectedEntity.Type.NameIsTypeLookup && _selectedEntity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(_selectedEntity.Type.MultipleTypeLookup.DefaultTypeName))
            {
                name = _selectedEntity.Type.MultipleTypeLookup.DefaultTypeName;
            }
            if (!string.IsNullOrEmpty(name) && _entityTypeModels.TryGetValue(name, out var typeProperties))
            {
                GraphPropertyInfoModel? property = typeProperties.FirstOrDefault((GraphPropertyInfoModel et) => string.Equals(et.Name, propertyName, StringComparison.CurrentCultureIgnoreCase));
                if (property != null && !property.IsNewProperty)
                {
                    result = property;
                }
            }
        }
        // The relationship lookup runs even after an entity match. A hit here replaces the entity
        // result.
        if (relationship != null)
        {
            if (relationship.Type.NameIsValue && _relationshipTypeModels.TryGetValue(relationship.Type.Name, out var typeProperties))
            {
                GraphPropertyInfoModel? property = typeProperties.FirstOrDefault((GraphPropertyInfoModel et) => string.Equals(et.Name, propertyName, StringComparison.CurrentCultureIgnoreCase));
                if (property != null && !property.IsNewProperty)
                {
                    result = property;
                }
            }
        }
        else if (_selectedRelationship != null && _selectedRelationship.Type.NameIsValue && _relationshipTypeModels.TryGetValue(_selectedRelationship.Type.Name, out var typeProperties))
        {
            GraphPropertyInfoModel? property = typeProperties.FirstOrDefault((GraphPropertyInfoModel et) => string.Equals(et.Name, propertyName, StringComparison.CurrentCultureIgnoreCase));
            if (property != null && !property.IsNewProperty)
            {
                result = property;
            }
        }
        return result;
    }
}
