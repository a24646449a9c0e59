/*
 * Converts saved model diagrams from older XML layouts into the current diagram classes, then
 * adjusts a loaded diagram's nodes, labels and links. It also handles mouse-wheel zoom and scroll,
 * redraws the diagram while keeping its labels, resets default styling, and sets up shared static
 * data. Two XML paths exist: ConvertDiagramToPro2_2 renames node and link classes by string
 * matching. FastUpgrade first records every node and link Id with its item type in an
 * UpgradeContext, then rewrites every reference (group members, link ends, selection) from that
 * record. UpgradeDiagramAsync then works on the live diagram, with link control points stashed
 * first so the upgrade can restore them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.GeoProcessing;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;
using ESRI.ArcGIS.ItemIndex;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
    {
        /// <summary>
        /// Pending connection details kept in first-in, first-out order.
        /// </summary>
        internal Queue<ConnectionInfo> _ConnectionInfos = new Queue<ConnectionInfo>();
        internal Dictionary<string, KeyValuePair<string, bool>> NodePropertiesForContextMenu = new Dictionary<string, KeyValuePair<string, bool>>();
        /// <summary>
        /// Starts at 2; kept as a long.
        /// </summary>
        private long _loadLevel = 2L;
        private OperationManager _operationManager = new OperationManager();
        /// <summary>
        /// Recent pane operations kept in last-in, first-out order, with a second stack for mixed
        /// operations.
        /// </summary>
        internal Stack<MBPanelBaseOperation> _LastOperation = new Stack<MBPanelBaseOperation>();
        internal Stack<MBPanelBaseOperation> _LastMixedOperation = new Stack<MBPanelBaseOperation>();
        private LayeredLayout _layout = new LayeredLayout();
        private DiagramUIAutomation _diagram = new DiagramUIAutomation();
        private Dictionary<string, Window> _dialogs = new Dictionary<string, Window>();
        private string xmlContents = "";
        private Rect _orginalViewPort = Rect.Empty;
        /// <summary>
        /// Minimum distance of 20 diagram units, kept as an instance field rather than a constant.
        /// </summary>
        private double MIN_DISTANCE = 20d;
        private Rect _selectionRectangle = Rect.Empty;
        /// <summary>
        /// Both handles are manual-reset: once set they stay signaled for every waiter until they
        /// are reset.
        /// </summary>
        private EventWaitHandle _isPaneLoaded = new EventWaitHandle(false, EventResetMode.ManualReset);
        internal EventWaitHandle _diagramLoaded = new EventWaitHandle(false, EventResetMode.ManualReset);
        private bool _dynamicLinks = true;
        private ArcGIS.Desktop.Internal.GeoProcessing.MBOptions _MBSavedSettings = new ArcGIS.Desktop.Internal.GeoProcessing.MBOptions();
        public bool _AutoRefreshDiagram = true;
        private Dictionary<DiagramNode, DiagramNode> pairsFromSelection = new Dictionary<DiagramNode, DiagramNode>();
        private DiagramItemCollection NewDiagramItems = new DiagramItemCollection();
        private List<KeyValuePair<string, string>> layerTempPathMap = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Creates the perf log and the extent manager first, then rejects any view that is not a
        /// CIMGenericView, and subscribes to project events only once the view type has passed.
        /// </summary>
        public ModelBuilderPaneViewModel(CIMView cimView) : base(cimView)
        {
            _PerfLog = new PerfLogSession(DebugOptions.PerfLogPath);
            extentManager = new ExtentManager(this);
            if (!(cimView is CIMGenericView))
                throw new ArgumentException("Only CIMGenericView is supported by the ModelBuilderPaneViewModel");
            ProjectEventsSubscribe();
        }

        private void diagram_ContainerChildRemoved(object sender, ContainerChildEventArgs e)
        {
            (e.Container as MBGroupNode).ToolTip = null;
            // While the diagram is loading, the group's error count is left unchanged, so removals
            // during a load do not lower it.
            if (!_isDiagramLoading)
                (e.Container as MBGroupNode).DecrementErrorCount(MBGroupNode.GetErrorCount(e.Node));
        }

        /// <summary>
        ///  Provide MouseWheel for zooming, Ctrl + MouseWheel and Shift + MouseWheel for scrolling.
        /// </summary>
        private void OnDiagramMouseWheel(object sender, MouseWheelEventArgs args)
        {
           // The wheel is always marked handled, so the diagram view does no scrolling of its own.
           // Modifiers are compared with ==, so Ctrl+Shift together falls through to zoom.
           // Scrolling moves by the raw wheel delta: one notch with a delta of 120 shifts ScrollY
           // by 120.
           args.Handled = true;

            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Scroll up/down
                DiagramView.ScrollY = DiagramView.ScrollY + args.Delta;
                // A scroll changes the visible area, so the pane is marked dirty before returning.
                SetDirty();
                return;
            }
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                //Scrole Left/right
                DiagramView.ScrollX = DiagramView.ScrollX + args.Delta;
                SetDirty();
                return;
            }
            // A positive delta zooms in and a negative one zooms out; a delta of zero does
            // nothing.
            if (args.Delta > 0)
                ZoomIn(false);
            else if (args.Delta < 0)
                ZoomOut(false);
        }

        /// <summary>
        /// Notify the bindings that the zoom has changed
        /// </summary>
        private void OnDiagramViewZoomFactorChangedAsync(object sender, EventArgs e)
        {
			// Raised so that bindings on Zoom read the new zoom factor.
			NotifyPropertyChanged("Zoom");
        }

        /// <summary>
        /// As description says as this event happens
        /// </summary>
        /// <param name="e">Size Changed Event which includes {OldSize} and {NewSize}</param>
        private void OnDiagramViewSizeChangedAsync(object sender, SizeChangedEventArgs e)
        {
			// Size and scroll changes both raise DiagramViewInfo, so the bindings that depend on
			// the viewport refresh.
			NotifyPropertyChanged("DiagramViewInfo");
        }

        private void OnDiagramViewLoadedAsync(object sender, EventArgs e)
        {
        }

        private void OnDiagramViewScrollChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("DiagramViewInfo");
        }

        private void OnDiagramViewPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marks the preview event handled so the bubbling wheel event does not also scroll the
            // view, then applies the same zoom and scroll rules.
            e.Handled = true;
            OnDiagramMouseWheel(sender, e);
        }

        /// <summary>
        /// Metadata is parsed from the XML before the try block, so a parse failure reaches the
        /// caller. After that: saved settings go onto the diagram, the diagram is re-initialised,
        /// options are reapplied, and it is redrawn, with a fresh layout only when keepLayout is
        /// false. Saved label positions are restored last, after the redraw, because the redraw
        /// would otherwise overwrite them. A failure during the redraw is caught, and the method
        /// still returns the metadata's InvalidDiagram flag.
        /// </summary>
        internal async Task<bool> RedrawDiagramWithLabelsAsync(string diagramXML, bool keepLayout = true)
        {
            DiagramMetaData dt = DiagramMetaData.GetMetaData(diagramXML);
            try
            {
                //Apply the saved Settings
                dt.ApplySettings(this.diagram);

                //Reinitialize the diagram
                this.InitDiagram();
                this.SetModelBuilderOptions();

                //redraw the diagram
                await RedrawDiagramAsync(!keepLayout);

                //move all the labels to their saved position
                dt.ApplyMetaData(this.diagram,this);
            }
            catch (Exception Ec)
            {
                //Failed to redraw the diagram
            }


            return dt.InvalidDiagram;
        }

        internal async Task RedrawDiagramWithLabelsAsync(bool keepLayout = true)
        {
            // Label metadata is taken from the current diagram before InitDiagram resets it. When
            // no metadata is returned, the diagram is only re-initialised and redrawn. This
            // overload does not call SetModelBuilderOptions, and any exception is caught without
            // being reported.
            try
            {
                //save all the label locations
                DiagramMetaData? dt = DiagramMetaData.GetMetaData(this.diagram);
                dt?.ApplySettings(this.diagram);

                //Reinitialize the diagram
                this.InitDiagram();

                //redraw the diagram
                await RedrawDiagramAsync(!keepLayout);

                //move all the labels to their saved position
                dt?.ApplyMetaData(this.diagram, this);
            }
            catch (Exception Ec)
            {
                //Failed to redraw the diagram
            }
        }

        #region ConvertDiagram

        /// <summary>
        /// Upgrade the Diagram to pro2.2 file format
        /// </summary>
        internal static XmlDocument ConvertDiagramToPro2_2(XmlDocument doc)
        {
            // Changes the given document in place and returns that same instance. Nodes are
            // converted first, then links, then selection entries.
            var xmlDoc = doc;

            // process the nodes first
            foreach (XmlNode n in xmlDoc.DocumentElement.SelectNodes("Nodes/Node"))
                ConvertNode(n);

            //process links
            foreach (XmlNode n in xmlDoc.DocumentElement.SelectNodes("Links/Link"))
                ConvertLink(n);

            //process Selection
            foreach (XmlNode n in xmlDoc.DocumentElement.SelectNodes("Selection/Item"))
                ConvertClassIDToPro2_2(n);

            // The active selection item is optional and is converted only when present.
            var n1 = xmlDoc.DocumentElement.SelectSingleNode("Selection/ActiveItem");
            if (n1 != null)
                ConvertClassIDToPro2_2(n1);

            return xmlDoc;
        }

        /// <summary>
        /// Using xmlDocument, update the diagram to Pro 2.3 format (faster)
        /// </summary>
        internal static bool FastUpgrade(XmlDocument xmlDoc)
        {
            // There is no catch here: an Id that is not numeric makes int.Parse throw to the
            // caller, and the result is otherwise always true. The order matters, because the
            // reference passes look each Id up in upCntxt.Items. They must run after
            // FastUpgradeNodes and FastUpgradeLinks have recorded every node and link.
            UpgradeContext upCntxt = new UpgradeContext();

            //process the nodes first
            FastUpgradeNodes(xmlDoc.DocumentElement.SelectNodes("Nodes/Node"), ref upCntxt);

            //process links
            FastUpgradeLinks(xmlDoc.DocumentElement.SelectNodes("Links/Link"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("*/*/SubordinateGroup/MainItem"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("*/*/SubordinateGroup/Attachments/Attachment/Item"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("Links/Link/Origin"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("Links/Link/Destination"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("Selection/Item"), ref upCntxt);

            FastUpgradeReferences(xmlDoc.DocumentElement.SelectNodes("Selection/ActiveItem"), ref upCntxt);

            return true;
        }

        // class Ids for links
        internal static void ConvertClassIDToPro2_2(XmlNode node)
        {
            // Any ClassId containing "MBNode" becomes std:ShapeNode. The link names must match a
            // full entry of MBLinkclasslist exactly. Any other ClassId is left unchanged.
            XmlElement element = node as XmlElement;
            var id = element.GetAttribute("ClassId");
            if (id.Contains("MBNode"))
            {
                element.SetAttribute("ClassId", "std:ShapeNode");
            }
            else if (MBLinkclasslist.Contains(id))
            {
                element.SetAttribute("ClassId", "std:DiagramLink");
            }
        }

        // update its attributes and also remove the extra elements like Tag, ToolTip...
        internal static void ConvertLink(System.Xml.XmlNode n)
        {
            // Under Version 2, deserializing to 2.2 blows! So the hack is to remove extra custom properties
            System.Xml.XmlElement element = n as System.Xml.XmlElement;
            // Drops the custom child elements first, then renames the link class. Both ends are
            // retyped as shape nodes, and the link assumes Origin and Destination elements are
            // present.
            remove_extra_properties(element);

            element.SetAttribute("Class", "std:DiagramLink");
            element.SetAttribute("Version", "2");
            (element.SelectSingleNode("Origin") as System.Xml.XmlElement).SetAttribute("ClassId", "std:ShapeNode");
            (element.SelectSingleNode("Destination") as System.Xml.XmlElement).SetAttribute("ClassId", "std:ShapeNode");
        }

        /// <summary>
        /// Convert the Node to Pro 2.2 standards
        /// </summary>
        internal static void ConvertNode(System.Xml.XmlNode n)
        {
            // Group nodes keep their own Class, and only their non-group attachments are retyped
            // to std:ShapeNode version 1, so nested groups stay groups. Every other node becomes
            // std:ShapeNode version 1, together with each MainItem reference of its subordinate
            // group.
            System.Xml.XmlElement element = n as System.Xml.XmlElement;

            if (element.GetAttribute("Class").Contains("MBGroupNode"))
            {
                foreach (System.Xml.XmlNode child in element.SelectNodes("SubordinateGroup/Attachments/Attachment/Item"))
                {
                    var childNodeElement = child as System.Xml.XmlElement;
                    if (!childNodeElement.GetAttribute("ClassId").Contains("MBGroupNode"))
                    {
                        childNodeElement.SetAttribute("ClassId", "std:ShapeNode");
                        childNodeElement.SetAttribute("Version", "1");
                    }
                }
            }
            else
            {
                // for non group nodes
                element.SetAttribute("Class", "std:ShapeNode");
                element.SetAttribute("Version", "1");

                // change its subordinates
                foreach (System.Xml.XmlNode child in element.SelectNodes("SubordinateGroup/MainItem"))
                {
                    System.Xml.XmlElement m_childElement = child as System.Xml.XmlElement;
                    m_childElement.SetAttribute("ClassId", "std:ShapeNode");
                    m_childElement.SetAttribute("Version", "1");
                }
            }
        }

        /// <summary>
        /// Edit the List of the references nodes, cache the nodes and update the attributes accordingly
        /// </summary>
        internal static void FastUpgradeReferences(XmlNodeList nodes, ref UpgradeContext upCntxt)
        {
            // Each element's Id picks its recorded item type. That type's row in
            // UpgradeContext.ClassNames gives the ClassId (column 0) and the Version (column 1).
            foreach (XmlNode n in nodes)
            {
                XmlElement element = n as XmlElement;
                int id = int.Parse(element.GetAttribute("Id"));
                element.SetAttribute("ClassId", UpgradeContext.ClassNames[(int)upCntxt.Items[id], 0]);
                element.SetAttribute("Version", UpgradeContext.ClassNames[(int)upCntxt.Items[id], 1]);
            }
        }

        /// <summary>
        /// Edit the links to have the correct format and add their Ids to cache
        /// </summary>
        internal static void FastUpgradeLinks(XmlNodeList nodes, ref UpgradeContext upCntxt)
        {
            foreach (XmlNode n in nodes)
            {
                XmlElement element = n as XmlElement;
                // LinkType values start at 101, so subtracting 101 gives the row in ClassNames; a
                // LinkType of 103, for example, uses row 2. The same number, cast to itemTypes, is
                // recorded against the link Id for later reference lookups.
                int type = int.Parse(element.SelectSingleNode("LinkType").InnerText) - 101; // start from 101 as the enum for MBLinks
                element.SetAttribute("Class", UpgradeContext.ClassNames[type, 0]);
                element.SetAttribute("Version", UpgradeContext.ClassNames[type, 1]);

                int id = int.Parse(element.GetAttribute("Id"));
                upCntxt.Items.Add(id, (UpgradeContext.itemTypes)type);
            }
        }

        /// <summary>
        /// Iterate through all the children and edit the nodes to have the attributes available in Pro 2.2 version
        /// </summary>
        /// <param name="nodes">List of All the diagram Nodes</param>
        internal static void FastUpgradeNodes(XmlNodeList nodes, ref UpgradeContext upCntxt)
        {
            // Every node, of any kind, has its Shape element's Id set to RoundRect at the end of
            // its pass.
            string currClass;

            foreach (XmlNode n in nodes)
            {
                XmlElement element = n as XmlElement;
                currClass = element.GetAttribute("Class");
                int id = int.Parse(element.GetAttribute("Id"));

                var Tag = element.SelectSingleNode("Tag")?.InnerText;
                // Group nodes are only recorded, and their Class stays as it is.
                if (currClass.Contains("MBGroupNode")) // check if the node is MBGroupNode or inherits from it else its MBNode
                {
                    upCntxt.Items.Add(id, UpgradeContext.itemTypes.GroupNode);
                }
                else if (string.IsNullOrEmpty(Tag)) // if the node does not have an invalid tag, set to null and treat as a label/paramter node
                {
                    // A node with a missing or empty Tag is recorded as a label or parameter. It
                    // is excluded from layout and cannot take incoming or outgoing links, so its
                    // IgnoreLayout, AllowIncomingLinks and AllowOutgoingLinks elements must exist.
                    upCntxt.Items.Add(id, UpgradeContext.itemTypes.Label_Parameter);
                    element.SelectSingleNode("IgnoreLayout").InnerText = "True";
                    element.SelectSingleNode("AllowIncomingLinks").InnerText = "False";
                    element.SelectSingleNode("AllowOutgoingLinks").InnerText = "False";
                }
                else
                {
                    // Tagged nodes take row 4 of ClassNames as their Class and Version.
                    upCntxt.Items.Add(id, UpgradeContext.itemTypes.MBNode);
                    element.SetAttribute("Class", UpgradeContext.ClassNames[4, 0]);
                    element.SetAttribute("Version", UpgradeContext.ClassNames[4, 1]);
                }

                // update the shape id
                (element.SelectSingleNode("Shape") as System.Xml.XmlElement).SetAttribute("Id", "RoundRect");
            }
        }

        // used by ConvertLink
        private static void remove_extra_properties(XmlElement elem)
        {
            // SelectSingleNode removes only the first child matching each listed tag name. A Tag
            // child is removed only when the element is a Link, and any XML error is swallowed so
            // the conversion carries on.
            if (elem == null)
                return;

            try
            {
                foreach (string tg in rm_tags)
                {
                    var tag = elem.SelectSingleNode(tg);
                    if (tag != null)
                        elem.RemoveChild(tag);
                }

                if (elem.Name == "Link")
                {
                    var linkTag = elem.SelectSingleNode("Tag");
                    if (linkTag != null)
                    {
                        elem.RemoveChild(linkTag);
                        return;
                    }
                }
            }
            catch { };
        }

        /// <summary>
        /// Stash the control points of the links
        /// </summary>
        private Dictionary<int, MindFusion.Diagramming.Wpf.PointCollection> StashControlPoints(DiagramLinkCollection links)
        {
            // Each link's Id is overwritten with its position. The first three links, for example,
            // get Ids 0, 1 and 2, each mapped to a clone of its control points. Cloning keeps the
            // saved points from changing when the diagram later rebuilds the link.
            var PointsMap = new Dictionary<int, MindFusion.Diagramming.Wpf.PointCollection>();

            //Stash the diagram control points as when an item is added they are lost
            int index = 0;
            foreach (DiagramLink link in links)
            {
                link.Id = (object)index;
                PointsMap.Add(index, link.ControlPoints.Clone());
                index += 1;
            }
            return PointsMap;
        }

        /// <summary>
        /// Upgrade the diagram to Pro 2.3 format
        /// </summary>
        /// <param name="diagram">The diagram to upgrade</param>
        /// <param name="xmlcontent">The original diagram contents</param>
        private async Task<bool> UpgradeDiagramAsync(DiagramUIAutomation diagram, string xmlcontent)
        {
            _PerfLog.MetricStart("UpgradeDiagramAsync");
            try
            {
                // Control points must be stashed before any node is upgraded, because the existing
                // comment notes they are lost once items are added.
                var PointsMap = StashControlPoints(diagram.Links);

                // clone the nodes collection
                var nodes = diagram.Nodes.Clone();

                // The loop runs over a copy of the node collection, because upgrading nodes can
                // change the live collection while it is being read.
                foreach (DiagramNode node in nodes)
                {
                    // Nodes that are already MBNode or MBGroupNode are left as they are.
                    if (node is MBNode || node is MBGroupNode)
                        continue;
                    else if (node.MasterGroup != null && (!(node.MasterGroup.MainItem is MBGroupNode)))
                    {
                        // for valid labels
                        if (string.IsNullOrEmpty(node.Id as string) && node.Text != "P")
                        {
                            // Nodes attached to a non-group master are labels. An unnamed label,
                            // other than one with the text "P", gets a fresh Id built from its
                            // text.
                            node.Id = diagram.CreateNewId(node.Text);
                            continue;
                        }
                        else if (node.Text == "P")
                        {
                            // Labels with the text "P" lose their Id and are left out of automatic
                            // layout.
                            node.Id = null;
                            node.IgnoreLayout = true;
                            continue;
                        }
                        continue;
                    }
                   
                    // for null tag nodes
                    if (node.Tag != null)
                    {
                        // upgrade the nodes
                        var info = await GetNodeInfoAsync(node.Tag as string);
                        // A node whose Tag is set is resolved through GetNodeInfoAsync from that
                        // Tag string. It is then upgraded in place with the element type, node
                        // type and type name returned.
                        MBNode.UpgradeNode(diagram, node as ShapeNode, info.elemType, info.nodeType, info.typeName, true);
                        continue;
                    }


                    // for the auto generated labels add the correct Id
                    if (string.IsNullOrEmpty(node.Id as string))
                    {

                        // The remaining untagged nodes with no Id receive one built from their
                        // text.
                        node.Id = diagram.CreateNewId(node.Text);
                    }


                }

                // clone the Link collection for deleting invalid diagram links
                var links = diagram.Links.Clone();
                // A link with no Tag is given connection properties; if it still has none, it is
                // removed. This loop also runs over a copy, so removing links does not disturb it.
                // Each link that is kept is upgraded with the stashed control points.
                foreach (DiagramLink link in links)
                {
                    if (link.Tag == null)
                    {
                        link.Tag = await CreateConnectionPropertiesAsync(link);
                        if (link.Tag == null)
                        { diagram.Links.Remove(link); continue; } // if its still null, delete the link
                    }

                    MBLink.UpgradeLink(diagram, link, ref PointsMap);
                }
            }
            catch (Exception e)
            {
                // Any exception ends the upgrade and returns false, leaving whatever changes were
                // already made.
                return false;
            }
            _PerfLog.MetricStop("UpgradeDiagramAsync");
            return true;
        }
        #endregion

        #region ApplyGPSettings
        /// <summary>
        /// Apply the new default settings
        /// </summary>
        private void ResetDefaults()
        {
            // For each node, a styling value that still equals a listed default is cleared, so the
            // node picks up the current default again; customised values stay. Text brushes are
            // compared by their ToString text against the element, label or group lists. Font size
            // and font family are cleared only on MBNode items, and text alignment is always
            // cleared on those.
            foreach (var d in _diagram.Nodes)
            {
                bool isDefault;

                if (d is MBNode)
                {
                    // For MBNode items only the element color list is checked; other shape nodes
                    // use the label list.
                    isDefault = defaultElementColors.Contains((d as MBNode).TextBrush.ToString());
                }
                else
                    isDefault = d is ShapeNode ? defaultLabelColors.Contains(d.TextBrush.ToString()) : d is MBGroupNode ? defaultGroupColors.Contains(d.TextBrush.ToString()) : false;

                //reset the text and Fill color
                if (isDefault)
                    d.ClearValue(DiagramItem.TextBrushProperty);

                // set the font size and brush
                isDefault = d is MBNode ? defaultFontSizes.Contains(d.FontSize) : false;
                // Non-MBNode items never have their font size cleared.
                if (isDefault)
                    d.ClearValue(DiagramItem.FontSizeProperty);

                //Reset the Text Alignment
                if (d is MBNode mbnode)
                    d.ClearValue(DiagramItem.TextAlignmentProperty);

                // Set the Fontfamily
                isDefault = d is MBNode ? defaultFontNames.Contains(d.FontFamily.Source) : false;
                if (isDefault)
                    d.ClearValue(DiagramItem.FontFamilyProperty);
            }
        }
        #endregion

        #region Commands
        // Learn more Custom Tool Help
        [CommandMethod(@"Internal_GP_ModelBuilder_learnMoreDesc")]
        public ICommand LearnMoreCmd
        {
            get
            {
                // A new RelayCommand is built on each read, and it can always run; it opens a
                // fixed help topic.
                return new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120001419");
                }, () => true);
            }
        }

        /// <summary>
        /// Default handler for View Help
        /// </summary>
        [CommandMethod(@"Internal_GP_ModelBuilder_viewHelpCmd")]
        public ICommand HelpCmd
        {
            get
            {
                // This command takes a parameter that it ignores, and it can always run.
                return new RelayCommand(p =>
                {
                    FrameworkApplication.ShowHelpTopic("120002797");
                }, () => true);
            }
        }
        #endregion // commands

        #region Properties
        public Behavior Mode
        {
            get { return _mode; }
            set { SetProperty(ref _mode, value, () => Mode); }
        }
        public bool? ZoomToSelection
        {
            get { return _zoomToSelection; }
            set { SetProperty(ref _zoomToSelection, value, () => ZoomToSelection); }
        }

        public bool ExtentInitialized => extentManager.IsInitialized;

        #region zoomCursors
        internal static Cursor zoomInCursor = null;
        internal static Cursor zoomOutCursor = null;

        internal static Cursor ZoomInCursor
        {
            get
            {
                // The cursor file is loaded from the resource assembly on first use and cached in
                // a static field, so later reads reuse it.
                if (zoomInCursor == null)
                    using (Stream stream = Application.GetResourceStream(
                            new Uri("/ArcGIS.Desktop.Resources;component/Cursors/ZoomTool.cur", UriKind.Relative)).Stream)
                    {
                        zoomInCursor = new Cursor(stream);
                    }
                return zoomInCursor;
            }
        }

        internal static Cursor ZoomOutCursor
        {
            get
            {
                if (zoomOutCursor == null)
                    using (Stream stream = Application.GetResourceStream(
                            new Uri("/ArcGIS.Desktop.Resources;component/Cursors/ZoomoutTool.cur", UriKind.Relative)).Stream)
                    {
                        zoomOutCursor = new Cursor(stream);
                    }
                return zoomOutCursor;
            }
        }

        internal void SetZoomMode(bool zoomMode)
        {
            // Both choices enter Zoom mode; true shows the zoom-in cursor and false the zoom-out
            // cursor.
            if (zoomMode)
                SetMode(Behavior.Zoom, ZoomInCursor);
            else
                SetMode(Behavior.Zoom, ZoomOutCursor);
        }
        #endregion //zoomCursors

        public DiagramView DiagramView
        {
            get { return _DiagramView; }
            set
            {
                // The new value is stored before the null check, so assigning null clears the
                // view. Event binding runs again on every non-null assignment.
                _DiagramView = value;

                if (value == null)
                {
                    _PerfLog.Message("_DiagramView is null", "DiagramView");
                    return;
                }

                _PerfLog.Message("_DiagramView Set", "DiagramView");
                //Bind the diagram view events
                BindDiagramViewEvents();
            }
        }

        public DiagramUIAutomation diagram
        {
            get { return _diagram; }
        }

        public bool IsHistoryModelLoading
        {
            get => isHistoryModelLoading;
            set
            {
                SetProperty(ref isHistoryModelLoading, value, () => IsHistoryModelLoading);
            }
        }

        /// <summary>
        /// Each read creates a new toolbar view model bound to this pane.
        /// </summary>
        public ModelBuilderToolBarViewModel toolBarVM => new ModelBuilderToolBarViewModel(this);

        internal IGPModelToolProcessor GetProcessor() => _processor;

        public bool ContainsIterator
        {
            get { return _containsIterator; }
            set { SetProperty(ref _containsIterator, value, () => ContainsIterator); }
        }
        #endregion // properties

        #region Static

        /// <summary>
        /// Fills the shared lookup data used by the conversion and reset methods, registers the
        /// diagramming library license, and resets saved ModelBuilder options once for each version
        /// string.
        /// </summary>
        static ModelBuilderPaneViewModel()
        {
            //Create the Highlight Brush
            highlightBrush = new BrushConverter().ConvertFrom("#007AC2") as SolidColorBrush;
            lightBlueBrush = new BrushConverter().ConvertFrom("#50A7DA") as SolidColorBrush;
            blueBrush = new BrushConverter().ConvertFrom("#007AC2") as SolidColorBrush;
            Convertor = new BrushConverter();

            _fastUpgradeMinVersion = new System.Version(2,3,0,0);
            _NewDesignMinVersion = new System.Version(3, 6, 0, 58061);


            // These child element names are removed from links by remove_extra_properties during
            // ConvertLink.
            rm_tags = new string[] { "ToolTip", "HyperLink", "Effects", "ImageAlign", "ClipImage", "AllowFlip", "FlipX", "FlipY", "Transparent", "Printable" };
            // Full link class names; ConvertClassIDToPro2_2 retypes only ClassIds equal to one of
            // these.
            MBLinkclasslist = new string[] { "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBParameterLink",
                                         "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBEnvironmentLink",
                                         "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBPreConditionLink",
                                         "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBFeedbackLink",
                                         "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBLink" };

            //brushes used for comparison
            defaultElementColors = new List<string>() { "#FF000000", "#FFFFFFFF" };
            // Text brush strings compared against TextBrush.ToString in ResetDefaults, so they use
            // the #AARRGGBB form that ToString produces.
            defaultLabelColors = new List<string>() { "#FFCBCBCB", "#FF5C5C5C", "#FF555555" };
            defaultGroupColors = new List<string>() { "#FF000000", "#FFFFFFFF", "#FFD4D4D4" };
            defaultFontSizes = new List<double>() { 11.0, DELTA }; // we support either double of these values as default, as their is a conversion of 1.33 when saving the xml
            defaultFontNames = new List<string> { "Segoe UI" };

            _paneTypeId = "esri_geoprocessing_modelBuilderPane";
            _defaultGroupBoxColor = new BrushConverter().ConvertFrom("#FFF2E279") as SolidColorBrush;

            // A single serializer for lists of clipboard items, created once and shared.
            ClipboardItemsSerializer = new XmlSerializer(typeof(List<ClipboardItem>));
            _VersionString = null;
            sizeFactor = 0.75;
            flip = -1d;
            _TransparentBrush = new SolidColorBrush(Colors.Transparent);
            hsAdvTypes = new HashSet<string>() { "GPFeatureRecordSetLayer", "GPRecordSet", "DEFeatureClass", "GPFeatureLayer", "DETin", "DEShapeFile", "GPNALayer", "DERasterDataset", "GPRasterLayer", "GPTerrainLayer", "GPTinLayer" };
            hashTable = new Hashtable() { { "GPComposite", "Composite" }, { "GPValueTable", "Value Table" }, { "GPMultiValue", "Multiple Values" } };

            MindFusion.Licensing.LicenseManager.AddLicense("<MINDFUSION_LICENSE_KEY>");

            // Opens the subkey under the current user, or creates it if it is missing. When the
            // stored marker is absent (read as "NotSet") or differs from GetVersionString, both
            // option settings are replaced with new instances and saved, and the marker is then
            // written. This way the reset runs only once per version string.
            var basekeyString = $@"SOFTWARE\ESRI\ElraVo\ModelBuilder";
            var keyStringTest = "MBSettingsVersion_Test1";
            using (RegistryKey myKey = Registry.CurrentUser.OpenSubKey(basekeyString, true) ?? Registry.CurrentUser.CreateSubKey(basekeyString, true))
            {
                if ((myKey.GetValue(keyStringTest, "NotSet") as string) != GetVersionString())
                {
                    ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBOptions = new MBOptionSettings();
                    ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions = new ArcGIS.Desktop.Internal.GeoProcessing.MBExtendedOptionSettings();
                    ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
                    myKey.SetValue(keyStringTest, GetVersionString(), RegistryValueKind.String);
                }
            }
            // A dock behavior is registered for this pane type only if none exists yet, so an
            // existing setting is kept.
            if (SecondaryPaneHelper.GetSecondaryPaneDockBehavior(_paneTypeId) == null)
            {
                SecondaryPaneHelper.SetSecondaryPaneDockBehavior(ModelBuilderPaneViewModel._paneTypeId, SecondaryPaneDockBehavior.InParentPane, false);
            }
        }

        #endregion
    }
}
