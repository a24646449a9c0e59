/*
 * Applies an XML description of diagram changes to the model diagram and reports how large the
 * change was. UpdateGraphAsync walks the root's child elements in document order and hands each to
 * the matching step: creating nodes or links, reconciling a node's links, removing, renaming or
 * refreshing. A "sourceelement" entry sets the node that later "inputelements" and
 * "outputelements" entries and node placement refer to, so it has to come before them. New nodes
 * and links collect in NewDiagramItems, and ArrangeNewElements lays them out once after the loop.
 * An iterator check on the queued task then supplies the returned refresh reason.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        #region IDropTarget - plugindatasource

        #region removing nodes and links
        /// <summary>
        /// Removes each incoming MBLink of toNode whose link type and parameter name both match,
        /// whatever node it starts from. A null toNode leaves the diagram unchanged.
        /// </summary>
        private void RemoveConnections(DiagramNode toNode, LinkTypeEnum connectionType, string ParamName)
        {
            if (toNode == null)
            {
                return;
            }

            DiagramLinkCollection linkcol = toNode.GetAllIncomingLinks();

            if (linkcol != null)
            {
                foreach (DiagramLink diagramLink in linkcol)
                {
                    if (diagramLink is MBLink)
                    {
                        string tag = (diagramLink.Origin as FrameworkElement)?.Tag as string;
                        if (connectionType == (diagramLink as MBLink).LinkType && ParamName == (diagramLink as MBLink).ParamName)
                        {
                            diagram?.Links?.Remove(diagramLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Narrows RemoveConnections to the link whose origin Tag equals the "fromElement"
        /// attribute. The "fromElementType" attribute must be present and non-empty but is never
        /// compared. Returns without change when either attribute is missing or empty.
        /// </summary>
        private void RemoveConnection(XElement element, DiagramNode toNode, LinkTypeEnum connectionType, string ParamName)
        {
            if (element == null || toNode == null)
            {
                return;
            }

            string tag = element.Attribute("fromElement")?.Value;
            string type = element.Attribute("fromElementType")?.Value;

            if (string.IsNullOrEmpty(tag) || string.IsNullOrEmpty(type))
            {
                return;
            }
            DiagramLinkCollection linkcol = toNode.GetAllIncomingLinks();

            if (linkcol != null)
            {
                foreach (DiagramLink diagramLink in linkcol)
                {
                    if (diagramLink is MBLink)
                    {
                        if ((diagramLink.Origin as FrameworkElement)?.Tag as string == tag && connectionType == (diagramLink as MBLink).LinkType && ParamName == (diagramLink as MBLink).ParamName)
                        {
                            diagram?.Links?.Remove(diagramLink);
                            // Only the first match is removed, so a second link with the same
                            // origin, type and parameter stays.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an MBNode from the "name", "TypeName", "nodeType" and "elementType" attributes,
        /// using the name for three constructor arguments, and marks it selected. A missing
        /// attribute throws at .Value, and non-numeric type text throws from Convert.ToInt32.
        /// </summary>
        private DiagramNode AddElement(XElement nodeElement, double x, double y, MindFusion.Diagramming.Wpf.DiagramNode sourceNode)
        {
            Point position = new Point(x, y);
            string name = nodeElement.Attribute("name").Value;
            string tooltip = nodeElement.Attribute("TypeName").Value;
            // The attribute text is converted and cast straight to the enum: "3" becomes value 3,
            // with no check that 3 is a defined member.
            MdNodeTypeEnum nodeType = (MdNodeTypeEnum)(Convert.ToInt32(nodeElement.Attribute("nodeType").Value));
            MdElementTypeEnum elementType = (MdElementTypeEnum)(Convert.ToInt32(nodeElement.Attribute("elementType").Value));
            MBNode newElement = new MBNode(name, name, name, elementType, nodeType, tooltip, position, diagram, true);
            RefreshNodeProperties(newElement, nodeElement, 1L);
            newElement.Selected = true;
            DiagramNode nodeOver = diagram.GetNodeAt(position);

            // With a source node, the new node joins the source's container instead of any group
            // under the drop point. In both branches, Octagon and Decision2 shapes are never put
            // into a container.
            if (sourceNode != null)
            {
                ContainerNode container = ContainerNode.GetContainer(sourceNode);
                if (container != null && newElement.Shape != Shapes.Octagon && newElement.Shape !=  Shapes.Decision2)
                {
                    // The container's top-left is saved before Add and written back afterwards.
                    // Whatever Add does to the bounds, the container keeps its position and only
                    // takes over the new size.
                    Point nodeLocation = container.Bounds.Location;
                    container.Add(newElement);
                    container.Bounds = new Rect(nodeLocation, container.Bounds.Size);
                }
            }
            else if (nodeOver != null && nodeOver is MBGroupNode && newElement.Shape !=  Shapes.Octagon && newElement.Shape !=  Shapes.Decision2)
            {
                (nodeOver as MBGroupNode).Add(newElement);
            }

            return newElement;
        }

        /// <summary>
        /// The element's text content is the tag of the node to remove. A tag with no matching node
        /// is ignored.
        /// </summary>
        private void RemoveElement(XElement element)
        {
            string tag = element.Value;
            DiagramNode node = diagram.FindNode(tag);
            if (node != null)
            {
                RemoveNode(node);
            }
        }
        #endregion

        /// <summary>
        /// Maps a link's dash style to a numeric connection code. A solid or any other style gives
        /// 101 and DashDotDot gives 103. Dash gives 104 when both the origin's and the
        /// destination's ElementType are at or above ModelParameterEsriType, otherwise 102. For a
        /// dashed link, both ends must be MBNode.
        /// </summary>
        internal static int GetConnectionType(DiagramLink diagramLink)
        {
            int connectionType = 101;
            if (diagramLink.StrokeDashStyle == DashStyles.Dash)
            {
                MBNode to = diagramLink.Origin as MBNode;
                MBNode from = diagramLink.Destination as MBNode;

                if (to.ElementType >= MdElementTypeEnum.ModelParameterEsriType && from.ElementType >= MdElementTypeEnum.ModelParameterEsriType)
                {
                    connectionType = 104;
                }
                else
                {
                    connectionType = 102;
                }
            }
            else if (diagramLink.StrokeDashStyle == DashStyles.DashDotDot)
            {
                connectionType = 103;
            }
            return connectionType;
        }



        #endregion

        #region DelayArrange
        /// <summary>
        /// Holds the nodes already shifted in delayed arrangement, so a later call does not shift
        /// them again.
        /// </summary>
        private readonly HashSet<DiagramItem> _spreadDelayedItems = new HashSet<DiagramItem>();

        /// <summary>
        /// Nonzero switches ArrangeNewElements to delayed mode. In that mode it only spreads
        /// unconnected new nodes and keeps NewDiagramItems for a later call. SetProperty raises the
        /// change notification.
        /// </summary>
        public int DelayArrange
        {
            get
            {
                return _DelayArrange;
            }
            set
            {
                SetProperty(ref _DelayArrange, value, () => DelayArrange);
            }
        }
        #endregion


        /// <summary>
        /// Returns the highest refresh reason reached, comparing enum values. The result is NoEdit
        /// when nothing applies, ValueEdit for "refreshElements" alone, and SchemaEdit once any
        /// other change entry is seen. An "error" entry shows the message and returns at once with
        /// the status gathered so far. Changes from earlier entries stay in the diagram, and
        /// arrangement is skipped.
        /// </summary>
        internal Task<ModelBuilderReportViewModel.RefreshReason> UpdateGraphAsync(string xmlcontent, double x, double y, bool offset)
        {
            var ReturnStatus = ModelBuilderReportViewModel.RefreshReason.NoEdit;

            if (_disposed || string.IsNullOrEmpty(xmlcontent))
            {
                return Task.FromResult(ReturnStatus);
            }

            // Malformed XML throws from XDocument.Parse before any diagram change. Only direct
            // children of the root are processed.
            IEnumerable<XElement> xmlelements = XDocument.Parse(xmlcontent).Root.Elements();
            if (xmlelements == null)
            {
                return Task.FromResult(ReturnStatus);
            }

            _PerfLog.MetricStart("UpdateGraphAsync");

            DiagramNode sourceNode = null;
            string sourceElementType = "process";

            // Clearing first means that after the update only the nodes AddElement marks as
            // selected are selected.
            diagram.Selection.Clear();
            foreach (XElement firstleveleElem in xmlelements)
            {
                string firstlevelName = firstleveleElem.Name.LocalName;

                if (firstlevelName == "error")
                {
                    ShowErrorMessage(firstleveleElem);
                    return Task.FromResult(ReturnStatus);
                } 
                else if (firstlevelName == "sourceelement")
                {
                    string sourceElementTag = firstleveleElem.Value;
                    // The "elementType" attribute is required here, and a missing one throws.
                    sourceElementType = firstleveleElem.Attribute("elementType").Value;
                    sourceNode = diagram.FindNode(sourceElementTag);
                    // SourceNode is overwritten even with null when no node has this tag.
                    SourceNode = sourceNode;
                    if (sourceNode != null)
                    {
                        // Checking by Tag keeps repeated "sourceelement" entries from adding the
                        // same node twice. A node added here also becomes the layout root.
                        if (NewDiagramItems.Any(it => it.Tag == sourceNode.Tag) == false)
                        {
                            NewDiagramItems.Add(sourceNode); // outgoing connections from new node
                            _layout.Root = sourceNode;
                        }
                    }
                } 
                else if (firstlevelName == "newelement")
                {
                    NewDiagramItems.Add(AddElement(firstleveleElem, x, y, sourceNode));
                    // This keeps the maximum: after a ValueEdit entry a new element gives
                    // SchemaEdit, while SchemaEdit followed by "refreshElements" stays SchemaEdit.
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus; 
                }
                else if (firstlevelName == "newconnection")
                {
                    // "newconnection" and "newconnectiontypes" are handled the same way. Both
                    // build the link from the element itself.
                    DiagramLink link = MBLink.CreateLink(diagram, firstleveleElem);
                    NewDiagramItems.Add(link);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "newconnectiontypes")
                {
                    DiagramLink link = MBLink.CreateLink(diagram, firstleveleElem);
                    NewDiagramItems.Add(link);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "inputelements" && sourceNode != null)
                {
                    // Direction 0 reconciles links coming into the source node, and 1 reconciles
                    // links leaving it. Both entries are skipped while no source node has been
                    // found.
                    UpdateConnections(firstleveleElem, sourceNode, sourceElementType, 0);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "outputelements" && sourceNode != null)
                {
                    UpdateConnections(firstleveleElem, sourceNode, sourceElementType, 1);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "removeelement")
                {
                    RemoveElement(firstleveleElem);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "removeconnections")
                {
                    // Both "toElement" and "paramName" are required. All Parameter links into that
                    // node carrying the parameter name are removed, whatever their origin.
                    string tag = firstleveleElem.Attribute("toElement").Value;
                    DiagramNode toNode = diagram.FindNode(tag);
                    string paramName = firstleveleElem.Attribute("paramName").Value;

                    RemoveConnections(toNode, LinkTypeEnum.Parameter, paramName);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "renameelement")
                {
                    // Text and Tag are both updated, because the link comparisons in this file
                    // read Tag as the element's key.
                    string oldName = firstleveleElem.Attribute("oldname").Value;
                    string newName = firstleveleElem.Attribute("name").Value;
                    DiagramNode nodeToBeRenamed = diagram.FindNode(oldName);

                    if (nodeToBeRenamed != null)
                    {
                        nodeToBeRenamed.Text = newName;
                        nodeToBeRenamed.Tag = newName;
                    }
                    // The status is raised even when no node had the old name.
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.SchemaEdit ? ModelBuilderReportViewModel.RefreshReason.SchemaEdit : ReturnStatus;
                }
                else if (firstlevelName == "refreshElements")
                {
                    RefreshElements(firstleveleElem, 1L);
                    ReturnStatus = ReturnStatus < ModelBuilderReportViewModel.RefreshReason.ValueEdit ? ModelBuilderReportViewModel.RefreshReason.ValueEdit : ReturnStatus;
                }
            }

            // Arrangement runs once, after every entry has been applied.
            ArrangeNewElements(sourceNode);

            var completedTask = Task.CompletedTask;
            // The group holding the source node is resized to fit any nodes added to it.
            if (ContainerNode.GetContainer(sourceNode) is MBGroupNode source)
                source.UpdateBounds(true);

            // The iterator flag is read on the queued task. Any exception is swallowed, so
            // ContainsIterator keeps its previous value, and the metric is stopped there after the
            // loop's work is done.
            var iteratorCheckTask = QueuedTask.Run(() =>
            {
                try
                {
                    ContainsIterator = _processor?.GetHasIterator() > 0;
                }
                catch
                {

                }

                _PerfLog.MetricStop("UpdateGraphAsync");
                return ReturnStatus;
            }, TaskCreationOptions.None);

            // completedTask has already completed, so the result is the status from the queued task.
            var ev=Task.WhenAll(completedTask,iteratorCheckTask).ContinueWith(_=> iteratorCheckTask.Result);
            // The layout root is reset before the caller can observe the returned task, so it only
            // affected this update's arrangement.
            _layout.Root = null;
            return ev;
        }

        /// <summary>
        /// Places the nodes in NewDiagramItems. Delayed mode spreads only unconnected nodes and
        /// keeps the collection for a later call. Otherwise connected items go through the layout,
        /// unconnected nodes are placed next to an anchor, and both collections are cleared.
        /// </summary>
        private void ArrangeNewElements(DiagramNode sourceNode)
        {
            if (DelayArrange != 0)
            {
                if (NewDiagramItems.Any(it => it is DiagramNode))
                {
                    // Select, Where and Aggregate run only for their side effects. The n-th
                    // unconnected node, counting from zero, is shifted by n translation vectors.
                    // With a Horizontal, Straight layout the offsets are 0, TY, 2TY.
                    NewDiagramItems.Select(it =>
                    {
                        // unconnected parameters;
                        if (it is DiagramNode && (it as DiagramNode).IncomingLinks.Count + (it as DiagramNode).OutgoingLinks.Count == 0)
                        {
                            return it;
                        }
                        return null;
                    }).Where(it => it!=null).Aggregate(new Vector(0, 0), (ov, i) =>
                        {
                            // HashSet.Add returns false for a node already shifted. That node is
                            // left in place, but the offset still grows, so the other nodes keep
                            // their spacing.
                            if (_spreadDelayedItems.Add(i))
                            {
                                Rect bnds = (i as DiagramNode).Bounds;
                                bnds.Offset(ov);
                                (i as DiagramNode).Bounds = bnds;
                            }
                            return ov + GetTranslationVector();
                        });
                }
            }
            else
            {
                if (NewDiagramItems.Any(it => it is DiagramNode))
                {
                    if (sourceNode != null)
                    {
                        _layout.Root = sourceNode;
                    }
                    // Both queries are deferred and run again on each enumeration, using the link
                    // counts at that moment. Except also yields each item only once.
                    var newUnconnectedItems = NewDiagramItems.Where(it => it is DiagramNode && (it as DiagramNode).IncomingLinks.Count + (it as DiagramNode).OutgoingLinks.Count == 0);
                    var connectedItems = NewDiagramItems.Except(newUnconnectedItems);
                    DiagramItemCollection diagramItems = new DiagramItemCollection();
                    if (connectedItems.Any(it => it is DiagramNode))
                    {
                        // Copies the connected items, links included, into the collection the
                        // layout takes, so the layout works on this batch only.
                        connectedItems.Select(it =>
                        {
                            diagramItems.Add(it);
                            return true;
                        }).ToList();
                        // arrange only connected
                        _layout.Arrange(diagram, diagramItems);
                        _layout.Root = null;
                        // The anchor is Rect.Empty only when there is no source node and no
                        // unconnected node. The aggregate below then has nothing to enumerate, so
                        // the empty rect is never offset.
                        DiagramNode anchor = sourceNode ?? newUnconnectedItems.FirstOrDefault() as DiagramNode;
                        Rect bnds = anchor != null ? anchor.Bounds : Rect.Empty;
                        // Because bnds carries over from one step to the next, the offsets add up.
                        // With TranslationX = TX and TranslationY = TY, the nodes land at (0,TY),
                        // (TX,2TY) and (3TX,3TY) from the anchor bounds (the source node, or else
                        // the first unconnected node), and each takes the size of the anchor.
                        newUnconnectedItems.Aggregate(new Vector(0, MBConstants.TranslationY), (ov, i) =>
                        {
                            bnds.Offset(ov);
                            (i as DiagramNode).Bounds = bnds;
                            return ov + new Vector(MBConstants.TranslationX, 0);
                        });
                        diagramItems.Clear();
                    }
                    else
                    {

                        // With no connected nodes, each unconnected node moves from its own
                        // position by the growing translation vector, as in delayed mode but
                        // without the already-shifted set.
                        newUnconnectedItems.Aggregate(new Vector(0, 0), (ov, i) =>
                        {
                            // unconnected parameters
                            Rect bnds = (i as DiagramNode).Bounds;
                            bnds.Offset(ov);
                            (i as DiagramNode).Bounds = bnds;
                            return ov + GetTranslationVector();
                        });
                    }

                    // update node size if in group
                    MBGroupNode newNode = ContainerNode.GetContainer(NewDiagramItems[0] as DiagramNode) as MBGroupNode;
                    if (newNode != null)
                        newNode.UpdateBounds();

                    // Clearing both collections ends the batch, so the next update starts from an
                    // empty set and may shift nodes again.
                    NewDiagramItems.Clear();
                    _spreadDelayedItems.Clear();
                }
            }
        }
        /// <summary>
        /// Returns the step between spread nodes. The sign is +1 for Direction.Straight and −1
        /// otherwise. Horizontal gives (0, ±TY), Vertical gives (±TX, 0), and any other orientation
        /// gives (0, TY) whatever the direction. For example, Horizontal with a non-Straight
        /// direction gives (0, −TY).
        /// </summary>
        private Vector GetTranslationVector()
        {
            int direction = _layout.Direction == Direction.Straight ? 1 : -1;

            switch (_layout.Orientation)
            {
                case MindFusion.Diagramming.Wpf.Layout.Orientation.Horizontal:
                    return new Vector(0, direction * MBConstants.TranslationY);
                case MindFusion.Diagramming.Wpf.Layout.Orientation.Vertical:
                    return new Vector(direction * MBConstants.TranslationX, 0);
            }
            return new Vector(0, MBConstants.TranslationY);
        }


        /// <summary>
        /// Reconciles the source node's links on one side with the list in the XML, whose children
        /// carry the other node's tag as text plus "parameterName" and "connectionType". For
        /// example, if the XML wants A/in and B/in and the existing links are A/in and C/in, then
        /// B/in is created, C/in is removed and A/in is left untouched.
        /// </summary>
        private void UpdateConnections(XElement rootElement, DiagramNode sourceNode, string sourceElementType, int direction)
        {
            _PerfLog.MetricStart("UpdateConnections");

            SortedSet<LinkInfo> fromConnections = new SortedSet<LinkInfo>();
            SortedSet<LinkInfo> toConnections = new SortedSet<LinkInfo>();

            IEnumerable<XElement> connectionItems = rootElement.Elements();
            if (connectionItems == null)
            {
                return;
            }
            foreach (XElement connectionItem in connectionItems)
            {
                LinkInfo orc1 = new LinkInfo()
                {
                    OtherElementTag = connectionItem.Value,
                    ParameterName = connectionItem.Attribute("parameterName").Value,
                    LinkType = (LinkTypeEnum)(Convert.ToInt32(connectionItem.Attribute("connectionType").Value)),
                    Link = null,
                };
                // SortedSet ignores an entry that compares equal to one already present, so
                // duplicate XML lines collapse into one.
                fromConnections.Add(orc1);
            }

            DiagramLinkCollection linkcol;
            if (direction == 0) // input node, from connections to source node
            {
                linkcol = sourceNode.GetAllIncomingLinks();
            }
            else // output node, to connections from source node
            {
                linkcol = sourceNode.GetAllOutgoingLinks();
            }
            if (linkcol == null)
                return;

            foreach (DiagramLink diagramLink in linkcol)
            {
                DiagramNode otherNode;
                if (direction == 0) // input node
                {
                    otherNode = diagramLink.Origin;
                }
                else // output node
                {
                    otherNode = diagramLink.Destination;
                }

                // Links that are not MBLink never enter the existing set, so they are never
                // removed here.
                if (diagramLink is MBLink)
                {
                    LinkInfo to = new LinkInfo()
                    {
                        OtherElementTag = (otherNode as FrameworkElement).Tag as string,
                        ParameterName = (diagramLink as MBLink).ParamName,
                        LinkType = (diagramLink as MBLink).LinkType,
                        Link = diagramLink,
                    };
                    toConnections.Add(to);
                }
            }
            SortedSet<LinkInfo> AddLinklist = new SortedSet<LinkInfo>();
            SortedSet<LinkInfo> RemoveLinklist = new SortedSet<LinkInfo>();
            // The sets compare entries with LinkInfo's ordering, and Link is null on the wanted
            // side. An existing link cancels a wanted one only when that ordering treats them as
            // equal.
            AddLinklist.UnionWith(fromConnections);
            AddLinklist.ExceptWith(toConnections);
            RemoveLinklist.UnionWith(toConnections);
            RemoveLinklist.ExceptWith(fromConnections);
            // Links to create come from the XML entries, while links to remove carry their own
            // Link reference. Running additions first does not change which links are removed.
            AddLinks(sourceNode, direction, AddLinklist);

            RemoveLinks(sourceNode, RemoveLinklist);

            _PerfLog.MetricStop("UpdateConnections");
        }

        /// <summary>
        /// Creates one MBLink per entry, from the other node to the source when direction is 0 and
        /// the reverse when it is 1. Tags with no matching node are skipped. An exception stops the
        /// loop and returns false, and links already created stay.
        /// </summary>
        private bool AddLinks(DiagramNode sourceNode, int direction, ISet<LinkInfo> AddLinklist)
        {
            try
            {
                if (sourceNode == null)
                {
                    return false;
                }

                foreach (LinkInfo connection in AddLinklist)
                {
                    DiagramNode otherItem = diagram.FindNode(connection.OtherElementTag);
                    if (otherItem != null)
                    {
                        if (direction == 0)  //from connections
                        {
                            MBLink.CreateLink(diagram, otherItem as MBNode, sourceNode as MBNode, connection.ParameterName, connection.LinkType);
                        }
                        else  //to connections
                        {
                            MBLink.CreateLink(diagram, sourceNode as MBNode, otherItem as MBNode, connection.ParameterName, connection.LinkType);
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes each entry's stored Link from the diagram; sourceNode is not used. An exception
        /// stops the loop and returns false, and links removed before it stay removed.
        /// </summary>
        private bool RemoveLinks(DiagramNode sourceNode, ISet<LinkInfo> RemoveLinklist)
        {
            try
            {
                foreach (LinkInfo c in RemoveLinklist)
                {
                    this.diagram.Links.Remove(c.Link);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// The index selects from _parameterNames, and the node comes from _elementTag. As async
        /// void, the method returns to its caller at the first await and cannot be awaited.
        /// </summary>
        internal async void MakeVariableFromParameterAsync(int index)
        {
            string paramName = _parameterNames[index];
            DiagramNode node = diagram.FindNode(_elementTag);

            if (node == null)
            {
                return;
            }

            // The last argument is false here and true in MakeVariableFromEnvironmentAsync. The
            // node's Id is passed as a string.
            CreateVariableOperation op = new CreateVariableOperation(this, node.Id as string, paramName, false);
            // The operation is initialised before OperationManager runs it, so DoAsync receives a
            // prepared operation.
            await op.InitAsync();
            await OperationManager.DoAsync(op);
        }

        internal async void MakeVariableFromEnvironmentAsync(int index)
        {
            // The index refers to the labels in sorted order: for the keys "b" and "a", index 0
            // picks "a". The caller's list must be sorted the same way. The dictionary value for
            // that key, not the key itself, is passed on.
            List<string> keys = new List<string>(_environmentLabels.Keys);
            keys.Sort();
            string label = keys[index];
            string displayName = _environmentLabels[label];

            DiagramNode node = diagram.FindNode(_elementTag);

            if (node == null)
            {
                return;
            }

            CreateVariableOperation op = new CreateVariableOperation(this, node.Id as string, displayName, true);
            await op.InitAsync();
            await OperationManager.DoAsync(op);
        }
    }
}
