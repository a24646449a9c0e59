/*
 * Deletes or marks as deleted the selected entity nodes and relationship edges of a yWorks
 * GraphControl, and can reverse the deleted flag. DeleteSelection works in phases: it flags
 * selected entities and removes new ones from the graph, then (for real deletion) widens the edge
 * list to every edge between the endpoints of selected relationships, then removes or restyles
 * each edge, and finally sweeps the edges of deleted entities. Grouped edges, tagged
 * ConnectedEntityMemberInfo, are handled by HandleGroupedEdgesDeletion, which detaches
 * relationships from the shared _connectedNodes records and reports which records changed. Each
 * changed record then has its bridged edges rebuilt, and ItemRemovedCommand is notified for each
 * item processed. UndoDeleteSelection only clears IsDeleted on the selected items, and only when a
 * relationship's endpoint entities are not themselves deleted.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools;
using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Thread = System.Threading.Thread;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Events;
using yWorks.Graph.GraphBuilderSupport;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Layout;
using yWorks.Layout.Grouping;
using yWorks.Layout.Organic;
using yWorks.Layout.Orthogonal;
using yWorks.Layout.Tree;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
  public partial class GraphControlViewModelBehavior : Behavior<GraphControl>
  {
    #region Delete and Undo Delete

    /// <summary>
    /// When performDeletion is false, relationship types are not flagged IsDeleted and
    /// system-maintained relationships pass the filters. No extra edges are gathered between
    /// endpoints. Entities are still flagged IsDeleted either way.
    /// </summary>
    private void DeleteSelection(bool performDeletion)
    {
      // Both flags are class state read outside this method; _isDeletingSelection is cleared again
      // just before bridged edges are rebuilt at the end.
      _isDeletingSelection = true;
      _isRemovingSelection = !performDeletion;

      // The selection is copied to lists because nodes and edges are removed from the graph during
      // the loops, and selectedEdges is later extended with extra edges.
      var selectedNodes = AssociatedObject.Selection.SelectedNodes.ToList();
      var selectedEdges = AssociatedObject.Selection.SelectedEdges.ToList();
      // Collects edges touching deleted new entities (step 1) and edges between endpoints of
      // selected relationships (step 2); they join selectedEdges only when performDeletion is
      // true.
      var checkedEdges = new List<IEdge>();
      var deletedEntities = new List<EntityTypeInfo>();
      //step 1  remove nodes (this will take care of their edges)
      foreach (var node in selectedNodes)
      {
        // Nodes without an EntityTypeInfo tag and system-maintained entities are skipped entirely:
        // they are neither flagged nor reported to ItemRemovedCommand.
        var targetEntityType = node.Tag as EntityTypeInfo;
        if (targetEntityType != null && !targetEntityType.IsSystemMaintained)
        {
          targetEntityType.IsDeleted = true;
          deletedEntities.Add(targetEntityType);

          // Only new entities leave the graph; existing ones stay as nodes flagged IsDeleted.
          if (targetEntityType.IsNew)
          {
            //remove the edges associated to this node
            foreach (var nodeEdge in AssociatedObject.Graph.Edges.Where(e => (e.SourceNode.Tag as EntityTypeInfo).Id == targetEntityType.Id || (e.TargetNode.Tag as EntityTypeInfo).Id == targetEntityType.Id).ToList())
            {
              // An edge shared by two deleted nodes is visited once, so its relationships are
              // flagged only once.
              if (!checkedEdges.Contains(nodeEdge))
              {
                checkedEdges.Add(nodeEdge);

                // IsAffectedByEntityDeletion lets even a system-maintained relationship pass the
                // removal filter later, and stops it being flagged IsDeleted itself.
                var ownedRelationship = nodeEdge.Tag as RelationshipTypeInfo;
                if (ownedRelationship != null)
                {
                  ownedRelationship.IsAffectedByEntityDeletion = true;
                }
                else
                {
                  // A grouped edge stands for several relationships, so every relationship in its
                  // direction of the parent connection is flagged.
                  var groupedRelationship = nodeEdge.Tag as ConnectedEntityMemberInfo;
                  if (groupedRelationship != null)
                  {
                    if (groupedRelationship.IsForwardConnection)
                    {
                      groupedRelationship.ParentConnection.ForwardRelationships.ForEach(r => r.IsAffectedByEntityDeletion = true);
                    }
                    else
                    {
                      groupedRelationship.ParentConnection.BackwardRelationships.ForEach(r => r.IsAffectedByEntityDeletion = true);
                    }
                  }
                }
              }
            }

            // Removing the node also removes its incident edges from the graph, which is why later
            // Remove calls on those edges sit inside try/catch.
            AssociatedObject.Graph.Remove(node);
            // Detached so a removed entity no longer drives the class's property-change handling.
            targetEntityType.PropertyChanged -= Entity_PropertyChanged;
          }

          // Raised for every flagged entity, whether it was new and removed or only marked
          // deleted.
          if (ItemRemovedCommand != null)
          {
            ItemRemovedCommand.Execute(targetEntityType);
          }
        }
      }

      // The ConnectedEntityInfo records of deleted new entities are dropped by Id; ToList lets the
      // loop remove from _connectedNodes while iterating a copy.
      foreach (var entity in deletedEntities.Where(e => e.IsNew))
      {
        var currentEntityConnectedNodes = _connectedNodes.Where(n => n.Id == entity.Id).ToList();
        foreach (var node in currentEntityConnectedNodes)
        {
          _connectedNodes.Remove(node);
        }
      }

      //step 2  add bridged edges to previous line
      //edges are not deleted in this step, because they may already
      //be missing in a grouped edge
      var modifiedConnectedNodes = new List<ConnectedEntityInfo>();
      // Step 2 widens the edge set only for real deletion.
      if (performDeletion == true)
      {
        foreach (var edge in selectedEdges)
        {
          // For a plain relationship, every edge between its two endpoints in either direction is
          // collected, e.g. selecting A->B also gathers a grouped B->A edge between the same pair.
          var targetRelationshipType = edge.Tag as RelationshipTypeInfo;
          if (targetRelationshipType != null)
          {
            foreach (var groupedEdge in AssociatedObject.Graph.Edges
              .Where(e => ((e.SourceNode.Tag as EntityTypeInfo).Id == targetRelationshipType.OriginEntityTypeId && (e.TargetNode.Tag as EntityTypeInfo).Id == targetRelationshipType.DestinationEntityTypeId)
                || ((e.SourceNode.Tag as EntityTypeInfo).Id == targetRelationshipType.DestinationEntityTypeId && (e.TargetNode.Tag as EntityTypeInfo).Id == targetRelationshipType.OriginEntityTypeId)))
            {
              if (!checkedEdges.Contains(groupedEdge))
              {
                checkedEdges.Add(groupedEdge);
              }
            }
          }
          else
          {
            // For a grouped edge, the same endpoint search runs once per relationship in the
            // edge's direction of its parent connection.
            var selectedGroupedRelationshipConnection = edge.Tag as ConnectedEntityMemberInfo;
            if (selectedGroupedRelationshipConnection != null)
            {
              var groupedRelationshipTypes = new List<RelationshipTypeInfo>();
              if (selectedGroupedRelationshipConnection.IsForwardConnection == true)
              {
                groupedRelationshipTypes.AddRange(selectedGroupedRelationshipConnection.ParentConnection.ForwardRelationships);
              }
              else
              {
                groupedRelationshipTypes.AddRange(selectedGroupedRelationshipConnection.ParentConnection.BackwardRelationships);
              }

              foreach (var groupedRelationshipType in groupedRelationshipTypes)
              {
                foreach (var groupedEdge in AssociatedObject.Graph.Edges
                .Where(e => ((e.SourceNode.Tag as EntityTypeInfo).Id == groupedRelationshipType.OriginEntityTypeId && (e.TargetNode.Tag as EntityTypeInfo).Id == groupedRelationshipType.DestinationEntityTypeId)
                || ((e.SourceNode.Tag as EntityTypeInfo).Id == groupedRelationshipType.DestinationEntityTypeId && (e.TargetNode.Tag as EntityTypeInfo).Id == groupedRelationshipType.OriginEntityTypeId)))
                {
                  if (!checkedEdges.Contains(groupedEdge))
                  {
                    checkedEdges.Add(groupedEdge);
                  }
                }
              }
            }
          }
        }
        //this would remove all temporary edges that have just been created with empty information
        //in case of orphaned edges that are missing endpoint entities, this would remove them with 2 clicks
        //(first when undeleting, second when deleting again).
        foreach (var checkedEdge in checkedEdges)
        {
          // The merged edges are processed in step 3 exactly like directly selected ones.
          if (!selectedEdges.Contains(checkedEdge))
          {
            selectedEdges.Add(checkedEdge);
          }
        }
      }

      //step 3  do the real removal
      foreach (var edge in selectedEdges)
      {
        // Plain relationship edges are handled here; grouped edges go to the else branch.
        var targetRelationshipType = edge.Tag as RelationshipTypeInfo;
        if (targetRelationshipType != null)
        {
          // Passes when the relationship is not system-maintained, when performDeletion is false,
          // or when it was flagged by an entity deletion. A directly selected system-maintained
          // relationship under real deletion is skipped.
          if (targetRelationshipType.IsSystemMaintained == false || performDeletion == false || targetRelationshipType.IsAffectedByEntityDeletion == true)
          {
            // Only relationships deleted directly are flagged IsDeleted; those removed as a side
            // effect of an entity deletion are not.
            if(performDeletion == true && targetRelationshipType.IsAffectedByEntityDeletion == false)
            {
              targetRelationshipType.IsDeleted = true;
            }
            // The flag is consumed here, so later passes treat the relationship normally.
            targetRelationshipType.IsAffectedByEntityDeletion = false;
            // Relationships are detached from the records of both endpoints only when removable:
            // new, or without actual endpoints and neither observed nor orphaned. The same test
            // recurs in every later pass.
            foreach (var connectedNode in _connectedNodes.Where(n => n.Id == targetRelationshipType.OriginEntityTypeId
              || n.Id == targetRelationshipType.DestinationEntityTypeId).ToList())
            {
              if (connectedNode.ForwardRelationships.Contains(targetRelationshipType)
                && (targetRelationshipType.IsNew || (!targetRelationshipType.HasActualEndpoints && !targetRelationshipType.IsObserved && !targetRelationshipType.IsOrphaned)))
              {
                connectedNode.ForwardRelationships.Remove(targetRelationshipType);
                if (!modifiedConnectedNodes.Contains(connectedNode))
                {
                  modifiedConnectedNodes.Add(connectedNode);
                }
              }
              if (connectedNode.BackwardRelationships.Contains(targetRelationshipType)
                && (targetRelationshipType.IsNew || (!targetRelationshipType.HasActualEndpoints && !targetRelationshipType.IsObserved && !targetRelationshipType.IsOrphaned)))
              {
                connectedNode.BackwardRelationships.Remove(targetRelationshipType);
                if (!modifiedConnectedNodes.Contains(connectedNode))
                {
                  modifiedConnectedNodes.Add(connectedNode);
                }
              }
            }
            //this needs to be the last time when the data is accessed, because it removes information from the entity
            if (targetRelationshipType.IsNew || (!targetRelationshipType.HasActualEndpoints && !targetRelationshipType.IsObserved && !targetRelationshipType.IsOrphaned))
            {
              // Reaching the orphaned branch requires a new relationship, since the removable test
              // excludes orphaned ones otherwise. Exceptions are swallowed, e.g. for an edge that
              // already went away with its node.
              try
              {
                if(targetRelationshipType.IsOrphaned)
                {
                  RemoveOrphanedEdge(targetRelationshipType);
                }
                else
                {
                  AssociatedObject.Graph.Remove(edge);
                }                
              }
              catch
              {
                //do nothing
              }
              targetRelationshipType.PropertyChanged -= Relationship_PropertyChanged;
            }
            else
            {
              // A relationship that is not removable keeps its edge, which is only restyled.
              SetEdgeStyle(edge);
            }

            // Raised for every relationship that passed the filter above, removed or not.
            if (ItemRemovedCommand != null)
            {
              ItemRemovedCommand.Execute(targetRelationshipType);
            }
          }

          // This sweep runs for every plain edge in the list under real deletion, even one the
          // filter above skipped. It finds other grouped edges whose parent connection still lists
          // the same relationship Id.
          if (performDeletion == true)
          {
            //remove auto-created edges
            foreach (var createdEdge in AssociatedObject.Graph.Edges.Where(e => e.Tag is ConnectedEntityMemberInfo).ToList())
            {
              // Skips the current edge and anything already queued in selectedEdges, so no edge is
              // handled twice.
              if (!ReferenceEquals(createdEdge, edge) && !selectedEdges.Contains(createdEdge))
              {
                var groupedRelationshipConnection = createdEdge.Tag as ConnectedEntityMemberInfo;
                if (groupedRelationshipConnection != null)
                {
                  var relationshipsInConnection = new List<RelationshipTypeInfo>();
                  if (groupedRelationshipConnection.IsForwardConnection)
                  {
                    // Matching is by Id, so a relationship is found in another connection's list
                    // even if it is a different instance.
                    relationshipsInConnection.AddRange(groupedRelationshipConnection.ParentConnection.ForwardRelationships.Where(r => r.Id == targetRelationshipType.Id));
                  }
                  else
                  {
                    relationshipsInConnection.AddRange(groupedRelationshipConnection.ParentConnection.BackwardRelationships.Where(r => r.Id == targetRelationshipType.Id));
                  }

                  if (relationshipsInConnection.Count > 0)
                  {
                    foreach (var modifiedConnectedNode in HandleGroupedEdgesDeletion(relationshipsInConnection, performDeletion, createdEdge))
                    {
                      if (!modifiedConnectedNodes.Contains(modifiedConnectedNode))
                      {
                        modifiedConnectedNodes.Add(modifiedConnectedNode);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        else
        {
          // A selected grouped edge hands its relationships, in its own direction, to
          // HandleGroupedEdgesDeletion, which removes the edge once any of them is detached.
          var selectedGroupedRelationshipConnection = edge.Tag as ConnectedEntityMemberInfo;
          if (selectedGroupedRelationshipConnection != null)
          {
            var selectedGroupedRelationshipTypes = (selectedGroupedRelationshipConnection.IsForwardConnection
              ? selectedGroupedRelationshipConnection.ParentConnection.ForwardRelationships
              : selectedGroupedRelationshipConnection.ParentConnection.BackwardRelationships)
              .Where(gr => gr.Id != Guid.Empty).ToList();
            foreach (var modifiedConnectedNode in HandleGroupedEdgesDeletion(selectedGroupedRelationshipTypes, performDeletion, edge))
            {
              if (!modifiedConnectedNodes.Contains(modifiedConnectedNode))
              {
                modifiedConnectedNodes.Add(modifiedConnectedNode);
              }
            }

            // Other grouped edges sharing any of these relationship Ids are processed the same
            // way, so none keeps showing a deleted relationship.
            if (performDeletion == true)
            {
              //remove auto-created edges
              foreach (var createdEdge in AssociatedObject.Graph.Edges.Where(e => e.Tag is ConnectedEntityMemberInfo).ToList())
              {
                if (!ReferenceEquals(createdEdge, edge) && !selectedEdges.Contains(createdEdge))
                {
                  var groupedRelationshipConnection = createdEdge.Tag as ConnectedEntityMemberInfo;
                  if (groupedRelationshipConnection != null)
                  {
                    var groupedRelationshipsInConnection = new List<RelationshipTypeInfo>();
                    if (groupedRelationshipConnection.IsForwardConnection)
                    {
                      groupedRelationshipsInConnection.AddRange(groupedRelationshipConnection.ParentConnection.ForwardRelationships
                        .Where(r => selectedGroupedRelationshipTypes.Any(s => s.Id == r.Id)));
                    }
                    else
                    {
                      groupedRelationshipsInConnection.AddRange(groupedRelationshipConnection.ParentConnection.BackwardRelationships
                        .Where(r => selectedGroupedRelationshipTypes.Any(s => s.Id == r.Id)));
                    }

                    if (groupedRelationshipsInConnection.Count > 0)
                    {
                      foreach (var modifiedConnectedNode in HandleGroupedEdgesDeletion(groupedRelationshipsInConnection, performDeletion, createdEdge))
                      {
                        if (!modifiedConnectedNodes.Contains(modifiedConnectedNode))
                        {
                          modifiedConnectedNodes.Add(modifiedConnectedNode);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      //second round, remove edges for entities that have been deleted
      foreach (var entity in deletedEntities)
      {
        // Runs for every deleted entity, new or existing, and finds each graph edge still touching
        // it. Removal here also needs the relationship to be non-system-maintained, whatever its
        // affected flag.
        foreach (var childEdge in AssociatedObject.Graph.Edges.Where(e => (e.SourceNode.Tag as EntityTypeInfo).Id == entity.Id || (e.TargetNode.Tag as EntityTypeInfo).Id == entity.Id).ToList())
        {
          var targetRelationshipType = childEdge.Tag as RelationshipTypeInfo;
          if (targetRelationshipType != null)
          {
            if (targetRelationshipType.IsSystemMaintained == false && (targetRelationshipType.IsNew || (!targetRelationshipType.HasActualEndpoints && !targetRelationshipType.IsObserved && !targetRelationshipType.IsOrphaned)))
            {
              //this needs to be the last time when the data is accessed, because it removes information from the entity
              foreach (var connectedNode in _connectedNodes.Where(n => n.Id == targetRelationshipType.OriginEntityTypeId
                || n.Id == targetRelationshipType.DestinationEntityTypeId).ToList())
              {
                if (connectedNode.ForwardRelationships.Contains(targetRelationshipType))
                {
                  connectedNode.ForwardRelationships.Remove(targetRelationshipType);
                  if (!modifiedConnectedNodes.Contains(connectedNode))
                  {
                    modifiedConnectedNodes.Add(connectedNode);
                  }
                }
                if (connectedNode.BackwardRelationships.Contains(targetRelationshipType))
                {
                  connectedNode.BackwardRelationships.Remove(targetRelationshipType);
                  if (!modifiedConnectedNodes.Contains(connectedNode))
                  {
                    modifiedConnectedNodes.Add(connectedNode);
                  }
                }
              }

              // The edge may already have left the graph with its node; failures are ignored.
              try
              {
                AssociatedObject.Graph.Remove(childEdge);
              }
              catch
              {
                //do nothing
              }

              targetRelationshipType.PropertyChanged -= Relationship_PropertyChanged;
              if (ItemRemovedCommand != null)
              {
                ItemRemovedCommand.Execute(targetRelationshipType);
              }
            }
          }
          else
          {
            // For a grouped edge, each qualifying relationship is detached and reported. The
            // parent connection is always marked modified and the edge always removed, so the
            // rebuild below recreates it from what remains.
            var selectedGroupedRelationshipConnection = childEdge.Tag as ConnectedEntityMemberInfo;
            if (selectedGroupedRelationshipConnection != null)
            {
              // ToList is needed because the loop removes relationships from these same lists.
              foreach (var selectedGroupedRelationshipType in (selectedGroupedRelationshipConnection.IsForwardConnection
                ? selectedGroupedRelationshipConnection.ParentConnection.ForwardRelationships
                : selectedGroupedRelationshipConnection.ParentConnection.BackwardRelationships).ToList())
              {
                if (selectedGroupedRelationshipType.IsSystemMaintained == false && (selectedGroupedRelationshipType.IsNew || (!selectedGroupedRelationshipType.HasActualEndpoints && !selectedGroupedRelationshipType.IsObserved && !selectedGroupedRelationshipType.IsOrphaned)))
                {
                  //this needs to be the last time when the data is accessed, because it removes information from the entity
                  foreach (var connectedNode in _connectedNodes.Where(n => n.Id == selectedGroupedRelationshipType.OriginEntityTypeId
                    || n.Id == selectedGroupedRelationshipType.DestinationEntityTypeId).ToList())
                  {
                    if (connectedNode.ForwardRelationships.Contains(selectedGroupedRelationshipType))
                    {
                      connectedNode.ForwardRelationships.Remove(selectedGroupedRelationshipType);
                      if (!modifiedConnectedNodes.Contains(connectedNode))
                      {
                        modifiedConnectedNodes.Add(connectedNode);
                      }
                    }
                    if (connectedNode.BackwardRelationships.Contains(selectedGroupedRelationshipType))
                    {
                      connectedNode.BackwardRelationships.Remove(selectedGroupedRelationshipType);
                      if (!modifiedConnectedNodes.Contains(connectedNode))
                      {
                        modifiedConnectedNodes.Add(connectedNode);
                      }
                    }
                  }
                  selectedGroupedRelationshipType.PropertyChanged -= Relationship_PropertyChanged;

                  if (ItemRemovedCommand != null)
                  {
                    ItemRemovedCommand.Execute(selectedGroupedRelationshipType);
                  }
                }
              }

              if (!modifiedConnectedNodes.Contains(selectedGroupedRelationshipConnection.ParentConnection))
              {
                modifiedConnectedNodes.Add(selectedGroupedRelationshipConnection.ParentConnection);
              }

              //remove edge
              try
              {
                AssociatedObject.Graph.Remove(childEdge);
              }
              catch
              {
                //do nothing
              }
            }
          }
        }
      }

      // Cleared before the rebuild, so the flag covers only the removal phases.
      _isDeletingSelection = false;

      foreach (var connectedEntity in modifiedConnectedNodes)
      {
        // Each changed connection gets its bridged edges recreated with both directions collapsed.
        CreateBridgedEdges(connectedEntity, EdgeGroupingBehavior.Collapse, EdgeGroupingBehavior.Collapse, false);

        // With more than three relationships in a direction, their affected flags are reset; e.g.
        // four forward relationships are all reset, three are left unchanged.
        if(connectedEntity.ForwardRelationships.Count > 3)
        {
          connectedEntity.ForwardRelationships.ForEach(r => r.IsAffectedByEntityDeletion = false);
        }
        if (connectedEntity.BackwardRelationships.Count > 3)
        {
          connectedEntity.BackwardRelationships.ForEach(r => r.IsAffectedByEntityDeletion = false);
        }
      }

      // Label sizes are recomputed only when at least one connection changed.
      if (modifiedConnectedNodes.Count > 0)
      {
        CorrectLabelSizes();
      }

      // The selection is cleared so deleted items do not stay selected.
      ClearSelection();
    }

    /// <summary>
    /// Handles grouped edges deletion. This is the common action when the original control grouping is forced back to a specific level.
    /// </summary>
    /// <param name="groupedRelationships">List of relationship types to merge and apply as styles to edge</param>
    /// <param name="performDeletion">Should the operation result into permanent deletion.</param>
    /// <param name="targetEdge">The target edge that needs this operation.</param>
    /// <returns></returns>
    private List<ConnectedEntityInfo> HandleGroupedEdgesDeletion(List<RelationshipTypeInfo> groupedRelationships, bool performDeletion, IEdge targetEdge)
    {
      // Returns each ConnectedEntityInfo that lost a relationship, once. toBeRemoved turns true
      // once any relationship is detached, and only then is targetEdge removed. Example: a
      // system-maintained relationship is skipped under real deletion, but a new one beside it is
      // detached, so the edge goes.
      var affectedEntities = new List<ConnectedEntityInfo>();
      bool toBeRemoved = false;
      foreach (var groupedRelationshipType in groupedRelationships)
      {
        // Same filter as for plain relationships: not system-maintained, no real deletion, or
        // affected by an entity deletion.
        if (groupedRelationshipType.IsSystemMaintained == false || performDeletion == false || groupedRelationshipType.IsAffectedByEntityDeletion == true)
        {
          if (performDeletion == true && groupedRelationshipType.IsAffectedByEntityDeletion == false)
          {
            groupedRelationshipType.IsDeleted = true;
          }
          groupedRelationshipType.IsAffectedByEntityDeletion = false;

          foreach (var connectedEntity in _connectedNodes.Where(n => n.Id == groupedRelationshipType.OriginEntityTypeId
            || n.Id == groupedRelationshipType.DestinationEntityTypeId).ToList())
          {
            if (connectedEntity.ForwardRelationships.Contains(groupedRelationshipType)
                && (groupedRelationshipType.IsNew || (!groupedRelationshipType.HasActualEndpoints && !groupedRelationshipType.IsObserved && !groupedRelationshipType.IsOrphaned)))
            {
              connectedEntity.ForwardRelationships.Remove(groupedRelationshipType);
              if (!affectedEntities.Contains(connectedEntity))
              {
                affectedEntities.Add(connectedEntity);
                toBeRemoved = true;
              }
            }
            if (connectedEntity.BackwardRelationships.Contains(groupedRelationshipType)
                && (groupedRelationshipType.IsNew || (!groupedRelationshipType.HasActualEndpoints && !groupedRelationshipType.IsObserved && !groupedRelationshipType.IsOrphaned)))
            {
              connectedEntity.BackwardRelationships.Remove(groupedRelationshipType);
              if (!affectedEntities.Contains(connectedEntity))
              {
                affectedEntities.Add(connectedEntity);
                toBeRemoved = true;
              }
            }
          }
          //this needs to be the last time when the data is accessed, because it removes information from the entity
          if (groupedRelationshipType.IsNew || (!groupedRelationshipType.HasActualEndpoints && !groupedRelationshipType.IsObserved && !groupedRelationshipType.IsOrphaned))
          {
            // Only removable relationships are unsubscribed, but every relationship that passed
            // the filter is reported below.
            groupedRelationshipType.PropertyChanged -= Relationship_PropertyChanged;
          }

          if (ItemRemovedCommand != null)
          {
            ItemRemovedCommand.Execute(groupedRelationshipType);
          }
        }
      }

      // A null targetEdge or no detached relationship leaves the graph untouched; removal
      // failures, such as an edge already gone, are ignored.
      try
      {
        if (toBeRemoved == true && targetEdge != null)
        {
          AssociatedObject.Graph.Remove(targetEdge);
        }
      }
      catch
      {
        //do nothing
      }

      return affectedEntities;
    }

    /// <summary>
    /// Only IsDeleted flags are reset; edges, nodes, records and subscriptions removed by
    /// DeleteSelection are not restored here.
    /// </summary>
    private void UndoDeleteSelection()
    {
      //we'll undo only the top level element, so we don't mess edge deletion
      var selectedNodes = AssociatedObject.Selection.SelectedNodes.ToList();
      var selectedEdges = AssociatedObject.Selection.SelectedEdges.ToList();

      foreach (var node in selectedNodes)
      {
        // Entities are restored first, so relationships in the same selection can count them as
        // undeleted below.
        var targetEntityType = node.Tag as EntityTypeInfo;
        if (targetEntityType != null)
        {
          targetEntityType.IsDeleted = false;
        }
      }

      foreach (var edge in selectedEdges)
      {
        var targetRelationshipType = edge.Tag as RelationshipTypeInfo;
        if (targetRelationshipType != null)
        {
          // Restored only if no matching node in Nodes is still deleted, or if orphaned. With A->B
          // where A stays deleted, it stays deleted until A is restored. All on an empty match
          // returns true, so a relationship with no matching nodes is restored.
          if(Nodes.Where(ent => ent.Id == targetRelationshipType.OriginEntityTypeId || ent.Id == targetRelationshipType.DestinationEntityTypeId).All(ent => !ent.IsDeleted)
            || targetRelationshipType.IsOrphaned)
          {
            targetRelationshipType.IsDeleted = false;
          }          
        }
        else
        {
          var selectedGroupedRelationshipConnection = edge.Tag as ConnectedEntityMemberInfo;
          if (selectedGroupedRelationshipConnection != null)
          {
            // Each relationship in the grouped edge's direction gets the same endpoint test,
            // independently.
            foreach (var groupedRelationshipType in (selectedGroupedRelationshipConnection.IsForwardConnection == true
              ? selectedGroupedRelationshipConnection.ParentConnection.ForwardRelationships
              : selectedGroupedRelationshipConnection.ParentConnection.BackwardRelationships).ToList())
            {
              if (Nodes.Where(ent => ent.Id == groupedRelationshipType.OriginEntityTypeId || ent.Id == groupedRelationshipType.DestinationEntityTypeId).All(ent => !ent.IsDeleted)
                || groupedRelationshipType.IsOrphaned)
              {
                groupedRelationshipType.IsDeleted = false;
              }
            }
          }
        }
      }
    }

    #endregion
  }
}
