/*
 * Builds the diagram in the associated yWorks GraphControl from the Nodes and Edges collections.
 * SetGraphDefaults sets the default node, edge and label styles, taking the edge and node colors
 * from the first item of each collection. CreateGraph clears the graph and creates one labelled
 * node per entity type. It then groups relationships into ConnectedEntityInfo pairs by their two
 * end entities, draws each pair through CreateBridgedEdges, and widens the layout distances when a
 * pair carries many connections.
 */
#nullable disable
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows;
using System.Linq;
using yWorks.Algorithms;
using yWorks.Controls;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Layout;
using yWorks.Layout.Circular;
using yWorks.Layout.Organic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling.Tools
{
    public partial class GraphControlViewModelBehavior : Behavior<GraphControl>
    {
        /// <summary>
        /// This will set the node and edge styles
        /// </summary>
        private void SetGraphDefaults()
        {
            // With an empty collection the color field keeps whatever value it already held.
            if (Nodes.Count > 0)
            {
                _defaultNodeColor = Nodes.First().DefaultItemColor;
            }
            if (Edges.Count > 0)
            {
                _defaultEdgeColor = Edges.First().DefaultItemColor;
                _defaultEdgeLabelColor = Edges.First().DefaultTextColor;
            }

            // With sharing off, each new item gets its own copy of the default style, so restyling
            // one node or edge leaves the others unchanged.
            AssociatedObject.Graph.NodeDefaults.ShareStyleInstance = false;
            AssociatedObject.Graph.NodeDefaults.Style = _nodeStyle;
            AssociatedObject.Graph.NodeDefaults.Size = new SizeD(80, 80);
            AssociatedObject.Graph.NodeDefaults.Labels.Style = _nodeLabelStyle;

            AssociatedObject.Graph.EdgeDefaults.ShareStyleInstance = false;
            // The line, arrow fill and arrow outline all use the edge color chosen above, drawn 2
            // units wide.
            PolylineEdgeStyle edgeStyle = new PolylineEdgeStyle
            {
                Pen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(_defaultEdgeColor), 2),
                TargetArrow = new Arrow
                {
                    Type = ArrowType.Short,
                    Brush = new System.Windows.Media.SolidColorBrush(_defaultEdgeColor),
                    Pen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(_defaultEdgeColor), 2)
                },
                SmoothingLength = 20

            };
            AssociatedObject.Graph.EdgeDefaults.Style = edgeStyle;

            AssociatedObject.Graph.EdgeDefaults.Labels.ShareStyleInstance = false;
            AssociatedObject.Graph.EdgeDefaults.Labels.Style = _edgeLabelStyle;
            EdgePathLabelModel labelModel = new EdgePathLabelModel { AutoRotation = true, SideOfEdge = EdgeSides.LeftOfEdge };
            // A ratio of 0.5 puts each edge label at the midpoint of the edge path, on its left
            // side, rotated to follow the edge.
            AssociatedObject.Graph.EdgeDefaults.Labels.LayoutParameter = labelModel.CreateRatioParameter(0.5, EdgeSides.LeftOfEdge);
        }

        /// <summary>
        /// Creates the graph from the given nodes and edges
        /// </summary>
        private void CreateGraph(bool useCustomPositions)
        {
            // The flag stays true for the whole rebuild and is cleared only at the end of this
            // method.
            _isInitializingGraph = true;
            // Clear the graph
            AssociatedObject.Graph.Clear();
            // Add all of the nodes first
            foreach (EntityTypeInfo node in Nodes)
            {
                PointD nodePos = new PointD(0, 0);
                // Without custom positions, and for data-model-only entities, nodes are all placed
                // at the origin.
                if (useCustomPositions && !node.IsDataModelOnly)
                {
                    nodePos = new PointD(node.XDiagramPosition, node.YDiagramPosition);
                }
                // The EntityTypeInfo is the node's tag and also the label's tag, so either can be
                // mapped back to the entity.
                var entNode = AssociatedObject.Graph.CreateNode(nodePos, _nodeStyle, node);
                AssociatedObject.Graph.AddLabel(entNode, node.Name, tag: node);
                // The handler is attached again on every call to this method.
                node.PropertyChanged += Entity_PropertyChanged;
            }

            // Next build the connections between the nodes
            _connectedNodes = new List<ConnectedEntityInfo>();
            foreach (RelationshipTypeInfo relationship in Edges)
            {
                // Ends are matched by Id. If either end is missing, the relationship gets no edge,
                // but it still gets the change handler below.
                var originEntity = Nodes.FirstOrDefault(ent => ent.Id == relationship.OriginEntityTypeId);
                var destinationEntity = Nodes.FirstOrDefault(ent => ent.Id == relationship.DestinationEntityTypeId);
                if (originEntity != null && destinationEntity != null)
                {
                    // Check if a connection exists between these two about
                    var connectionInfo = _connectedNodes.FirstOrDefault(ce =>
                        (ce.Entity1 == originEntity && ce.Entity2 == destinationEntity) ||
                        (ce.Entity1 == destinationEntity && ce.Entity2 == originEntity));
                    if (connectionInfo == null)
                    {
                        connectionInfo = new ConnectedEntityInfo(originEntity, destinationEntity);
                        _connectedNodes.Add(connectionInfo);
                    }
                    // For example, if the pair was made as (A, B), a later B→A relationship goes
                    // to BackwardRelationships. A self-loop always lands in ForwardRelationships.
                    if (connectionInfo.Entity1 == originEntity)
                    {
                        connectionInfo.ForwardRelationships.Add(relationship);
                    }
                    else
                    {
                        connectionInfo.BackwardRelationships.Add(relationship);
                    }
                }
                relationship.PropertyChanged += Relationship_PropertyChanged;
            }
            foreach (ConnectedEntityInfo ce in _connectedNodes)
            {
                CreateBridgedEdges(ce, EdgeGroupingBehavior.Collapse, EdgeGroupingBehavior.Collapse, false);

                // The test is per direction: four forward relationships mark all four as
                // collapsable, while three mark none.
                if (ce.ForwardRelationships.Count > 3)
                {
                    ce.ForwardRelationships.ForEach(fr => fr.IsCollapsable = true);
                }
                if (ce.BackwardRelationships.Count > 3)
                {
                    ce.BackwardRelationships.ForEach(fr => fr.IsCollapsable = true);
                }
            }
            // if there are many connections between two nodes, spread the nodes out so we can see them
            if (_connectedNodes.Count > 0)
            {
                // For example, a largest count of 120 gives 2.4, so both distances become 384. At
                // 50 or fewer the factor is at most 1 and both values are left as they were.
                double scaleFactor = _connectedNodes.Max(ce => ce.TotalConnectionCount) / 50d;
                if (scaleFactor > 1)
                {
                    _minimumNodeDistance = 160 * scaleFactor;
                    _preferredEdgeLength = 160 * scaleFactor;
                }
            }

            _isInitializingGraph = false;
        }
    }
}
