/*
 * Copies selected ModelBuilder diagram items to the pane's virtual clipboard and pastes them back
 * into the diagram. On copy, CopyElementsAsync has ExtendSelection gather the items and their
 * model tags as XML. It passes that XML to the processor on the QueuedTask, then adds the
 * dependent elements the processor reports and clears parent and attachment ids that point outside
 * the copied set. On paste, PasteElementsAsync has the processor paste the model data at a point
 * and rebuilds the graph from the XML it returns. PasteVisualElements then moves, regroups and
 * relabels the nodes using a tag map from CreateNameMap. The remaining helpers list top-level
 * nodes, links and groups, fit the view, and read the mouse position.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using MindFusion.Diagramming.Wpf.LayoutPatterns;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using System.IO.Compression;
using System.Windows.Threading;
using System.ComponentModel.Design;
using System.Security;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        /// <summary>
        /// Keeps selected nodes that have no container, plus any node whose Id text contains
        /// "Label" even inside a container; group nodes are dropped either way. Rejected items
        /// become null in Select and are removed by Where.
        /// </summary>
        internal List<DiagramItem> get_TopLevelSelectedNodes()
        {
            return diagram.Selection.Nodes.Select<DiagramNode, DiagramItem>(it =>
            {
                DiagramNode node = it;
                if (node != null)
                {
                    // The "Label" test comes first, so a labelled node passes without the
                    // container check; a node whose Id is null falls through to the container
                    // test.
                    if (((DiagramItem)node).Id?.ToString()?.Contains("Label") == true || ContainerNode.GetContainer(node) == null)
                    {
                        if (!(it is MBGroupNode)) return it;
                    }
                }
                return null;
            }).Where(dNode => dNode != null).ToList();
        }

        /// <summary>
        /// Keeps a selected link only when both its origin and its destination have no container,
        /// using two filter passes. A link from a node inside a group to a top-level node is
        /// therefore left out.
        /// </summary>
        internal List<DiagramItem> get_TopLevelSelecetedLinks()
        {
            return diagram.Selection.Links.Select<DiagramLink, DiagramItem>(it =>
                                    {
                                        if (ContainerNode.GetContainer(it.Origin) == null) return it;
                                        return null;
                                    }).Where(dLink => dLink != null).ToList().Select(it =>
                                    {

                                        if (ContainerNode.GetContainer((it as DiagramLink).Destination) == null) return it;
                                        return null;
                                    }).Where(dLink => dLink != null).ToList();
        }

        /// <summary>
        /// Returns every MBGroupNode in the diagram, selected or not and at any nesting depth.
        /// </summary>
        internal List<MBGroupNode> get_ModelBuilderGroups()
        {
            return diagram.Nodes.Select(it =>
            {
                if (it is MBGroupNode) return it as MBGroupNode;
                return null;
            }).Where(dNode => dNode != null).ToList();
        }
        /// <summary>
        /// Unlike get_ModelBuilderGroups, only groups that are not themselves inside a container
        /// are returned.
        /// </summary>
        internal List<DiagramItem> get_TopLevelGroups()
        {
            return diagram.Nodes.Select<DiagramNode, DiagramItem>(it =>
                                    {
                                        DiagramNode node = it;
                                        if (node != null && ContainerNode.GetContainer(node) == null)
                                        {
                                            if (it is MBGroupNode) return it;
                                        }
                                        return null;
                                    }).Where(dNode => dNode != null).ToList();
        }
        /// <summary>
        /// Returns top-level nodes other than groups, so together with get_TopLevelGroups it splits
        /// the diagram's top-level nodes into two lists.
        /// </summary>
        internal List<DiagramItem> get_TopLevelNodes()
        {
            return diagram.Nodes.Select<DiagramNode, DiagramItem>(it =>
            {
                DiagramNode node = it;
                if (node != null && ContainerNode.GetContainer(node) == null)
                {
                    if (!(it is MBGroupNode)) return it;
                }
                return null;
            }).Where(dNode => dNode != null).ToList();
        }

        /// <summary>
        /// Exceptions from any step, including the awaited processor call, are caught by the outer
        /// handler and shown in a message box, because an async void method has no caller to
        /// receive them.
        /// </summary>
        internal async void CopyElementsAsync()
        {
            string MdElemetTagsXML;
            string DependentMdElementTagsXML;
            try
            {


                if (diagram.Selection == null)
                    return;
                // With nothing selected, the active item is marked selected before the selection
                // is cloned, so a copy with no selection uses the active item; with neither,
                // nothing is copied.
                if (diagram.Selection.Nodes.Count == 0)
                {
                    if (diagram.ActiveItem != null)
                        diagram.ActiveItem.Selected = true;
                    else
                        return;
                }

                Rect CopyBounds = Rect.Empty;
                DiagramNodeCollection? nodeToCopy = diagram.Selection.Nodes.Clone();
                List<MBClipBoardVisualElement> visData = new List<MBClipBoardVisualElement>();
                Dictionary<string, DiagramNode> CopiedElementsDictionary = null;

                // Fills visData and CopyBounds, builds the id-to-node dictionary, and returns the
                // tag XML that the processor receives.
                MdElemetTagsXML = ExtendSelection(ref visData, ref CopyBounds, out CopiedElementsDictionary, nodeToCopy);
                DependentMdElementTagsXML = "";
                // The processor call runs on the QueuedTask and also fills the dependent-element
                // XML. If _processor is null, byteData is null and the dependent XML stays empty,
                // so GetAllCopyElements returns at once.
                var byteData = await QueuedTask.Run(() => _processor?.CopyElements(MdElemetTagsXML, out DependentMdElementTagsXML));
                // The pane may have been disposed during the await, so the method stops before it
                // touches the diagram again.
                if (_disposed) return;

                GetAllCopyElements(DependentMdElementTagsXML, ref visData, ref CopyBounds, ref CopiedElementsDictionary);

                // This runs only after the dependent elements are added, so a parent or attachment
                // id that refers to one of them is kept rather than cleared.
                StripParentId(ref visData, ref CopiedElementsDictionary);

                MBClipBoardData clipBoardData = new MBClipBoardData(byteData, visData, CopyBounds);
                try
                {
                    // A failure to store the data is swallowed: the clipboard keeps its old
                    // contents and no message is shown.
                    ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.SetData(_paneTypeId, clipBoardData);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Clears each ParentId or AttachedToId that is not a key of the copied-element dictionary.
        /// For example, a process copied alone from inside a group loses the group's id, so on
        /// paste it is placed at the top level instead of looking up a parent that was never
        /// copied.
        /// </summary>
        private void StripParentId(ref List<MBClipBoardVisualElement> visData, ref Dictionary<string, DiagramNode> CopiedElementsDict)
        {

            foreach (var vis in visData)
            {
                if (vis.ParentId != null)
                {
                    if (!CopiedElementsDict.ContainsKey(vis.ParentId))
                        vis.ParentId = null;
                }
                if (vis.AttachedToId != null)
                    if (!CopiedElementsDict.ContainsKey(vis.AttachedToId))
                        vis.AttachedToId = null;
            }
        }

        /// <summary>
        /// Reads each child of the root of the processor's dependent-element XML as a node name and
        /// finds that node in the diagram. Each node found with a non-empty Id that is not already
        /// collected is added together with its attached boxes, and the copy bounds are widened to
        /// cover them. An empty or null string adds nothing.
        /// </summary>
        private void GetAllCopyElements(string dependentMdElementTagsXML, ref List<MBClipBoardVisualElement> ElementList,
                                                                      ref Rect copyBounds,
                                                                      ref Dictionary<string, DiagramNode> VisualElementDictionary)
        {
            if (string.IsNullOrEmpty(dependentMdElementTagsXML))
                return;
            var doc = XDocument.Parse(dependentMdElementTagsXML);
            foreach (var eName in doc.Root.Elements())
            {
                var element = diagram.FindNode(eName.Value);
                if (element != null && !string.IsNullOrEmpty((((DiagramItem)element!).Id as string)!))
                {
                    // The dictionary check keeps elements that the selection already supplied from
                    // being written to the clipboard list twice.
                    if (!VisualElementDictionary.ContainsKey(((DiagramItem)element).Id as string))
                    {
                        var visElement = new MBClipBoardVisualElement(element as MBNode);
                        ElementList.Add(visElement);
                        copyBounds.Union(element.Bounds);
                        if (VisualElementDictionary.TryAdd((((DiagramItem)element).Id as string), element))
                        {
                            if (((DiagramItem)element).SubordinateGroup?.AttachedNodes != null)
                            {
                                // Attached boxes go into the list and the dictionary so that
                                // StripParentId keeps their AttachedToId links to this node.
                                foreach (var box in ((DiagramItem)element).SubordinateGroup.AttachedNodes)
                                {
                                    if (((DiagramItem)box)?.Id != null)
                                    {
                                        var attachedElement = new MBClipBoardVisualElement(box as ShapeNode);
                                        ElementList.Add(attachedElement);
                                        copyBounds.Union(attachedElement.Bounds);
                                        VisualElementDictionary.TryAdd(((DiagramItem)box).Id as string, box);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }



        /// <summary>
        /// Works in two passes. The first pass fills the dictionary keyed by Id: model nodes with
        /// their unlocked attached boxes, shape nodes with a non-empty Id, and for a group every
        /// model node whose bounds lie inside the group's bounds. The second pass turns each entry
        /// into a clipboard element, widens copyBounds, and writes an element tag for each model
        /// node that has a non-empty Tag.
        /// </summary>
        private string ExtendSelection(ref List<MBClipBoardVisualElement> ElementList, ref Rect copyBounds, out Dictionary<string, DiagramNode> VisualElementDictionary, DiagramNodeCollection Nodes)
        {

            var doc = new XElement("elements");
            VisualElementDictionary = new Dictionary<string, DiagramNode>();
            foreach (var node in Nodes)
            {

                if (node is MBNode)
                {
                    if (!VisualElementDictionary.ContainsKey((((DiagramItem)node).Id as string)!))
                    {
                        VisualElementDictionary.Add((((DiagramItem)node).Id as string), node);
                    }

                    if (((DiagramItem)node).SubordinateGroup?.AttachedNodes != null)
                    {
                        // Locked attached boxes are skipped, so they are not copied with their
                        // node.
                        foreach (var box in ((DiagramItem)node).SubordinateGroup.AttachedNodes)
                        {
                            if (((DiagramItem)box)?.Id != null && !((DiagramItem)box).Locked)
                            {
                                if (!VisualElementDictionary.ContainsKey((((DiagramItem)box).Id as string)!))
                                {
                                    VisualElementDictionary.Add((((DiagramItem)box).Id as string), box);
                                }
                            }
                        }
                    }
                }
                else if (node is ShapeNode)
                {
                    if (!string.IsNullOrEmpty(((DiagramItem)node).Id as string))
                    {
                        if (!VisualElementDictionary.ContainsKey((((DiagramItem)node).Id as string)!))
                        {
                            VisualElementDictionary.Add((((DiagramItem)node).Id as string), node);
                        }
                    }
                    // Skips the final add below, which the shape node has already been through.
                    continue;
                }
                else if (node is MBGroupNode groupnode)
                {
                    // Membership is tested by geometry, not by group containment: a model node
                    // whose rectangle lies fully inside the group's rectangle is copied with the
                    // group even if it is not a child of it.
                    foreach (var dBox in diagram.Nodes.Where(it => it is MBNode && groupnode.Bounds.Contains(it.Bounds)))
                    {
                        if (((DiagramItem)dBox)?.Id != null)
                        {
                            if (!VisualElementDictionary.ContainsKey((((DiagramItem)dBox).Id as string)!))
                            {

                                VisualElementDictionary.Add((((DiagramItem)dBox).Id as string), dBox);
                            }
                        }

                    }

                }
                // Model nodes and group nodes reach this point and are added under their own Id
                // after their attached or contained items.
                if (((DiagramItem)node).Id != null)
                {
                    if (!VisualElementDictionary.ContainsKey((((DiagramItem)node).Id as string)!))
                    {
                        VisualElementDictionary.Add((((DiagramItem)node).Id as string), node);
                    }
                }

            }

            MBClipBoardVisualElement visElement = null;
            foreach (var Onode in VisualElementDictionary)
            {
                DiagramNode node = Onode.Value;

                if (node is MBGroupNode)
                    visElement = new MBClipBoardVisualElement(node as MBGroupNode);
                else if (node is MBNode)
                    visElement = new MBClipBoardVisualElement(node as MBNode);
                else if (node is ShapeNode)
                    visElement = new MBClipBoardVisualElement(node as ShapeNode);

                // copyBounds starts as Rect.Empty, and Union with an empty rect yields the other
                // rect. For nodes at (10,20) sized 50x30 and at (100,40) sized 60x20, the result
                // runs from (10,20) to (160,60).
                copyBounds.Union(node.Bounds);
                ElementList.Add(visElement);

                if (node is MBNode)
                {
                    // Only model nodes contribute to the XML, and only when their Tag is a
                    // non-empty string; groups and labels are restored from the visual data alone.
                    string mdElementTag = node.Tag != null ? node.Tag as string : string.Empty;
                    if (!string.IsNullOrEmpty(mdElementTag))
                    {
                        XElement eElement = new XElement("element", new XAttribute("name", mdElementTag));
                        doc.Add(eElement);
                    }
                }
            }

            // DisableFormatting produces a single line such as <elements><element
            // name="..."/></elements>.
            return doc.ToString(SaveOptions.DisableFormatting);
        }
        internal async void PasteElementsAsync(bool isKeyPressed = false)
        {
            try
            {
                if (!ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.ContainsData(_paneTypeId))
                    return;
                MBClipBoardData pasteDataFromClipboard = ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.GetData(_paneTypeId) as MBClipBoardData;
                if (pasteDataFromClipboard == null)
                    return;

                // The operation is initialized before any change to the diagram and passed to
                // OperationManager only after both the graph update and the visual paste have
                // finished.
                PasteElementsOperation op = new PasteElementsOperation(this);
                await op.InitAsync();

                // The default paste point is the top-right corner of the content bounds, so a
                // keyboard paste lands beside the existing model; otherwise the stored _x and _y
                // are used, truncated to whole units.
                var PastePoint = diagram.GetContentBounds(false, false).TopRight;


                // The pasted top-level items go into the group held in _SelectedGroupNode, or else
                // into the active item when that item is a group.
                MBGroupNode TargetContainer = _SelectedGroupNode ?? diagram.ActiveItem as MBGroupNode;
                if (!isKeyPressed)
                {
                    PastePoint.X = (long)_x;
                    PastePoint.Y = (long)_y;
                }

                // The processor receives the serialized model and an integer paste point and
                // returns XML that lists the pasted elements and their renames.
                string xmlContent = await QueuedTask.Run<string>(() => _processor?.PasteElements(pasteDataFromClipboard.ModelData, (long)PastePoint.X, (long)PastePoint.Y));
                if (_disposed) return;

                // UpdateGraphAsync must finish first because PasteVisualElements finds the new
                // process, variable and parameter nodes by their mapped tags.
                await UpdateGraphAsync(xmlContent, PastePoint.X, PastePoint.Y, false);
                PasteVisualElements(PastePoint, pasteDataFromClipboard, xmlContent, TargetContainer);

                await OperationManager.DoAsync(op);
            }
            catch (Exception ex)
            {
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, Caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a map from each copied tag to the name it now has in the diagram. Entries from
        /// "renameelement" come first, and "changedName" entries are then resolved through them.
        /// For example, with a rename X→Y, a changed name Z→X is stored as Z→Y. A duplicate
        /// "renameelement" oldname makes Add throw, and a missing attribute causes an exception
        /// that PasteElementsAsync reports.
        /// </summary>
        internal Dictionary<string, string> CreateNameMap(string xmlContent, List<MBClipBoardVisualElement> VisualElementList)
        {
            var doc = XDocument.Parse(xmlContent);
            Dictionary<string, string> TagMap = new Dictionary<string, string>();
            var renames = doc.Root.Elements("renameelement");
            if (renames != null)
            {
                foreach (var rename in renames)
                {
                    string oldName = rename.Attribute("oldname").Value; ;
                    string newName = rename.Attribute("name").Value;
                    TagMap.Add(oldName, newName);
                }
            }
            var changedNames = doc.Root.Elements("changedName");
            if (changedNames != null)
            {
                foreach (var rename in changedNames)
                {
                    string oldName = rename.Attribute("oldname").Value;
                    string newName = rename.Attribute("name").Value;
                    if (TagMap.ContainsKey(newName))
                        newName = TagMap[newName];
                    if (TagMap.ContainsKey(oldName))
                        TagMap[oldName] = newName;
                    else if (!TagMap.ContainsKey(oldName))
                        TagMap.Add(oldName, newName);

                }
            }
            // Tags the processor did not rename map to themselves, so the lookups in
            // PasteVisualElements find every non-null tag.
            foreach (var visElement in VisualElementList)
            {
                if (visElement.Tag != null)
                {
                    if (!TagMap.ContainsKey(visElement.Tag))
                        TagMap.Add(visElement.Tag, visElement.Tag);
                }
            }
            return TagMap;


        }

        /// <summary>
        /// Places the pasted items level by level. Elements with no parent are placed first, then
        /// the children of that level, and so on. IdMap links each copied Id to the Id of the node
        /// now in the diagram, so a child can find a parent placed in an earlier round.
        /// </summary>
        internal void PasteVisualElements(Point PastePoint, MBClipBoardData clipBoardData, string xmlContent,
                                                                                    MBGroupNode ParentContainer = null)
        {
            // Every element is shifted so the copied bounding box's top-left lands on the paste
            // point. With CopyBounds at (10,20) and a paste point of (300,100), the vector is
            // (290,80), so an element at (50,60) moves to (340,140).
            var translatetVector = PastePoint - clipBoardData.CopyBounds.TopLeft;

            List<MBClipBoardVisualElement> VisualElementList = clipBoardData.VisualElementData;
            var TagMap = CreateNameMap(xmlContent, VisualElementList);

            Dictionary<string, string> IdMap = new Dictionary<string, string>();
            List<MBClipBoardVisualElement> top = VisualElementList.FindAll((e) => e.ParentId == null);

            // Holds the first, top-level list, because top is reassigned after each round.
            List<MBClipBoardVisualElement> CopyParms = top;
            List<MBClipBoardVisualElement> labelElements = new List<MBClipBoardVisualElement>();
            Stack<Tuple<MBGroupNode, MBClipBoardVisualElement>> Groups = new Stack<Tuple<MBGroupNode, MBClipBoardVisualElement>>();
            while (top.Count > 0)
            {
                foreach (var element in top)
                {

                    var pos = element.Bounds.TopLeft + translatetVector;
                    Rect bounds = new Rect(pos, element.Bounds.Size);
                    MBGroupNode ParantNode = null;
                    DiagramNode Node = null;
                    string nodeId = null;
                    switch (element.mbType)
                    {
                        // Groups are rebuilt here from the clipboard data, selected and added to
                        // the diagram; the processor XML is not used for them.
                        case MBElementType.mbETGroupNode:
                            MBGroupNode groupnode = new MBGroupNode(bounds, diagram as Diagram, element.Name);
                            groupnode.Selected = true;
                            diagram.Nodes.Add(groupnode);
                            Node = groupnode;
                            Groups.Push(new Tuple<MBGroupNode, MBClipBoardVisualElement>(groupnode, element));


                            break;
                        // Labels are deferred until every other element at this level is placed,
                        // so their AttachedToId can be resolved through IdMap; continue skips the
                        // node handling below.
                        case MBElementType.mbETLabel:
                            labelElements.Add(element);
                            continue;
                        case MBElementType.mbETProcess:
                        case MBElementType.mbETVariable:
                        case MBElementType.mbETParameter:
                            // These nodes already exist from UpdateGraphAsync, and the mapped tag
                            // finds each one so it can be moved to its translated bounds.
                            Node = diagram.FindNode(TagMap[element.Tag]);
                            if (Node != null)
                            {
                                Node.Bounds = bounds;
                            }
                            break;

                    }

                    if (Node != null)
                    {
                        element.ApplyItemAttribs(ref Node);
                        nodeId = (Node as DiagramItem)?.Id as string;
                        // An element whose node is not created or found gets no IdMap entry.
                        IdMap.Add(element.Id, nodeId);
                        // Top-level nodes go to ZIndex 0, while children get their parent's ZIndex
                        // plus one so they draw above the group.
                        if (string.IsNullOrEmpty(element.ParentId))
                        {
                            ((DiagramItem)Node).ZIndex = 0;
                        }
                        else
                        {
                            ParantNode = diagram.FindNodeById(IdMap[element.ParentId]) as MBGroupNode;
                            if (ParantNode != null)
                            {
                                ParantNode.Add(Node);
                                ((DiagramItem)Node).ZIndex = ((DiagramItem)ParantNode).ZIndex + 1;
                            }
                        }
                    }

                }

                foreach (var label in labelElements)
                {
                    var pos = label.Bounds.TopLeft + translatetVector;
                    Rect bounds = new Rect(pos, label.Bounds.Size);

                    DiagramNode attachedTo = null;
                    if (!string.IsNullOrEmpty(label.AttachedToId))
                        if (IdMap.ContainsKey(label.AttachedToId))
                            attachedTo = diagram.FindNodeById(IdMap[label.AttachedToId]);

                    DiagramNode raw = CreateRawLabel(label.Name, pos, label.Bounds.Size, attachedTo);
                    if (raw != null)
                    {
                        label.ApplyItemAttribs(ref raw);
                        // Bounds are set again after ApplyItemAttribs, so the label always ends at
                        // the translated copy bounds.
                        raw.Bounds = bounds;
                        ((DiagramItem)raw).Selected = true;
                        // Only labels not attached to a node are added to their parent group here.
                        if (attachedTo == null)
                        {
                            var ParantNode = string.IsNullOrEmpty(label.ParentId) ? null : diagram.FindNodeById(IdMap[label.ParentId]) as MBGroupNode;
                            if (ParantNode != null)
                            {
                                ParantNode.Add(raw);
                            }
                        }
                    }
                }
                labelElements.Clear();

                // The next level is every element whose ParentId is the Id of an element handled
                // in this round; when there is none, the loop ends.
                List<string> ParentIDs = top.Select(i => i.Id).ToList();
                top = VisualElementList.FindAll((e) => ParentIDs.Exists((p) => p == e.ParentId));
            }

            // With a target container, tagged top-level elements and top-level groups are added to
            // it. Untagged top-level labels are not.
            if (ParentContainer != null)
            {
                CopyParms.FindAll(n => n.Tag != null).ForEach(i => ParentContainer.Add(diagram.FindNode(TagMap[i.Tag])));
                CopyParms.FindAll(n => n.mbType == MBElementType.mbETGroupNode).ForEach(i => ParentContainer.Add(diagram.FindNodeById(IdMap[i.Id])));
            }




        }


        /// <summary>
        /// WaitOne(0) tests the loaded signal without blocking, so before the pane loads this call
        /// does nothing.
        /// </summary>
        internal void FitToWindow(bool SuppressDirty = false)
        {
            if (!_isPaneLoaded.WaitOne(0))
                return;

            extentManager.FitToWindow(SuppressDirty);
            // The viewport after fitting is stored as _orginalViewPort.
            _orginalViewPort = diagram.Viewport;

        }
        private void SetBounds_NoEvent(Rect bounds)
        {
            diagram.Bounds = bounds;
        }
        internal Point GetMousePosition()
        {
            // Converts the mouse position, taken relative to the diagram, from client coordinates
            // to diagram document coordinates.
            var point = diagram.ClientToDoc(Mouse.GetPosition(diagram));
            return new Point(point.X, point.Y);
        }
        internal Point GetScreenMousePosition()
        {
            // Takes the mouse position relative to DiagramView and converts it to screen
            // coordinates.
            return DiagramView.PointToScreen(Mouse.GetPosition(DiagramView));
        }
    }
}
