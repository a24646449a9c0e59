/*
 * Implements the model builder pane's Save As, rename, cut, delete and copy commands, and the
 * checks that enable them. Save As runs in three steps: ShowArcGISFileDialog picks and checks a
 * target, SaveAsDiagramUIProperties captures the diagram XML and view settings, and
 * SaveAsModelAsync resolves name conflicts and saves through _processor on the QueuedTask worker.
 * Every cut and delete entry point builds node and link collections, from one item, an id or the
 * selection, and passes them to CutOrDeleteElementsAsync. That method copies to the virtual
 * clipboard, deletes through _processor, updates the diagram, revalidates and records an undo
 * operation. After each awaited worker call the code checks _disposed so that a pane closed in the
 * meantime is not touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget
    {
        #region Private and Internal Methods
        #region Button Enabling Methods
        /// <summary>
        /// Shows a save-mode browse dialog and returns it only when the chosen root path passes one
        /// of three checks; otherwise it returns null. The path may point inside an existing .gdb
        /// folder, be an .sde path whose selected parent is a toolbox or toolset, or name an
        /// existing .tbx or .atbx file. Cancel, a failed check (after a warning) and a missing
        /// selected parent all return null.
        /// </summary>
        internal BrowseEnvironment ShowArcGISFileDialog()
        {
            string path = GetPath();
            string directory = Path.GetDirectoryName(path);
            string name = Path.GetFileName(path);

            //Refresh catalog item Toolbox
            Project project = Project.Current;
            var projectInternal = project?.GetInternal();
            // Refreshes the project items under the model's current folder before the dialog
            // opens; when there is no current project, both null-conditional calls are skipped.
            projectInternal?.RefreshProjectItems(directory);

            // The dialog starts in the model's folder when that path exists as a file or
            // directory, and otherwise in the project home folder.
            BrowseEnvironment vm = new BrowseEnvironment("esri_browseDialogFilters_tools")
            {
                Title = GpResources.ModelSaveAs,
                IsMultipleSelect = false,
                IsSaveMode = true,
                InitialLocation = (File.Exists(directory) || Directory.Exists(directory)) ? directory : Project.Current.HomeFolderPath// use path if valid otherwise default to folder
            };

            // GetValueOrDefault treats a null dialog result the same as Cancel.
            if (!BrowseDialog.ShowDialog(vm).GetValueOrDefault())
            {
                return null;
            }

            bool validSelection = false;

            bool validExtension = false;

            if (vm.CurrentRootPath != null)
            {
                string workspacePath = vm.CurrentRootPath;

                // Example: with root "C:\d\a.gdb\Tools", ".gdb" is found, so the path is cut to
                // index+4, giving "C:\d\a.gdb". The selection is valid if that folder exists. The
                // extension is valid only if the root goes past the .gdb, so pointing at the
                // geodatabase itself fails. The index > 0 test skips a match at the very start.
                int index = workspacePath.LastIndexOf(".gdb", StringComparison.InvariantCultureIgnoreCase);
                if (index > 0)
                {
                    workspacePath = workspacePath.Substring(0, index + 4);
                    validSelection = Directory.Exists(workspacePath);
                    validExtension = vm.CurrentRootPath.Length > workspacePath.Length;
                }
                else if (workspacePath.LastIndexOf(".sde", StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    // .sde paths get no file-system check; only the selected parent's TypeID
                    // decides whether they are accepted.
                    if (vm.SelectedParent?.TypeID == "toolbox_egdb" || vm.SelectedParent?.TypeID == "toolset")
                    {
                        validSelection = true;
                        validExtension = true;
                    }
                }
                else
                {
                    string[] ExtList = new string[]
                    {
                        ".tbx",
                        ".atbx"
                    };
                    // The extensions are tried in order and the first match wins. Example:
                    // "C:\m\tb.atbx\Model" contains no ".tbx", so ".atbx" matches, the path is cut
                    // to "C:\m\tb.atbx", and that file must exist.
                    foreach (string ext in ExtList)
                    {
                        index = workspacePath.LastIndexOf(ext, StringComparison.InvariantCultureIgnoreCase);
                        if (index != -1)
                        {
                            validExtension = true;
                            workspacePath = workspacePath.Substring(0, index + ext.Length);
                            validSelection = File.Exists(workspacePath);
                            break;
                        }
                    }
                }
            }
            // The message depends on the extension check: a recognised extension whose workspace
            // is missing uses the first message, and no recognised extension uses the second. Both
            // are formatted with the raw root path.
            if ((!validExtension) || (!validSelection))
            {
                DialogManager.ShowMessageBox(
                    string.Format(validExtension ? GpResources.ModelSaveFailedMessage : GpResources.ModelSaveFailedMessage2, vm.CurrentRootPath),
                    GpResources.ModelSaveFailedCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }
            // Even a path that passed the checks is rejected when no parent item is selected.
            if (vm.SelectedParent == null)
            {
                return null;
            }
            return vm;
        }

        /// <summary>
        /// Fills the caller's ref values. toolboxPath is the raw CurrentRootPath, not the trimmed
        /// workspace path. The model name is the last segment of SelectedText, so "Set\MyModel"
        /// gives "MyModel", and text without a separator is used whole. The diagram is serialized
        /// to XML, and its bounds, scroll origin and zoom are recorded.
        /// </summary>
        internal void SaveAsDiagramUIProperties(BrowseEnvironment vm, 
            ref string toolboxPath, ref string modelName, ref string diagramXML, ref DiagramViewSettings vs)
        {
            toolboxPath = vm.CurrentRootPath;
            string[] result = vm.SelectedText.Split(System.IO.Path.DirectorySeparatorChar);
            int len = result.Length;
            modelName = result[len - 1];

            XmlDocument xmlDoc = new XmlDocument();
            diagram.SaveToXml(xmlDoc);
            diagramXML = xmlDoc.OuterXml;

            vs.bounds = diagram.Bounds;
            // The scroll offsets, not a computed midpoint, are stored in the center field.
            vs.center = new Point(DiagramView.ScrollX, DiagramView.ScrollY);
            vs.scale = DiagramView.ZoomFactor;
        }

        /// <summary>
        /// Returns false if the pane isn't loaded, the dialog is cancelled, the toolbox is
        /// read-only, an overwrite is refused or fails, the save returns nothing, or any exception
        /// occurs. It returns true after a successful save, even if the pane was disposed during
        /// it.
        /// </summary>
        internal async Task<bool> SaveAsModelAsync()
        {
            #region ensure pane is loaded

            if (!isPaneLoaded)
            {
                return false;
            }

            #endregion

            _PerfLog.MetricStart(nameof(SaveAsModelAsync));
            try
            {
                BrowseEnvironment vm = ShowArcGISFileDialog();
                if (vm == null)
                {
                    return false;
                }

                // Runs before SaveAsDiagramUIProperties serializes the diagram below.
                SetVersionInfo(null, GetVersionString(), "ArcGIS Pro");

                string toolbox = "";
                string name = "";
                string diagramXml = "";
                DiagramViewSettings vs = new DiagramViewSettings();

                // A toolbox item that reports a "create" limit cannot receive new models, so the
                // save stops with an error.
                if (vm.CurrentItem is GeoprocessingProjectItem pitem && pitem.HasLimit("create") )
                {
                    DialogManager.ShowMessageBox(GpResources.ReadOnlyToolbox,
                         GpResources.ModelSaveAs, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                SaveAsDiagramUIProperties(vm, ref toolbox, ref name, ref diagramXml, ref vs);

                #region Check if name already exists

                _PerfLog.MetricStart("FileAlreadyExists");
                // Runs on the worker thread. A null _processor yields 0, which is treated as no
                // conflict.
                var result = await QueuedTask.Run(() =>
                {
                    return _processor?.FileAlreadyExists(toolbox, name) ?? 0;
                });
                _PerfLog.MetricStop("FileAlreadyExists");

                // The pane may have been disposed while the check was awaited.
                if (_disposed) return false;


                // Result 1 means the name already exists. If the open pane for that toolbox folder
                // and caption is this pane, a plain save runs instead. Otherwise the user must
                // confirm the overwrite, and any other pane showing that model is closed first.
                if (result == 1)
                {
                    //attempt to find a pane that matches
                    var pane =
                      FrameworkApplication.Panes.OfType<ModelBuilderPaneViewModel>().FirstOrDefault(
                          it => Path.GetDirectoryName(it.GetPath()) == toolbox && (it as Pane).Caption == name);

                    // if this is the same as the current pane - save it
                    if (this == pane)
                        return await SaveModelAsync(false);

                    // confirm overwrite
                    if (DialogManager.ShowMessageBox($"{GpResources.ConfirmOverwriteFile}{System.Environment.NewLine}{GpResources.ModelBuilderReplaceFile}", 
                        GpResources.ConfirmOverwrite, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        return false;

                    // if there is an existing pane - close it - (marking no dirty - avoid confirm save!)
                    if (pane != null)
                    {
                        // Clearing the other pane's dirty flag before closing keeps it from
                        // prompting to save; if it still stays open, Save As is abandoned.
                        pane._dirty = false;
                        pane.Close();
                        // if its still open???
                        if (!pane.IsClosed)
                        {
                            DialogManager.ShowMessageBox(GpResources.ModifyFailed,
                              GpResources.ModelSaveAs, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;

                        }
                    }
                }
                else if (result == 2)
                {
                    // Result 2 only shows a warning and has no return, so the save still goes
                    // ahead.
                    DialogManager.ShowMessageBox(GpResources.ConfirmOverwriteFileScript, GpResources.ConfirmOverwrite,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }


                #endregion

                #region Save As

                _PerfLog.MetricStart("GPService_SaveAs");
                var strVal = await QueuedTask.Run(() =>
                {
                    var errmsg = "";
                    try
                    {
                        // pre-check item
                        var res = GeoprocessingModule.TryCloudDriveCheckOut(toolbox);
                        // A cloud-drive checkout result of 0 returns an empty string, which the
                        // caller below treats as a failed save.
                        if (res.Item1 == 0)
                            return String.Empty;

                        // The processor returns XML describing the saved model; a null _processor
                        // yields null, which also counts as failure.
                        return _processor?.SaveAs(toolbox, name, diagramXml,
                                                 vs.bounds.X, vs.bounds.Y, vs.bounds.Width, vs.bounds.Height,
                                                 vs.center.X, vs.center.Y, vs.scale);

                    }
                    catch (Exception ex)
                    {
                        // Any exception is turned into a message box with the model name in front,
                        // and the lambda then returns an empty string.
                        errmsg = ex.Message;
                    }
                    if (!string.IsNullOrEmpty(errmsg))
                    {
                        errmsg = name + "\n\n" + errmsg;
                        DialogManager.ShowMessageBox(string.Format(GpResources.ModelBuilder_GroupFailedToSave, errmsg),
                            GpResources.ModelSaveAs, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return String.Empty;
                });
                _PerfLog.MetricStop("GPService_SaveAs");


                //Unable to save model
                if (string.IsNullOrEmpty(strVal))
                {
                    return false;
                }
                try
                {
                    // The returned XML's root "path" attribute names the toolbox to refresh in the
                    // catalog. Parse errors are swallowed, so the save still counts as successful.
                    XDocument xdoc = XDocument.Parse(strVal);
                    string toolboxPath = xdoc.Root.Attribute("path").Value;

                    PostRefreshCatalog(toolboxPath, true);
                }
                catch
                {
                }

                #endregion
                  
                // The model is already saved at this point, so a disposed pane still reports
                // success, but its state is not updated.
                if (_disposed) return true;

                //$BUG (5947) setting to null to allow for new _toolpath to be recalculated on save
                _toolPath = null;
                _refreshCatalog = false;

                // Once clean, the pane takes its caption from the XML returned by the save.
                _dirty = false;
                UpdateCaption(strVal, out _);
            }
            catch { return false; }
            _PerfLog.MetricStop(nameof(SaveAsModelAsync));
            return true;
        }

        /// <summary>
        /// Fire-and-forget rename on the worker thread. Exceptions and a null _processor both pass
        /// null to UpdateCaption.
        /// </summary>
        internal async void RenameAsync()
        {
            UpdateCaption(await QueuedTask.Run(() =>
            {
                try
                {
                    return _processor?.Rename();
                }
                catch { return null; }
            }), out _);
        }

        /// <summary>
        /// The stored connection link is cleared only after its cut has completed; with no stored
        /// link this does nothing.
        /// </summary>
        internal async void CutConnection()
        {
            if (_connectionLink != null)
            {
                await CutElementAsync(_connectionLink);
                _connectionLink = null;
            }
        }

        /// <summary>
        /// If the clicked element is part of a node selection, the whole selection is cut;
        /// otherwise only the clicked node is cut by id. Neither call is awaited.
        /// </summary>
        internal void CutElement()
        {
            if (diagram.Selection.Nodes.Any(n => (string)n.Id == _elementId))
            {
                CutElementsAsync();
            }
            else
                CutElementAsync(_elementId);
        }

        /// <summary>
        /// Detaches the node from its container and clears ContainsIterator for Octagon or
        /// Decision2 shapes. It then removes the nodes attached to its subordinate group, looked up
        /// by id, before removing the node itself.
        /// </summary>
        private void RemoveNode(DiagramNode removeMe)
        {
            List<DiagramNode> CollectiveGroupMembersNodes = new List<DiagramNode>();
            var containerNode = ContainerNode.GetContainer(removeMe);
            if (containerNode != null) containerNode.Remove(removeMe);
            ShapeNode shapeNode = removeMe as ShapeNode;
            if (shapeNode!=null)
            {
                if ( (shapeNode.Shape == Shapes.Octagon)|| (shapeNode.Shape == Shapes.Decision2))
                {
                    ContainsIterator = false;
                }
            }
            if (shapeNode != null)
            {
                if (shapeNode.SubordinateGroup?.AttachedNodes?.Count > 0)
                {
                    foreach (var agNode in shapeNode.SubordinateGroup.AttachedNodes)
                    {
                        if (agNode.Id != null)
                            CollectiveGroupMembersNodes.Add(diagram.FindNodeById(agNode.Id));
                    }
                }              
                
            }
            foreach (var diagramNode in CollectiveGroupMembersNodes)
            {
                diagram.Nodes.Remove(diagramNode);
            }
            diagram.Nodes.Remove(removeMe);

        }

        /// <summary>
        /// With an empty selection, falls back to the active item, which gives one node, one link
        /// or nothing. Otherwise it returns clones, so the later removal from the diagram does not
        /// change the collections being worked through.
        /// </summary>
        internal void GetSelectedItems(out DiagramNodeCollection Nodes, out DiagramLinkCollection Links)
        {
            if (diagram.Selection.Nodes.Count == 0 && diagram.Selection.Links.Count == 0)
            {
                Nodes = new DiagramNodeCollection();
                Links = new DiagramLinkCollection();
                if (diagram.ActiveItem is DiagramNode)
                {
                    Nodes.Add(diagram.ActiveItem);
                }
                else if (diagram.ActiveItem is DiagramLink)
                {
                    Links.Add(diagram.ActiveItem as DiagramLink);
                }
            }
            else
            {
                Nodes = diagram.Selection.Nodes.Clone();
                Links = diagram.Selection.Links.Clone();
            }
        }

        /// <summary>
        /// Wraps a single node or link in its own collection; any other item type leaves both null,
        /// and nothing is processed. Exceptions are swallowed.
        /// </summary>
        internal async Task CutElementAsync(DiagramItem item, bool CopyToClipBoard = true)
        {
            DiagramNodeCollection Nodes = null; DiagramLinkCollection Links = null;
            if (item is DiagramNode)
            {
                Nodes = new DiagramNodeCollection();
                Nodes.Add(item as DiagramNode);
            }
            else if (item is DiagramLink)
            {
                DiagramLinkCollection dlIt = new DiagramLinkCollection();
                dlIt.Add(item as DiagramLink);
                Links = dlIt;
            }
            try
            {
                await CutOrDeleteElementsAsync(Nodes, Links, CopyToClipBoard, true);
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Handles only nodes. It returns quietly when the id is empty or names no node on the
        /// diagram, and exceptions are swallowed.
        /// </summary>
        internal async void CutElementAsync(string itemId, bool CopyToClipBoard = true)
        {
            if (string.IsNullOrEmpty(itemId))
                return;
            DiagramNodeCollection Nodes = null;

            var node = diagram.FindNodeById(itemId);
            if (node == null)
                return;
            Nodes = new DiagramNodeCollection { node };

            try
            {
                await CutOrDeleteElementsAsync(Nodes, null, CopyToClipBoard, true);
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Same path as delete, except the removed elements are also copied to the virtual
        /// clipboard.
        /// </summary>
        internal async void CutElementsAsync()
        {
            DiagramNodeCollection Nodes = null; DiagramLinkCollection Links = null;

            GetSelectedItems(out Nodes, out Links);

            try
            {
                await CutOrDeleteElementsAsync(Nodes, Links, true, true);
            }
            catch (Exception exc)
            {
            }

        }



        /// <summary>
        /// Same path as cut, but nothing is copied to the clipboard; removal and undo recording are
        /// otherwise identical.
        /// </summary>
        internal async void DeleteElementsAsync()
        {
            DiagramNodeCollection Nodes = null; DiagramLinkCollection Links = null;

            GetSelectedItems(out Nodes, out Links);

            try
            {
                await CutOrDeleteElementsAsync(Nodes, Links, false, true);
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Does the shared work for cut and delete. Nodes are copied, deleted through _processor
        /// and removed from the diagram first. Links are then disconnected one by one. If anything
        /// was processed, the model is revalidated and the undo operation is recorded. Exceptions
        /// are rethrown to the callers.
        /// </summary>
        private async Task CutOrDeleteElementsAsync(DiagramNodeCollection Nodes, DiagramLinkCollection Links, bool CopyToClipBoard, bool UndoEnabled)
        {
            int TotalItemsProcessesd = 0;
            CutElementsOperation CutElementsOp = null;
            if (UndoEnabled)
            {
                // The undo operation is created and initialized before anything is removed, but it
                // is recorded only at the end, and only when at least one item was processed.
                CutElementsOp = new CutElementsOperation(this);
                try {

                    await CutElementsOp.InitAsync();

                }
                catch (Exception) {
                    throw;
                }
            }
            try
            {
                #region  Remove Selected nodes
                if (Nodes != null && Nodes.Count > 0)
                {
                    TotalItemsProcessesd += Nodes.Count;
                    #region  Copy selected nodes to clipboard
                    Rect CopyBounds = Rect.Empty;

                    List<MBClipBoardVisualElement> CutElementList = new List<MBClipBoardVisualElement>();

                    // Check for multiple links pointing at a single node which is a sub-ordinate group
                    Dictionary<string, DiagramNode> CopiedElementsDictionary = null;
                    // Extends the node set and returns the tag XML that both the copy and the
                    // delete calls receive. It also fills the clipboard element list, the combined
                    // bounds and a dictionary of copied nodes.
                    string MdElemetTagsXML = ExtendSelection(ref CutElementList, ref CopyBounds, out CopiedElementsDictionary, Nodes);
                    string DependentMdElementTagsXML = "";
                    // The processor returns the copied bytes and, through the out parameter, XML
                    // for dependent elements; GetAllCopyElements then adds those to the list and
                    // the bounds.
                    Byte[] CopyElems = await QueuedTask.Run(() =>
                    {
                        return _processor?.CopyElements(MdElemetTagsXML, out DependentMdElementTagsXML);
                        
                    });
                    if (_disposed) return;
                    GetAllCopyElements(DependentMdElementTagsXML, ref CutElementList, ref CopyBounds, ref CopiedElementsDictionary);
                    //Clear out parent ids as stored in xml but the parents themselves will not be stored for in and externally linked parents
                    //even though originally to have checks on up/down
                    StripParentId(ref CutElementList, ref CopiedElementsDictionary);

                    var Clipboardata = new MBClipBoardData(CopyElems, CutElementList, CopyBounds);
                    try
                    {
                        // The clipboard is written only for a cut, and clipboard errors are
                        // ignored so the deletion still goes ahead.
                        if (CopyToClipBoard)
                            VirtualClipboard.SetData(_paneTypeId, Clipboardata);
                    }
                    catch (Exception ex) { }

                    #endregion


                    #region Perform RemoveElements()

                    string xmlcontent = "";
                    // Deletes the same elements on the worker thread, using the same tag XML as
                    // the copy step.
                    await QueuedTask.Run(() =>
                    {
                        return _processor?.DeleteElements(MdElemetTagsXML, out xmlcontent);

                });
                    if (_disposed) return;
                    #endregion

                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // Refreshes ContainsIterator from the processor after the deletion; if
                            // the call fails, the previous value is kept.
                            ContainsIterator = _processor.GetHasIterator() > 0;
                        }
                        catch { }
                    });
                    if (_disposed) return;

                    #region Remove matching nodes from model builder diagram


                    // Removes every element in the extended list, dependents included, from the
                    // diagram. Ids with no node on the diagram are skipped, and an open dialog
                    // stored under "pane hash:id" is closed first.
                    foreach (var RemoveMe in CutElementList)
                    {
                        var node = diagram.FindNodeById(RemoveMe.Id);
                        if (node != null)
                        {
                            // close any existing dialog
                            var key = $"{GetHashCode()}:{RemoveMe.Id}";
                            if (_dialogs.TryGetValue(key, out var dlg))
                                CloseDialog(new KeyValuePair<string, Window>(key, dlg));

                            // after removing the gp-service node - remove from the diagram
                            diagram.Nodes.Remove(node);
                        }
                    }
                    #endregion
                }
                #endregion
                #region Remove Selected Links
                if (Links != null && Links.Count > 0)
                {
                    TotalItemsProcessesd += Links.Count;
                    try
                    {
                        // Works on a clone because links are removed from the diagram during the
                        // loop. The origin and destination tags, link type and parameter name are
                        // passed to DisconnectElements on the worker thread.
                        var tempLinks = Links.Clone();
                        foreach (DiagramLink link in tempLinks)
                        {
                            var diagramLink = (link as MBLink);
                            var diagramLinkType = diagramLink.LinkType;
                            string originTag = ((FrameworkElement)(diagramLink.Origin)).Tag as string;
                            string destinationTag = ((FrameworkElement)(diagramLink.Destination)).Tag as string;
                            string ParamName = diagramLink.ParamName;

                            int retVal = 0;
                            try
                            {
                                retVal = await QueuedTask.Run(() =>
                                {
                                    return _processor.DisconnectElements(originTag, destinationTag, (int)diagramLinkType, ParamName);
                                });
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            if (_disposed) return;
                            // Only the two listed results remove the link from the diagram; for
                            // any other result the link stays and is just deselected.
                            if (retVal == (int)MBLink.CanConnectResultEnum.LinkToAndFromModifiableParameter
                                || retVal == (int)MBLink.CanConnectResultEnum.LinkToAndFromConstantParameter)
                                diagram.Links.Remove(link);
                            else
                                diagramLink.Selected = false;

                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                #endregion

                // When both collections are null or empty, no validation runs and the initialized
                // undo operation is never recorded.
                if (TotalItemsProcessesd > 0)
                {
                    try {

                        await ValidateModelAsync(false, false);

                    }
                    catch (Exception) {
                        throw;
                    }
                    if (UndoEnabled && CutElementsOp != null)
                    {
                        try {

                            await this.OperationManager.DoAsync(CutElementsOp);
                        
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Deletes depth-first: nested groups among the top-level members are deleted recursively
        /// first, then the remaining non-group nodes, and finally the group node itself. An id that
        /// is not a group node does nothing.
        /// </summary>
        private void DeleteGroup(string groupId)
        {
            MBGroupNode groupNode = diagram.FindNodeById(groupId) as MBGroupNode;
            if (groupNode != null)
            {
                //Step #1 : 0Delete fully enclosed groups
                //
                List<DiagramItem> groupMembers = groupNode.GetTopLevelMembers();

                List<MBGroupNode> collapsedGroups = groupMembers
                    .Select(it => it is ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode ? it as ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode : null)
                    .Where(dNode => dNode != null).ToList();
                for (int i = 0; i != collapsedGroups.Count(); i++)
                {
                    DeleteGroup((collapsedGroups[i] as DiagramItem).Id as string);
                }

                List<DiagramNode> NonGroups = groupMembers.Select(it => (it is ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode == false && it is DiagramNode) ? it as DiagramNode : null)
                    .Where(dNode => dNode != null).ToList();
                for (int i = 0; i != NonGroups.Count(); i++)
                {
                    RemoveNode(NonGroups[i]);
                }
                RemoveNode(groupNode);
            }
        }

        /// <summary>
        /// Selects the clicked node first so that it is included in the copy.
        /// </summary>
        internal void CopyElement()
        {
            var item = diagram.FindNodeById(_elementId);
            if (item != null) item.Selected = true;
            //make sure we copy the clicked item
            CopyElementsAsync();
        }

        internal bool CanCutElements()
        {
            return CheckUsableSelectionSet();
        }

        /// <summary>
        /// Any selected node makes the selection usable. A selection of links alone qualifies only
        /// for cut, not copy, and only if at least one link's origin has an element type other than
        /// MDTypeNone.
        /// </summary>
        private bool CheckUsableSelectionSet(bool Copy = false)
        {
            if (diagram == null)
                return false;

            if (diagram.Selection.Nodes.Count > 0)
                return true;
            else
            {
                if (diagram.Selection.Links.Count > 0 && !Copy)
                {
                    //Only if the links that not have MDGraphicElementType.None
                    return diagram.Selection.Links.Any(dLink => (dLink.Origin as MBNode).MBElementType != MBElementType.MDTypeNone);
                }
            }
            return false;

        }

        internal bool CanCopyElements()
        {
            return CheckUsableSelectionSet(true);
        }

        /// <summary>
        /// Paste is enabled when the virtual clipboard holds data under the given id; any exception
        /// disables it.
        /// </summary>
        internal bool CanPasteElements()
        {
            try
            {
                return VirtualClipboard.ContainsData("esri_geoprocessing_modelBuilderPane");
            }
            catch (Exception ex)
            {
                return false;
            }

        }


        /// <summary>
        /// Returns the selected group nodes that are not inside another container, so nested groups
        /// are excluded.
        /// </summary>
        internal List<DiagramItem> get_TopLevelSelectedGroups()
            => diagram.Selection.Nodes.Select(it => (it is MBGroupNode) && ContainerNode.GetContainer(it as DiagramNode) == null ? (DiagramItem)it : null).Where(dNode => dNode != null).ToList();
        #endregion Button Enabling Methods
        #endregion Private and Internal Methods
    }
}
