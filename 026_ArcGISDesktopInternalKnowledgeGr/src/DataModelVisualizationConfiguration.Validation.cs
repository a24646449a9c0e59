/*
 * Validates the entity types and relationship type groups of a data model configuration, rolls
 * their error flags up into HasErrors, and passes change events from those types on to listeners.
 * Validation starts when a type raises TypeValidationRequested. Type_ValidationRequested sets that
 * type's ShowError and ErrorMessage, then ValidateConfiguration recomputes HasErrors over every
 * type and raises ConfigurationStateChanged. Property, index, name and diagram-position changes
 * are forwarded through UndoRedoOperationRequested together with the _hasChanges value current at
 * that moment. CreateSystemProperty builds the locked-down property descriptors used for
 * system-maintained fields.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class DataModelVisualizationConfiguration : PropertyChangedBase
  {
    /// <summary>
    /// Hooks up or unhooks the same four handlers. Each subscribe must be matched by exactly one
    /// unsubscribe, because adding a handler twice makes it run twice per event.
    /// </summary>
    private void ManageRelationshipSubscriptions(RelationshipTypeGroupInfo relationshipTypeGroup, bool subscribe)
    {
      if (subscribe)
      {
        relationshipTypeGroup.TypeValidationRequested += Type_ValidationRequested;
        relationshipTypeGroup.TypePropertyChanged += PropertyHost_TypePropertyChanged;
        relationshipTypeGroup.TypeIndexChanged += IndexHost_TypeIndexChanged;
        relationshipTypeGroup.TypeNameChanged += Type_TypeNameChanged;
      }
      else
      {
        relationshipTypeGroup.TypeValidationRequested -= Type_ValidationRequested;
        relationshipTypeGroup.TypePropertyChanged -= PropertyHost_TypePropertyChanged;
        relationshipTypeGroup.TypeIndexChanged -= IndexHost_TypeIndexChanged;
        relationshipTypeGroup.TypeNameChanged -= Type_TypeNameChanged;
      }
    }

    /// <summary>
    /// The three name checks are exclusive, so at most one name error is reported: an empty name,
    /// then an SQL keyword, then a duplicate. Property and index errors are appended after it. A
    /// name that is both a duplicate and has a property in error gives a two-line message. Because
    /// of the await, this method can finish after later calls. An early return also skips
    /// ValidateConfiguration.
    /// </summary>
    private async void Type_ValidationRequested(object sender)
    {
      if (sender is EntityTypeInfo entityType)
      {
        List<string> errorMessages = new List<string>();
        string checkedName = entityType.Name;

        if (string.IsNullOrEmpty(entityType.Name))
          errorMessages.Add(Resources.DataModel_TypeNameEmptyError);
        else if (await Utilities.ValidateIsSqlKeywordAsync(checkedName))
        {
          // A result for a former name is dropped; the validation requested by the rename sets the state.
          if (checkedName != entityType.Name)
            return;
          errorMessages.Add(Resources.DataModel_NameKeywordWarning);
        }
        else
        {
          lock (_entityTypesLock)
          {
            // The type itself is excluded by reference, and string.Equals compares ordinally, so
            // "Person" and "person" do not count as duplicates.
            if (_entityTypes.Where((ent) => !ReferenceEquals(ent, entityType)).Any((ent) => string.Equals(ent.Name, entityType.Name)))
              errorMessages.Add(Resources.DataModel_TypeNameExistsError);
          }
        }

        // Only the children's ShowError flags are read here, so their own validation must already
        // have run.
        if (entityType.Properties.Any((prop) => prop.ShowError))
          errorMessages.Add(Resources.DataModel_HasPropertyErrors);

        if (entityType.Indexes.Any((idx) => idx.ShowError))
          errorMessages.Add(Resources.DataModel_HasIndexErrors);

        if (errorMessages.Count > 0)
        {
          entityType.ErrorMessage = string.Join(Environment.NewLine, errorMessages);
          entityType.ShowError = true;
        }
        else
        {
          entityType.ShowError = false;
          entityType.ErrorMessage = string.Empty;
        }
      }
      else if (sender is RelationshipTypeGroupInfo relationshipTypeGroup)
      {
        List<string> errorMessages = new List<string>();
        string checkedName = relationshipTypeGroup.Name;

        if (string.IsNullOrEmpty(relationshipTypeGroup.Name))
          errorMessages.Add(Resources.DataModel_TypeNameEmptyError);
        else if (await Utilities.ValidateIsSqlKeywordAsync(checkedName))
        {
          // A result for a former name is dropped; the validation requested by the rename sets the state.
          if (checkedName != relationshipTypeGroup.Name)
            return;
          errorMessages.Add(Resources.DataModel_NameKeywordWarning);
        }
        else
        {
          lock (_relationshipTypeGroupsLock)
          {
            if (_relationshipTypeGroups.Where((rg) => !ReferenceEquals(rg, relationshipTypeGroup)).Any((rg) => string.Equals(rg.Name, relationshipTypeGroup.Name)))
              errorMessages.Add(Resources.DataModel_TypeNameExistsError);
          }
        }

        if (relationshipTypeGroup.Properties.Any((prop) => prop.ShowError))
          errorMessages.Add(Resources.DataModel_HasPropertyErrors);

        if (relationshipTypeGroup.Indexes.Any((idx) => idx.ShowError))
          errorMessages.Add(Resources.DataModel_HasIndexErrors);

        if (errorMessages.Count > 0)
        {
          relationshipTypeGroup.ErrorMessage = string.Join(Environment.NewLine, errorMessages);
          relationshipTypeGroup.ShowError = true;
        }
        else
        {
          relationshipTypeGroup.ShowError = false;
          relationshipTypeGroup.ErrorMessage = string.Empty;
        }
      }

      // Runs after either branch, and also when the sender is neither kind of type.
      ValidateConfiguration();
    }
    private void ValidateConfiguration()
    {
      // Takes the entity lock before the relationship lock. Any other code that holds both must
      // take them in the same order, or the two can deadlock.
      lock (_entityTypesLock)
      lock (_relationshipTypeGroupsLock)
      {
        // HasErrors is rebuilt from scratch from every ShowError flag, whether on a type, a
        // property or an index, not from the error messages. A single index in error anywhere
        // makes it true.
        _hasErrors = (_entityTypes.Any((ent) => ent.ShowError || ent.Properties.Any((prop) => prop.ShowError) || ent.Indexes.Any((idx) => idx.ShowError)) ||
                      _relationshipTypeGroups.Any((rg) => rg.ShowError || rg.Properties.Any((prop) => prop.ShowError) || rg.Indexes.Any((idx) => idx.ShowError)));

        NotifyPropertyChanged(nameof(HasErrors));
      }

      // Raised only after both locks are released, so handlers do not run while the locks are
      // held.
      OnConfigurationStateChanged();
    }

    #region Host events
    private void EntityType_DiagramPositionChanged(object sender, DiagramPositionChangedEventArgs args)
    {
      // The third argument is the _hasChanges value at the moment the event arrives, before any
      // handler updates it.
      OnUndoRedoOperationRequested(sender, args, _hasChanges);
    }

    private void PropertyHost_TypePropertyChanged(object sender, TypePropertyChangedEventArgs args)
    {
      OnUndoRedoOperationRequested(sender, args, _hasChanges);
    }
    private void IndexHost_TypeIndexChanged(object sender, TypeIndexChangedEventArgs args)
    {
      OnUndoRedoOperationRequested(sender, args, _hasChanges);
    }
    private void Type_TypeNameChanged(object sender, TypeNameChangedEventArgs args)
    {
      OnUndoRedoOperationRequested(sender, args, _hasChanges);
    }
    #endregion

		private void OnUndoRedoOperationRequested(object sender, EventArgs args, bool formerHasChangesState)
    {
      // With no subscribers the request is dropped.
      if (UndoRedoOperationRequested != null)
        UndoRedoOperationRequested(sender, args, formerHasChangesState);
    }
    private void OnConfigurationStateChanged()
    {
      if (ConfigurationStateChanged != null)
        ConfigurationStateChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Name, alias, nullability and default value can never be edited. Only field type, visibility
    /// and editability depend on the caller's flags. The property starts as not new and not
    /// modified, with DefaultVisibility on and no default value.
    /// </summary>
    private TypePropertyInfo CreateSystemProperty(ISupportTypeProperties parent, string name, SupportedEsriFieldType fieldType, string alias, bool isNullable, bool isEditable, bool canEditFieldType, bool canEditVisibility, bool canEditEditability)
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
  }
}
