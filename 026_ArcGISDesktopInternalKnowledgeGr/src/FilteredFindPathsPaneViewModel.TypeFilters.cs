/*
 * Builds the pane's type filter lists from the knowledge graph data model, and pulls selected
 * entities and relationships from a link chart or an investigation into the current find-paths
 * configuration. RefreshTypeFiltersAsync reads type and property names on the QueuedTask worker
 * and fills the filter collections and cost property options on the UI dispatcher. It then records
 * the valid type names that both selection retrieval methods check against. Collections touched
 * from more than one thread are guarded by _typeFilterLock and _costPropertiesSync. The
 * search-term predicates and the group UpdateFilter calls narrow the displayed type lists, and
 * CalculateUISizes turns section visibility flags into grid row sizes.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.Mapping.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The VM for the Filtered Find Paths DockPane.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
  {
    /// <summary>
    /// Rebuilds every type filter collection and the cost property options, and does nothing when
    /// no workspace connection is set. When validateConfiguration is true and a configuration
    /// exists, its chosen cost property stays selectable. The configuration is then checked against
    /// the fresh type names once the UI update has finished.
    /// </summary>
    private async Task RefreshTypeFiltersAsync(bool validateConfiguration)
    {
      //Create search mode filters
      if (_workspaceConnection != null)
      {
        var documentTypeName = string.Empty;
        var hasDocumentTypeName = string.Empty;
        // Maps each type name to the names of its timestamp-offset properties only; types with
        // none still get an entry with an empty list, so they appear in the all-types lists.
        // Dictionary.Add throws if a type name repeats.
        var entityTypes = new Dictionary<string, List<string>>();
        var relationshipTypes = new Dictionary<string, List<string>>();

        // Cleared under the lock before the worker refills them, so names from a previous data
        // model are dropped first.
        lock (_costPropertiesSync)
        {
          _availableRelationshipCostPropertyNames.Clear();
          _allRelationshipTypesWithProperties.Clear();
        }

        // Data model reads run on the QueuedTask worker; the local dictionaries filled here are
        // read on the dispatcher and by the caller only after this await completes.
        await QueuedTask.Run(() =>
        {
          var entityTypeNames = DataModelHelper.GetDataModelEntityTypeNames(_workspaceConnection);
          if (entityTypeNames != null)
          {
            foreach (var entityTypeName in entityTypeNames)
            {
              entityTypes.Add(entityTypeName, new List<string>());
              foreach (var property in DataModelHelper.GetEntityPropertiesNameAndType(entityTypeName, _workspaceConnection, false))
              {
                // Inverted test: any property that is not a timestamp offset is skipped, so the
                // list keeps only time-event properties.
                if (property.Type != quaraRel.esriFieldType.esriFieldTypeTimestampOffset)
                {
                  continue;
                }
                entityTypes[entityTypeName].Add(property.Name);
              }
            }
          }

          var relationshipTypeNames = DataModelHelper.GetDataModelRelationshipTypeNames(_workspaceConnection);
          if (relationshipTypeNames != null)
          {
            // The lock is held across the whole loop so the cost name list and the per-type
            // property map are filled together.
            lock (_costPropertiesSync)
            {
              foreach (var relationshipTypeName in relationshipTypeNames)
              {
                relationshipTypes.Add(relationshipTypeName, new List<string>());
                // Add throws if a relationship type name repeats; the Clear at the start of the
                // method keeps a second refresh from colliding with old keys.
                _allRelationshipTypesWithProperties.Add(relationshipTypeName, new List<string>());
                foreach (var property in DataModelHelper.GetRelationshipPropertiesNameAndType(relationshipTypeName, _workspaceConnection))
                {
                  if (property.Type == quaraRel.esriFieldType.esriFieldTypeTimestampOffset)
                  {
                    relationshipTypes[relationshipTypeName].Add(property.Name);
                  }
                  var esriType = property.Type;
                  // Numeric field types qualify as cost properties, and each name is kept once
                  // across all relationship types, compared case-insensitively: "Weight" on one
                  // type and "weight" on another give a single entry spelled as first seen.
                  if ((esriType == quaraRel.esriFieldType.esriFieldTypeSmallInteger ||
                       esriType == quaraRel.esriFieldType.esriFieldTypeDouble ||
                       esriType == quaraRel.esriFieldType.esriFieldTypeInteger ||
                       esriType == quaraRel.esriFieldType.esriFieldTypeSingle ||
                       esriType == quaraRel.esriFieldType.esriFieldTypeBigInteger) &&
                      !_availableRelationshipCostPropertyNames.Any(
                        (prop) => string.Equals(prop, property.Name, StringComparison.CurrentCultureIgnoreCase)))
                  {
                    _availableRelationshipCostPropertyNames.Add(property.Name);
                  }

                  // Every property name, numeric or not, is recorded for its relationship type.
                  _allRelationshipTypesWithProperties[relationshipTypeName].Add(property.Name);
                }
              }
            }
          }

          //Get document type names. 
          documentTypeName = DataModelHelper.GetDocumentTypeNameAsync(_workspaceConnection).Result;
          // This lookup and the one before it are waited on with .Result on the worker, so both
          // values are set before QueuedTask.Run completes.
          hasDocumentTypeName = DataModelHelper.GetHasDocumentTypeNameAsync(_workspaceConnection).Result;

        });

        //Prepare for updating UI on the UI thread
        var newEntityTypeFilters = new List<TypeFilterInfoModel>();
        var newRelationshipTypeFilters = new List<TypeFilterInfoModel>();

        // The awaited dispatcher call rebuilds the bound collections on the UI thread; the code
        // after it runs only once that work has finished.
        await Application.Current.Dispatcher.InvokeAsync(
          () =>
          {
            //Prepare the grouping data as well
            var entityTypeAllGroup = new TypeFilterGroupInfoModel() { Name = Properties.Resources.Ffp_EntityTypesCaption };
            // The all-types group and the time-events group carry the same caption and differ only
            // in which children they receive.
            var entityTypeTimeEventsGroup = new TypeFilterGroupInfoModel() { Name = Properties.Resources.Ffp_EntityTypesCaption };

            var relationshipTypeAllGroup = new TypeFilterGroupInfoModel() { Name = Properties.Resources.Ffp_RelationshipTypesCaption };
            var relationshipTypeTimeEventsGroup = new TypeFilterGroupInfoModel() { Name = Properties.Resources.Ffp_RelationshipTypesCaption };

            //Lock the properties, we will be reseting the filter options here and populating the observable collections
            lock (_typeFilterLock)
            {
              // All four collections are cleared and refilled under one lock, so
              // ApplyAllTypesFilter and ApplyTimeEventsTypesFilter, which take the same lock,
              // cannot iterate them halfway through.
              _entityTypeFilters.Clear();
              _relationshipTypeFilters.Clear();
              _allTypeFilters.Clear();
              _timeEventsTypeFilters.Clear();

              foreach (var entityTypeName in entityTypes.Keys)
              {
                // Every filter starts unselected, and its property names are sorted with the
                // default string comparer.
                var typeFilter = new TypeFilterInfoModel()
                {
                  IsSelected = false,
                  ItemType = ArcGIS.Core.CIM.KGPathFilterItemType.Entity,
                  Name = entityTypeName,
                  PropertyNames = entityTypes[entityTypeName].OrderBy((name) => name).ToList(),
                };
                newEntityTypeFilters.Add(typeFilter);
              }

              //Prepare the grouping for all entity types
              entityTypeAllGroup.AddChildren(newEntityTypeFilters.OrderBy(etf => etf.Name));
              // Only types with at least one timestamp-offset property join the time-events group;
              // the null check also covers a model whose PropertyNames is unset.
              entityTypeTimeEventsGroup.AddChildren(newEntityTypeFilters.Where((ef) => ef.PropertyNames != null && ef.PropertyNames.Count > 0).OrderBy(etf => etf.Name));

              // The flat, name-sorted list and both groups hold the same model instances, so a
              // change made through one is seen through the others.
              _entityTypeFilters.AddRange(newEntityTypeFilters.OrderBy(etf => etf.Name));

              foreach (var relationshipTypeName in relationshipTypes.Keys)
              {
                var typeFilter = new TypeFilterInfoModel()
                {
                  IsSelected = false,
                  ItemType = ArcGIS.Core.CIM.KGPathFilterItemType.Relationship,
                  Name = relationshipTypeName,
                  PropertyNames = relationshipTypes[relationshipTypeName].OrderBy((name) => name).ToList()
                };
                newRelationshipTypeFilters.Add(typeFilter);
              }

              relationshipTypeAllGroup.AddChildren(newRelationshipTypeFilters.OrderBy(etf => etf.Name));
              relationshipTypeTimeEventsGroup.AddChildren(newRelationshipTypeFilters.Where((ef) => ef.PropertyNames != null && ef.PropertyNames.Count > 0).OrderBy(etf => etf.Name));

              _relationshipTypeFilters.AddRange(newRelationshipTypeFilters.OrderBy(etf => etf.Name));

              // A group with no children is left out; with no entity types only the relationship
              // group is listed, and an empty data model leaves both group lists empty.
              if (entityTypeAllGroup.Children.Count > 0)
                _allTypeFilters.Add(entityTypeAllGroup);

              if (entityTypeTimeEventsGroup.Children.Count > 0)
                _timeEventsTypeFilters.Add(entityTypeTimeEventsGroup);

              if (relationshipTypeAllGroup.Children.Count > 0)
                _allTypeFilters.Add(relationshipTypeAllGroup);

              if (relationshipTypeTimeEventsGroup.Children.Count > 0)
                _timeEventsTypeFilters.Add(relationshipTypeTimeEventsGroup);
            }

            //Refresh the available options in the relationship cost property
            var currentCostPropertyName = string.Empty;
            // Without validation or without a configuration the name stays empty, and the
            // placeholder entry is selected below.
            if (validateConfiguration && _currentConfiguration != null)
            {
              currentCostPropertyName = _currentConfiguration.RelationshipCostProperty;
            }

            // Called outside the _costPropertiesSync lock here; the method takes that lock itself.
            RefreshAvailableRelationshipCostProperties(currentCostPropertyName);

            if (!string.IsNullOrEmpty(currentCostPropertyName))
            {
              lock (_costPropertiesSync)
              {
                // The refresh just above adds currentCostPropertyName to the options when it is
                // missing, so this exact-name lookup finds it.
                CurrentRelationshipCostProperty = _availableRelationshipCostProperties.FirstOrDefault(cp => cp.Name == currentCostPropertyName);
              }
            }
            else
            {
              lock (_costPropertiesSync)
              {
                // Selects the placeholder entry that the refresh inserts at index 0.
                CurrentRelationshipCostProperty = _availableRelationshipCostProperties.FirstOrDefault(cp => cp.Name == Properties.Resources.Ffp_NoPropertySelectionCaption);
              }
            }
          },
          System.Windows.Threading.DispatcherPriority.Normal);

        // Valid names are recorded after the UI update, under the lock the selection retrieval
        // methods take when copying these lists.
        lock (_typeFilterLock)
        {
          _validEntityTypeNames.Clear();
          _validEntityTypeNames.AddRange(entityTypes.Keys);

          _validRelationshipTypeNames.Clear();
          _validRelationshipTypeNames.AddRange(relationshipTypes.Keys);
        }

        if (validateConfiguration && _currentConfiguration != null)
        {
          // Receives copies of the key lists in dictionary enumeration order.
          _currentConfiguration.ValidateConfiguration(entityTypes.Keys.ToList(), relationshipTypes.Keys.ToList());
        }
      }
    }

    /// <summary>
    /// Rebuilds the cost property options from the names gathered from the data model, adding
    /// currentProperty when it is not among them and flagging that extra entry with
    /// SetNotInDataModelWarning. The options are sorted by name, and a placeholder for no property
    /// is placed first.
    /// </summary>
    private void RefreshAvailableRelationshipCostProperties(string currentProperty)
    {
      lock (_costPropertiesSync)
      {
        _availableRelationshipCostProperties.Clear();
        var namesToUse = _availableRelationshipCostPropertyNames.ToList();
        if (!string.IsNullOrEmpty(currentProperty))
        {
          // This check is ordinal and case-sensitive, unlike the case-insensitive dedupe used
          // while collecting names: with names ["Weight"] and currentProperty "weight", both
          // entries appear and "weight" gets the warning.
          if (!namesToUse.Any((name) => string.Equals(name, currentProperty)))
          {
            namesToUse.Add(currentProperty);
          }
        }
        foreach (var availablePropName in namesToUse.OrderBy((prop) => prop))
        {
          var newCostProp = new CentralityPropertyInfo()
          {
            Name = availablePropName,
          };

          // List.Contains also compares case-sensitively, so only the added current name can fail
          // this test.
          if (!_availableRelationshipCostPropertyNames.Contains(availablePropName))
          {
            newCostProp.SetNotInDataModelWarning();
          }

          _availableRelationshipCostProperties.Add(newCostProp);
        }

        var noPropSelectedCostProp = new CentralityPropertyInfo()
        {
          Name = Properties.Resources.Ffp_NoPropertySelectionCaption,
        };

        // Inserted after sorting so the placeholder stays first whatever its caption sorts as.
        _availableRelationshipCostProperties.Insert(0, noPropSelectedCostProp);
      }
    }

    /// <summary>
    /// Assigning the predicate on the dispatcher makes the WPF collection view re-run it over its
    /// items; when no view has been set, nothing happens.
    /// </summary>
    private void ApplyEntityTypesFilter()
    {
      Application.Current.Dispatcher.InvokeAsync(
        () =>
        {
          if (_entityTypeFilterView != null)
          {
            _entityTypeFilterView.Filter = FilterEntityTypes;
          }
        });
    }

    /// <summary>
    /// Same pattern as ApplyEntityTypesFilter, for the relationship type view and its search term.
    /// </summary>
    private void ApplyRelationshipTypesFilter()
    {
      Application.Current.Dispatcher.InvokeAsync(
        () =>
        {
          if (_relationshipTypeFilterView != null)
          {
            _relationshipTypeFilterView.Filter = FilterRelationshipTypes;
          }
        });
    }

    /// <summary>
    /// Passes the current search term to each group in the all-types list; this runs on the calling
    /// thread under _typeFilterLock rather than through the dispatcher.
    /// </summary>
    private void ApplyAllTypesFilter()
    {
      lock (_typeFilterLock)
      {
        foreach (var group in _allTypeFilters)
        {
          group.UpdateFilter(_allTypesSearchTerm);
        }
      }
    }

    /// <summary>
    /// Same pattern as ApplyEntityTypesFilter, for the misc type view and its search term.
    /// </summary>
    private void ApplyMiscTypesFilter()
    {
      Application.Current.Dispatcher.InvokeAsync(
        () =>
        {
          if (_miscTypeFilterView != null)
          {
            _miscTypeFilterView.Filter = FilterMiscTypes;
          }
        });
    }

    /// <summary>
    /// Same as ApplyAllTypesFilter, for the time-events groups and their own search term.
    /// </summary>
    private void ApplyTimeEventsTypesFilter()
    {
      lock (_typeFilterLock)
      {
        foreach (var group in _timeEventsTypeFilters)
        {
          group.UpdateFilter(_timeEventsTypesSearchTerm);
        }
      }
    }

    /// <summary>
    /// Shown sections share the remaining height by star weight: path filters get 2 and the others
    /// 1, so with source, target and path filters shown and the rest hidden, path filters take half
    /// the space. Hidden sections use Auto and take only the height their content needs.
    /// </summary>
    private void CalculateUISizes()
    {
      if (_showSourceEntities)
      {
        this.SourceEntitiesSize = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
      }
      else
      {
        this.SourceEntitiesSize = System.Windows.GridLength.Auto;
      }

      if (_showTargetEntities)
      {
        this.TargetEntitiesSize = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
      }
      else
      {
        this.TargetEntitiesSize = System.Windows.GridLength.Auto;
      }

      if (_showPathFilters)
      {
        this.PathFiltersSize = new System.Windows.GridLength(2, System.Windows.GridUnitType.Star);
      }
      else
      {
        this.PathFiltersSize = System.Windows.GridLength.Auto;
      }

      if (_showTraversalDirections)
      {
        this.TraversalDirectionsSize = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
      }
      else
      {
        this.TraversalDirectionsSize = System.Windows.GridLength.Auto;
      }

      // The relationship cost row is Auto in both branches, so its visibility flag does not change
      // its size.
      if (_showRelationshipCost)
      {
        this.RelationshipCostSize = System.Windows.GridLength.Auto;
      }
      else
      {
        this.RelationshipCostSize = System.Windows.GridLength.Auto;
      }

      if (_showSettings)
      {
        this.SettingsSize = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
      }
      else
      {
        this.SettingsSize = System.Windows.GridLength.Auto;
      }
    }

    /// <summary>
    /// Reads the active link chart's selection on the QueuedTask worker, keeps only types that the
    /// current retrieval mode gathers and that exist in the data model, then issues an entity
    /// query, a relationship query, or both.
    /// </summary>
    private async Task RetrieveSelectionFromLinkChartAsync()
    {
      var selectedEntities = new Dictionary<string, List<long>>();
      var selectedRelationships = new Dictionary<string, List<long>>();

      List<string> validEntityTypeNames;
      List<string> validRelationshipTypeNames;

      // Copies are taken under the lock so the worker can check names without holding it while a
      // refresh replaces the lists.
      lock (_typeFilterLock)
      {
        validEntityTypeNames = _validEntityTypeNames.ToList();
        validRelationshipTypeNames = _validRelationshipTypeNames.ToList();
      }

      await QueuedTask.Run(() =>
      {
        try
        {
          var linkChartService = KnowledgeGraphModule.KnowledgeLinkChartService;

          LinkChartRef activeLinkChart = _currentLinkChart.ToLinkChartStruct();
          // The results are parallel arrays: resultTypes, resultTypeNames and resultCounts hold
          // one entry per type, while resultOIDs is one flat list with each type's OIDs stored
          // consecutively in the same order.
          linkChartService.GetLinkChartSelection(ref activeLinkChart, out long[] resultTypes, out string[] resultTypeNames, out long[] resultCounts, out long[] resultOIDs);

          //Iterate results and split them into entity and relationship chart result data
          //Result types are reported as numbers: 0 for entities, 1 for relationships
          var offsetIndex = 0L;
          // offsetIndex walks resultOIDs: with names ["A","B"] and counts [2,3], A takes OIDs 0
          // and 1 and B takes 2 to 4. The last branch advances offsetIndex by each skipped type's
          // count so later types stay aligned.
          for (var i = 0; i < resultTypeNames.Length; i++)
          {
            var resultTypeName = resultTypeNames[i];
            var isEnitityType = resultTypes[i] == 0;
            var isRelationshipType = resultTypes[i] == 1;
            // Entity results are kept for every mode that gathers entities, and only for type
            // names in the current data model.
            if ((_selectionRetrievalMode == SelectionRetrievalMode.SourceEntities ||
                _selectionRetrievalMode == SelectionRetrievalMode.DestinationEntities ||
                _selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntities ||
                _selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntitiesAndRelationships) &&
                isEnitityType && validEntityTypeNames.Contains(resultTypeName))
            {
              // If a type name repeats, its OIDs are appended to the list created on first sight.
              if (!selectedEntities.ContainsKey(resultTypeName))
              {
                selectedEntities.Add(resultTypeName, new List<long>());
              }

              var countForType = resultCounts[i];
              for (var idIndex = 0L; idIndex < countForType; idIndex++)
              {
                var id = resultOIDs[offsetIndex];
                selectedEntities[resultTypeName].Add(id);
                offsetIndex++;
              }
            }
            else if ((_selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntitiesAndRelationships ||
                      _selectionRetrievalMode == SelectionRetrievalMode.PathFilterRelationships) &&
                isRelationshipType && validRelationshipTypeNames.Contains(resultTypeName))
            {
              // In PathFilterEntitiesAndRelationships mode both branches apply, and resultTypes
              // decides which one runs.
              if (!selectedRelationships.ContainsKey(resultTypeName))
              {
                selectedRelationships.Add(resultTypeName, new List<long>());
              }

              var countForType = resultCounts[i];
              for (var idIndex = 0L; idIndex < countForType; idIndex++)
              {
                var id = resultOIDs[offsetIndex];
                selectedRelationships[resultTypeName].Add(id);
                offsetIndex++;
              }
            }
            else
            {
              offsetIndex += resultCounts[i];
            }
          }

          // Both query states share one QueryDetails, so each completion flag set below is visible
          // to both.
          var queryDetails = new QueryDetails();
          var entityQueryState = new QueryState()
          {
            IsEntityQuery = true,
            QueryDetails = queryDetails,
          };
          var relationshipQueryState = new QueryState()
          {
            QueryDetails = queryDetails,
          };

          var isEntitiesSearch = false;
          var isRelationshipsSearch = false;
          // A side with nothing selected is marked complete up front, since no query is issued for
          // it.
          if (selectedEntities.Count > 0)
          {
            isEntitiesSearch = true;
          }
          else
          {
            queryDetails.EntityQueryComplete = true;
          }

          if (selectedRelationships.Count > 0)
          {
            isRelationshipsSearch = true;
          }
          else
          {
            queryDetails.RelationshipQueryComplete = true;
          }

          // Selected OIDs are converted with the data connection's XML into the type-to-ID
          // dictionary that GetEntitiesOrRelationships takes; its boolean argument picks entities
          // (true) or relationships (false).
          var dataConnXml = _queryHelper.DataConnection.ToXml();
          if (isEntitiesSearch)
          {
            var convertedIDDict = KnowledgeGraphModule.ConvertTypeOIDDict_to_TypeIDDict(dataConnXml, selectedEntities);
            _queryHelper.GetEntitiesOrRelationships(convertedIDDict, true, entityQueryState);
          }

          if (isRelationshipsSearch)
          {
            var convertedIDDict = KnowledgeGraphModule.ConvertTypeOIDDict_to_TypeIDDict(dataConnXml, selectedRelationships);
            _queryHelper.GetEntitiesOrRelationships(convertedIDDict, false, relationshipQueryState);
          }

          // Busy state is cleared here only when no query was issued; otherwise this method leaves
          // it set.
          if (!isEntitiesSearch && !isRelationshipsSearch)
          {
            SetBusyState(false, string.Empty);
          }
        }
        catch (Exception ex)
        {
          // Any exception clears the busy state and is only traced, so the awaiting caller sees no
          // exception.
          SetBusyState(false, string.Empty);
          System.Diagnostics.Trace.WriteLine("Failed to retrieve selection from current link chart " + ex.Message);
        }
      });
    }

    /// <summary>
    /// Adds selected investigation items to the configuration as instance-mode entries, using the
    /// active investigation's selection when no items are passed. With neither, it only clears the
    /// busy state. The branch taken depends on _selectionRetrievalMode, and items whose type is not
    /// in the current data model are ignored.
    /// </summary>
    private void RetrieveSelectionFromInvestigation(IEnumerable<QueryResultValue_SelectableObject> items = null)
    {
      items ??= _activeInvestigation?.SelectedItemsInView;
      List<string> validEntityTypeNames;
      List<string> validRelationshipTypeNames;

      lock (_typeFilterLock)
      {
        validEntityTypeNames = _validEntityTypeNames.ToList();
        validRelationshipTypeNames = _validRelationshipTypeNames.ToList();
      }

      if (items != null)
      {
        // ToList takes a snapshot of the sequence before the configuration is changed inside the
        // loop.
        foreach (QueryResultValue_SelectableObject selectedItemObject in items.ToList())
        {
          // Only named objects carry the type, OID and display value used below; other selectable
          // results are skipped.
          QueryResultValue_NamedObject selectedItem = selectedItemObject as QueryResultValue_NamedObject;
          if (selectedItem != null)
          {
            if (_selectionRetrievalMode == SelectionRetrievalMode.SourceEntities && selectedItem.Dataset == KnowledgeGraphItemType.Entity && validEntityTypeNames.Contains(selectedItem.Type))
            {
              // An item is skipped when the same type and OID already exist as an instance-mode
              // source; entries with that OID in type or search mode do not count.
              var alreadyExists = _currentConfiguration.GetSourceEntityExists(
                (ent) =>
                {
                  return ent.Type == selectedItem.Type && ent.OId == selectedItem.ObjectID && ent.IsInInstanceMode;
                });

              if (!alreadyExists)
              {
                var newModel = new FilteredFindPaths.EntityInfoModel(_workspaceConnection)
                {
                  Type = selectedItem.Type,
                  DisplayName = selectedItem.DisplayExpressionValue,
                  Id = selectedItem.ID,
                  OId = selectedItem.ObjectID,
                  IsInSearchMode = false,
                  IsInTypeMode = false,
                  IsInInstanceMode = true,
                  IsTypeEditable = false,
                  IsNameEditable = false,
                  IsSourceEntity = true,
                };

                _currentConfiguration.AddSourceEntity(newModel);
                // Only source and target additions set AddedItem; path filter additions below do
                // not.
                AddedItem = newModel;
              }
            }
            else if (_selectionRetrievalMode == SelectionRetrievalMode.DestinationEntities && selectedItem.Dataset == KnowledgeGraphItemType.Entity && validEntityTypeNames.Contains(selectedItem.Type))
            {
              var alreadyExists = _currentConfiguration.GetTargetEntityExists(
                (ent) => ent.Type == selectedItem.Type && ent.OId == selectedItem.ObjectID && ent.IsInInstanceMode);

              if (!alreadyExists)
              {
                var newModel = new FilteredFindPaths.EntityInfoModel(_workspaceConnection)
                {
                  Type = selectedItem.Type,
                  DisplayName = selectedItem.DisplayExpressionValue,
                  Id = selectedItem.ID,
                  OId = selectedItem.ObjectID,
                  IsInSearchMode = false,
                  IsInTypeMode = false,
                  IsInInstanceMode = true,
                  IsTypeEditable = false,
                  IsNameEditable = false,
                  IsSourceEntity = false,
                };

                _currentConfiguration.AddTargetEntity(newModel);
                AddedItem = newModel;
              }
            }
            else if ((_selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntities || _selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntitiesAndRelationships) &&
                     selectedItem.Dataset == KnowledgeGraphItemType.Entity && validEntityTypeNames.Contains(selectedItem.Type))
            {
              // Duplicates are checked within the current path filter group only, so the same
              // instance can appear in different groups.
              var exists = _currentConfiguration.GetPathFilterExists((pf) =>
              {
                return (pf.ItemType == ItemType.Entity && pf.Type == selectedItem.Type && pf.OId == selectedItem.ObjectID &&
                  pf.IsInInstanceMode && pf.FilterType == _currentPathFilterGroup);
              });

              if (!exists)
              {
                var newModel = new PathFilterInfoModel(_workspaceConnection)
                {
                  ItemType = ItemType.Entity,
                  Type = selectedItem.Type,
                  DisplayName = selectedItem.DisplayExpressionValue,
                  Id = selectedItem.ID,
                  OId = selectedItem.ObjectID,
                  IsInSearchMode = false,
                  IsInTypeMode = false,
                  IsInInstanceMode = true,
                  IsTypeEditable = false,
                  IsNameEditable = false,
                  FilterType = _currentPathFilterGroup,
                };
                // Subscribed so that changes to the new path filter reach
                // PathFilter_PropertyChanged.
                newModel.PropertyChanged += PathFilter_PropertyChanged;
                _currentConfiguration.AddPathFilter(newModel);
              }
            }
            else if (_selectionRetrievalMode == SelectionRetrievalMode.PathFilterEntitiesAndRelationships || _selectionRetrievalMode == SelectionRetrievalMode.PathFilterRelationships)
            {
              // Valid entities in PathFilterEntitiesAndRelationships mode are taken by the branch
              // above; entity items that fail it land here and are dropped by this relationship
              // test.
              if (selectedItem.Dataset == KnowledgeGraphItemType.Relationship && validRelationshipTypeNames.Contains(selectedItem.Type))
              {
                var exists = _currentConfiguration.GetPathFilterExists((pf) =>
                {
                  return (pf.ItemType == ItemType.Relationship && pf.Type == selectedItem.Type && pf.OId == selectedItem.ObjectID &&
                    pf.IsInInstanceMode && pf.FilterType == _currentPathFilterGroup);
                });

                if (!exists)
                {
                  var newModel = new PathFilterInfoModel(_workspaceConnection)
                  {
                    ItemType = ItemType.Relationship,
                    Type = selectedItem.Type,
                    DisplayName = selectedItem.DisplayExpressionValue,
                    Id = selectedItem.ID,
                    OId = selectedItem.ObjectID,
                    IsInSearchMode = false,
                    IsInTypeMode = false,
                    IsInInstanceMode = true,
                    IsTypeEditable = false,
                    IsNameEditable = false,
                    FilterType = _currentPathFilterGroup,
                  };
                  newModel.PropertyChanged += PathFilter_PropertyChanged;
                  _currentConfiguration.AddPathFilter(newModel);
                }
              }
            }
          }
        }

        // Re-evaluated only when there were items to process.
        CheckCanExecuteFilteredFindPathCommand();
      }
      SetBusyState(false, string.Empty);
    }

    private void SetBusyState(bool isBusy, string busyMessage)
    {
      // The backing field is set directly, so the IsBusy notification is raised by hand after
      // BusyMessage is updated.
      _isBusy = isBusy;
      BusyMessage = busyMessage;
      NotifyPropertyChanged("IsBusy");
    }

    /// <summary>
    /// Filter predicate for the entity type view: a null or empty search term passes every item;
    /// otherwise a case-insensitive substring test applies, so "per" matches "Person". The cast
    /// throws if the view holds anything other than TypeFilterInfoModel.
    /// </summary>
    private bool FilterEntityTypes(object obj)
    {
      var result = true;
      var typeFilterInfo = (TypeFilterInfoModel)obj;
      if (!String.IsNullOrEmpty(_entityTypesSearchTerm))
      {
        result = typeFilterInfo.Name.ToLower().Contains(_entityTypesSearchTerm.ToLower());
      }
      return result;
    }

    /// <summary>
    /// Same test as FilterEntityTypes, against the relationship search term.
    /// </summary>
    private bool FilterRelationshipTypes(object obj)
    {
      var result = true;
      var typeFilterInfo = (TypeFilterInfoModel)obj;
      if (!String.IsNullOrEmpty(_relationshipTypesSearchTerm))
      {
        result = typeFilterInfo.Name.ToLower().Contains(_relationshipTypesSearchTerm.ToLower());
      }
      return result;
    }

    /// <summary>
    /// Same test as FilterEntityTypes, against the misc search term.
    /// </summary>
    private bool FilterMiscTypes(object obj)
    {
      var result = true;
      var typeFilterInfo = (TypeFilterInfoModel)obj;
      if (!String.IsNullOrEmpty(_miscTypesSearchTerm))
      {
        result = typeFilterInfo.Name.ToLower().Contains(_miscTypesSearchTerm.ToLower());
      }
      return result;
    }
  }
}
