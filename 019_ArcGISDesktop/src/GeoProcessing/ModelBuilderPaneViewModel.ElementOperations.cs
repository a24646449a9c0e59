/*
 * Editing operations for the ModelBuilder pane's view model: each sends a request such as rename,
 * connect, paste, add tool or create variable to _processor on the QueuedTask worker, gets back an
 * XML string, and then changes the MindFusion diagram to match. Nodes that stand for model
 * elements carry their element name in Tag, and that name is the key sent to the processor and
 * used to match links. After each await on the processor, the _disposed flag is checked, because
 * Dispose can run in the meantime and null the processor and diagram. Most processor exceptions
 * are swallowed, so a failed call looks like an empty result. Replies are drawn through
 * UpdateGraphAsync, and ValidateModelAsync runs after value, rename and link changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Controls;
using MindFusion.Common.Wpf;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using AppFramework = ArcGIS.Desktop.Internal.Framework;
using ARCGIS = ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ARCGISFramework = ArcGIS.Desktop.Internal.Framework;
using AppToolbox = ArcGIS.Desktop.Internal.Framework;
using FrameworkController = ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        #region operation
        internal async void CreateLabelsAsync()
        {
            if (!isPaneLoaded)
                return;

            CreateLabelOperation op = null;
            // Targets are picked in this order: the selected nodes, then the single element in
            // _elementId, then a free label at (_x, _y). Only MBNode and MBGroupNode ids are kept
            // from the selection, so a selection holding neither yields an empty id array rather
            // than falling through to the next case.
            if (this.diagram.Selection.Nodes.Count > 0)
                op = new CreateLabelOperation(this, this.diagram.Selection.Nodes.Where(it => it is MBNode || it is MBGroupNode).Select(it => it.Id as string).ToArray());
            else if (!string.IsNullOrEmpty(_elementId))
            {
                var ids = new string[] { _elementId };
                op = new CreateLabelOperation(this, ids);
            }
            else
            {
                var pos = new Point(_x, _y);
                op = new CreateLabelOperation(this, pos);
            }

            await OperationManager.DoAsync(op);
        }
        #endregion

        #region dispose

        /// <summary>
        /// Guarded by _disposed, so a second call does nothing. The flag is set before anything is
        /// released, so the async operations in this class, which test _disposed after each await,
        /// return instead of touching released members.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            _pw_vm?.Dispose();
            _pw_vm = null;

            m_progressor?.Shutdown();
            m_progressor = null;

            // The processor is taken out of the field first; from then on every _processor?. call
            // in a pending operation evaluates to null instead of reaching it.
            var tmp = _processor;
            _processor = null;

            ((IDisposable)_reportPane)?.Dispose();
            _reportPane = null;

            _connectionLink?.Dispose();
            _connectionLink = null;

            _layout?.Dispose();
            _layout = null;

            _SelectedGroupNode?.Dispose();
            _SelectedGroupNode = null;

            _SelectionModifyOperation?.Dispose();
            _SelectionModifyOperation = null;

            _NodeModifyOperation?.Dispose();
            _NodeModifyOperation = null;

            _operationManager.ClearRedoCategory(GpResources.ModelBuilder_DefaultUndoRedoCategory);
            _operationManager.ClearUndoCategory(GpResources.ModelBuilder_DefaultUndoRedoCategory);
            _operationManager = null;

            _diagram = null;

            // Unsubscribing removes this instance's handlers, so project close events are no
            // longer delivered to a disposed pane.
            ProjectClosingEvent.Unsubscribe(OnProjectClosingAsync);
            ProjectCloseCanceledEvent.Unsubscribe(OnProjectCloseCanceled);

            if (tmp != null)
            {
                AppToolbox.FrameworkApplication.QueueIdleAction(() =>
                {
                });
            }
        }

        /// <summary>
        /// Explicit implementation, so Dispose is reachable only through an IDisposable reference.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Selects every node except those whose Text is "P", and every link. Each loop runs only
        /// when the collection and its selection differ in count, so a call when everything is
        /// already selected changes nothing.
        /// </summary>
        internal void SelectAll()
        {
            if (!isPaneLoaded)
                return;

            if (this.diagram.Nodes.Count != this.diagram.Selection.Nodes.Count)
            {
                foreach (DiagramNode d in this.diagram.Nodes)
                {
                    if (d.Text == "P") //parameter node
                        continue;
                    d.Selected = true;
                }
            }

            if (this.diagram.Links.Count != this.diagram.Selection.Links.Count)
            {
                foreach (DiagramLink link in this.diagram.Links)
                {
                    link.Selected = true;
                }
            }
        }

        /// <summary>
        /// Sends changed parameter values to the processor as three parallel arrays, where index i
        /// of tags, paramnames and Values describes one edit. With reverse set, each item's old
        /// value is sent instead of the new one. Returns false without calling the processor when
        /// no item changed; otherwise it returns true after validation, even if the processor call
        /// threw.
        /// </summary>
        internal async Task<bool> ModifyValuesAsync(List<ReplaceValue> _items, bool reverse)
        {
            var tags = new String[_items.Count];
            var paramnames = new String[_items.Count];
            var Values = new String[_items.Count];

            // c counts the filled slots. The arrays keep the full item count, so with 3 items of
            // which 1 is unchanged, c ends at 2 and the third slot of each array stays null when
            // the arrays are passed on.
            var c = 0;
            foreach (var p in _items)
            {
                if (p.oldValue == p.newValue)
                    continue;
                tags[c] = p.ElementName;
                paramnames[c] = p.ParamName;
                Values[c] = reverse ? p.oldValue : p.newValue;
                c++;
            }
            if (c == 0)
                return false;

            try
            {
                await QueuedTask.Run(() =>
                {
                   return _processor?.ModifyValues(tags, paramnames, Values);
                });
            }
            catch { }

            await ValidateModelAsync(true, false);

            return true;
        }

        /// <summary>
        /// Group nodes and nodes that are not MBNode are renamed only in the diagram. For an
        /// MBNode, the processor performs the rename and its XML reply decides the outcome: an
        /// empty reply restores fromName and returns true, an error element restores fromName and
        /// shows the message, and a renameelement element applies the name the processor chose.
        /// Returns false for a null node or an unchanged name.
        /// </summary>
        internal async Task<bool> RenameElementOpAsync(string fromName, string toName, DiagramNode d)
        {
            if (d == null || fromName == toName)
                return false;

            if (d is MBGroupNode)
            {
                d.Text = toName;
                d.Tag = null;
                return true;
            }
            else if (!(d is MBNode))
            {
                d.Text = toName;
                return true;
            }

            var xmlcontent = "";

            try
            {
                xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.RenameElement(fromName, toName);
                });

            }
            catch { }

            if (_disposed)
                return false;

            if (string.IsNullOrEmpty(xmlcontent))
            {
                d.Text = fromName;
                return true;
            }

            var xe = System.Xml.Linq.XDocument.Parse(xmlcontent).Root;
            if (xe != null)
            {
                switch (xe.Name.LocalName)
                {
                    case "error":
                        // Restore the old element name.
                        d.Text = fromName;
                        ShowErrorMessage(xe);
                        return false;

                    case "renameelement":
                        {
                            // The processor's name is used rather than toName, and it is stored in
                            // Tag as well, because Tag is the element key that later calls send to
                            // the processor.
                            var newname = xe.Attribute("name").Value;
                            d.Text = newname;
                            d.Tag = newname as string;
                            await ValidateModelAsync(false, false);
                            return true;
                        }
                }

                // Any other root element name leaves the node text as edited and returns false.
                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Snapshot of the current node ids; FindAddedElement and FindAddedElements compare against
        /// it after an operation to find the nodes that operation created.
        /// </summary>
        internal List<string> GenerateIdSet()
        {
            return diagram.GenerateIdSet().ToList();
        }

        /// <summary>
        /// Formats the colour as decimal red, green and blue separated by spaces, so white gives
        /// "255 255 255", the same form CreateElementLabelOp passes as a colour. Only a
        /// SolidColorBrush is handled.
        /// </summary>
        internal string GetBrush(Brush colorValue)
        {
            var cb = colorValue as SolidColorBrush;
            return cb.Color.R.ToString() + " " + cb.Color.G.ToString() + " " + cb.Color.B.ToString();
        }

        /// <summary>
        /// Copies link details from the processor's reply onto the diagram's links, then removes
        /// links the reply did not mention. The reply holds one child element per connection, with
        /// endpoints, parameter name, connection type and endpoint types.
        /// </summary>
        internal async Task InitialzLinkPropertiesAsync()
        {
            var xmlcontent = await QueuedTask.Run(() =>
            {
                return _processor?.InitializeLinkProperties();
            });

            if (_disposed)
              return;

            if (string.IsNullOrEmpty(xmlcontent))
                return;

            // build map
            Dictionary<string, List<MBLink>> linkMap = new Dictionary<string, List<MBLink>>();
            foreach (DiagramLink l in diagram.Links)
            {
                var l1 = l as MBLink;
                var type = l1.LinkType;
                // The key joins origin Tag, destination Tag and link type; for example, origin
                // "Buffer", destination "Output" and type Feedback give "BufferOutputFeedback".
                // Parallel links with the same key share one list.
                var tag = (l1.Origin.Tag as string) + (l1.Destination.Tag as string) + type.ToString();
                if (linkMap.ContainsKey(tag))
                    linkMap[tag].Add(l1);
                else
                    linkMap.Add(tag, new List<MBLink>() { l1 });
            }

            var xe = System.Xml.Linq.XDocument.Parse(xmlcontent).Root;
            foreach (System.Xml.Linq.XElement e in xe.Elements())
            {
                var name = e.Name.LocalName;
                var sourceElementName = e.Attribute("fromElement").Value;
                var targetElementName = e.Attribute("toElement").Value;
                var paramName = e.Attribute("parameterName").Value;
                // The numeric attributes are parsed as Int16 and cast to the enums; a missing
                // attribute or non-numeric text throws, and nothing in this method catches it.
                var connectionType = (LinkTypeEnum)(Convert.ToInt16(e.Attribute("connectionType").Value));
                var originType = (MdElementTypeEnum)(Convert.ToInt16(e.Attribute("originType").Value));
                var destinationType = (MdElementTypeEnum)(Convert.ToInt16(e.Attribute("destinationType").Value));
                var tag = sourceElementName + targetElementName + connectionType.ToString();
                if (linkMap.ContainsKey(tag))
                {
                    // Each reply entry claims the first unclaimed link with its key and takes it
                    // out of the list, so two entries for the same endpoints and type fill two
                    // parallel links in order. An entry without a matching link is ignored.
                    var link = linkMap[tag][0];
                    link.LinkType = connectionType;
                    link.OriginName = sourceElementName;
                    link.OriginType = originType;
                    link.DestinationName = targetElementName;
                    link.DestinationType = destinationType;
                    link.ParamName = paramName;
                    linkMap[tag].Remove(link);
                    if (linkMap[tag].Count == 0)
                        linkMap.Remove(tag);
                }
            }

            // Whatever is still in the map had no entry in the reply.
            if (linkMap.Count != 0)
            {
                for (var j = 0; j != linkMap.Count; j++)
                {
                    var pair = linkMap.ElementAt(j) as KeyValuePair<string, List<MBLink>>?;

                    // Remove unused links from the diagram.
                    for (var k = 0; k != pair.Value.Value.Count; k++)
                    {
                        var link = pair.Value.Value[k];
                        // Skip inline substitution, input feature and feedback links.
                        if (link != null && (link.ParamName == "inline_substitution" || link.ParamName == "in_features" ||
                                                                                        link.LinkType == LinkTypeEnum.Feedback))
                            continue;

                        // Links are removed from diagram.Links only, not from the map's lists, so
                        // the j and k bounds stay fixed while the loops run.
                        diagram.Links.Remove(pair.Value.Value[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Ids with no matching node are dropped before the cut, and any exception from the cut is
        /// discarded.
        /// </summary>
        internal async Task CutElementsOpAsync(string[] elementIds)
        {
            var dItems = new DiagramNodeCollection();
            foreach (var e in elementIds)
            {
                var node = this.diagram.FindNodeById(e);
                if (node != null)
                    dItems.Add(node);
            }

            try
            {
                await this.CutOrDeleteElementsAsync(dItems, null, false, false);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns the id of the first node, in diagram.Nodes order, whose id is not in idSet, or
        /// an empty string when every node was already present.
        /// </summary>
        internal string FindAddedElement(List<string> idSet)
        {
            foreach (var d in diagram.Nodes)
            {
                if (!idSet.Contains(d.Id as string))
                    return d.Id as string;
            }

            return "";
        }

        /// <summary>
        /// Same comparison as FindAddedElement, but it collects every new id; an empty array means
        /// nothing was added.
        /// </summary>
        internal string[] FindAddedElements(List<string> idSet)
        {
            List<string> _ids = new List<string>();
            foreach (var d in diagram.Nodes)
            {
                if (!idSet.Contains(d.Id as string))
                    _ids.Add(d.Id as string);
            }
            return _ids.ToArray();
        }

        /// <summary>
        /// The processor returns XML for a variable of the given data type, which UpdateGraphAsync
        /// draws at (x, y); an empty or failed result leaves the diagram unchanged.
        /// </summary>
        internal async Task CreateVariableOpAsync(string dataTypeXml, double x, double y)
        {
            string xml = "";
            try
            {
                await QueuedTask.Run(() =>
                {
                    // xml is assigned through the closure rather than returned from the lambda.
                    xml = _processor?.CreateVariable(dataTypeXml);
                });

            }
            catch { }

            if (_disposed)
                return;

            if (!string.IsNullOrEmpty(xml))
                await this.UpdateGraphAsync(xml, x, y, true);
        }

        /// <summary>
        /// The node's Tag, its element name, identifies the element to the processor; an unknown id
        /// returns before any processor call. The reply goes to UpdateGraphAsync at position (0, 0)
        /// without an emptiness check.
        /// </summary>
        internal async Task MakeVariableFromParameterOpAsync(string eId, string name)
        {
            var d = this.diagram.FindNodeById(eId);
            if (d == null)
              return;
            var element = d.Tag as string;
            var xmlcontent = "";
            try
            {
                xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.MakeVariableFromParameter(element, name);
                });

            }
            catch { }

            if (_disposed)
                return;

            await this.UpdateGraphAsync(xmlcontent, 0, 0, true);
        }

        /// <summary>
        /// Same flow as MakeVariableFromParameterOpAsync, using the processor's environment call.
        /// </summary>
        internal async Task MakeVariableFromEnvironmentOpAsync(string eId, string name)
        {
            DiagramNode d = this.diagram.FindNodeById(eId);
            if (d == null)
                return;
            var element = d.Tag as string;
            var xmlcontent = "";
            try
            {
                xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.MakeVariableFromEnvironment(element, name);
                });
            }
            catch { }

            if (_disposed)
                return;

            await this.UpdateGraphAsync(xmlcontent, 0, 0, true);
        }

        /// <summary>
        /// A free-standing label, with d null, gets font size 24, and a label attached to node d
        /// gets 18; both start at 100 by 50 with colour "255 255 255". Returns whatever
        /// CreateFormattedLabel returns.
        /// </summary>
        internal string CreateElementLabelOp(Point pos, DiagramNode d = null)
        {
            var fontsize = (d == null) ? 24 : 18;
            var node = CreateFormattedLabel(GpResources.ModelLabel, pos, new Size(100, 50.0), "255 255 255", 0.0, fontsize, d == null, d);
            return node;
        }

        /// <summary>
        /// Returns the new element's name from the reply's newelement element. It returns an empty
        /// string if the pane is disposed during the call, and null if anything throws, including a
        /// reply that lacks newelement or its name attribute.
        /// </summary>
        internal async Task<string> AddModelToolOpAsync(string toolName, bool iterator)
        {
            string toolDisplayName = null;

            try
            {
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.AddModelTool(toolName);
                });

                if (_disposed)
                    return "";

                await this.UpdateGraphAsync(xmlcontent, this.ElementInsertPos.X, this.ElementInsertPos.Y, true);

                // ContainsIterator is set only after the graph update has completed without
                // throwing.
                if (iterator)
                    ContainsIterator = true;

                var xdocument = System.Xml.Linq.XDocument.Parse(xmlcontent);
                toolDisplayName = (string)xdocument.Root.Element("newelement").Attribute("name").Value;
            }
            catch
            {
            }

            return toolDisplayName;
        }

        /// <summary>
        /// Clears IsNewModel, pastes a system tool at (0, 0) in the processor, then draws it at
        /// ElementInsertPos. Any failure returns an empty string.
        /// </summary>
        internal async Task<string> AddSystemToolOpAsync(string toolName)
        {
            string toolDisplayName = "";

            this.IsNewModel = false;
            try
            {
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.PasteData((int)MdElementTypeEnum.Tool, toolName, 0.0, 0.0);
                });

                if (_disposed)
                    return "";

                await this.UpdateGraphAsync(xmlcontent, this.ElementInsertPos.X, this.ElementInsertPos.Y, true);

                var xdocument = System.Xml.Linq.XDocument.Parse(xmlcontent);
                toolDisplayName = (string)xdocument.Root.Element("newelement").Attribute("name").Value;
            }
            catch
            {
            }

            return toolDisplayName;
        }

        /// <summary>
        /// Like AddSystemToolOpAsync, but the tool is drawn at (x, y). When checkforIterator is
        /// set, a second iterator is refused.
        /// </summary>
        internal async Task<string> AddSystemToolWithXYOpAsync(string toolName, double x, double y, bool checkforIterator = true)
        {
            string toolDisplayName = "";

            try
            {
                var iteratorCount = 0;
                // Any tool name containing "iterate" in any letter case counts as an iterator. If
                // GetHasIterator reports at least one existing iterator, an error box is shown and
                // no tool is added. A failing count call leaves iteratorCount at 0, so the tool is
                // added.
                if (checkforIterator && toolName.ToLower().Contains("iterate"))
                {
                    await QueuedTask.Run(() =>
                    {
                        try
                        {
                            iteratorCount = _processor.GetHasIterator();
                        }
                        catch { }
                    });

                    if (_disposed)
                        return "";

                    if (iteratorCount > 0)
                    {
                        AppFramework.DialogManager.ShowMessageBox(GpResources.ModelHasIterator, "", System.Windows.MessageBoxButton.OK,
                                                                         System.Windows.MessageBoxImage.Error);
                        return "";
                    }
                }

                // The processor receives (0, 0) here; the requested position is applied only when
                // the diagram is updated.
                var xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.PasteData((int)MdElementTypeEnum.Tool, toolName, 0.0, 0.0);
                });

                if (_disposed)
                    return "";

                await this.UpdateGraphAsync(xmlcontent, x, y, true);

                var xdocument = System.Xml.Linq.XDocument.Parse(xmlcontent);
                toolDisplayName = (string)xdocument.Root.Element("newelement").Attribute("name").Value;
            }
            catch
            {
            }

            return toolDisplayName;
        }

        #endregion

        #region drag/drop
        /// <summary>
        /// Adds the nodes produced by a dropped history item. An error element anywhere under the
        /// root stops the drop after the first error is shown.
        /// </summary>
        private async Task EditHistoryDroppedNodesAsync(string xmlcontent, Point pos)
        {
            if (string.IsNullOrEmpty(xmlcontent))
                return;

            var xe = System.Xml.Linq.XDocument.Parse(xmlcontent)?.Root?.Elements();
            if (xe != null && xe.Any(i => i.Name.LocalName == "error"))
            {
                ShowErrorMessage(xe.Where(i => i.Name.LocalName == "error").FirstOrDefault());
                return;
            }

            // The node under the drop point is read before the update, and the current nodes are
            // cloned so the new nodes can be told apart by Id afterwards.
            var dropLocationNode = diagram.GetNodeAt(pos);
            var dItemsOld = this.diagram.Nodes.Clone();
            await this.UpdateGraphAsync(xmlcontent, pos.X, pos.Y, false);
            if (this.diagram.Nodes?.Count > 0)
            {
                var posTopLeft = new Point(pos.X, pos.Y);
                var dItems = this.diagram.Nodes.Where(it => !dItemsOld.Any(i => i.Id == it.Id));
                MBGroupNode groupLocal = null;

                if (dropLocationNode != null && dropLocationNode is MBGroupNode)
                    groupLocal = dropLocationNode as MBGroupNode;

                var shift = 0.0;
                foreach (DiagramNode node in dItems)
                {
                    // Without a target group, a temporary 100 by 100 group at the drop point is
                    // created when the first new node is met.
                    if (groupLocal == null)
                        groupLocal = new MBGroupNode(new Rect(pos.X, pos.Y, 100, 100), diagram, this.CreateNewGroupName("", 1));
                    // New nodes are cascaded 20 units apart from the drop point, so the third
                    // node's top-left is (pos.X + 40, pos.Y + 40).
                    node.Bounds = new Rect(pos.X + shift, pos.Y + shift, node.Bounds.Width, node.Bounds.Height);
                    shift += 20;
                    groupLocal.Add(node);
                }

                if (groupLocal != null)
                {
                    diagram.Nodes.Add(groupLocal);
                    // _SelectedGroupNode is set only while AutoLayoutGroupAsync runs and is reset
                    // afterwards.
                    this._SelectedGroupNode = groupLocal;
                    await this.AutoLayoutGroupAsync(groupLocal, false);
                    // A temporary group is removed from the diagram after layout, while a group
                    // that was the drop target stays.
                    if (dropLocationNode is MBGroupNode == false) //if inside group - do not remove
                    {
                        this.diagram.Nodes.Remove(this.diagram.FindNodeById(groupLocal.Id));
                    }
                    this._SelectedGroupNode = null;
                }
            }
            else
                await AutoLayoutAsync(true);
            dItemsOld = null;
        }

        /// <summary>
        /// Pastes dragged items into the model at pos and draws the reply. The items are joined
        /// with a NUL character into one string for the processor. History items go through
        /// EditHistoryDroppedNodesAsync, and other items go straight to UpdateGraphAsync.
        /// </summary>
        public async Task OnDropOpAsync(string[] data, int type, Point pos, bool showLoadingCursor = true)
        {
            var xmlcontent = "";
            this.IsNewModel = false;

            if (type == (int)MdElementTypeEnum.History)
                this.IsHistoryModelLoading = showLoadingCursor; //hide loading cursor for model history loading as edit history process can take couple of second

            try
            {
                xmlcontent = await QueuedTask.Run(() =>
                {
                    return _processor?.PasteData(type, String.Join("\0", data), pos.X, pos.Y);
                });
            }
            catch { }

            // For history drops, IsHistoryModelLoading is also reset on disposal or an empty
            // reply, because the reset after EditHistoryDroppedNodesAsync is not reached on those
            // paths.
            if ((_disposed || string.IsNullOrEmpty(xmlcontent)) && type == (int)MdElementTypeEnum.History)
                this.IsHistoryModelLoading = false;

            if (_disposed)
                return;

            if (string.IsNullOrEmpty(xmlcontent))
                return;

            this.diagram.Selection.Clear();
            if (type == (int)MdElementTypeEnum.History)
            {
                await EditHistoryDroppedNodesAsync(xmlcontent, pos);
                this.IsHistoryModelLoading = false;
            }
            else
                await this.UpdateGraphAsync(xmlcontent, pos.X, pos.Y, false);
        }
        #endregion

        #region drag/drop operation

        /// <summary>
        /// Calls the processor once per tag, in order, and marks each node optional or not from the
        /// returned flag; a null processor counts as false. Disposal during the loop leaves the
        /// remaining tags unprocessed.
        /// </summary>
        internal async Task SwitchModelToolParamatersOpAsync(List<string> tags)
        {
            foreach (var tag in tags)
            {
                bool optional = await QueuedTask.Run(() =>
                {
                    return _processor != null && _processor.SwitchModelToolParameter(tag);
                });

                if (_disposed)
                    return;

                var node = this.diagram.FindNode(tag);
                SetParameterNode(node, optional);
            }
        }

        /// <summary>
        /// Replaces a target's feedback input. ValidateConnection's result is ignored, and only an
        /// exception from it aborts, leaving the diagram unchanged. Otherwise, the incoming link of
        /// toElementTag whose origin Tag equals prevFeedbackVariableTag is removed, and a feedback
        /// link from fromElementTag is created in its place.
        /// </summary>
        internal async Task CreateFeedbackLinkOpAsync(string fromElementTag, int fromType, string toElementTag, int toType, string prevFeedbackVariableTag)
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    return _processor?.ValidateConnection(fromElementTag, toElementTag);
                });

            }
            catch
            {
                return;
            }

            if (_disposed)
                return;

            var link = this.diagram.FindNode(toElementTag).IncomingLinks.Where(l => (l.Origin.Tag as string) == prevFeedbackVariableTag).FirstOrDefault() as MBLink;
            this.diagram.Links.Remove(link);

            MBLink.CreateLink(diagram, fromElementTag, toElementTag, "feedback", LinkTypeEnum.Feedback);
        }

        /// <summary>
        /// With a name, the processor connects the elements, and an empty reply, including one
        /// caused by a swallowed exception, aborts. Without a name, the connection is only
        /// validated and any exception is ignored, so the link is still drawn. ValidateModelAsync
        /// runs after each drawn link.
        /// </summary>
        internal async Task CreateLinkOpAsync(string fromElement, int fromType, string toElement, int toType, string name, LinkTypeEnum connectionType)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var xmlcontent = "";
                try
                {
                    xmlcontent = await QueuedTask.Run(() =>
                    {
                        return _processor?.ConnectElements(fromElement, toElement, name, (int)connectionType);
                    });

                }
                catch { }

                if (String.IsNullOrEmpty(xmlcontent))
                    return;
            }
            else
            {
                try
                {
                    await QueuedTask.Run(() =>
                    {
                        return _processor?.ValidateConnection(fromElement, toElement);
                    });
                }
                catch { }
            }

            if (_disposed)
                return;

            MBLink.CreateLink(diagram, fromElement, toElement, name, connectionType);
            await ValidateModelAsync(false, false);
        }

        #endregion
    }
}
