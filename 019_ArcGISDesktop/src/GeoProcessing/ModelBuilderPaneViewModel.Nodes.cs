/*
 * Keeps the model diagram in step with the geoprocessing model: it repositions nodes and groups,
 * reads the saved view settings, builds labels and parameter flags, and applies per-node state
 * from XML. RefreshElements matches XML elements to existing diagram nodes by name and hands each
 * one to RefreshNodeProperties, which calls SetParameterNode to add or remove the "P" flag.
 * SaveModel checks the tool name and caption against other tools before saving, unless an autosave
 * is pending. Several paths read the _disposed flag, and RefreshElements leaves _ForceRedraw set
 * according to whether any named element had no matching node.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.Layout;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
  {
    #region Behavior

    /// <summary>
    /// Shifts top-level nodes to the right by an offset that grows by 100 at each wide gap. Example
    /// with the content edge at 0 and MBNodes at X 0, 30 and 200: the first two gaps are 0 and 30,
    /// so nothing moves; the gap of 170 exceeds 50, so the third node moves to 300 and every later
    /// node also moves at least 100.
    /// </summary>
    internal void AdjustLayout()
    {

      #region prep for layout

      // Gaps are measured from the left edge of the content, so the leftmost node only counts as a
      // gap if it sits more than 50 units right of that edge.
      Rect rectBounds = _diagram.GetContentBounds(false, false);
      double nX = rectBounds.X;
      double nXIncrement = 0;

      // Suspending the router stops each single move from rerouting links; routing resumes once,
      // after the loop.
      _diagram.SuspendLinkRouter();
      // Group nodes and nodes already inside a group are skipped, and sorting by X makes each gap
      // lie between horizontal neighbours.
      foreach (var diagramNode in _diagram.Nodes.Where(node => !(node is MBGroupNode) && node.MasterGroup == null).OrderBy(node => node.Bounds.X))
      {
        Rect nodeRect = diagramNode.Bounds;
        // Only MBNodes can open a gap; other nodes, such as labels, just take the current offset.
        if (diagramNode is MBNode && Math.Abs(nodeRect.X - nX) > 50)
        {
          // force wrapping to a new column if there is too much of a gap between nodes
          nXIncrement = nXIncrement + 100.0;
        }

        // Rect is a value type, so the copy is changed and then assigned back through Bounds to
        // move the node.
        Rect movedRect = nodeRect;
        movedRect.X = movedRect.X + nXIncrement;
        diagramNode.Bounds = movedRect;

        var group = diagramNode.SubordinateGroup;
        if (group != null)
        {
          // move subordinate nodes too
          foreach (DiagramNode node in group.AttachedNodes)
          {
            Rect attachedRect = node.Bounds;
            attachedRect.X = attachedRect.X + nXIncrement;
          }
        }

        // nX holds the unshifted X of the last MBNode, so gaps compare original positions, while
        // the offset keeps adding up and is never reset.
        nX = (diagramNode is MBNode) ? nodeRect.X : nX;
      }

      _diagram.ResumeLinkRouter(true);
      _diagram.RouteAllLinks();

      // Group bounds are recomputed after their members may have moved; a folded group is unfolded
      // around UpdateBounds and folded again, so it ends up folded as before.
      foreach (var node in _diagram.Nodes.Where(node => node is MBGroupNode))
      {
        var group = node as MBGroupNode;
        if (group.Folded)
        {
          group.Folded = false;
          group.UpdateBounds();
          group.Folded = true;
        }
        else
        {
          group.UpdateBounds();
        }
      }
      // Links are routed again because recomputing group bounds can change the shapes links must
      // avoid.
      _diagram.RouteAllLinks();

      #endregion prep for layout

    }

    #endregion Behavior

    #region Settings

    /// <summary>
    /// A null argument keeps the current setting. _AutoRefreshDiagram is cleared while the three
    /// values are written and its earlier value is restored afterwards.
    /// </summary>
    private void SetVersionInfo(string CreatedVersion, string LastModifiedVersion, string LastModifiedWithSoftware)
    {
      bool AutoRefreshDiagram = _AutoRefreshDiagram;
      _AutoRefreshDiagram = false;

      _MBCurrentSettings.VersionCreated = CreatedVersion ?? _MBCurrentSettings.VersionCreated;
      _MBCurrentSettings.VersionLastModified = LastModifiedVersion ?? _MBCurrentSettings.VersionLastModified;
      _MBCurrentSettings.LastModifiedWithSoftware = LastModifiedWithSoftware ?? _MBCurrentSettings.LastModifiedWithSoftware;

      _AutoRefreshDiagram = AutoRefreshDiagram;
    }

    /// <summary>
    /// Returns null on any failure: an exception from the processor, disposal, empty text, a root
    /// element not named bounds, or a value that does not parse.
    /// </summary>
    private async Task<DiagramViewSettings?> GetViewSettingsAsync()
    {
      const bool success = true;
      DiagramViewSettings new_settings = new DiagramViewSettings();

      const string bad_bounds = "";
      var bounds = bad_bounds;
      try
      {
        // The processor is called through QueuedTask; a null processor gives an empty string,
        // which the next check rejects.
        bounds = await QueuedTask.Run(() => _processor == null ? "" : _processor.GetBounds());
      }
      catch
      {
        return null; // Abort
      }

      // _disposed is checked after the await, since the pane can be disposed while the call runs.
      if (_disposed || string.IsNullOrEmpty(bounds))
        return null;

      var xml
          = XDocument.Parse(bounds)?.Root;

      if (xml?.Name?.LocalName != "bounds")
        return null; // Abort is the XML does not have the expected format

      // All eight attributes are read through .Value below, so the bounds element is expected to
      // carry every one of them.
      XAttribute xmin = xml.Attribute("xmin");
      XAttribute ymin = xml.Attribute("ymin");
      XAttribute width = xml.Attribute("width");
      XAttribute height = xml.Attribute("height");

      XAttribute xcenter = xml.Attribute("xcenter");
      XAttribute ycenter = xml.Attribute("ycenter");
      XAttribute scale = xml.Attribute("scale");

      XAttribute direction = xml.Attribute("orientation");

      // The single & evaluates every TryParse instead of stopping at the first failure. An xmin or
      // ymin of -1 is rejected as well.
      if (!(success
          & double.TryParse(xmin.Value, out var x_min)
          & double.TryParse(ymin.Value, out var y_min)
          & double.TryParse(width.Value, out var w)
          & double.TryParse(height.Value, out var h)
          & double.TryParse(xcenter.Value, out var x_center)
          & double.TryParse(ycenter.Value, out var y_center)
          & double.TryParse(scale.Value, out var scale_factor)
          & int.TryParse(direction.Value, out int orientation_code))
          // If any of the conversions fails, the content of 'bounds' is not what we expect.
          || x_min == -1 || y_min == -1)
      {
        return null;
      }

      new_settings.bounds = new Rect(x_min, y_min, w, h);
      new_settings.center = new Point(x_center, y_center);
      new_settings.scale = scale_factor;
      // Orientation code 2 gives LeftToRight; any other parsed integer gives TopToBottom.
      new_settings.direction = orientation_code == 2 ? Direction.LeftToRight : Direction.TopToBottom;
      return new_settings;
    }
    #endregion Setting

    #region NodeFactory

    /// <summary>
    /// Any name other than the three listed, including null, gives RoundRect; for example "hexagon"
    /// gives Decision2.
    /// </summary>
    internal static Shape GetShapeHandle(string shapeType)
    {
      var shape = Shapes.RoundRect;
      if (shapeType == @"ellipse")
        shape = Shapes.Ellipse;
      else if (shapeType == @"hexagon")
        shape = Shapes.Decision2;
      else if (shapeType == @"octagon")
        shape = Shapes.Octagon;

      return shape;
    }

    /// <summary>
    /// Unlike GetShapeHandle, this maps the string "hexagon1" to Decision2, so "hexagon" here falls
    /// through to RoundRect.
    /// </summary>
    internal static Shape ShapeTypeFromShape(string shapeType)
    {
      switch (shapeType)
      {
        case @"ellipse":
          return Shapes.Ellipse;
        case @"hexagon1":
          return Shapes.Decision2;
        case @"octagon":
          return Shapes.Octagon;
        default:
          return Shapes.RoundRect;
      }
    }

    /// <summary>
    /// Only "ellipse" gives a variable element; every other string, including the default case,
    /// gives a process.
    /// </summary>
    internal static MdElementTypeEnum ElementTypeFromNodeShape(string shapeType)
    {
      switch (shapeType)
      {
        case @"ellipse":
          return MdElementTypeEnum.mdETVariable;
        case @"hexagon1":
          return MdElementTypeEnum.mdETProcess;
        case @"octagon":
          return MdElementTypeEnum.mdETProcess;
        default:
          return MdElementTypeEnum.mdETProcess;
      }
    }

    /// <summary>
    /// Only the Ellipse shape gives a variable element; every other shape gives a process.
    /// </summary>
    internal static MdElementTypeEnum ElementTypeFromNodeShape(Shape shapeType)
    {
      if (shapeType == Shapes.Ellipse)
        return MdElementTypeEnum.mdETVariable;
      if (shapeType == Shapes.Decision2)
        return MdElementTypeEnum.mdETProcess;
      if (shapeType == Shapes.Octagon)
        return MdElementTypeEnum.mdETProcess;
      return MdElementTypeEnum.mdETProcess;
    }

    /// <summary>
    /// Builds a plain text box: no links in or out, not a routing obstacle, and with the local text
    /// brush cleared so the inherited value applies.
    /// </summary>
    private ShapeNode CreateRawLabel(string labelName, Point labelLocation, Size labelSize, DiagramNode parentDiagramNode)
    {
      var labelNode = _diagram.Factory.CreateShapeNode(labelLocation, labelSize);
      labelNode.FlowDirection = FlowDirection.LeftToRight;
      labelNode.Text = labelName;
      // The id comes from CreateNewId with the label text.
      labelNode.Id = _diagram.CreateNewId(labelName);
      labelNode.AllowIncomingLinks = false;
      labelNode.AllowOutgoingLinks = false;
      labelNode.Shape = Shapes.Rectangle;
      labelNode.HandlesStyle = MBConstants.LabelHandleStyle;
      labelNode.Obstacle = false;
      labelNode.Stroke = Brushes.Transparent;
      labelNode.ClearValue(DiagramItem.TextBrushProperty);

      // An attached label sits at the parent's bottom center, is deleted with it through
      // AutoDeleteItems, and follows its containment. IgnoreLayout keeps layout from moving it
      // away from the parent, and the parent's container is resized to take in the new label.
      if (parentDiagramNode != null)
      {
        labelNode.AttachTo(parentDiagramNode, AttachToNode.BottomCenter);
        parentDiagramNode.SubordinateGroup.AutoDeleteItems = true;
        parentDiagramNode.SubordinateGroup.FollowMasterContainment = true;
        var ctr = ContainerNode.GetContainer(parentDiagramNode);
        labelNode.IgnoreLayout = true;
        if (ctr != null)
          ctr.UpdateBounds();
      }
      else
        labelNode.IgnoreLayout = false;

      return labelNode;
    }

    /// <summary>
    /// Returns the new label's Id as a string and leaves the label selected.
    /// </summary>
    private string CreateFormattedLabel(string labelName, Point labelLocation, Size labelSize, string fillRGB, double borderWidth, double fontSize, bool bold, DiagramNode diagramNode)
    {
      var label = CreateRawLabel(labelName, labelLocation, labelSize, diagramNode);

      // A white fill of "255 255 255" is drawn as transparent, so a white label shows the
      // background through it.
      if (fillRGB == @"255 255 255")
        label.Brush = Brushes.Transparent;
      else
        label.Brush = GetBrush(fillRGB);

      label.Stroke = Brushes.Transparent;
      label.StrokeThickness = borderWidth;
      label.FontSize = fontSize;
      if (bold)
        label.FontWeight = FontWeights.Bold;
      label.Selected = true;

      return label.Id as string;
    }

    internal static SolidColorBrush GetBrush(string colorValue)
    {
      return new SolidColorBrush(GetColor(colorValue));
    }

    /// <summary>
    /// Expects decimal "R G B" separated by single spaces; "0 128 255" gives r 0, g 128, b 255.
    /// Convert.ToByte throws for values over 255 or non-numbers, and fewer than three parts throws
    /// an index error.
    /// </summary>
    internal static Color GetColor(string colorValue)
    {
      string[] colorValues = colorValue.Split(' ');
      byte r = Convert.ToByte(colorValues[0]);
      byte g = Convert.ToByte(colorValues[1]);
      byte b = Convert.ToByte(colorValues[2]);
      return Color.FromRgb(r, g, b);
    }

    #endregion NodeFactory

    #region Node Synchronization

    /// <summary>
    /// Empty XML and a disposed pane both return before parsing.
    /// </summary>
    private void RefreshElements(string xmlcontent, long level)
    {
      if (string.IsNullOrEmpty(xmlcontent) || _disposed)
        return;

      RefreshElements(XDocument.Parse(xmlcontent), level);
    }

    /// <summary>
    /// The element becomes the root of a new document, so its child elements are what gets
    /// refreshed.
    /// </summary>
    private void RefreshElements(XElement xelem, long level)
    {
      RefreshElements(new XDocument(xelem), level);
    }

    /// <summary>
    /// Each child with a non-empty name attribute is matched to a diagram node by that name. A name
    /// with no node is counted, and RefreshNodeProperties then returns at once for the null node,
    /// so no node is created here. _ForceRedraw ends true only when at least one name was not
    /// found.
    /// </summary>
    private void RefreshElements(XDocument xmlDoc, long level)
    {
      _PerfLog.MetricStart("RefreshElements");
      var xnodes = xmlDoc.Root.Elements();
      if (xnodes != null)
      {
        int nAddedNodes = 0;
        foreach (var xelem in xnodes)
        {
          var nameAttribute = xelem.Attribute("name");
          var name = nameAttribute?.Value;
          if (!string.IsNullOrEmpty(name))
          {
            var node = diagram.FindNode(name);
            if(node == null)
              nAddedNodes++;

            RefreshNodeProperties(node, xelem, level);
          }
        }
        _ForceRedraw = (nAddedNodes > 0);
      }
      _PerfLog.MetricStop("RefreshElements");
    }

    /// <summary>
    /// Only MBNodes are updated. The nodeType, isValid, HasError, isCurrent and parameter
    /// attributes and the tooltip element are read without null checks, so each element must carry
    /// them.
    /// </summary>
    private void RefreshNodeProperties(DiagramNode node, XElement element, long level)
    {
      var mbNode = node as MBNode;
      if (mbNode == null)
        return;

      _PerfLog.MetricStart("RefreshNodeProperties");
      
      if (level <= 1)
        mbNode.HandlesStyle = MBConstants.MBNodeHandleStyle;

      mbNode.NodeType = (MdNodeTypeEnum)Convert.ToInt32(element.Attribute("nodeType").Value);

      mbNode.TypeName =  element.Attribute("TypeName")?.Value; 

      bool isValid = element.Attribute("isValid").Value == "1";
      bool hasError = element.Attribute("HasError").Value == "1";
      bool isCurrent = element.Attribute("isCurrent").Value == "1";
      mbNode.IsCurrent = isCurrent;
      mbNode.IsValid = isValid;
      mbNode.HasError = hasError;

      // For model elements the status works out to succeeded only when isValid is 1 and HasError
      // is 0; for example isValid 1, HasError 0, isCurrent 0 reaches the last branch and gives
      // succeeded, and isValid 0 always gives Failed.
      if (mbNode.MBElementType == MBElementType.Model)
      {
        if (isValid && hasError)
          mbNode.Status = ElementStatusEnum.Failed;
        else if (isValid && !hasError && isCurrent)
          mbNode.Status = ElementStatusEnum.succeeded;
        else
          mbNode.Status = isValid ? ElementStatusEnum.succeeded : ElementStatusEnum.Failed;
      }

      // precondition
      bool ParentISPrecondition = Convert.ToInt32(element.Attribute("parameter").Value) != 0;
      // With a nonzero parameter attribute, SetParameterNode is called with false, which removes
      // an attached "P" node if one is found, and then with true; with zero, only the false call
      // runs.
      if (ParentISPrecondition)
      {
        SetParameterNode(mbNode, false);
      }
      SetParameterNode(mbNode, ParentISPrecondition);

      mbNode.ToolTip = element.Element("tooltip").Value.ToString(System.Globalization.CultureInfo.CurrentUICulture);

      mbNode.Repaint(false);
      _PerfLog.MetricStop("RefreshNodeProperties");
    }

    /// <summary>
    /// With set true, an existing attached "P" node only has its text brush changed; otherwise a
    /// new one is made. With set false, the first attached "P" node found is removed and the search
    /// stops.
    /// </summary>
    private void SetParameterNode(DiagramNode diagramNode, bool set)
    {
      if (set)
      {
        bool bCreateParameterNode = true;
        if (diagramNode.SubordinateGroup != null)
        {
          foreach (DiagramNode node in diagramNode.SubordinateGroup.AttachedNodes)
          {
            if (node.Text == @"P")
            {
              node.TextBrush = Application.Current.MainWindow.TryFindResource("Esri_Gray150") as System.Windows.Media.Brush;
              bCreateParameterNode = false;
              break;
            }
          }
        }
        if (bCreateParameterNode)
        {
          // precondition parameter node
          const double NODE_H = DELTA + 8;
          const double NODE_W = DELTA + 8;
          Rect r = diagramNode.GetBounds();
          // The flag is placed from the node's top right corner. The size built from DELTA is only
          // the creation size, since Height and Width are then set to 20.
          var FlagLocation = new Point(r.TopRight.X - 29.5 - DELTA / 2, r.TopRight.Y - DELTA / 2 - 4.5);
          var FlagSize = new Size(NODE_H, NODE_W);
          ShapeNode flagLabel = diagram.Factory.CreateShapeNode(FlagLocation, FlagSize);
          flagLabel.Text = @"P";
          flagLabel.TextBrush = Application.Current.MainWindow.TryFindResource("Esri_TextStyleDefaultBrush") as System.Windows.Media.Brush;
          flagLabel.FontSize = DELTA;
          flagLabel.FontFamily = new FontFamily(@"Arial");
          flagLabel.FontWeight = FontWeights.Bold;
          flagLabel.Shape = Shapes.Ellipse;
          flagLabel.Height = 20;
          flagLabel.Width = 20;
          flagLabel.Brush = Application.Current.MainWindow.TryFindResource("Esri_DialogFrameBackgroundBrush") as System.Windows.Media.Brush;
          flagLabel.Stroke = Application.Current.MainWindow.TryFindResource("Esri_BorderBrush") as System.Windows.Media.Brush;
          flagLabel.StrokeThickness = 1.0;
          flagLabel.AttachTo(diagramNode, AttachToNode.TopCenter);
          // The flag is locked and ignored by layout, so it moves only with the node it is
          // attached to. The group settings are applied after AttachTo, once the node has a
          // subordinate group.
          flagLabel.Locked = true;
          flagLabel.FlowDirection = FlowDirection.LeftToRight;
          flagLabel.IgnoreLayout = true;
          diagramNode.SubordinateGroup.AutoDeleteItems = true;
          diagramNode.SubordinateGroup.FollowMasterContainment = true;
        }
      }
      else // not precondition
      {
        if (diagramNode.SubordinateGroup != null)
        {
          foreach (DiagramNode node in diagramNode.SubordinateGroup.AttachedNodes)
          {
            if (node.Text == @"P")
            {
              RemoveNode(node);
              return;
            }
          }
        }
      }
    }

    #endregion Node Synchronization


    #region ModelXML 

    /// <summary>
    /// Does nothing until the pane is loaded. The CompareExchange swaps in the value it compares
    /// against, so it only reads _autosave_pending atomically. While that value is nonzero, the
    /// name check is skipped and conflict stays 0, so the save goes ahead. Because the method is
    /// async void, no caller sees its failures, so any exception is shown in a message box here.
    /// </summary>
    internal async void SaveModel(bool check)
    {
      if (!isPaneLoaded)
        return;
      _PerfLog.MetricStart("SaveModel");
      try
      {
        var conflict = 0;
        if (Interlocked.CompareExchange(ref _autosave_pending, _autosave_pending, _autosave_pending) == 0)
          conflict = await is_name_collisionAsync();
        if (conflict == 0)
          await SaveModelAsync(check);
        else
          show_name_conflict_error(conflict);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(ex.Message, GpResources.ModelBuilder_DefaultUndoRedoCategory, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      _PerfLog.MetricStop("SaveModel");
    }

    /// <summary>
    /// Conflict 1 means the file name matches another tool, 2 the caption, 3 both; any other value
    /// returns with no message.
    /// </summary>
    private void show_name_conflict_error(int conflict)
    {
      var old_name = Path.GetFileName(_toolPathCurrent);
      string msg;
      switch (conflict)
      {
        default:
          return;
        case 1:
          msg = string.Format(GpResources.ModelBuilder_name_collision1, old_name);
          break;
        case 2:
          msg = string.Format(GpResources.ModelBuilder_name_collision2, base.Caption);
          break;
        case 3:
          msg = string.Format(GpResources.ModelBuilder_name_collision3, old_name, Caption);
          break;
      }

      var msgTitle = GpResources.ModelBuilder_DefaultUndoRedoCategory;
      DialogManager.ShowMessageBox(msg, msgTitle, MessageBoxButton.OK, MessageBoxImage.Error);
    }
    
    /// <summary>
    /// Collects the names and labels of the other tools in the folder of _toolPath and compares the
    /// current file name and caption against them. If only the name matches, the result is 0 + 1 +
    /// 0 = 1; both matching gives 3. Reading r.Result on a failed lookup throws, which fails the
    /// returned task and reaches the await in SaveModel.
    /// </summary>
    private Task<int> is_name_collisionAsync()
    {
      var path = Path.GetDirectoryName(_toolPath);
      var nameWithExt = Path.GetFileName(_toolPath);
      return ToolPropertiesExt.pullAllOtherNamesAndLabels(path, nameWithExt).ContinueWith(r =>
      {
        var names = r.Result.Item1;
        var labels = r.Result.Item2;
        var new_name = Path.GetFileName(_toolPathCurrent);
        // Only the candidate values are lowercased, so a match needs the collected entries to be
        // lowercase as well.
        var matchedName = names.Contains(new_name.ToLower());
        var matchedLabel = labels.Contains(Caption.ToLower());
        return (matchedName ? 1 : 0) + (matchedLabel ? 2 : 0);
      });
    }

    #endregion


    /// <summary>
    /// Returns null when the edge has no graphics/style value, when the style is unknown, or when
    /// any exception is thrown.
    /// </summary>
    private Nullable<LinkTypeEnum> ConnectionTypeFromFormat(XElement edgeElement, MBNode sourceNode, MBNode targetNode)
    {
      var parameterType = LinkTypeEnum.Parameter;
      string formatStyle = "LINE_STYLE_SOLID";

      try
      {
        var formatStyleAttribute = edgeElement?.Element("graphics")?.Element("style")?.Attribute("value")?.Value;
        if (string.IsNullOrEmpty(formatStyleAttribute))
          return null;

        formatStyle = formatStyleAttribute;
        switch (formatStyle)
        {
          // This guarded case must stay above the plain long-dash case. It compares element types
          // by integer division by 10, so types 21 and 25 give 2 and 2 and a Feedback link, while
          // 21 and 31 give an Environment link.
          case @"LINE_STYLE_LONG_DASH" when (int)sourceNode.ElementType / 10 == (int)targetNode.ElementType / 10:
            parameterType = LinkTypeEnum.Feedback;
            break;
          case @"LINE_STYLE_LONG_DASH":
            parameterType = LinkTypeEnum.Environment;
            break;
          case @"LINE_STYLE_DOT":
            parameterType = LinkTypeEnum.PreCondition;
            break;
          case @"LINE_STYLE_SOLID":
            parameterType = LinkTypeEnum.Parameter;
            break;
          default:
            return null;
        }

        return parameterType;
      }
      catch (Exception)
      {
      }
      return null;
    }

    #region Utilities

    /// <summary>
    /// Toolbox and database paths are refreshed directly. An item whose parent folder is a .gdb or
    /// .sde refreshes its own path. Anything else recurses on its parent folder, so a path to a
    /// file in a plain folder walks upward until an empty path or an exception ends it with a
    /// completed task.
    /// </summary>
    private static Task RefreshCatalogAsync(string path, bool try_select)
    {
      try
      {
        if (string.IsNullOrEmpty(path))
          return Task.CompletedTask;

        System.Threading.Tasks.Task refreshTask;
        var ext = Path.GetExtension(path).ToLower();

        if (ext == @".tbx" || ext == @".atbx" || ext == @".gdb" || ext == @".sde")
        {
          refreshTask = Project.Current?.GetInternal()?.RefreshProjectItemsAsync(path);
        }
        else
        {
          string parentPath = Path.GetDirectoryName(path);
          ext = Path.GetExtension(parentPath).ToLower();
          if (ext == @".gdb" || ext == @".sde") refreshTask = Project.Current?.GetInternal()?.RefreshProjectItemsAsync(path);
          else
          {
            refreshTask = RefreshCatalogAsync(parentPath, try_select: false);
          }
        }

        // Selection waits for the refresh to finish. Recursive calls pass false, so only the path
        // first given is selected.
        if (try_select)
          return refreshTask.ContinueWith(t => GeoprocessingProjectItem.make_selected(path, false));
        return refreshTask ?? Task.CompletedTask;
      }
      catch
      {
        // not important, if the refresh fails that is nothing to be concerned about.
        return Task.CompletedTask;
      }
    }

    /// <summary>
    /// Runs the refresh without returning a task, so callers do not wait for it.
    /// </summary>
    private static async void PostRefreshCatalog(string path, bool select = false)
    {
       await RefreshCatalogAsync(path, select);
    }

    #endregion Utilities
  }
}
