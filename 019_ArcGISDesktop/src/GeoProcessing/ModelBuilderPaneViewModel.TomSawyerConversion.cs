/*
 * Converts a Tom Sawyer graph XML file into ModelBuilder nodes, links and labels on the current
 * diagram. LoadTomSawyerDiagramAsync reads the file and builds one node per XML node through
 * CreateMBNodeFromTSAsync, keeping a map from each XML id to its node. It then turns each edge
 * into a link through CreateDiagramLinkTSAsync, which picks the link kind by asking _processor, on
 * the QueuedTask, for connection properties under codes 101, 102 and 103 in that order. Edge
 * bends, colours and labels are applied after the link exists. _loadLevel starts at 2 for a load
 * and is lowered to 1 by node conversion when a node's graphics type is neither the picture view
 * nor the shape view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using Microsoft.Win32;
using System.Windows.Controls;
using MindFusion.Common;
using MindFusion.Common.Wpf;
using MindFusion.Diagramming.Wpf;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using System.Windows.Controls.Primitives;
using System.Text.Json;
using System.IO.Compression;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ESRI.ArcGIS.ItemIndex;
using System.Security.Policy;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, ArcGIS.Desktop.Framework.DragDrop.IDropTarget, IDisposable
    {
        #region Convert TS Diagram to MB Diagram
        /// <summary>
        /// load a Tom Sawyer Diagram into the current diagram in the ModelBuilder
        /// </summary>
        /// <param name="xmlcontent">path of the Tom Sawyer xml file</param>
        /// <param name="toolboxFolder">the directory</param>
        /// <returns>task awaiter</returns>
        async private Task LoadTomSawyerDiagramAsync(string xmlcontent, string toolboxFolder)
        {
            _PerfLog.MetricStart("LoadTomSawyerDiagramAsync");

            // Reset before any node is read, so after the load a value of 2 means no node fell
            // into the plain-shape fallback branch of CreateMBNodeFromTSAsync.
            _loadLevel = 2;

            // Temporarily disable link rerouting during linking elements loading to
            // speedup the process.
            diagram.RoutingOptions.Anchoring = Anchoring.Reassign;
            diagram.RoutingOptions.TriggerRerouting = RerouteLinks.Never;
            diagram.RouteLinks = false;

            // XDocument.Load treats its argument as a file path or URI, so xmlcontent must name
            // the file rather than hold the XML text itself.
            XDocument tsContent = XDocument.Load(xmlcontent);
            string shapeTypeName;
            // The element name chosen here is used when CreateMBNodeFromTSAsync reads a shape
            // view's shape; version "6.0.0" files use "shape" and every other version uses
            // "shapeType".
            if (tsContent.Root.Attribute("version").Value == "6.0.0")
                shapeTypeName = "shape";
            else
                shapeTypeName = "shapeType";
            // Element() returns the first matching child, so only the first graph in the file is
            // loaded.
            XElement graph = tsContent.Root.Element("graphManager").Element("instances").Element("graphs").Element("graph");
            XElement Resources = tsContent.Root.Element("graphManager").Element("resources");
            if (graph != null)
            {
                // Keyed by the Tom Sawyer id attribute rather than the display name, because edges
                // refer to nodes by that id.
                Dictionary<string, MBNode> nodeMap = new Dictionary<string, MBNode>();
                // Starts as Rect.Empty, so the first Union simply takes that node's bounds; label
                // creation also widens it through the ref argument.
                Rect rectBounds = Rect.Empty;
                XElement nodes = graph.Element("nodes");
                if (nodes != null)
                {
                    foreach (XElement nodeElement in nodes.Elements())
                    {
                        MBNode mbNode = await CreateMBNodeFromTSAsync(nodeElement, diagram, shapeTypeName, toolboxFolder, Resources);
                        // The entry is stored before the null check so that an edge touching a
                        // node that failed to convert still finds its key and is skipped, instead
                        // of the dictionary indexer throwing KeyNotFoundException.
                        nodeMap[nodeElement.Attribute("id").Value] = mbNode;
                        if (mbNode == null)
                            continue;
                        rectBounds.Union(mbNode.Bounds);
                        XElement nodelabels = nodeElement.Element("nodeLabels");
                        if (nodelabels != null)
                        {
                            foreach (var label in nodelabels.Elements())
                                CreateLabelNodeFromTS(label, mbNode, Resources, ref rectBounds);
                        }
                    }
                    XElement edges = graph.Element("edges");
                    if (edges != null)
                    {
                        foreach (XElement edgeElement in edges.Elements())
                        {
                            // Edges are handled only after every node has been created, so both
                            // ends are already in nodeMap; an id absent from the nodes list would
                            // make this indexer throw.
                            MBNode sourceNode = nodeMap[edgeElement.Attribute("source").Value];
                            MBNode targetNode = nodeMap[edgeElement.Attribute("target").Value];
                            if (sourceNode == null || targetNode == null)
                                continue;
                            MBLink mbLink = await CreateDiagramLinkTSAsync(diagram, sourceNode, targetNode, edgeElement);
                            if (mbLink == null)
                            {
                                // When no valid connection exists between the two ends, a
                                // placeholder parameter link labelled "Bad Link" is drawn, so the
                                // edge is kept visibly rather than dropped.
                                mbLink = MBLink.CreateLink(this.diagram, sourceNode, targetNode, "BadConnection", LinkTypeEnum.Parameter);
                                mbLink.AddLabel("Bad Link");
                            }
                            // Places links below the nodes in drawing order.
                            mbLink.ZIndex = -1;

                            if (edgeElement.Element("bends") != null)
                            {
                                // Create a link between the source and node and add the bend points
                                IEnumerable<XElement> bends = edgeElement.Element("bends").Elements();
                                if (bends != null)
                                {
                                    // N bends give N+1 segments and N+2 control points; for
                                    // example 2 bends give 3 segments with points 0 to 3, where 1
                                    // and 2 are the bends and 0 and 3 are the end points set after
                                    // the loop.
                                    int count = bends.Count() + 1;
                                    mbLink.Shape = LinkShape;
                                    mbLink.SegmentCount = (short)count;

                                    int ci = 1;
                                    foreach (var bend in bends)
                                    {
                                        double x = ConvertToDouble(bend.Attribute("x").Value);
                                        double y = ConvertToDouble(bend.Attribute("y").Value);
                                        // Bends get the same scaling and vertical flip as node
                                        // positions in CreateMBNodeFromTSAsync, so they line up
                                        // with the converted nodes.
                                        x *= sizeFactor;
                                        y = y * sizeFactor * flip;
                                        Point point = new Point(x, y);
                                        mbLink.ControlPoints[ci] = point;
                                        ci = ci + 1;
                                    }
                                    // The end points are computed after the bends so each lies on
                                    // the node border nearest its neighbouring bend;
                                    // UpdateFromPoints then applies the finished point list to the
                                    // link.
                                    mbLink.ControlPoints[0] = mbLink.Origin.GetNearestBorderPoint(mbLink.ControlPoints[1]);
                                    mbLink.ControlPoints[count] = mbLink.Destination.GetNearestBorderPoint(mbLink.ControlPoints[count - 1]);
                                    mbLink.UpdateFromPoints();
                                }
                            }
                            string lineColor = edgeElement.Element("graphics")?.Element("lineColor")?.Attribute("value")?.Value;
                            // Black is skipped so the link keeps its default stroke, and a missing
                            // graphics element leaves the colour null through the null-conditional
                            // chain.
                            if (lineColor != null && lineColor != "0 0 0")
                            {
                                SolidColorBrush brush = GetBrush(lineColor);
                                mbLink.Stroke = brush;
                                mbLink.HeadStroke = brush;
                            }
                            string arrowColor = edgeElement.Element("graphics")?.Element("arrowColor")?.Attribute("value")?.Value;
                            if (arrowColor != null && arrowColor != "0 0 0")
                                mbLink.Brush = GetBrush(arrowColor);
                            XElement edgelabels = edgeElement.Element("edgeLabels");
                            if (edgelabels != null)
                            {
                                // The position of each label is passed as an index instead of the
                                // bounds rectangle, which is only widened by node and graph
                                // labels.
                                foreach (var label in edgelabels.Elements().Select((value, index) => new { value, index }))
                                    CreateLabelNodeFromTS(label.value, mbLink, Resources, label.index);
                            }
                        }
                    }
                }
                // Graph labels are read even when the graph has no nodes, and are created with a
                // null owner.
                XElement graphLabels = graph.Element("graphLabels");
                if (graphLabels != null)
                {
                    foreach (var label in graphLabels.Elements())
                        CreateLabelNodeFromTS(label, null, Resources, ref rectBounds);
                }
            }
            _PerfLog.MetricStop("LoadTomSawyerDiagramAsync");
        }

        #pragma warning disable CA1822
        /// <summary>
        /// Returns a link whose kind depends on the two node ElementType values and the processor's
        /// reply, or null when no link applies; the caller turns null into a "Bad Link". Dividing
        /// ElementType by 10 groups types by tens: for example 21 to 25 is the same group at or
        /// above 20, which gives a feedback link, while 11 to 12 is the same group below 20 and
        /// gives null. Exceptions anywhere in the method also give null.
        /// </summary>
        async private Task<MBLink> CreateDiagramLinkTSAsync(DiagramUIAutomation diagram, MBNode sourceNode, MBNode targetNode, XElement edgeElement)
        {
            string SourceName = sourceNode.Tag as string;
            string TargetName = targetNode.Tag as string;
            try
            {
                MBLink mblink = null;
                if ((int)sourceNode.ElementType / 10 == (int)targetNode.ElementType / 10 && (int)sourceNode.ElementType >= 20)
                    return MBLink.CreateLink(diagram, sourceNode, targetNode, "feedback", LinkTypeEnum.Feedback);
                else if ((int)sourceNode.ElementType / 10 == (int)targetNode.ElementType / 10 && (int)sourceNode.ElementType < 20)
                    return null;

                // A model data source linked to a parameter or variable is accepted only when code
                // 101 yields exactly one Connection and no parameter link to that target exists
                // yet; otherwise, or when parsing fails (for example on a null reply), the result
                // is null.
                if (sourceNode.MBElementType == MBElementType.mbETModelData)
                {
                    if (targetNode.MBElementType == MBElementType.mbETParameter || targetNode.MBElementType == MBElementType.mbETVariable)
                    {
                        string properties = await QueuedTask.Run(() =>
                        {
                            return _processor?.GetConnectionProperties(SourceName, TargetName, 101);
                        });
                        // _disposed is checked after each await because the pane may have been
                        // disposed while the QueuedTask ran.
                        if (_disposed)
                            return null;
                        try
                        {
                            int count = sourceNode.OutgoingLinks.Count(l => l.Destination.Tag as string == targetNode.Tag as string && (l as MBLink).LinkType == LinkTypeEnum.Parameter);
                            var connections = XDocument.Parse(properties).Root.Descendants("Connection");
                            if (connections.Count() != 1 || count > 0)
                                return null;
                            // count is always 0 on this path because the check above returns when
                            // it is positive, so the single connection is used.
                            string parameterName = connections.ElementAt<XElement>(count).Attribute("parameterName").Value;
                            return MBLink.CreateLink(diagram, sourceNode, targetNode, parameterName, LinkTypeEnum.Parameter);
                        }
                        catch { 
                            return null; 
                        }
                    }
                }
                // For a source at or above 20 and a target below 20, the parameter (101),
                // environment (102) and precondition (103) replies are tried in turn, and the
                // first kind with an unused connection wins.
                if ((int)sourceNode.ElementType >= 20 && (int)targetNode.ElementType < 20)
                {
                    int count = 0;
                    int? n = 0;
                    // For process output node it could be either enhanced or precondition link
                    string properties = await QueuedTask.Run(() =>
                    {
                        return _processor?.GetConnectionProperties(SourceName, TargetName, 101);
                    });
                    if (_disposed)
                        return null;
                    if (!string.IsNullOrEmpty(properties))
                    {
                        // Existing links of the same kind to the same target are counted by Tag,
                        // and the connection at that index is used, so repeated edges between one
                        // pair take successive parameters; for example, with two parameter
                        // connections and one link already present, the second connection's
                        // parameterName is chosen.
                        count = sourceNode.OutgoingLinks.Count(l => l.Destination.Tag as string == targetNode.Tag as string && (l as MBLink).LinkType == LinkTypeEnum.Parameter);
                        var connections = XDocument.Parse(properties)?.Root?.Descendants("Connection");
                        n = connections?.Count();
                        if (n.HasValue && n > 0 && n > count)
                        {
                            string parameterName = connections.ElementAt<XElement>(count).Attribute("parameterName").Value;
                            return MBLink.CreateLink(diagram, sourceNode, targetNode, parameterName, LinkTypeEnum.Parameter);
                        }
                    }
                    properties = await QueuedTask.Run(() =>
                    {
                        return _processor?.GetConnectionProperties(SourceName, TargetName, 102);
                    });
                    if (_disposed)
                        return null;
                    if (!string.IsNullOrEmpty(properties))
                    {
                        count = sourceNode.OutgoingLinks.Count(l => l.Destination.Tag as string == targetNode.Tag as string && (l as MBLink).LinkType == LinkTypeEnum.Environment);
                        var connections = XDocument.Parse(properties)?.Root?.Descendants("Connection");
                        n = connections?.Count();
                        if (n.HasValue && n > 0 && n > count)
                        {
                            string parameterName = connections.ElementAt<XElement>(count).Attribute("parameterName").Value;
                            return MBLink.CreateLink(diagram, sourceNode, targetNode, parameterName, LinkTypeEnum.Environment);
                        }
                    }
                    properties = await QueuedTask.Run(() =>
                    {
                        return _processor?.GetConnectionProperties(SourceName, TargetName, 103);
                    });
                    if (_disposed)
                        return null;
                    if (!string.IsNullOrEmpty(properties))
                    {
                        count = sourceNode.OutgoingLinks.Count(l => l.Destination.Tag as string == targetNode.Tag as string && (l as MBLink).LinkType == LinkTypeEnum.PreCondition);
                        var connections = XDocument.Parse(properties)?.Root?.Descendants("Connection");
                        n = connections?.Count();
                        if (n.HasValue && n > 0 && n > count)
                        {
                            connections.ElementAt<XElement>(count);
                            // Precondition links always carry the fixed name "precondition" rather
                            // than a name taken from the connection.
                            return MBLink.CreateLink(diagram, sourceNode, targetNode, "precondition", LinkTypeEnum.PreCondition);
                        }
                    }
                }
                // mblink is never assigned, so reaching this point returns null, and the caller
                // draws a "Bad Link".
                return mblink;
            }
            catch (Exception e)
            {
                return null;
            }
        }
        #pragma warning restore CA1822

        /// <summary>
        /// Converts one XML node into an MBNode by filling a temporary ShapeNode as a template,
        /// looking up the node's model info by name, and building the MBNode from both; it returns
        /// null if the build throws.
        /// </summary>
        async private Task<MBNode> CreateMBNodeFromTSAsync(XElement nodeElement, DiagramUIAutomation diagram, string shapeTypeName, string toolboxFolder, XElement Resources)
        {
            // Extract position
            double x0 = ConvertToDouble(nodeElement.Element("center").Attribute("x").Value);
            double y0 = ConvertToDouble(nodeElement.Element("center").Attribute("y").Value);
            double w0 = ConvertToDouble(nodeElement.Element("size").Attribute("width").Value);
            double h0 = ConvertToDouble(nodeElement.Element("size").Attribute("height").Value);
            // Tom Sawyer stores the node centre, so half the size is shifted off before scaling;
            // for example, centre (100, 50) with size 40 by 20, sizeFactor 1 and flip -1 gives x =
            // 80 and y = -60.
            double x = (x0 - w0 / 2.0) * sizeFactor;
            double y = (y0 + h0 / 2.0) * sizeFactor * flip;
            w0 *= sizeFactor;
            h0 *= sizeFactor;

            // this is the center so we subtract half the 'width' to translate to left edge
            Point point = new Point(x, y);
            // this is the center so we add half the 'height' to translate to the top
            Size size = new Size(w0, h0);

            ShapeNode diagramNode = new ShapeNode();
            diagramNode.TextVerticalAlignment = AlignmentY.Center;
            // The id is the fallback name; the name element's value replaces it and becomes Text,
            // Tag and Id, and the Tag is what link creation later passes to the processor.
            string nodeName = nodeElement.Attribute("id").Value;
            XElement element = nodeElement.Element("name");
            if (element != null)
            {
                nodeName = element.Attribute("value").Value;
            }
            diagramNode.Text = nodeName;
            diagramNode.Tag = nodeName;
            diagramNode.Id = nodeName;
            NodeInfo info;
            try
            {
                info = await GetNodeInfoAsync(nodeName);
            }
            catch (Exception)
            {
                // On lookup failure a default NodeInfo marked not found is still passed to
                // FromTemplateNode below.
                info = default;
                info.found = false;
            }
            string classType = nodeElement.Element("graphics").Attribute("type").Value;
            // Picture views become rectangles with text at the bottom and an image found by
            // matching the imageUsed resource id against the resources' image ids.
            if (classType == "ESRI.MBViewsExtFactory#CMBPictureTextView")
            {
                diagramNode.Shape = MindFusion.Diagramming.Wpf.Shapes.Rectangle;
                diagramNode.TextVerticalAlignment = AlignmentY.Bottom;
                diagramNode.HandlesStyle = MBConstants.MBNodeHandleStyle;
                string image = nodeElement.Element("graphics").Element("imageUsed").Attribute("resource").Value;
                // find image file
                try
                {
                    var images = Resources.Element("images").Elements();
                    if (images != null)
                    {
                        foreach (var resource in images)
                        {
                            string imStr = resource.Attribute("id").Value;
                            if (image == imStr)
                            {
                                string fileName = resource.Attribute("value").Value;
                                // When the stored path does not exist, only its file name is kept
                                // and looked up in toolboxFolder; if that also does not exist, the
                                // node is left without an image.
                                if (!File.Exists(fileName)) // just take the file name and prepend the toolbox path
                                {
                                    fileName = Path.GetFileName(fileName);
                                    fileName = Path.Combine(toolboxFolder, fileName);
                                }
                                if (!File.Exists(fileName))
                                    break;
                                Uri UriSource = new Uri(fileName);
                                diagramNode.Image = new System.Windows.Media.Imaging.BitmapImage(UriSource);
                                break;
                            }
                        }
                    }
                }
                catch { }
            }
            else
            {
                // Node types other than the shape view keep this rounded rectangle default.
                string tsShapeType = "roundRectangle";
                if (classType == "ESRI.MBViewsExtFactory#CMBShapeView")
                {
                    var fillcolor = nodeElement.Element("graphics").Element("fillColor").Attribute("value").Value;
                    var borderColor = nodeElement.Element("graphics").Element("borderColor").Attribute("value").Value;
                    var borderWidth = ConvertToDouble(nodeElement.Element("graphics").Element("borderWidth").Attribute("value").Value);
                    tsShapeType = nodeElement.Element("graphics").Element(shapeTypeName).Attribute("value").Value;
                    // A missing justification counts as "CENTER"; LEFT and RIGHT are tested before
                    // CENTER, and any value matching none of the four also centres the text.
                    string justification = nodeElement.Element("graphics")?.Element("justification")?.Attribute("value")?.Value ?? "CENTER";
                    if (justification.Contains("LEFT"))
                        diagramNode.TextAlignment = TextAlignment.Left;
                    else if (justification.Contains("RIGHT"))
                        diagramNode.TextAlignment = TextAlignment.Right;
                    else if (justification.Contains("CENTER"))
                        diagramNode.TextAlignment = TextAlignment.Center;
                    else if (justification.Contains("JUSTI")) // JUSTIFIED
                        diagramNode.TextAlignment = TextAlignment.Justify;
                    else
                        diagramNode.TextAlignment = TextAlignment.Center;
                }
                else if(_loadLevel == 2)
                {
                    _loadLevel = 1;
                }
                diagramNode.HandlesStyle = MBConstants.MBNodeHandleStyle;
                diagramNode.Shape = ShapeTypeFromShape(tsShapeType);
            }
            MBNode mbNode = null;
            try
            {
                // A failure here is swallowed and yields null, which the loader stores in its map
                // so that edges to this node are skipped.
                mbNode = MBNode.FromTemplateNode(diagramNode, info.elemType, info.nodeType, info.typeName, point, size, (Diagram)diagram, true);
            }
            catch 
            { 
            }
            // The template is disposed once FromTemplateNode has built the MBNode from it.
            diagramNode?.Dispose();
            return mbNode;
        }
        #endregion Convert TS Diagam to MB DIagram
    }
}
