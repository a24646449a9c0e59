/*
 * Draws the relationship edges of the knowledge-graph data model onto the yFiles graph held by the
 * associated GraphControl. CreateBridgedEdges draws every edge between two entity-type nodes, or a
 * self loop on one node. Relationships that belong together are either drawn one by one or folded
 * into a single edge labelled with their count, and the result is recorded on the
 * ConnectedEntityInfo and its relationships. Before drawing, it removes the edges left by an
 * earlier call, using that recorded state. CreateOrphanedEdges draws relationships with no origin
 * or destination entity below the rest of the graph, each between two placeholder circles, and its
 * IsOrphaned flag lets a later call find and remove them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.Styles;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
    public partial class GraphControlViewModelBehavior : Behavior<GraphControl>
    {
        #region Edge

        /// <summary>
        /// Redraws every edge between the origin and destination entity of one connection. It runs
        /// in three cases: a self loop, a single relationship, or several relationships that are
        /// fanned out as curved bridge edges. Each edge's Tag and label tag is either a
        /// relationship or, for a folded group, a ConnectedEntityMemberInfo. When adjustLabels is
        /// false, only folded-group labels get the deferred CorrectEdgeLabel pass.
        /// </summary>
        private void CreateBridgedEdges(ConnectedEntityInfo connectedEntity, EdgeGroupingBehavior forwardEdgesGroupingBehavior, EdgeGroupingBehavior backwardEdgesGroupingBehavior, bool adjustLabels)
        {
            // Nodes are matched through their Tag, which must be an EntityTypeInfo with the same
            // EntityTypeId. FirstOrDefault yields null when no node matches, and any match after
            // the first is ignored.
            var originEntityNode = AssociatedObject.Graph.Nodes.FirstOrDefault(node => node.Tag is EntityTypeInfo && ((EntityTypeInfo)node.Tag).EntityTypeId.Equals(connectedEntity.OriginEntity.EntityTypeId));
            var destinationEntityNode = AssociatedObject.Graph.Nodes.FirstOrDefault(node => node.Tag is EntityTypeInfo && ((EntityTypeInfo)node.Tag).EntityTypeId.Equals(connectedEntity.DestinationEntity.EntityTypeId));

            // If either entity has no node in the graph, nothing is removed or drawn, and the
            // collapse flags on connectedEntity stay as they were.
            if (originEntityNode != null && destinationEntityNode != null)
            {
                // In the self-loop branch only ForwardRelationships are drawn, and
                // backwardEdgesGroupingBehavior is never read. Origin and destination are the same
                // node here.
                if (connectedEntity.IsSelfLoop == true)
                {
                    // The recorded collapse state from the previous call decides what gets
                    // removed. If the forward relationships were folded, only the first edge whose
                    // ConnectedEntityInfo tag is not collapsed is removed. Otherwise every edge
                    // tagged as collapsed is removed.
                    if (connectedEntity.HasCollapsedForwardConnections == true)
                    {
                        var edgeToRemove = AssociatedObject.Graph.Edges.FirstOrDefault(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsed == false);
                        if (edgeToRemove != null)
                        {
                            // _isCollapsingExpanding is set only while the graph is being changed
                            // and is cleared straight after. Other members of this class can read
                            // it to tell these removals apart from other edge removals.
                            _isCollapsingExpanding = true;
                            AssociatedObject.Graph.Remove(edgeToRemove);
                            _isCollapsingExpanding = false;
                        }
                    }
                    else
                    {
                        // The flag stays set across the whole removal loop, so it covers every
                        // edge removed in this pass.
                        _isCollapsingExpanding = true;
                        // The matches are copied into a list before any edge is removed, because
                        // removing edges while enumerating Graph.Edges would change the collection
                        // being enumerated.
                        var edgesToRemove = AssociatedObject.Graph.Edges.Where(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsed == true).ToList();
                        foreach (var edge in edgesToRemove)
                        {
                            AssociatedObject.Graph.Remove(edge);
                        }
                        _isCollapsingExpanding = false;
                    }

                    // Each entry describes one edge to draw. Item1 is the label text and Item2 is
                    // the tag for both the edge and its label. Item3 is true for forward direction
                    // (origin to destination). Item4 is true when the edge stands for a folded
                    // group.
                    List<(String, Object, Boolean, Boolean)> resultedConnections = new List<(String, Object, Boolean, Boolean)>();
                    // When grouping is anything other than Individual, each forward relationship
                    // still gets its own entry, and each one is marked as not collapsed.
                    if (forwardEdgesGroupingBehavior != EdgeGroupingBehavior.Individual)
                    {
                        //All forward edges are grouped into one
                        resultedConnections.AddRange(connectedEntity.ForwardRelationships.Select(r => (r.Name, (Object)r, true, false)));
                        connectedEntity.HasCollapsedForwardConnections = false;
                        connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = false);
                    }
                    else if (forwardEdgesGroupingBehavior == EdgeGroupingBehavior.Individual && connectedEntity.ForwardRelationships.Count > 3)
                    {
                        // All forward edges are independent but there are more than 3, so they are grouped accordingly
                        var connectedEntityMemberInfo = new ConnectedEntityMemberInfo(connectedEntity, true);
                        // The label is the count itself. The tag is a new
                        // ConnectedEntityMemberInfo built for the forward side (true), so the
                        // folded edge can be told apart from single relationship edges.
                        resultedConnections.Add(($"{connectedEntity.ForwardRelationships.Count}", connectedEntityMemberInfo, true, true));
                        // This flag and the per-relationship IsCollapsed values are what the next
                        // call reads to decide which old edges to remove.
                        connectedEntity.HasCollapsedForwardConnections = true;
                        connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = true);
                    }
                    else
                    {
                        // All forward edges are independent
                        resultedConnections.AddRange(connectedEntity.ForwardRelationships.Select(r => (r.Name, (Object)r, true, false)));
                        connectedEntity.HasCollapsedForwardConnections = false;
                        connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = false);
                    }

                    // Self-loop edges are created with a null style, so their look comes only from
                    // SetEdgeStyle and from the self-loop router applied afterwards.
                    foreach (var connection in resultedConnections)
                    {
                        // Create edges

                        var edge = AssociatedObject.Graph.CreateEdge(originEntityNode, destinationEntityNode, null, connection.Item2);
                        // A null edge means the graph did not create one. In that case the entry
                        // gets no label and no styling.
                        if (edge != null)
                        {
                            // Add label to edge

                            var edgeLabel = AssociatedObject.Graph.AddLabel(edge, connection.Item1, null, null, null, connection.Item2);
                            // SetEdgeStyle runs after the label has been added, so it sees the
                            // edge with its label in place.
                            SetEdgeStyle(edge);

                            // Folded-group edges always get the label correction and text colour,
                            // even when adjustLabels is false. Single relationship edges get them
                            // only when it is true.
                            if (adjustLabels == true || connection.Item2 is ConnectedEntityMemberInfo)
                            {
                                var connectedEntityMemberInfo = connection.Item2 as ConnectedEntityMemberInfo;
                                if (connectedEntityMemberInfo != null)
                                {
                                    // The text colour is reset to the default edge label colour
                                    // each time the group edge is redrawn.
                                    connectedEntityMemberInfo.CurrentTextColor = _defaultEdgeLabelColor;
                                }
                                // CorrectEdgeLabel is queued on the dispatcher at Loaded priority
                                // instead of being run now. WPF handles higher-priority work such
                                // as rendering first, and the lambda keeps this particular label
                                // for when it runs.
                                Application.Current.Dispatcher.InvokeAsync(() => { CorrectEdgeLabel(edgeLabel); }, System.Windows.Threading.DispatcherPriority.Loaded);
                            }
                        }
                    }

                    // The router runs once, after all self-loop edges exist, so it lays them out
                    // together around the node.
                    var selfLoopRouter = GetDefaultSelfLoopRouter();
                    AssociatedObject.Graph.ApplyLayout(selfLoopRouter);
                }
                else
                {
                    // This case applies when exactly one relationship joins the two entities,
                    // counting both directions. With zero or two or more, the code takes the
                    // multi-edge branch below.
                    if (connectedEntity.ForwardRelationships.Count + connectedEntity.BackwardRelationships.Count == 1)
                    {
                        // Add BridgedEdgeStyle edge

                        var relationship = connectedEntity.ForwardRelationships.Any() ? connectedEntity.ForwardRelationships[0] : connectedEntity.BackwardRelationships[0];
                        // A single relationship is never folded, so it is marked as not collapsed.
                        relationship.IsCollapsed = false;

                        // Here the first edge with a ConnectedEntityInfo tag is removed, whatever
                        // its collapse state, and at most one edge is removed.
                        var edgeToRemove = AssociatedObject.Graph.Edges.FirstOrDefault(edge => edge.Tag is ConnectedEntityInfo);
                        if (edgeToRemove != null)
                        {
                            _isCollapsingExpanding = true;
                            AssociatedObject.Graph.Remove(edgeToRemove);
                            _isCollapsingExpanding = false;
                        }

                        // Height 0.0 draws a straight bridge edge. Unlike the multi-edge case, the
                        // pen and arrow use the relationship's own CurrentItemColor, not the
                        // default edge colour.
                        var edgeStyle = new BridgeEdgeStyle()
                        {
                            Pen = new System.Windows.Media.Pen(new SolidColorBrush(relationship.CurrentItemColor), 2),
                            TargetArrow = new Arrow()
                            {
                                Type = ArrowType.Triangle,
                                Brush = new SolidColorBrush(relationship.CurrentItemColor),
                                Pen = new System.Windows.Media.Pen(new SolidColorBrush(relationship.CurrentItemColor), 2)
                            },
                            Height = 0.0
                        };

                        IEdge edge;
                        // A forward relationship runs from origin to destination. The only
                        // backward one is created the other way round, so the arrow points to its
                        // real target.
                        if (connectedEntity.ForwardRelationships.Any())
                        {
                            edge = AssociatedObject.Graph.CreateEdge(originEntityNode, destinationEntityNode, edgeStyle, relationship);
                        }
                        else
                        {
                            edge = AssociatedObject.Graph.CreateEdge(destinationEntityNode, originEntityNode, edgeStyle, relationship);
                        }
                        if (edge != null)
                        {
                            // Add label to edge

                            var edgeLabel = AssociatedObject.Graph.AddLabel(edge, relationship.Name, null, null, null, relationship);
                            SetEdgeStyle(edge);

                            // Only adjustLabels decides whether the label is corrected, because
                            // this branch never creates a folded-group edge.
                            if (adjustLabels == true)
                            {
                                Application.Current.Dispatcher.InvokeAsync(() => CorrectEdgeLabel(edgeLabel), System.Windows.Threading.DispatcherPriority.Loaded);
                            }
                        }
                    }
                    else
                    {
                        // This flag records whether the number of edges actually drawn is even. It
                        // picks the spacing of the curve heights below.
                        bool isTotalNumberOfConnectionsEven;
                        List<(String, Object, Boolean, Boolean)> resultedConnections = new List<(String, Object, Boolean, Boolean)>();

                        // Old forward edges are removed by the same rule as in the self-loop case,
                        // driven by HasCollapsedForwardConnections from the previous call.
                        if (connectedEntity.HasCollapsedForwardConnections == true)
                        {
                            var edgeToRemove = AssociatedObject.Graph.Edges.FirstOrDefault(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsed == false);
                            if (edgeToRemove != null)
                            {
                                _isCollapsingExpanding = true;
                                AssociatedObject.Graph.Remove(edgeToRemove);
                                _isCollapsingExpanding = false;
                            }
                        }
                        else
                        {
                            _isCollapsingExpanding = true;
                            // When forward was not folded, every edge whose tag has
                            // IsCollapsedForward set is removed.
                            var edgesToRemove = AssociatedObject.Graph.Edges.Where(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsedForward == true).ToList();
                            foreach (var edge in edgesToRemove)
                            {
                                AssociatedObject.Graph.Remove(edge);
                            }
                            _isCollapsingExpanding = false;
                        }

                        // Backward cleanup uses HasCollapsedBackwardConnections. Its folded case
                        // removes the first not-collapsed ConnectedEntityInfo edge, the same
                        // filter as the forward side.
                        if (connectedEntity.HasCollapsedBackwardConnections == true)
                        {
                            var edgeToRemove = AssociatedObject.Graph.Edges.FirstOrDefault(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsed == false);
                            if (edgeToRemove != null)
                            {
                                _isCollapsingExpanding = true;
                                AssociatedObject.Graph.Remove(edgeToRemove);
                                _isCollapsingExpanding = false;
                            }
                        }
                        else
                        {
                            _isCollapsingExpanding = true;
                            // When backward was not folded, every edge whose tag has
                            // IsCollapsedForward cleared is removed. Together with the forward
                            // pass, that means both kinds are removed when neither side was
                            // folded.
                            var edgesToRemove = AssociatedObject.Graph.Edges.Where(edge => edge.Tag is ConnectedEntityInfo && ((ConnectedEntityInfo)edge.Tag).IsCollapsedForward == false).ToList();
                            foreach (var edge in edgesToRemove)
                            {
                                AssociatedObject.Graph.Remove(edge);
                            }
                            _isCollapsingExpanding = false;
                        }

                        {
                            // numberOfConnections must equal the number of entries that end up in
                            // resultedConnections, because the curve heights are spread from that
                            // count. Both use the same more-than-three rule.
                            int numberOfConnections = 0;
                            if (forwardEdgesGroupingBehavior != EdgeGroupingBehavior.Individual &&
                               backwardEdgesGroupingBehavior != EdgeGroupingBehavior.Individual)
                            {
                                // When neither side uses Individual grouping, nothing is folded,
                                // so every relationship counts as one edge.
                                numberOfConnections = connectedEntity.ForwardRelationships.Count + connectedEntity.BackwardRelationships.Count;
                            }
                            else
                            {
                                // A side folded under Individual grouping counts as a single edge.
                                // For example, 5 forward and 2 backward relationships give 1 + 2 =
                                // 3. If one side is not Individual, its full count is used.
                                int numberOfForwardConnections = forwardEdgesGroupingBehavior == EdgeGroupingBehavior.Individual &&
                                                                 connectedEntity.ForwardRelationships.Count > 3 ? 1 : connectedEntity.ForwardRelationships.Count;
                                int numberOfBackwardConnections = backwardEdgesGroupingBehavior == EdgeGroupingBehavior.Individual &&
                                                                  connectedEntity.BackwardRelationships.Count > 3 ? 1 : connectedEntity.BackwardRelationships.Count;
                                numberOfConnections = numberOfForwardConnections + numberOfBackwardConnections;
                            }

                            // For example, 3 connections give an odd count, which puts one
                            // straight edge in the middle. 4 connections give an even count, which
                            // has no straight edge.
                            isTotalNumberOfConnectionsEven = int.IsEvenInteger(numberOfConnections);

                            // Forward entries are added before backward ones. The height loop
                            // walks entries in this order, so forward edges take the first
                            // heights.
                            if (forwardEdgesGroupingBehavior != EdgeGroupingBehavior.Individual &&
                                backwardEdgesGroupingBehavior != EdgeGroupingBehavior.Individual)
                            {
                                //All forward and backward edges are grouped into two

                                resultedConnections.AddRange(connectedEntity.ForwardRelationships.Select(r => (r.Name, (Object)r, true, false)));
                                connectedEntity.HasCollapsedForwardConnections = false;
                                connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = false);
                                // Backward entries have Item3 false. That makes them be created
                                // from destination to origin and flips the sign of their height.
                                resultedConnections.AddRange(connectedEntity.BackwardRelationships.Select(r => (r.Name, (Object)r, false, false)));
                                connectedEntity.HasCollapsedBackwardConnections = false;
                                connectedEntity.BackwardRelationships.ForEach(r => r.IsCollapsed = false);
                            }
                            else
                            {
                                // Some edges are grouped, some not

                                if (forwardEdgesGroupingBehavior == EdgeGroupingBehavior.Individual &&
                                    connectedEntity.ForwardRelationships.Count > 3)
                                {
                                    // All forward edges are independent but there are more than 3, so they are grouped accordingly
                                    var connectedEntityMemberInfo = new ConnectedEntityMemberInfo(connectedEntity, true);
                                    // The folded forward edge uses a ConnectedEntityMemberInfo for
                                    // the forward side, labelled with the forward count.
                                    resultedConnections.Add(($"{connectedEntity.ForwardRelationships.Count}", connectedEntityMemberInfo, true, true));
                                    connectedEntity.HasCollapsedForwardConnections = true;
                                    connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = true);
                                }
                                else
                                {
                                    // All forward edges are independent
                                    resultedConnections.AddRange(connectedEntity.ForwardRelationships.Select(r => (r.Name, (Object)r, true, false)));
                                    connectedEntity.HasCollapsedForwardConnections = false;
                                    connectedEntity.ForwardRelationships.ForEach(r => r.IsCollapsed = false);
                                }

                                if (backwardEdgesGroupingBehavior == EdgeGroupingBehavior.Individual &&
                                    connectedEntity.BackwardRelationships.Count > 3)
                                {
                                    // All backward edges are independent but there are more than 3, so they are grouped accordingly
                                    var connectedEntityMemberInfo = new ConnectedEntityMemberInfo(connectedEntity, false);
                                    // The folded backward edge uses a ConnectedEntityMemberInfo
                                    // built with false and is created in the backward direction.
                                    resultedConnections.Add(($"{connectedEntity.BackwardRelationships.Count}", connectedEntityMemberInfo, false, true));
                                    connectedEntity.HasCollapsedBackwardConnections = true;
                                    connectedEntity.BackwardRelationships.ForEach(r => r.IsCollapsed = true);
                                }
                                else
                                {
                                    // All backward edges are independent
                                    resultedConnections.AddRange(connectedEntity.BackwardRelationships.Select(r => (r.Name, (Object)r, false, false)));
                                    connectedEntity.HasCollapsedBackwardConnections = false;
                                    connectedEntity.BackwardRelationships.ForEach(r => r.IsCollapsed = false);
                                }
                            }

                            // The first n/2 entries (integer division) get positive heights,
                            // counting down toward the middle. For n = 4, connectionIndex starts
                            // at 1, so the heights are 22.5 and 7.5, then -7.5 and -22.5. For n =
                            // 3 it starts at 0, giving 15, then 0, then -15. For n = 1 it starts
                            // at -1, so the only edge is straight.
                            int connectionIndex = (numberOfConnections / 2) - 1;
                            // connectionIndex1 counts outward through the negative heights once
                            // the positive half is used up.
                            int connectionIndex1 = 0;
                            // This makes sure only one edge, the middle one of an odd count, gets
                            // height zero. Without it, the next entry would also see
                            // connectionIndex1 at 0 and take height zero.
                            bool hasZeroValue = false;
                            foreach (var connection in resultedConnections)
                            {
                                // Adjust the bending of BridgeEdgeStyle

                                double height = 0;
                                BridgeEdgeStyle edgeStyle = null;
                                // Folded-group edges are drawn with a 4-pixel pen and arrow
                                // outline, and single relationships with 2. Both use the default
                                // edge colour. The Height set here is always 0 and is overwritten
                                // below.
                                if (!connection.Item4)
                                {
                                    edgeStyle = new BridgeEdgeStyle()
                                    {
                                        Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultEdgeColor), 2),
                                        TargetArrow = new Arrow()
                                        {
                                            Type = ArrowType.Triangle,
                                            Brush = new SolidColorBrush(_defaultEdgeColor),
                                            Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultEdgeColor), 2)
                                        },
                                        Height = height
                                    };
                                }
                                else
                                {
                                    // Define the style of the grouping edge
                                    edgeStyle = new BridgeEdgeStyle()
                                    {
                                        Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultEdgeColor), 4),
                                        TargetArrow = new Arrow()
                                        {
                                            Type = ArrowType.Triangle,
                                            Brush = new SolidColorBrush(_defaultEdgeColor),
                                            Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultEdgeColor), 4)
                                        },
                                        Height = height
                                    };
                                }

                                // Positive-half entries use 15-unit steps. Even counts are offset
                                // by 7.5 so the two middle edges sit at ±7.5, and odd counts are
                                // offset by 15 to leave room for the straight middle edge.
                                if (connectionIndex >= 0)
                                {
                                    if (isTotalNumberOfConnectionsEven)
                                    {
                                        height = 7.5 + (connectionIndex * 15);
                                    }
                                    else
                                    {
                                        height = 15 + (connectionIndex * 15);
                                    }
                                    connectionIndex--;
                                    // Backward entries are created from destination to origin, and
                                    // their height sign is flipped along with that direction.
                                    if (!connection.Item3)
                                    {
                                        height = -height;
                                    }
                                    edgeStyle.Height = height;
                                }
                                else
                                {
                                    // With an odd count, the first entry after the positive half
                                    // is the middle one and stays straight. With an even count
                                    // this never happens, and the next edge starts at -7.5.
                                    if (connectionIndex1 == 0 && !isTotalNumberOfConnectionsEven && hasZeroValue == false)
                                    {
                                        hasZeroValue = true;
                                        height = 0;
                                    }
                                    else
                                    {
                                        // Each later entry goes one 15-unit step further out on
                                        // the negative side. For n = 5 the heights after 0 are -15
                                        // and then -30.
                                        if (isTotalNumberOfConnectionsEven)
                                            height = -7.5 - (connectionIndex1 * 15);
                                        else
                                            height = -15 - (connectionIndex1 * 15);
                                        connectionIndex1++;
                                    }
                                    if (!connection.Item3)
                                    {
                                        height = -height;
                                    }
                                    edgeStyle.Height = height;
                                }

                                //Create edge
                                IEdge edge;
                                // The direction follows Item3, so arrows point from the origin for
                                // forward entries and toward it for backward ones.
                                if (connection.Item3)
                                {
                                    edge = AssociatedObject.Graph.CreateEdge(originEntityNode, destinationEntityNode, edgeStyle, connection.Item2);
                                }
                                else
                                {
                                    edge = AssociatedObject.Graph.CreateEdge(destinationEntityNode, originEntityNode, edgeStyle, connection.Item2);
                                }
                                if (edge != null)
                                {
                                    // Add label to edge

                                    var edgeLabel = AssociatedObject.Graph.AddLabel(edge, connection.Item1, null, null, null, connection.Item2);
                                    SetEdgeStyle(edge);

                                    // As in the self-loop case, folded-group edges always get
                                    // their text colour reset and their label corrected on the
                                    // dispatcher. Other edges get this only when adjustLabels is
                                    // true.
                                    if (adjustLabels || connection.Item2 is ConnectedEntityMemberInfo)
                                    {
                                        var connectedEntityMemberInfo = connection.Item2 as ConnectedEntityMemberInfo;
                                        if (connectedEntityMemberInfo != null)
                                        {
                                            connectedEntityMemberInfo.CurrentTextColor = _defaultEdgeLabelColor;
                                        }
                                        Application.Current.Dispatcher.InvokeAsync(() => CorrectEdgeLabel(edgeLabel), System.Windows.Threading.DispatcherPriority.Loaded);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each relationship in Edges that has neither an origin nor a destination entity.
        /// Each one becomes a straight edge between two placeholder circles, stacked in a column
        /// below and left of the existing nodes. When createWithPriorRemoval is true, orphaned
        /// edges already in the graph are handed to RemoveOrphanedEdge first.
        /// </summary>
        private void CreateOrphanedEdges(bool createWithPriorRemoval)
        {
            // If Edges is null, nothing is removed or drawn.
            if (Edges != null)
            {
                // Represent edges without origin and destination entities as lone edges with both end nodes already placed

                if (createWithPriorRemoval == true) // In some cases this code is used only to add orphaned edges not to remove existing ones
                {
                    // The tags of graph edges flagged IsOrphaned are collected into a list first,
                    // so RemoveOrphanedEdge can change the graph without breaking the enumeration.
                    var orphanedEdges = AssociatedObject.Graph.Edges.Where(edge => (edge.Tag is RelationshipTypeInfo && ((RelationshipTypeInfo)edge.Tag).IsOrphaned == true)).Select(edge => (RelationshipTypeInfo)edge.Tag).ToList();
                    foreach (var orphanedEdge in orphanedEdges)
                    {
                        // Removal goes through RemoveOrphanedEdge one relationship at a time,
                        // using the tag and not the edge object.
                        RemoveOrphanedEdge(orphanedEdge);
                    }
                }

                // Place the nodes representing the orphaned edges, so they don't overlap with the other edges
                if (Edges.Any(rel => rel.OriginEntityTypeId == Guid.Empty && rel.DestinationEntityTypeId == Guid.Empty))
                {
                    // The layout bounds are taken from every node, including placeholder nodes
                    // already present. If the graph has no nodes at all, the bounds start at zero.
                    var nodePositions = AssociatedObject.Graph.Nodes.Select(node => node.Layout.ToRectD()).ToList();

                    // These bounds use each node rectangle's top-left corner: the smallest X and
                    // the largest top Y among all nodes.
                    double nodesBoundsMinX = nodePositions.Count > 0 ? nodePositions.Min(pos => pos.X) : 0;
                    double nodesBoundsMaxY = nodePositions.Count > 0 ? nodePositions.Max(pos => pos.Y) : 0;

                    // This adds a 40-unit margin to the left and below, and
                    // DefaultOrphanedEdgeAreaDistance is added further down on top of it.
                    nodesBoundsMinX -= 40;
                    nodesBoundsMaxY += 40;

                    // Only relationships whose origin and destination ids are both Guid.Empty
                    // count as orphaned, and they are stacked in order of Name.
                    var orphanedEdges = Edges.Where(rel => rel.OriginEntityTypeId == Guid.Empty && rel.DestinationEntityTypeId == Guid.Empty).OrderBy(rel => rel.Name);

                    // The whole column of orphaned edges starts DefaultOrphanedEdgeAreaDistance
                    // below the margin line.
                    nodesBoundsMaxY += DefaultOrphanedEdgeAreaDistance;

                    var edgeStartPositionX = nodesBoundsMinX;
                    var edgeStartPositionY = nodesBoundsMaxY;

                    foreach (var edge in orphanedEdges)
                    {
                        // Setting IsOrphaned on the relationship is what lets a later call with
                        // createWithPriorRemoval find and remove this edge.
                        edge.IsOrphaned = true;
                        // Both placeholder circles share one style: a transparent ellipse outlined
                        // with a 2-pixel pen in the default node colour.
                        var edgeOriginNodeStyle = new ShapeNodeStyle() { Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultNodeColor), 2), Brush = Brushes.Transparent, Shape = ShapeNodeShape.Ellipse };

                        //Create the two nodes that will describe the edge origin and destination. Used for visualisation purposes. The actual edge has no nodes that it is connected to
                        var originPosition = new RectD(new PointD(edgeStartPositionX, edgeStartPositionY), new SizeD(25, 25));
                        // The placeholder nodes have a null tag, so the entity-node lookup in
                        // CreateBridgedEdges never matches them.
                        var edgeOriginNode = AssociatedObject.Graph.CreateNode(originPosition, edgeOriginNodeStyle, null);

                        // The destination circle is on the same row, DefaultOrphanedEdgeLength to
                        // the right of the origin circle.
                        var destinationPosition = new RectD(new PointD(edgeStartPositionX + DefaultOrphanedEdgeLength, edgeStartPositionY), new SizeD(25, 25));
                        var edgeDestinationNode = AssociatedObject.Graph.CreateNode(destinationPosition, edgeOriginNodeStyle, null);

                        // Create edges
                        var edgeStyle = new PolylineEdgeStyle() { Pen = new System.Windows.Media.Pen(new SolidColorBrush(_defaultEdgeColor), 2), SmoothingLength = 20 };
                        // The edge and its label are both tagged with the relationship itself.
                        // That tag is what the removal pass checks through
                        // RelationshipTypeInfo.IsOrphaned.
                        var edge1 = AssociatedObject.Graph.CreateEdge(edgeOriginNode, edgeDestinationNode, edgeStyle, edge);
                        if (edge1 != null)
                        {
                            // Add label to edge

                            var edgeLabel = AssociatedObject.Graph.AddLabel(edge1, edge.Name, null, null, null, edge);
                            SetEdgeStyle(edge1);
                            // Unlike bridged edges, the label correction here runs at once and is
                            // not queued on the dispatcher.
                            CorrectEdgeLabel(edgeLabel);
                        }

                        // Each next orphaned edge goes DefaultOrphanedEdgeDistance lower, building
                        // a vertical column. Y grows downward in WPF coordinates.
                        edgeStartPositionY += DefaultOrphanedEdgeDistance;
                    }
                }
            }
        }

        #endregion Edge
    }
}
