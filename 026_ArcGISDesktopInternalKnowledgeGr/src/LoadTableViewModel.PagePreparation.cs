/*
 * Recomputes the pane's per-page error and warning flags and rebuilds the collections each page
 * shows from the shared `_entities` and `_relationships` lists. The Prepare methods run per page:
 * they drop empty rows, keep one placeholder row, and rebuild derived lists such as
 * `_validRelationships`, `_spatials` and `_provenanceProperties`. `ValidatePageErrors` reads those
 * derived lists, so its result depends on which Prepare methods ran last. It then calls
 * `ValidateCanRunImport`, which sets `CanRunImport` and the warning text. That method in turn
 * calls `ValidateCanLoadSaveConfiguration` to switch the framework states for loading and saving
 * configurations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
{
	#region Private Methods

	/// <summary>
	/// Each page flag other than the entities flag is true only while that page `IsEnabled`. The
	/// properties check looks only at `_validRelationships`, so properties of relationships that
	/// have errors or duplicates are not counted here. The review page combines entity, properties,
	/// spatial and, when supported, provenance errors.
	/// </summary>
	private void ValidatePageErrors()
	{
		_pages[_entitiesPageId].HasError = _entities.Any((EntityInfoModel ent) => ent.HasError);
		_pages[_relationshipsPageId].HasError = _pages[_relationshipsPageId].IsEnabled && _relationships.Any((RelationshipInfoModel rel) => !rel.IsPlaceholder && rel.HasError);
		_pages[_propertiesPageId].HasError = _pages[_propertiesPageId].IsEnabled && (_entities.Any((EntityInfoModel ent) => ent.Properties.Any((PropertyInfoModel prop) => !prop.IsPlaceholder && prop.HasError)) || _validRelationships.Any((RelationshipInfoModel rel) => rel.Properties.Any((PropertyInfoModel prop) => !prop.IsPlaceholder && prop.HasError)));
		// The loop walks a copy of `_entities`, and an empty list stands in when it is null. The
		// spatial flags below are computed after these refreshes.
		foreach (EntityInfoModel entity in _entities?.ToList() ?? new List<EntityInfoModel>())
		{
			entity.Refresh();
		}
		foreach (RelationshipInfoModel relationship in _validRelationships)
		{
			relationship.Refresh();
		}
		// Warnings come only from spatial rows; the review page warning mirrors the spatials page
		// warning.
		_pages[_spatialsPageId].HasError = _pages[_spatialsPageId].IsEnabled && _spatials.Any((SpatialInfoModel rel) => rel.HasError);
		_pages[_spatialsPageId].HasWarning = _pages[_spatialsPageId].IsEnabled && _spatials.Any((SpatialInfoModel rel) => rel.HasWarning);
		if (_isProvenanceSupported)
		{
			_pages[_provenancesPageId].HasError = _pages[_provenancesPageId].IsEnabled && _provenanceProperties.SelectMany((ISupportProvenanceInfo prop) => prop.Provenances).Any((ProvenanceInfoModel prov) => !prov.IsPlaceholder && prov.HasError);
		}
		_pages[_reviewRunPageId].HasError = _pages[_reviewRunPageId].IsEnabled && (_entities.Any((EntityInfoModel ent) => ent.HasError) || _pages[_propertiesPageId].HasError || _pages[_spatialsPageId].HasError || (_isProvenanceSupported && _pages[_provenancesPageId].HasError));
		_pages[_reviewRunPageId].HasWarning = _pages[_spatialsPageId].HasWarning;
		ValidateCanRunImport();
	}

	/// <summary>
	/// Decides whether the import may run and which warning to show; while an import is running it
	/// is always blocked. The framework state is then synced, and any exception from the state
	/// calls is traced rather than rethrown.
	/// </summary>
	private void ValidateCanRunImport()
	{
		if (!_isImportRunning)
		{
			// After `VisibleIfNecessary` is requested, a visible save-edits control blocks the
			// import and clears the warning.
			_saveEditsControlManager.VisibleIfNecessary = true;
			if (_saveEditsControlManager.Visible)
			{
				ToolRunWarningMessage = string.Empty;
				CanRunImport = false;
			}
			else
			{
				// Placeholder entities and relationships are excluded from every count.
				// Relationships come from `_relationships`, not `_validRelationships`, so rows
				// with errors are counted.
				List<EntityInfoModel> entities = _entities.Where((EntityInfoModel ent) => !ent.IsPlaceholder).ToList();
				List<EntityInfoModel> entityHasErrors = entities.Where((EntityInfoModel ent) => ent.HasError).ToList();
				List<PropertyInfoModel> propertyHasErrors = entities.SelectMany((EntityInfoModel ent) => ent.Properties.Where((PropertyInfoModel prop) => !prop.IsPlaceholder && prop.HasError)).ToList();
				List<RelationshipInfoModel> relationships = _relationships.Where((RelationshipInfoModel rel) => !rel.IsPlaceholder).ToList();
				List<RelationshipInfoModel> relationshipHasErrors = relationships.Where((RelationshipInfoModel rel) => rel.HasError).ToList();
				List<PropertyInfoModel> relPropertyHasErrors = relationships.SelectMany((RelationshipInfoModel rel) => rel.Properties.Where((PropertyInfoModel prop) => !prop.IsPlaceholder && prop.HasError)).ToList();
				// Provenance errors are read straight from each property's `Provenances`, so this
				// check does not depend on `PrepareProvenancesPage` having filled
				// `_provenanceProperties`.
				bool provenanceHasErrors = _isProvenanceSupported && (entities.Any((EntityInfoModel ent) => ent.Properties.SelectMany((PropertyInfoModel prop) => prop.Provenances).Any((ProvenanceInfoModel prov) => !prov.IsPlaceholder && prov.HasError)) || relationships.Any((RelationshipInfoModel rel) => rel.Properties.SelectMany((PropertyInfoModel prop) => prop.Provenances).Any((ProvenanceInfoModel prov) => !prov.IsPlaceholder && prov.HasError)));
				bool spatialHasErrors = _spatials.Any((SpatialInfoModel sp) => sp.HasError);
				// Example: there is one non-placeholder entity without errors and one property
				// error with `Use4Merge` false. The first branch fails because `propertyHasErrors`
				// has 1 item. Both `All` checks are true, so the negation is false and every count
				// is 0. The last branch then allows the run with the unexpected-results warning.
				// If that property had `Use4Merge` true, the import would be blocked.
				if (entityHasErrors.Count == 0 && relationshipHasErrors.Count == 0 && propertyHasErrors.Count == 0 && relPropertyHasErrors.Count == 0 && !spatialHasErrors && !provenanceHasErrors)
				{
					ToolRunWarningMessage = string.Empty;
					CanRunImport = true;
					// Spatial warnings alone never block the run; they only set the warning text.
					if (_spatials.Any((SpatialInfoModel sp) => sp.HasWarning))
					{
						ToolRunWarningMessage = Resources.Ltp_ToolCanRunUnexpectedResultsWarning;
					}
				}
				else if (!(propertyHasErrors.All((PropertyInfoModel prop) => !prop.Use4Merge) && relPropertyHasErrors.All((PropertyInfoModel prop) => !prop.Use4Merge)) | provenanceHasErrors || entityHasErrors.Count > 0 || relationshipHasErrors.Count > 0)
				{
					// Errors on merge properties, provenances, entities or relationships block the
					// import.
					ToolRunWarningMessage = Resources.Ltp_ToolCannotRunUnresolvedIssuesWarning;
					CanRunImport = false;
				}
				else
				{
					// Only errors on properties that are not merge properties remain here, so the
					// run is allowed with a warning.
					ToolRunWarningMessage = Resources.Ltp_ToolCanRunUnexpectedResultsWarning;
					CanRunImport = true;
				}
			}
		}
		else
		{
			CanRunImport = false;
		}
		try
		{
			// The state is active only when the import is allowed and there is process data to
			// import.
			if (_canRunImport && HasProcessData)
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.LoadTableViewCanRunImportState);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.LoadTableViewCanRunImportState);
			}
			ValidateCanLoadSaveConfiguration();
		}
		catch (Exception ex)
		{
			Trace.TraceError(ex.Message);
		}
	}

	/// <summary>
	/// Three states are switched here. Loading needs `HasValidConfigurations`. Save as new needs
	/// `HasProcessData`. Save as current needs both `_hasProcessChanges` and `HasProcessData`. The
	/// two private flags always mirror their states.
	/// </summary>
	private void ValidateCanLoadSaveConfiguration()
	{
		try
		{
			if (!_isImportRunning)
			{
				if (HasValidConfigurations)
				{
					FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanLoadDataLoadingConfigurationState);
				}
				else
				{
					FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanLoadDataLoadingConfigurationState);
				}
				if (HasProcessData)
				{
					FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsNewState);
					_canSaveDataLoadingConfigurationAsNew = true;
				}
				else
				{
					FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsNewState);
					_canSaveDataLoadingConfigurationAsNew = false;
				}
				if (_hasProcessChanges && HasProcessData)
				{
					FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsCurrentState);
					_canSaveDataLoadingConfigurationAsCurrent = true;
				}
				else
				{
					FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsCurrentState);
					_canSaveDataLoadingConfigurationAsCurrent = false;
				}
				return;
			}
			// While an import runs, all three states are turned off and both save flags are
			// cleared.
			FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanLoadDataLoadingConfigurationState);
			FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsCurrentState);
			_canSaveDataLoadingConfigurationAsCurrent = false;
			FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanSaveDataLoadingConfigurationAsNewState);
			_canSaveDataLoadingConfigurationAsNew = false;
		}
		catch (Exception ex)
		{
			Trace.TraceError(ex.Message);
		}
	}

	/// <summary>
	/// A row is added only when no entity is flagged placeholder, so repeated calls do not stack
	/// rows.
	/// </summary>
	private void PrepareEntitiesPage()
	{
		if (!_entities.Any((EntityInfoModel ent) => ent.IsPlaceholder))
		{
			EntityInfoModel newEntity = new EntityInfoModel();
			_entities.Add(newEntity);
		}
	}

	private void PrepareRelationshipsPage()
	{
		// Empty rows are removed first, so the placeholder check below only sees rows that remain.
		CleanupEmptyRelationships();
		if (!_relationships.Any((RelationshipInfoModel rel) => rel.IsPlaceholder))
		{
			// The new row is marked as a placeholder explicitly, so later error counts and cleanup
			// skip it.
			RelationshipInfoModel item = new RelationshipInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames)
			{
				IsPlaceholder = true
			};
			_relationships.Add(item);
		}
	}

	/// <summary>
	/// A relationship counts as empty when it has no source, no target and an empty type name. The
	/// snapshot lets items be removed from `_relationships` while looping.
	/// </summary>
	private void CleanupEmptyRelationships()
	{
		foreach (RelationshipInfoModel item in _relationships.Where((RelationshipInfoModel rel) => !rel.IsPlaceholder && rel.SourceEntity == null && rel.TargetEntity == null && string.IsNullOrEmpty(rel.Type.Name)).ToList())
		{
			_relationships.Remove(item);
		}
	}

	private void PreparePropertiesPage()
	{
		// The steps run in order: drop empty properties, rebuild `_validRelationships` without
		// placeholders, errors or duplicates, then pick the first valid entity if none is
		// selected. The placeholder is ensured last, against whatever `_itemProperties` holds
		// after that selection.
		CleanupEmptyProperties();
		_validRelationships.Clear();
		_validRelationships.AddRange(_relationships.Where((RelationshipInfoModel rs) => !rs.IsPlaceholder && !rs.HasError && !rs.HasDuplicate));
		if (_selectedEntity == null && _validEntities.Count > 0)
		{
			SelectedEntity = _validEntities[0];
		}
		EnsurePropertiesPlaceHolder();
	}

	private void EnsurePropertiesPlaceHolder()
	{
		// Nothing is added when no item's properties are loaded or when a placeholder already
		// exists. Inserting at `Count` appends it as the last row.
		if (_itemProperties == null || _itemProperties.Any((PropertyInfoModel prop) => prop.IsPlaceholder))
		{
			return;
		}
		PropertyInfoModel newProp = new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties)
		{
			IsPlaceholder = true
		};
		_itemProperties.Insert(_itemProperties.Count, newProp);
	}

	/// <summary>
	/// An entity property is empty when its name, source column, field value and expression are all
	/// unset. Relationship properties are judged without the expression test. Handlers are detached
	/// before removal, so removed models no longer raise `PropertyInfoOnPropertyChanged`.
	/// </summary>
	private void CleanupEmptyProperties()
	{
		List<EntityInfoModel> entities = _entities?.ToList() ?? new List<EntityInfoModel>();
		foreach (EntityInfoModel entity in entities)
		{
			foreach (PropertyInfoModel property in (from prop in entity.Properties
				where !prop.IsPlaceholder && string.IsNullOrEmpty(prop.Name) && string.IsNullOrEmpty(prop.SourceColumnName) && prop.FieldValue == null && prop.ExpressionInfo == null
				select prop).ToList())
			{
				property.PropertyChanged -= PropertyInfoOnPropertyChanged;
				entity.Properties.Remove(property);
			}
		}
		foreach (RelationshipInfoModel relationship in _relationships.Where((RelationshipInfoModel rel) => !rel.IsPlaceholder))
		{
			foreach (PropertyInfoModel property in (from prop in relationship.Properties
				where !prop.IsPlaceholder && string.IsNullOrEmpty(prop.Name) && string.IsNullOrEmpty(prop.SourceColumnName) && prop.FieldValue == null
				select prop).ToList())
			{
				property.PropertyChanged -= PropertyInfoOnPropertyChanged;
				relationship.Properties.Remove(property);
			}
		}
	}

	/// <summary>
	/// Rebuilds `_spatials` with one row per usable entity. A previous row is reused when its
	/// entity name matches, which keeps user choices. Every old row loses its handler first, and
	/// each row that is added gets it again. Entities with errors, or whose type is a lookup
	/// without a default type name, get no row.
	/// </summary>
	private void PrepareSpatialsPage()
	{
		List<SpatialInfoModel> previousSpatials = new List<SpatialInfoModel>(_spatials);
		foreach (SpatialInfoModel item in previousSpatials)
		{
			item.PropertyChanged -= SpatialInfoOnPropertyChanged;
		}
		SpatialInfoModel selectedSpatial = _selectedSpatial;
		_spatials.Clear();
		List<EntityInfoModel> entities = _entities?.ToList() ?? new List<EntityInfoModel>();
		foreach (EntityInfoModel entity in entities)
		{
			if (entity.HasError)
			{
				continue;
			}
			if (entity.Type.NameIsTypeLookup && (entity.Type.MultipleTypeLookup == null || string.IsNullOrEmpty(entity.Type.MultipleTypeLookup.DefaultTypeName)))
			{
				continue;
			}
			string TypeName = entity.Type.Name;
			if (entity.Type.NameIsTypeLookup && entity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(entity.Type.MultipleTypeLookup.DefaultTypeName))
			{
				// For a lookup type, the default type name is used to find the schema in
				// `_entityTypeModels`.
				TypeName = entity.Type.MultipleTypeLookup.DefaultTypeName;
			}
			SpatialInfoModel Spatial = previousSpatials.FirstOrDefault((SpatialInfoModel sp) => sp.Entity.Name == entity.Name);
			if (Spatial != null)
			{
				// A reused row for a new entity type is reopened for editing with the default
				// property name. This happens only if its geometry was locked, for example when
				// the entity used to point to an existing type.
				if (entity.IsNewEntityType)
				{
					if (!Spatial.CanEditGeometry)
					{
						Spatial.CanCreateSpatial = true;
						Spatial.GeometryType = Spatial.GeometryType;
						Spatial.Format = Spatial.Format;
						Spatial.PropertyName = KnowledgeGraphConstants.DefaultSpatialPropertyName;
						Spatial.CanEditGeometry = true;
						Spatial.CanEditFormat = true;
					}
				}
				else if (_entityTypeModels.ContainsKey(TypeName))
				{
					// For an existing type, the schema's first geometry field decides the row.
					// With such a field, the geometry type and name are locked and the format
					// stays editable. Format is forced to `Geometry` if the row was previously
					// editable or its format was locked. Without such a field, spatial creation is
					// disabled entirely.
					GraphPropertyInfoModel graphPropertyInfoModel = _entityTypeModels[TypeName].FirstOrDefault((GraphPropertyInfoModel prop) => (esriFieldType)prop.Type == esriFieldType.esriFieldTypeGeometry);
					if (graphPropertyInfoModel != null)
					{
						if (Spatial.CanEditGeometry)
						{
							Spatial.Format = SpatialFormat.Geometry;
						}
						else if (!Spatial.CanEditFormat)
						{
							Spatial.Format = SpatialFormat.Geometry;
						}
						Spatial.CanCreateSpatial = true;
						Spatial.GeometryType = (SupportedMitaDorType)graphPropertyInfoModel.Geometry;
						Spatial.PropertyName = graphPropertyInfoModel.Name;
						Spatial.CanEditGeometry = false;
						Spatial.CanEditFormat = true;
					}
					else
					{
						Spatial.CanCreateSpatial = false;
						Spatial.GeometryType = SupportedMitaDorType.None;
						Spatial.Format = SpatialFormat.None;
						Spatial.PropertyName = string.Empty;
						Spatial.CanEditGeometry = false;
						Spatial.CanEditFormat = false;
					}
				}
				// A reused row is re-added even when its type is neither new nor found in
				// `_entityTypeModels`, and it then stays unchanged.
				Spatial.PropertyChanged += SpatialInfoOnPropertyChanged;
				_spatials.Add(Spatial);
			}
			else if (entity.IsNewEntityType)
			{
				SpatialInfoModel spatialInfoModel = new SpatialInfoModel(AssociatedKnowledgeGraph.DataConnection)
				{
					Entity = entity,
					GeometryType = SupportedMitaDorType.None,
					Format = SpatialFormat.None,
					PropertyName = KnowledgeGraphConstants.DefaultSpatialPropertyName,
					CanEditGeometry = true,
					CanEditFormat = true
				};
				spatialInfoModel.PropertyChanged += SpatialInfoOnPropertyChanged;
				_spatials.Add(spatialInfoModel);
			}
			else if (_entityTypeModels.ContainsKey(TypeName))
			{
				GraphPropertyInfoModel geometryProperty = _entityTypeModels[TypeName].FirstOrDefault((GraphPropertyInfoModel prop) => (esriFieldType)prop.Type == esriFieldType.esriFieldTypeGeometry);
				SpatialInfoModel newSpatial;
				if (geometryProperty != null)
				{
					newSpatial = new SpatialInfoModel(AssociatedKnowledgeGraph.DataConnection);
					newSpatial.Entity = entity;
					newSpatial.GeometryType = (SupportedMitaDorType)geometryProperty.Geometry;
					newSpatial.Format = SpatialFormat.Geometry;
					newSpatial.PropertyName = geometryProperty.Name;
					newSpatial.CanEditGeometry = false;
					newSpatial.CanEditFormat = true;
				}
				else
				{
					newSpatial = new SpatialInfoModel(AssociatedKnowledgeGraph.DataConnection);
					newSpatial.CreateSpatial = false;
					newSpatial.CanCreateSpatial = false;
					newSpatial.Entity = entity;
					newSpatial.GeometryType = SupportedMitaDorType.None;
					newSpatial.Format = SpatialFormat.None;
					newSpatial.PropertyName = string.Empty;
					newSpatial.CanEditGeometry = false;
					newSpatial.CanEditFormat = false;
				}
				newSpatial.PropertyChanged += SpatialInfoOnPropertyChanged;
				_spatials.Add(newSpatial);
			}
		}
		// The flag is raised around `ValidateSpatials` so this call is skipped when a spatial
		// validation pass is already in progress.
		if (!_isValidatingSpatialProperty)
		{
			_isValidatingSpatialProperty = true;
			ValidateSpatials();
			_isValidatingSpatialProperty = false;
		}
		if (_spatials.Count > 0)
		{
			// The previous selection is kept if that same row object was reused. Otherwise the
			// first row is selected, or the selection is set to null when there are no rows.
			if (selectedSpatial != null && _spatials.Contains(selectedSpatial))
			{
				SelectedSpatial = selectedSpatial;
			}
			else
			{
				SelectedSpatial = _spatials[0];
			}
		}
		else
		{
			SelectedSpatial = null;
		}
	}

	/// <summary>
	/// Builds one flat list of everything that can carry provenance. For each usable
	/// non-placeholder entity it adds the system properties, then the valid non-placeholder
	/// properties, then its spatial row when `CreateSpatial` is set. Each valid relationship then
	/// contributes its system and valid properties. `Parent` is set on each property so it knows
	/// its owning entity or relationship.
	/// </summary>
	private void PrepareProvenancesPage()
	{
		_provenanceProperties.Clear();
		List<EntityInfoModel> entities = _entities?.Where((EntityInfoModel ent) => !ent.IsPlaceholder).ToList() ?? new List<EntityInfoModel>();
		foreach (EntityInfoModel item in entities)
		{
			if (item.HasError || (item.Type.NameIsTypeLookup && (item.Type.MultipleTypeLookup == null || string.IsNullOrEmpty(item.Type.MultipleTypeLookup.DefaultTypeName))))
			{
				continue;
			}
			foreach (PropertyInfoModel systemProperty in item.SystemProperties)
			{
				systemProperty.Parent = item;
				_provenanceProperties.Add(systemProperty);
			}
			foreach (PropertyInfoModel property in item.Properties.Where((PropertyInfoModel prop) => !prop.IsPlaceholder && !prop.HasError))
			{
				property.Parent = item;
				_provenanceProperties.Add(property);
			}
			if (item.Spatial != null && item.Spatial.CreateSpatial)
			{
				_provenanceProperties.Add(item.Spatial);
			}
		}
		_validRelationships.Clear();
		// Same filter as in `PreparePropertiesPage`, so this page does not depend on that page
		// having run first.
		_validRelationships.AddRange(_relationships.Where((RelationshipInfoModel rs) => !rs.IsPlaceholder && !rs.HasError && !rs.HasDuplicate));
		foreach (RelationshipInfoModel validRelationship in _validRelationships)
		{
			foreach (PropertyInfoModel systemProperty in validRelationship.SystemProperties)
			{
				systemProperty.Parent = validRelationship;
				_provenanceProperties.Add(systemProperty);
			}
			foreach (PropertyInfoModel property in validRelationship.Properties.Where((PropertyInfoModel prop) => !prop.IsPlaceholder && !prop.HasError))
			{
				property.Parent = validRelationship;
				_provenanceProperties.Add(property);
			}
		}
		if (_provenanceProperties.Count > 0)
		{
			SelectedProvenanceProperty = _provenanceProperties.First();
		}
		// The placeholder check and add are done under `_provenancesSync`, so at most one
		// placeholder is added even when other code holding that lock changes `_provenances`.
		lock (_provenancesSync)
		{
			if (_provenances.FirstOrDefault((ProvenanceInfoModel prov) => prov.IsPlaceholder) == null)
			{
				_provenances.Add(new ProvenanceInfoModel(this)
				{
					IsPlaceholder = true
				});
			}
		}
	}

	#endregion
}
