/*
 * Builds the aggregated details shown for the current selection of entity types and relationship
 * groups, and creates relationship types from a dialog. OrganizeDetails gathers property, index
 * and endpoint lists from the selected items. When more than one item is selected, it keeps only
 * the entries of the first item that match in every other item and links those matches onto them.
 * It then refills the bound collections and shows the endpoints page only when the selection holds
 * relationship groups alone. CreateRelationshipTypeFromDialog merges the dialog result into a
 * relationship type group found by case-insensitive name, or into a new group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.KnowledgeGraph;
using Microsoft.Win32;
using ArcGIS.Desktop.Mapping;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  public partial class DataModelDesignerViewModel : ViewStatePane, IContentsProvider, ISupportGraphControlCommands, IKnowledgeGraphDataModelPane
  {
    #region Aggregated Details view methods
    // pre-condition: selectionLists must be a list of all selected entity or relationship lists of task at hand (index filter evaluation)
    private List<TypeIndexInfo> GetSelectedIndexesListsIntersection(List<List<TypeIndexInfo>> selectionLists)
    {
      // Returns the entries common to all lists, in the first list's order, compared with
      // TypeIndexEqualityComparer. For example, [A,B,C], [B,C] and [C,D] give [B,C] and then [C].
      // The loop stops once the result is empty. One list is copied, and no lists give an empty
      // result.
      List<TypeIndexInfo> selectedIndexes = new List<TypeIndexInfo>();
      if (selectionLists.Count > 1)
      {
        selectedIndexes = selectionLists[0];
        for (int i = 1; i < selectionLists.Count; i++)
        {
          selectedIndexes = selectedIndexes.Intersect(selectionLists[i], new TypeIndexEqualityComparer()).ToList();
          if (selectedIndexes.Count == 0)
            break;
        }
      }
      else if (selectionLists.Count == 1)
      {
        selectedIndexes.AddRange(selectionLists[0]);
      }
      return selectedIndexes;
    }

    /// <summary>
    /// Same intersection as the index version, but relationship types are compared with
    /// RelationshipTypeEqualityComparer.
    /// </summary>
    private List<RelationshipTypeInfo> GetSelectedRelationshipTypesListsIntersection(List<List<RelationshipTypeInfo>> selectionLists)
    {
      List<RelationshipTypeInfo> selectedRelationships = new List<RelationshipTypeInfo>();
      if (selectionLists.Count > 1)
      {
        selectedRelationships = selectionLists[0];
        for (int i = 1; i < selectionLists.Count; i++)
        {
          selectedRelationships = selectedRelationships.Intersect(selectionLists[i], new RelationshipTypeEqualityComparer()).ToList();
          if (selectedRelationships.Count == 0)
            break;
        }
      }
      else if (selectionLists.Count == 1)
      {
        selectedRelationships.AddRange(selectionLists[0]);
      }
      return selectedRelationships;
    }

    private void OrganizeDetails()
    {
      // Counts both kinds together, so one entity plus one relationship group is already a
      // multi-selection.
      bool multiSelection = _selectedEntities.Count + _selectedRelationshipGroups.Count > 1;

      // The endpoints page is added only when relationship groups are selected and no entities
      // are. An empty selection takes the other branch.
      if (_selectedEntities.Count == 0 & _selectedRelationshipGroups.Count > 0)
      {
        if (!_detailsPages.Contains(_endpointsPage))
          _detailsPages.Add(_endpointsPage);
      }
      else
      {
        // When the selected page index is 2, it is set back to 0 before the endpoints page is
        // removed.
        if (this.SelectedDetailsPage == 2)
          this.SelectedDetailsPage = 0;

        if (_detailsPages.Contains(_endpointsPage))
          _detailsPages.Remove(_endpointsPage);
      }

      List<List<TypePropertyInfo>> selectedPropertyLists = _selectedEntities.Select(se => se.Properties.ToList()).ToList();
      selectedPropertyLists.AddRange(_selectedRelationshipGroups.Select(sr => sr.Properties.ToList()).ToList());

      // Runs before any AddAggregatedProperties call below, for this selection.
      _currentConfiguration.CleanupAggregatedProperties();

      List<TypePropertyInfo> newAggregatedProperties = new List<TypePropertyInfo>();
      if (!multiSelection)
      {
        // With one item, all of its properties are shown. With nothing selected, the lists are
        // empty and so is the result.
        newAggregatedProperties.AddRange(selectedPropertyLists.SelectMany(pl => pl));
      }
      else if (selectedPropertyLists.Count > 0)
      {
        // Each property of the first selected item is kept only if every other non-null list holds
        // a property that Equals it. For example, if the first item has Name and Age and the
        // second has only Name, Name is kept with the second item's Name attached, and Age is
        // dropped.
        foreach (TypePropertyInfo sourceProperty in selectedPropertyLists[0])
        {
          List<TypePropertyInfo> aggregatedProperties = new List<TypePropertyInfo>();

          for (int i = 1; i < selectedPropertyLists.Count; i++)
          {
            if (selectedPropertyLists[i] != null)
            {
              TypePropertyInfo p = selectedPropertyLists[i].FirstOrDefault(prop => prop.Equals(sourceProperty));
              if (p == null)
              {
                // A single missing match discards the matches collected so far, so the source
                // property is left out.
                aggregatedProperties.Clear();
                break;
              }
              else
                aggregatedProperties.Add(p);
            }
          }

          if (aggregatedProperties.Count > 0)
          {
            sourceProperty.AddAggregatedProperties(aggregatedProperties);
            newAggregatedProperties.Add(sourceProperty);
          }
        }
      }

      // The property collection is cleared and refilled between the off and on calls of
      // ManageTypePropertyChangeNotification.
      this.ManageTypePropertyChangeNotification(false);
      _typeProperties.Clear();
      _typeProperties.AddRange(newAggregatedProperties);
      this.ManageTypePropertyChangeNotification(true);

      // Indexes go through the same first-item matching as properties, using Equals.
      List<List<TypeIndexInfo>> selectedIndexLists = _selectedEntities.Select(se => se.Indexes.ToList()).ToList();
      selectedIndexLists.AddRange(_selectedRelationshipGroups.Select(sr => sr.Indexes.ToList()).ToList());

      _currentConfiguration.CleanupAggregatedIndexes();

      List<TypeIndexInfo> newAggregatedIndexes = new List<TypeIndexInfo>();
      if (!multiSelection)
      {
        newAggregatedIndexes.AddRange(selectedIndexLists.SelectMany(il => il));
      }
      else if (selectedIndexLists.Count > 0)
      {
        foreach (TypeIndexInfo sourceIndex in selectedIndexLists[0])
        {
          List<TypeIndexInfo> aggregatedIndexes = new List<TypeIndexInfo>();

          for (int i = 1; i < selectedIndexLists.Count; i++)
          {
            if (selectedIndexLists[i] != null)
            {
              TypeIndexInfo idx = selectedIndexLists[i].FirstOrDefault(idx => idx.Equals(sourceIndex));
              if (idx == null)
              {
                aggregatedIndexes.Clear();
                break;
              }
              else
                aggregatedIndexes.Add(idx);
            }
          }

          if (aggregatedIndexes.Count > 0)
          {
            sourceIndex.AddAggregatedIndexes(aggregatedIndexes);
            newAggregatedIndexes.Add(sourceIndex);
          }
        }
      }

      this.ManageTypeIndexChangeNotification(false);
      _typeIndexes.Clear();
      _typeIndexes.AddRange(newAggregatedIndexes);
      this.ManageTypeIndexChangeNotification(true);

      // Endpoints come only from relationship groups. With one entity and one group selected,
      // there is a single list, and the multi-selection loop never finds a second list, so no
      // endpoints are shown.
      List<List<RelationshipTypeInfo>> selectedEndpointLists = _selectedRelationshipGroups.Select(sr => sr.Relationships.ToList()).ToList();

      _currentConfiguration.CleanupAggregatedRelationships();

      List<RelationshipTypeInfo> newAggregatedEndpoints = new List<RelationshipTypeInfo>();
      if (!multiSelection)
      {
        // With one group selected, all of its relationships except orphaned ones are shown.
        newAggregatedEndpoints.AddRange(selectedEndpointLists.SelectMany(el => el).Where(ep => ep.IsOrphaned == false));
      }
      else if (selectedEndpointLists.Count > 0)
      {
        foreach (RelationshipTypeInfo sourceEndpoint in selectedEndpointLists[0])
        {
          List<RelationshipTypeInfo> aggregatedEndpoints = new List<RelationshipTypeInfo>();

          for (int i = 1; i < selectedEndpointLists.Count; i++)
          {
            if (selectedEndpointLists[i] != null)
            {
              // Endpoints match when they have the same origin and destination entity type
              // objects, compared with == rather than Equals.
              RelationshipTypeInfo ep = selectedEndpointLists[i].FirstOrDefault(ep => ep.OriginEntityType == sourceEndpoint.OriginEntityType && ep.DestinationEntityType == sourceEndpoint.DestinationEntityType);
              if (ep == null)
              {
                aggregatedEndpoints.Clear();
                break;
              }
              else
                aggregatedEndpoints.Add(ep);
            }
          }

          // A matched endpoint is still left out if the first group's endpoint is orphaned.
          if (aggregatedEndpoints.Count > 0 && sourceEndpoint.IsOrphaned == false)
          {
            sourceEndpoint.AddAggregatedRelationships(aggregatedEndpoints);
            newAggregatedEndpoints.Add(sourceEndpoint);
          }

        }
      }

      _typeEndpoints.Clear();
      _typeEndpoints.AddRange(newAggregatedEndpoints);
    }
    #endregion

    #region New Type dialogs handling methods

    /// <summary>
    /// The optional arguments preset the dialog. The method returns null when the dialog is not
    /// confirmed, or when the group already contains an equal relationship.
    /// </summary>
    private RelationshipTypeInfo CreateRelationshipTypeFromDialog(EntityTypeInfo originEntity = null,
                                                                  EntityTypeInfo destinationEntity = null,
                                                                  string relationshipTypeName = null)
    {

      RelationshipTypeInfo new_endpoint = null;
      List<EntityTypeInfo> entityTypes = new List<EntityTypeInfo>();
      // The dialog receives every entity type and the distinct names of all relationship type
      // groups.
      entityTypes.AddRange(_currentConfiguration.QueryEntityTypes(ent => true));
      List<string> relationshipTypeGroupNames = new List<string>();
      relationshipTypeGroupNames.AddRange(_currentConfiguration.QueryRelationshipTypeGroups(rg => true).Select(rg => rg.Name).Distinct());
      ManageRelationshipTypeViewModel typeDialog = new ManageRelationshipTypeViewModel(null, entityTypes, relationshipTypeGroupNames, _documentTypeName, _hasDocumentTypeName, originEntity, destinationEntity, relationshipTypeName);
      DialogManager.ShowDialog(typeDialog);
      if (typeDialog.DialogResult == true)
      {
        // The name counts as new only if no existing group name matches it, ignoring case under
        // the current culture. This flag sets IsNew on the endpoint and on any group created
        // below.
        bool new_relationshipTypeGroupName = !relationshipTypeGroupNames.Contains(typeDialog.RelationshipTypeName, StringComparer.CurrentCultureIgnoreCase);

        new_endpoint = new RelationshipTypeInfo()
        {
          IsNew = new_relationshipTypeGroupName,
          OriginEntityTypeId = typeDialog.OriginEntity.Id,
          OriginEntityType = typeDialog.OriginEntity,
          Name = typeDialog.RelationshipTypeName,
          DestinationEntityTypeId = typeDialog.DestinationEntity.Id,
          DestinationEntityType = typeDialog.DestinationEntity,
          HasActualEndpoints = false
        };

        // The group lookup ignores case under the current culture, like the new-name check above.
        RelationshipTypeGroupInfo rtg = _currentConfiguration.QueryRelationshipTypeGroup(grp => string.Equals(grp.Name, new_endpoint.Name, StringComparison.CurrentCultureIgnoreCase));
        if (rtg != null)
        {
          // The group's own spelling is used. For example, typing "worksfor" when the group
          // "WorksFor" exists gives the endpoint the name "WorksFor".
          new_endpoint.Name = rtg.Name;
          // If the group already holds this relationship, the result becomes null, and nothing is
          // added or counted as a change.
          if (rtg.ContainsRelationship(new_endpoint) == false)
          {
            // Adding may return an orphaned endpoint. That endpoint is removed from the
            // configuration, and the graph control, when a callback is set, is told to remove its
            // edge.
            RelationshipTypeInfo orphanedEP = rtg.AddRelationship(new_endpoint);
            if (orphanedEP != null)
            {
              _currentConfiguration.RemoveRelationshipType(orphanedEP);
              _graphControlCallback?.Invoke(DataModelling.GraphControlCommand.RemoveOrphanedEdge, orphanedEP);
            }
          }
          else
            new_endpoint = null;
        }
        else
        {
          // System properties and indexes are created only when the name was not found among the
          // existing group names.
          rtg = new RelationshipTypeGroupInfo(new_endpoint.Name);
          rtg.IsNew = new_relationshipTypeGroupName;
          rtg.AddRelationship(new_endpoint);
          if (new_relationshipTypeGroupName)
          {
            CreateSystemProperties(rtg, false, SupportedMitaDorType.None);
            CreateSystemIndexes(rtg, false);
          }

          _currentConfiguration.AddRelationshipTypeGroup(rtg);
        }

        // Only a relationship that was actually added is registered. Then StatisticsMessage is
        // raised and the configuration is marked as changed.
        if (new_endpoint != null)
        {
          // add it to the current configuration
          _currentConfiguration.AddRelationshipType(new_endpoint);
          this.NotifyPropertyChanged("StatisticsMessage");
          _currentConfiguration.HasChanges = true;
        }
      }

      return new_endpoint;
    }

    #endregion
  }
}
