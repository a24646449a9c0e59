/*
 * Implements editing actions of the model builder pane: removing a link, saving, restoring and
 * discarding diagram snapshots held by `_processor`, and creating, ungrouping, folding, laying out
 * and exporting group containers. Calls into `_processor` run on the ArcGIS Pro worker thread
 * through `QueuedTask.Run`, and most of them swallow exceptions and fall back to a neutral result
 * such as 0, false or an unchanged diagram. Undoable edits construct their operation object before
 * changing the diagram and register it through `OperationManager.DoAsync` only after the change is
 * made. The group commands share `_SelectedGroupNode`, which export and fit-to-window read and
 * then clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using System.IO;

using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using Path = System.IO.Path;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        internal async Task RemoveLinkAsync(string fromElementTag, int fromType, string toElementTag, int toType,
            string connectionName, LinkTypeEnum connectionType)
        {
            // Both ends are looked up by tag, and the method quietly does nothing if either node
            // is no longer on the canvas.
            var fromNode = diagram.FindNode(fromElementTag);
            if (fromNode is null)
                return;
            var toNode = diagram.FindNode(toElementTag);
            if (toNode is null)
                return;
            var fromTag = (fromNode as FrameworkElement).Tag as string;
            var toTag = (toNode as FrameworkElement).Tag as string;

            // This element carries only the source tag and type and is passed to
            // `RemoveConnection` to identify the drawn link to remove.
            XElement fromElement = new XElement("element");
            fromElement.Add(new XAttribute("fromElement", fromTag));
            fromElement.Add(new XAttribute("fromElementType", fromType));
            try
            {
                // `fromType` is replaced by the type that `DisconnectElements` returns; if that
                // call throws, the caller's `fromType` is kept and the method carries on.
                fromType = await QueuedTask.Run(() => _processor.DisconnectElements(fromTag, toTag, (int)connectionType, connectionName));
            }
            catch { }

            // The pane may have closed while the worker thread ran, so the canvas is not touched
            // after disposal.
            if (_disposed)
                return;

            // The drawn connection is removed only when the source is an item or a variable; for
            // any other type only the processor-side link is dropped.
            if (fromType == (int)MdElementTypeEnum.mdElementTypeItem || fromType == (int)MdElementTypeEnum.mdElementTypeVariable)
                RemoveConnection(fromElement, toNode, connectionType, connectionName);

            await ValidateModelAsync(true, false);
        }

        internal bool IsSelected()
        {
            return this._selected;
        }

        /// <summary>
        /// Returns a handle to a diagram snapshot, or 0 when there is no processor or the save
        /// throws; the load and discard methods treat 0 as no snapshot.
        /// </summary>
        internal async Task<ulong> StoreDiagramAsync()
        {
            return await QueuedTask.Run(() => {
                try
                {
                    return _processor is null ? (ulong)0 : _processor.SaveDiagram();
                }
                catch { }
                return (ulong)0;
            });
        }

        internal async Task LoadDiagramAsync(string diagramGraph, ulong diagramData)
        {
            // An empty graph string means nothing was stored, so neither the processor diagram nor
            // the canvas is restored.
            if (string.IsNullOrEmpty(diagramGraph))
                return;
            // The processor diagram is restored first and the canvas is rebuilt from the
            // serialized graph afterwards, so the model is in place before validation runs.
            await LoadDiagramAsync(diagramData);
            LoadFromString(diagramGraph);

            await QueuedTask.Run(() =>
            {
                try
                {
                    // With a null `_processor` the lifted comparison `null > 0` is false, so
                    // `ContainsIterator` becomes false rather than throwing.
                    ContainsIterator = _processor?.GetHasIterator() > 0;
                }
                catch
                {

                }
            });
            if (_disposed)
                return;
            await ValidateModelAsync(true, false);
        }

        internal Task LoadDiagramAsync(ulong diagramData)
        {
            if (diagramData == 0)
                return Task.CompletedTask;
            return QueuedTask.Run(() => {
                try
                {
                    _processor?.LoadDiagram(diagramData);
                }
                catch { }
            });
        }

        /// <summary>
        /// Zero handles are filtered out, so values returned by a failed `StoreDiagramAsync` can be
        /// passed in together with valid ones.
        /// </summary>
        internal Task DiscardDiagramsAsync(params ulong[] diagramsData)
        {
            return QueuedTask.Run(() => {
                try
                {
                    foreach (var it in diagramsData.Where(it => it != 0))
                    {
                        _processor?.DiscardDiagram(it);
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// An index outside `_parameterDatatypes` yields an empty string instead of an exception.
        /// </summary>
        internal string GetMdNodeTypeFromParameterList(int index)
        {
            string metadataType = "";
            if (index >= 0 && index < _parameterDatatypes.Count)
            {
                metadataType = _parameterDatatypes[index];
            }
            return metadataType;
        }
        /// <summary>
        /// A label missing from `_environmentDatatypes` yields an empty string.
        /// </summary>
        internal string GetMdNodeTypeFromEnvironmentLabels(string label)
        {
            string metadataType = "";
            if (_environmentDatatypes.ContainsKey(label))
            {
                metadataType = _environmentDatatypes[label];
            }
            return metadataType;
        }
        internal async Task<NodeInfo> GetNodeInfoAsync(string elementName)
        {
            return await QueuedTask.Run(() =>
            {
                // `found` starts false so that a processor exception returns a not-found result;
                // the element and node types are copied only on success.
                var nodeInfo = new NodeInfo() { found = false };
                try
                {
                    nodeInfo.found = _processor.GetNodeInfo(elementName, out int elemType, out int nodeType, out nodeInfo.typeName);
                    if (nodeInfo.found)
                    {
                        nodeInfo.elemType = (MdElementTypeEnum)elemType;
                        nodeInfo.nodeType = (MdNodeTypeEnum)nodeType;
                    }
                }
                catch { }
                return nodeInfo;
            });
        }

        /// <summary>
        /// The operation is taken off both the undo and redo stacks, so it can no longer be
        /// replayed in either direction.
        /// </summary>
        internal void RemoveOperation(Operation removeOp)
        {
            this.OperationManager.RemoveUndoOperation(removeOp);
            this.OperationManager.RemoveRedoOperation(removeOp);
        }

        /// <summary>
        /// Suffixes start at `uniqueNumber` and count up until free. Example: with names {"Group",
        /// "Group (1)"}, "Group" and 1, "Group (1)" is taken, so the result is "Group (2)". A name
        /// not already in the list is returned unchanged, even if suffixed copies exist.
        /// </summary>
        internal string CreateUniqueGroupName(string testName, int uniqueNumber, List<string> containerNames)
        {
            if (containerNames.Contains(testName))
            {
                while (containerNames.Contains(testName + " (" + uniqueNumber.ToString() + ")"))
                {
                    uniqueNumber++;
                }
                return testName + " (" + uniqueNumber.ToString() + ")";
            }
            else
            {
                return testName;
            }		    
        }

        internal string CreateNewGroupName(string testName = "", int uniqueNumber = 1)
        {
            if (string.IsNullOrEmpty(testName))
                testName = GpResources.ModelBuilder_NewGroupLabel;
            List<string> containerNames = new List<string>();
            // Only group captions count as taken names, so a group may share its name with another
            // kind of node.
            foreach (DiagramNode node in diagram.Nodes)
            {
                MBGroupNode group = node as MBGroupNode;
                if (group != null)
                {
                    containerNames.Add(group.Caption);
                }
            }
            return CreateUniqueGroupName(testName, uniqueNumber, containerNames);
        }

        internal string CreateUniqueLabelName(string testName = "", int uniqueNumber = 1)
        {
            if (string.IsNullOrEmpty(testName))
                testName = "Label";
            List<string> containerNames = new List<string>();
            // Taken names here are the Ids of every `ShapeNode` with an Id, not only nodes created
            // as labels.
            foreach (DiagramNode node in diagram.Nodes)
            {
                ShapeNode label = node as ShapeNode;
                if (label != null && label.Id != null)
                {
                    containerNames.Add(label.Id.ToString());
                }
            }
            return CreateUniqueGroupName(testName, uniqueNumber, containerNames);
        }

        internal async Task CreateGroupAsync(ContainerNode ParentNode = null)
        {
            if (!isPaneLoaded)
                return;
            List<string> nodesToLink = new List<string>();
            HashSet<string> parentList = new HashSet<string>();
            // Ids of every selected node are kept so that a node whose container is also selected
            // can be detected below.
            IEnumerable<string> selection = diagram.Selection.Nodes.Select<DiagramNode, string>((DiagramNode i) => { return i.Id as string; });
            foreach (DiagramNode node in diagram.Selection.Nodes)
            {
                MBNode mbNode = node as MBNode;
                //Do not add ITERATOR
                if (mbNode != null && mbNode.NodeType == MdNodeTypeEnum.mdNodeTypeItertor)
                    continue;

                // A node whose container is also selected is skipped because it moves together
                // with that container.
                ContainerNode nodeParent = node.Container;
                if (nodeParent != null)
                {
                    //this node's parent has been selected as well
                    //this node has already been added to a group node. No need to add it to a new group.
                    if (selection.Contains(nodeParent.Id as string))
                        continue;

                    // The distinct containers of the remaining nodes are collected; if they lie in
                    // more than one container the group is not created.
                    parentList.Add(nodeParent.Id as string);
                }
                nodesToLink.Add(node.Id as string);
            }

            //Will not create multiple levels of nested groups in one add
            if (parentList.Count > 1)
                return;

            //Use current selection rect if possible or default to min size, centered on current view
            Rect SelectRect = (diagram.Selection.Nodes.Count > 0) ? diagram.Selection.Bounds : new Rect(ElementInsertPos, MBConstants.GroupNodeMinSize);

            // The operation is built from the new container before any node is moved into it or it
            // is added to the diagram.
            MBGroupNode? Container = new MBGroupNode(SelectRect, diagram, CreateNewGroupName());
            CreateGroup op = new CreateGroup(this, Container);

            // When all grouped nodes share one container, the new group is nested inside it so it
            // stays at the same level.
            if (parentList.Count == 1)//move onto an existing group
            {
                ContainerNode parent = diagram.FindNodeById(parentList.First()) as ContainerNode;
                if (parent != null)
                    parent.Add(Container);
            }

            //Move These nodes Onto new container
            nodesToLink.ForEach(id => Container.Add(diagram.FindNodeById(id)));

            // `AddToGroupAsync` passes the selected group here, so the new group is nested in it
            // even when no selected node was inside it.
            if (ParentNode is object)
                ParentNode.Add(Container);

            // The container is added to the diagram only after its children are attached, and the
            // operation is registered last.
            diagram.Nodes.Add(Container);
            await OperationManager.DoAsync(op);
        }

        internal async Task AddToGroupAsync()
        {
            if (!isPaneLoaded)
                return;

            await CreateGroupAsync(_SelectedGroupNode);
        }

        internal async void ExportGroupToModelAsync()
        {
            // The selected group is read and cleared at once, so it is used up even when the user
            // cancels the dialog.
            MBGroupNode selectedGroup = _SelectedGroupNode;
            _SelectedGroupNode = null;
            if (selectedGroup is null)
                return;
            var dt = ShowArcGISFileDialog();
            if (dt is null)
                return;
            // The dialog's root path is taken as the toolbox and the file name of its selected
            // text as the model name.
            var toolboxName = dt.CurrentRootPath;
            var modelName = Path.GetFileName(dt.SelectedText);

            var diagramXML = "";
            var subElements = "";
            var subLinks = "";
            double xmin = 0;
            double ymin = 0;
            double width = 0;
            double height = 0;
            double xcenter = 0;
            double ycenter = 0;
            // The current zoom is captured here so the exported model keeps the view scale.
            double scale = DiagramView.ZoomFactor;
            // The group writes its XML, sub-elements, links and extent into these locals through
            // the ref parameters.
            selectedGroup.ExportGroupToModel(ref diagramXML, ref subElements, ref subLinks, ref xmin, ref ymin, ref width, ref height, ref xcenter, ref ycenter);

            var overwriteVisibility = await QueuedTask.Run(() => _processor.FileAlreadyExists(toolboxName, modelName)); ;
            // 0 means no existing file; 1 prefixes the overwrite confirmation to the replace
            // message, 2 uses the script-specific message, and any other nonzero value keeps the
            // plain replace message.
            if (overwriteVisibility != 0) // true
            {
                string msg = GpResources.ModelBuilderReplaceFile;
                if (overwriteVisibility == 1)
                {
                    msg = GpResources.ConfirmOverwriteFile + Environment.NewLine + GpResources.ModelBuilderReplaceFile;
                }
                else if (overwriteVisibility == 2)
                {
                    msg = GpResources.ConfirmOverwriteFileScript;
                }
                var result = DialogManager.ShowMessageBox(msg, GpResources.ConfirmOverwrite, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.No)
                    return;
                var fullpath = Path.Combine(toolboxName, modelName);
                // Find the open one to close (we prompted to overwrite) - can only have 1 open with a specific name
                var proj = FrameworkApplication.Panes.OfType<ModelBuilderPaneViewModel>().FirstOrDefault(it =>
                {
                    // An open pane counts as the target when its full path matches, or when its
                    // folder matches the toolbox and its caption matches the model name.
                    var existingpath = it.GetPath();
                    if (existingpath == fullpath)
                        return true;
                    if (Path.GetDirectoryName(existingpath) == toolboxName && it.Caption == modelName)
                        return true;
                    return false;
                });
                if (proj != null)
                {
                    // don't prompt for saving
                    proj._dirty = false;
                    // close it.
                    proj.Close();
                }
            }
            try
            {
                // A failure while exporting shows an error naming the toolbox and model path; the
                // catalog is refreshed only on success.
                await QueuedTask.Run(() =>
                {
                    return _processor?.ExportGroupToModel(toolboxName, modelName, diagramXML, subElements, subLinks,
                        xmin, ymin, width, height, xcenter, ycenter, scale);
                });
                PostRefreshCatalog(toolboxName, false);
                _refreshCatalog = false;
            }
            catch
            {
                DialogManager.ShowMessageBox(
                    string.Format(GpResources.ModelBuilder_GroupFailedToSave, string.Join(Path.DirectorySeparatorChar.ToString(), [toolboxName, modelName])),
                    GpResources.ModelNewFailed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        internal void InitExtent()
        {
            extentManager?.InitExtent();
        }

        /// <summary>
        /// Uses up the selected group like export does and zooms the view to its bounds.
        /// </summary>
        internal void FitToWindowGroup()
        {
            MBGroupNode selectedGroup = _SelectedGroupNode;
            _SelectedGroupNode = null;
            if (selectedGroup is null)
                return;
            var bound = selectedGroup.Bounds;
            DiagramView.ZoomToRect(bound);
        }

        internal async Task AutoLayoutGroupAsync(bool addtoStack = true)
        {
            // Without a group chosen from the menu, the diagram's active item is used when it is a
            // group; `_SelectedGroupNode` is not cleared here.
            await AutoLayoutGroupAsync(_SelectedGroupNode ?? diagram.ActiveItem as MBGroupNode, addtoStack);
        }

        internal async Task AutoLayoutGroupAsync(MBGroupNode selectedGroup, bool addtoStack = true)
        {
            if (selectedGroup is null)
                return;
            SetModelBuilderOptions();
            // The layout's graph placement is swapped for the group-specific setting and restored
            // after the layout runs, so whole-diagram layouts keep their own setting.
            MultipleGraphsPlacement gp = _layout.MultipleGraphsPlacement;
            _layout.MultipleGraphsPlacement = _GroupMultipleGrapsPlacement;

            AutoLayoutGroupOperation op = null;
            if (addtoStack)
            {
                // The operation is created before the layout changes positions; with `addtoStack`
                // false the layout runs without an undo entry.
                op = new AutoLayoutGroupOperation(this, selectedGroup.Caption);
            }
            //remember selection & clear so that containers will not shift
            DiagramItemCollection curSel = diagram.Selection.Items.Clone();
            diagram.Selection.Clear();

            // Setting the layout root limits the layout to this group's contents; it is reset to
            // null afterwards so later layouts cover the whole diagram.
            _layout.Root = selectedGroup;

            await selectedGroup.RecursiveAutoLayout(_layout);

            _layout.Root = null;
            _layout.MultipleGraphsPlacement = gp;

            if (addtoStack)
            {
                await OperationManager.DoAsync(op);
            }
            // `ToList` forces the lazy `Select`, which is what actually reselects the remembered
            // items.
            curSel.Select(it => { it.Selected = true; return it; }).ToList();
        }

        /// <summary>
        /// Sets the paste flag on the group and on every enclosing container, walking outward until
        /// a node has no container.
        /// </summary>
        private void SetPasteStatusOnParentGroups(MBGroupNode selectedGroup, bool isPasting)
        {
            selectedGroup.isPasting = isPasting;
            ContainerNode container = ContainerNode.GetContainer(selectedGroup);
            while (container != null)
            {
                (container as MBGroupNode).isPasting = isPasting;
                container = ContainerNode.GetContainer(container);
            }
        }
        /// <summary>
        /// Walks outward past every enclosing container that is also being removed and returns the
        /// first one that stays, or null. Example: A contains B contains C; ungrouping B and C
        /// gives A as C's new parent.
        /// </summary>
        ContainerNode FindNewParentContainer(ContainerNode c, ref List<DiagramNode> dl)
        {
            ContainerNode container = c.Container;//folder of group
            while (container != null && dl.Contains(container) == true)
            {
                container = container.Container;
            }
            return container;
        }
        internal async void UnGroupAsync()
        {
            if (!isPaneLoaded)
                return;

            if (diagram.Selection.Items.Count == 0)
                return;
            // The query is lazy and reads the live selection, so it is copied into lists before
            // nodes are deselected or removed below.
            IEnumerable<DiagramNode> groupsToRemove = diagram.Selection.Nodes.Where<DiagramNode>(n => n is MBGroupNode);
            List<DiagramNode> sel = groupsToRemove.ToList();
            List<DiagramNode> removeList = groupsToRemove.ToList();

            // The operation receives the groups before any of them is removed from the diagram.
            UnGroupOperation removeOp = new UnGroupOperation(this, groupsToRemove);
            foreach (ContainerNode nsel in removeList)
            {
                DiagramNode[] children = new DiagramNode[nsel.Children.Count];
                nsel.Selected = false;
                ContainerNode newParent = FindNewParentContainer(nsel, ref sel);
                if (newParent != null)
                {
                    // Children are copied into an array before the group is removed, and then each
                    // is re-added to the surviving ancestor.
                    nsel.Children.CopyTo(children, 0);
                    diagram.Nodes.Remove(nsel);
                    foreach (DiagramNode child in children)
                    {
                        newParent.Add(child);
                    }
                }
                else
                {
                    // With no surviving ancestor only the group is removed, and its children are
                    // not added to any container.
                    diagram.Nodes.Remove(nsel);
                }
            }
            await OperationManager.DoAsync(removeOp);
        }

        private Dictionary<DiagramNode, DiagramNode> PrepareParentChildLabelList()
        {
            Dictionary<DiagramNode, DiagramNode> lst = new Dictionary<DiagramNode, DiagramNode>();
            List<DiagramNode> labelList = new List<DiagramNode>();

            // make list of all labels
            foreach (DiagramNode node in diagram.Nodes)
            {
                // Any node whose Id text contains "Label" is treated as a label.
                if (node is not null && node.Id is not null)
                {
                    var s = node.Id.ToString();
                    if (s.Contains("Label"))
                        labelList.Add(node);
                }
            }
            foreach (DiagramNode n in diagram.Nodes)
            {
                if (n is not null)
                {
                    if (n.SubordinateGroup?.AttachedNodes.Count > 0)
                    {
                        foreach (DiagramNode node in n.SubordinateGroup.AttachedNodes)
                        {
                            // The map goes from each label attached to a master to that master;
                            // the value is cast to `ShapeNode`, so a master of another type is
                            // stored as null.
                            if (node is ShapeNode && labelList.Any(it => it.Id == (node as ShapeNode).Id))
                                lst.Add(labelList.Where(it => it.Id == (node as ShapeNode).Id && it.Text == (node as ShapeNode).Text).Select(it => it).First(), n as ShapeNode);
                        }
                    }
                }
            }
            return lst;
        }

        private void FixParentChildForLabels(Dictionary<DiagramNode, DiagramNode> lst)
        {
            foreach (KeyValuePair<DiagramNode, DiagramNode> pair in lst)
            {
                if (pair.Value is not null)
                {
                    // The master is looked up again by Id, so the attachment goes to the node that
                    // now holds that Id in the diagram; null values from the map are skipped.
                    DiagramNode master = diagram.FindNodeById(pair.Value.Id);
                    if (master is not null)
                    {
                        pair.Key.AttachTo(master, AttachToNode.Bounds);
                        // With `FollowMasterContainment` set, the attached label moves into or out
                        // of containers together with its master.
                        master.SubordinateGroup.FollowMasterContainment = true;
                    }
                }
            }
        }

        /// <summary>
        /// `parentId` identifies an element, not a group; the new node joins whatever container
        /// holds that element and stays put when the element or its container is missing.
        /// </summary>
        internal void AddCreatedVariableToParentGroup(DiagramNode diagramNode, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                return;
            DiagramNode ParentElem = diagram.FindNodeById(parentId);
            if (ParentElem is null)
                return;
            ContainerNode parentNode = ContainerNode.GetContainer(ParentElem);
            if (parentNode is null)
                return;
            parentNode.Add(diagramNode);
        }

        internal async void FoldAllContainersAsync()
        {
            // The operation is created before any group is folded and is registered after folding
            // completes.
            CollapseAllOperation op = new CollapseAllOperation(this);
            await FoldAllContainersOpAsync();
            await OperationManager.DoAsync(op);
        }

        internal async Task FoldAllContainersOpAsync()
        {
            await FoldContainersRecursiveAsync(new ReadOnlyDiagramNodeCollection(diagram.Nodes));
            // Folding changes node sizes, so the diagram is laid out again and every link rerouted
            // afterwards.
            await AutoLayoutAsync(false);
            diagram.RouteAllLinks();
        }

        internal async Task FoldContainersRecursiveAsync(ReadOnlyDiagramNodeCollection Nodes)
        {
            if (Nodes is null)
                return;

            foreach (DiagramNode node in Nodes)
            {
                MBGroupNode GroupNode = node as MBGroupNode;
                if (GroupNode is not null && GroupNode is not null)
                {
                    // A group that is already folded is skipped together with its contents;
                    // otherwise its children are folded first, then the group itself gets the
                    // folded caption height.
                    if (!GroupNode.Folded)
                    {
                        await FoldContainersRecursiveAsync(GroupNode.Children);
                        GroupNode.CaptionHeight = MBConstants.GroupFoldedCaptionHeight;
                        GroupNode.Folded = true;
                    }
                }
            }
        }
    }
}
