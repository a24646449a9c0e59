/*
 * Rearranges a model diagram when a group node is folded or unfolded, and also holds several pane
 * helpers. For a layout change, ExpandAffectedDiagramItems gathers the visible top-level nodes
 * outside the group and splits the content area around the group into eight sections. It assigns
 * each node to the first section holding its center, then shifts each node away from the group (or
 * toward it when collapsing) by half the group's size change. Finally it pushes apart any nodes
 * left overlapping. The other helpers pair selected labels with their parents, toggle parameter
 * visibility, cycle focus between dialogs, read the product version, and load a diagram from its
 * several input forms.
 */
#define PERFLOG

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using MindFusion.Diagramming.Wpf;
using MindFusion.Diagramming.Wpf.SvgExport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Xml;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using MindFusion.Diagramming.Wpf.PdfExport;
using MindFusion.Diagramming.Wpf.Layout.Tree;
using ArcGIS.Desktop.Core;
using MindFusion.Diagramming.Wpf.Layout;
using RadioButton = System.Windows.Controls.RadioButton;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
  {
    #region Private Methods

    /// <summary>
    /// Rebuilds pairsFromSelection, mapping each selected ShapeNode to a selected label node (Id
    /// containing "Label") that is attached to it and has the same Id and Text. The ContainsKey
    /// check gives each parent at most one label, so the first match found wins. The break only
    /// leaves the attached-node loop. An exception stops the scan and keeps whatever pairs were
    /// already added.
    /// </summary>
    private void CreateParentLabelPairs()
    {
      try
      {
        pairsFromSelection.Clear();
        foreach (DiagramNode item in diagram.Selection.Nodes)
        {
          if (item is ShapeNode && item.Id != null && item.Id.ToString().Contains("Label"))
          {
            foreach (DiagramNode d in diagram.Selection.Nodes)
            {
              if (d is ShapeNode)
              {
                if (d.SubordinateGroup?.AttachedNodes != null && d.SubordinateGroup.AttachedNodes.Count > 0)
                {
                  foreach (DiagramNode f in d.SubordinateGroup.AttachedNodes)
                  {
                    if (f is ShapeNode && !pairsFromSelection.ContainsKey(d as ShapeNode) && (f as ShapeNode).Id != null && ((f as ShapeNode).Id.ToString().Contains("Label")) && (f as ShapeNode).Id == item.Id && (f as ShapeNode).Text == item.Text)
                    {
                      pairsFromSelection.Add(d as ShapeNode, item);
                      break;
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception)
      {
        return;
      }

    }
    /// <summary>
    /// Handles one section. A node with a string Tag and no MasterGroup is claimed when its center
    /// lies in geometry and its tag is not yet in nodeMap; otherwise it goes to the overflow list
    /// for the next section. Nodes with no string Tag or with a MasterGroup are dropped entirely.
    /// ToList runs the lambda eagerly, so the overflow list is full before it is returned.
    /// </summary>
    private List<DiagramNode> get_affecetedGraphMembersBySection(List<Tuple<DiagramNode, GraphSections>> affectedMembers, List<DiagramNode> SelectedNodes, Dictionary<string, bool> nodeMap, Rect geometry,GraphSections g)
    {
        List<DiagramNode> OverflowNodes = new List<DiagramNode>();
        affectedMembers.AddRange(SelectedNodes.Select(it =>
        {
            var key = it.Tag as string;
            if (key == null)
            {
                return null;
            }
            if (it.MasterGroup != null)
            {
                return null;
            }
            if (geometry.Contains(it.GetCenter()) && !nodeMap.ContainsKey(key))
            {
                nodeMap.Add(key, true);
                return new Tuple<DiagramNode, GraphSections>(it, g);
            }
            OverflowNodes.Add(it);
            return null;
        }).ToList().Where(dNode => dNode != null));
        // Clearing is safe because AddRange has already enumerated the list. This empties the
        // caller's list, so only the returned overflow carries on.
        SelectedNodes.Clear();
        return OverflowNodes;
    }
    /// <summary>
    /// Builds the eight sections around the group, using FoldedSize for the group's extent. The
    /// origin is the current top-left when collapsing, or CalculateGroupPosition(true) when
    /// expanding. Example: content (0,0,1000,800), group at (400,300), folded 200x100 gives Top
    /// (400,0,200,300), Bottom (400,400,200,400), Left (0,300,400,100) and Right (600,300,800,100).
    /// The corners come out as TopLeft (0,0,400,300), BottomLeft (0,400,400,400), BottomRight
    /// (600,400,800,400) and TopRight (600,0,800,300).
    /// </summary>
    private List<Tuple<Rect, GraphSections>> get_affectedGraphGeometries(MBGroupNode group,bool isCollapsin)
    {
        List<Tuple<Rect, GraphSections>> graphGeometries = new List<Tuple<Rect, GraphSections>>();
        var groupPosition = isCollapsin ? new Point(group.Bounds.X, group.Bounds.Y) : group.CalculateGroupPosition(!isCollapsin);
        var contentBounds = diagram.GetContentBounds(false, false);
        double offsetX = 0;
        double offsetY = 0;
        double sectionWidth = 0;
        double sectionHeight = 0;
        //Top
        offsetX = groupPosition.X;
        offsetY = contentBounds.Y;
        sectionWidth = group.FoldedSize.Width;
        // WPF's Rect rejects negative sizes, so the group's origin must not lie above or left of
        // the content bounds.
        sectionHeight = groupPosition.Y - contentBounds.Y;
        var topRect = new Rect(offsetX, offsetY, sectionWidth, sectionHeight);
        graphGeometries.Add(new Tuple<Rect, GraphSections>(topRect, GraphSections.Top));
        //Bottom
        offsetX = groupPosition.X;
        offsetY = groupPosition.Y + group.FoldedSize.Height;
        sectionWidth = group.FoldedSize.Width;
        sectionHeight = contentBounds.Bottom - groupPosition.Y - group.FoldedSize.Height;
        var bottomRect = new Rect(offsetX, offsetY, sectionWidth, sectionHeight);
        graphGeometries.Add(new Tuple<Rect, GraphSections>(bottomRect, GraphSections.Bottom));
        //Left
        offsetX = contentBounds.X;
        offsetY = groupPosition.Y;
        sectionWidth = groupPosition.X - contentBounds.X;
        sectionHeight = group.FoldedSize.Height;
        var leftRect = new Rect(offsetX, offsetY, sectionWidth, sectionHeight);
        graphGeometries.Add(new Tuple<Rect, GraphSections>(leftRect, GraphSections.Left));
        //Right
        offsetX = groupPosition.X + group.FoldedSize.Width;
        offsetY = groupPosition.Y;
        sectionWidth = contentBounds.Right - contentBounds.X - group.FoldedSize.Width;
        sectionHeight = group.FoldedSize.Height;
        var rightRect = new Rect(offsetX, offsetY, sectionWidth, sectionHeight);
        graphGeometries.Add(new Tuple<Rect, GraphSections>(rightRect, GraphSections.Right));
        //TopLeft
        Rect topLeftRect = new Rect(contentBounds.TopLeft, topRect.BottomLeft);
        //BottomLeft
        Rect bottomLeftRect = new Rect(leftRect.BottomLeft, bottomRect.BottomLeft);
        //BottomRight
        Rect bottomRightRect = new Rect(rightRect.BottomLeft, new Point(rightRect.Right, contentBounds.BottomRight.Y));
        //TopRight
        Rect topRightRect = new Rect(topRect.TopRight, rightRect.TopRight);
        // The order of the list matters: edge sections come before corners, and a node whose
        // center falls in several sections belongs to the first one.
        graphGeometries.Add(new Tuple<Rect, GraphSections>(topLeftRect, GraphSections.TopLeft));
        graphGeometries.Add(new Tuple<Rect, GraphSections>(bottomLeftRect, GraphSections.BottomLeft));
        graphGeometries.Add(new Tuple<Rect, GraphSections>(bottomRightRect, GraphSections.BottomRight));
        graphGeometries.Add(new Tuple<Rect, GraphSections>(topRightRect, GraphSections.TopRight));
        return graphGeometries;
    }
    /// <summary>
    /// Feeds the sections in order, passing each section's overflow to the next. nodeMap, keyed by
    /// Tag, stops a node from being claimed twice. Nodes that fall in no section are not moved.
    /// </summary>
    private List<Tuple<DiagramNode, GraphSections>> get_affecetedGraphMembers(List<DiagramNode> SelectedNodes, MBGroupNode group,bool isCollapsin)
    {
        List<Tuple<DiagramNode, GraphSections>> affectedMembers = new List<Tuple<DiagramNode, GraphSections>>();
        Dictionary<string, bool> nodeMap = new Dictionary<string, bool>();
        var affectedGraphGeometries = get_affectedGraphGeometries(group, isCollapsin);
        foreach (Tuple<Rect,GraphSections> geometry in affectedGraphGeometries)
        {
            SelectedNodes = get_affecetedGraphMembersBySection(affectedMembers, SelectedNodes, nodeMap, geometry.Item1,geometry.Item2);
        }
        return affectedMembers;
    }
    /// <summary>
    /// Collects the visible top-level nodes that are not members of the group, plus every top-level
    /// group except this one. With ignoreParameters, ShapeNodes attached to a master node are
    /// skipped, which keeps parameter bubbles out of the collision set. Top-level groups are added
    /// without a Visible check.
    /// </summary>
    private List<DiagramNode> get_ViewableNodes(MBGroupNode group,bool ignoreParameters=false)
    {
        List<DiagramItem> members = group.GetMembers();
        List<DiagramNode> SelectedNodes = new List<DiagramNode>();
        IEnumerable<DiagramNode> ViewableNodes = get_TopLevelNodes().Select(it =>
        {
            var node = it as ShapeNode;
            if (ignoreParameters && node != null && node.MasterGroup != null)
            {
                return null;
            }
            if (it.Visible && !members.Contains(it))
            {
                return it as DiagramNode;
            }
            return null;
        }).ToList().Where(dNode => dNode != null);
        SelectedNodes.AddRange(ViewableNodes);
        SelectedNodes.AddRange(get_TopLevelGroups().Select(it =>
        {
            if ((it as MBGroupNode) != group)
            {
                return it as DiagramNode;
            }
            return null;
        }).ToList().Where(dNode => dNode != null));
        return SelectedNodes;
    }
    private void ExpandAffectedDiagramItems(MBGroupNode group, bool isCollapsin)
    {
        List<DiagramNode> SelectedNodes = get_ViewableNodes(group);
        List<Tuple<DiagramNode, GraphSections>> affectedMembers = get_affecetedGraphMembers(SelectedNodes, group,isCollapsin);
        // The shift is half the size change, because the group grows about its center. Example:
        // unfolded 600x400 and folded 200x100 give hDelta 200 and vDelta 150. Expanding then moves
        // Top nodes up 150, Right nodes right 200 and TopLeft nodes by (-200,-150). Collapsing
        // negates both values.
        double vDelta = (group.UnfoldedSize.Height - group.FoldedSize.Height) / 2;
        double hDelta = (group.UnfoldedSize.Width - group.FoldedSize.Width) / 2;
        vDelta *= isCollapsin ? -1 : 1;
        hDelta *= isCollapsin ? -1 : 1;
        foreach (var node in affectedMembers)
        {
            moveNode(node.Item1, node.Item2, hDelta, vDelta);
        }
        // Overlaps are resolved only after every node has been shifted, so pushes use final
        // positions.
        ResolveCollisions(affectedMembers, group);
        get_affectedGraphGeometries(group,isCollapsin);
    }
    /// <summary>
    /// The obstacle set is the viewable nodes without attached parameters, plus the group itself.
    /// Moved groups are not used as starting points but still act as obstacles that can be pushed.
    /// </summary>
    private void ResolveCollisions(List<Tuple<DiagramNode,GraphSections>> affectedmembers, MBGroupNode group)
    {
        var overlappedNodes = get_ViewableNodes(group,true);
        overlappedNodes.Add(group);
        foreach (var node in affectedmembers)
        {
            if (node.Item1 is MBGroupNode)
            {
                continue;
            }
            RemoveOverlaps(group,overlappedNodes, node.Item1, MIN_DISTANCE);
        }
    }
    /// <summary>
    /// Spreads overlaps breadth-first from the moved node. Each overlapping obstacle is placed
    /// minDist beyond the current node's edge along the dominant axis of their center offset, then
    /// queued so it can push its own neighbours. When |dx| equals |dy|, the vertical branch is
    /// taken.
    /// </summary>
    private void RemoveOverlaps(MBGroupNode group,List<DiagramNode> overlappedNodes, DiagramNode modifiedNode, double minDist)
    {
      Queue<DiagramNode> nodes = new Queue<DiagramNode>();
      nodes.Enqueue(modifiedNode);

      while (nodes.Count > 0)
      {
        DiagramNode node = nodes.Dequeue();
        Point center = node.GetCenter();

        List<DiagramNode> overlaps = FindOverlaps(group, overlappedNodes, node, minDist);

        foreach (DiagramNode overlapNode in overlaps)
        {
          ShapeNode sNode = overlapNode as ShapeNode;
          Point overlapCenter = overlapNode.GetCenter();
          Rect overlapBounds = overlapNode.Bounds;
          double dx = overlapCenter.X - center.X;
          double dy = overlapCenter.Y - center.Y;

          // Example: node (100,100,50,50) with center (125,125) and an overlap centered at
          // (180,130) give dx=55 and dy=5. The push is horizontal, and X becomes 150+minDist.
          if (Math.Abs(dx) > Math.Abs(dy))
          {
            // For an obstacle on the left: RoundRect shapes and non-shape nodes are pushed further
            // left, while other ShapeNodes are placed to the right of the node.
            if (dx < 0)
            {
              if (sNode != null && sNode.Shape == Shapes.RoundRect)
              {
                overlapBounds.X = node.Bounds.Left - overlapBounds.Width - minDist;
              }
              else if (sNode != null)
              {
                overlapBounds.X = node.Bounds.Right + minDist;
              }
              else
              {
                overlapBounds.X = node.Bounds.Left - overlapBounds.Width - minDist;
              }
            }
            else
              overlapBounds.X = node.Bounds.Right + minDist;
          }
          else if (dy < 0)
            overlapBounds.Y = node.Bounds.Top - overlapBounds.Height - minDist;
          else
            overlapBounds.Y = node.Bounds.Bottom + minDist;

          // Bounds returns a Rect struct, so the edited copy must be assigned back for the move to
          // take effect.
          overlapNode.Bounds = overlapBounds;
          nodes.Enqueue(overlapNode);
        }
      }
    }
    /// <summary>
    /// A node counts as overlapping when it comes within roughly minDist of modifiedNode; the
    /// bounds are inflated by minDist-1 on each side, so 20 inflates by 19. The node itself is
    /// excluded by reference comparison.
    /// </summary>
    private List<DiagramNode> FindOverlaps(MBGroupNode group, List<DiagramNode> overlapingItems, DiagramNode modifiedNode, double minDist)
    {

      Rect bounds = modifiedNode.Bounds;
      bounds.Inflate(minDist - 1, minDist - 1);
      List<DiagramNode> overlaps = new List<DiagramNode>();
      foreach (DiagramNode node in overlapingItems)
      {
        if (modifiedNode != node && bounds.IntersectsWith(node.Bounds))
          overlaps.Add(node);
      }
      return overlaps;
    }
    /// <summary>
    /// Translates the node by the deltas, with signs chosen by its section: Top and Left subtract,
    /// Bottom and Right add, and the corners combine both. The size is kept, and Move receives the
    /// new top-left corner.
    /// </summary>
    public void moveNode(DiagramNode inputNode, GraphSections g, double deltaX, double deltaY)
    {
      Rect bounds = Rect.Empty;
      switch (g)
      {
        case GraphSections.Top:
          bounds = new Rect(inputNode.Bounds.X, inputNode.Bounds.Y - deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.Bottom:
          bounds = new Rect(inputNode.Bounds.X, inputNode.Bounds.Y + deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.Right:
          bounds = new Rect(inputNode.Bounds.X + deltaX, inputNode.Bounds.Y, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.Left:
          bounds = new Rect(inputNode.Bounds.X - deltaX, inputNode.Bounds.Y, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.TopLeft:
          bounds = new Rect(inputNode.Bounds.X - deltaX, inputNode.Bounds.Y - deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.TopRight:
          bounds = new Rect(inputNode.Bounds.X + deltaX, inputNode.Bounds.Y - deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.BottomRight:
          bounds = new Rect(inputNode.Bounds.X + deltaX, inputNode.Bounds.Y + deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
        case GraphSections.BottomLeft:
          bounds = new Rect(inputNode.Bounds.X - deltaX, inputNode.Bounds.Y + deltaY, inputNode.Bounds.Width, inputNode.Bounds.Height);
          break;
      }

      inputNode.Move(bounds.X, bounds.Y);
    }
    /// <summary>
    /// Sets the visibility of parameter nodes (Text "P") attached to non-group member nodes. A
    /// parameter is changed when the container of its master's main item is this group, or is
    /// another container that is unfolded. Parameters inside another folded container stay hidden.
    /// A null container returns from the whole method, so the remaining members are left unchanged.
    /// </summary>
    private void FixGroupMemberParameters(MBGroupNode mBGroupNode, List<DiagramItem> members, bool show)
    {
      foreach (DiagramItem item in members)
      {
        if (item is DiagramNode parentProcessNode && parentProcessNode.SubordinateGroup != null && !(parentProcessNode is MBGroupNode))
        {
          foreach (DiagramNode node in parentProcessNode.SubordinateGroup.AttachedNodes)
          {
            if (node.Text == "P" && node.MasterGroup != null)
            {

              ContainerNode ancestorContainer = ContainerNode.GetContainer(node.MasterGroup.MainItem as DiagramNode);

              if (ancestorContainer == null) return;
              if (ancestorContainer != mBGroupNode && !ancestorContainer.Folded)
              {
                node.Visible = show;
              }
              else if (ancestorContainer == mBGroupNode)
              {
                node.Visible = show;
              }
            }
          }
        }
      }
    }
    internal void FixGroupMembers(MBGroupNode group, bool show)
    {
      List<DiagramItem> members = group.GetMembers();

      FixGroupMemberParameters(group, members, show);
    }
    /// <summary>
    /// Moves activation to the next dialog after the active one, or the previous one when
    /// isReversed, wrapping at both ends. Example: with three dialogs, the active one at index 0
    /// and isReversed set, index 2 is activated. A single active dialog does nothing. If none is
    /// active, the first dialog is activated.
    /// </summary>
    internal void CycleDialogs(bool isReversed = false)
    {
      int size = _dialogs.Keys.Count;
      if (size == 1 && _dialogs.ToArray()[0].Value.IsActive)
        return;

      string[] keys = _dialogs.Keys.ToArray();
      for (int i = 0; i != size; i++)
      {
        string key = keys[i];

        //find out which element is currently active
        if (_dialogs[key].IsActive)
        {
          int index;

          if (isReversed)
          {
            index = i - 1;
            if (index < 0)
              index = size - 1;
          }
          else
          {
            index = i + 1;
            if (index >= size)
              index = 0;
          }

          string nextkey = keys[index];

          Window nextWin = _dialogs[nextkey];

          nextWin.Activate();
          nextWin.Focus();

          return;
        }
      }
      //none of the dialogs was active; activate the first if there are any
      if(size > 0)
      {
        _dialogs.First().Value.Activate();
        _dialogs.First().Value.Focus();
      }     
    }
    /// <summary>
    /// Caches the entry assembly's FileVersion in the static _VersionString, retrying while it is
    /// null or empty. When there is no entry assembly, as with an unmanaged host, or no file
    /// version, it returns the product name instead.
    /// </summary>
    internal static string GetVersionString()
    {
      string empty = "ArcGIS Pro";
      if (string.IsNullOrEmpty(_VersionString))
      {
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        if (entryAssembly != null)
        {
          FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(entryAssembly.Location);
          if (versionInfo != null)
            _VersionString = versionInfo.FileVersion;
        }
      }

      return _VersionString ?? empty;
    }
    private void InitSettings()
    {
    }

    /// <summary>
    /// Loads the diagram in one of four ways: new, missing or error marker, a converted temp file,
    /// or XML content. It then applies the steps common to all four: saved-settings snapshot,
    /// password gate, selection clear, link routing and report refresh. It returns true on every
    /// path.
    /// </summary>
    private async Task<bool> LoadDiagramAsync(string xmlcontent, bool isNew, string toolboxFolder)
    {
      _PerfLog.MetricStart("LoadDiagramAsync");

      bool ret = true; //until we have some error reporting

      // set up DestinationProductVersion for the auto-convert scenario of Pro
      var version = GetVersionString();

      // Works on a copy of the module's options, so edits to this model do not touch the global
      // defaults.
      _MBCurrentSettings = new MBOptions(GeoprocessingModule.GetMBOptions());

      // A new model gets the current version as its version info and is initialized without a
      // redraw.
      if (isNew)
      {
        _PerfLog.Message("New diagram", "LoadDiagramAsync");
        SetVersionInfo(version, version, "ArcGIS Pro");
        _olderVersionPopup = false;
        diagram.MBSettings = _MBCurrentSettings.Settings;
        diagram.MBExSettings = _MBCurrentSettings.ExSettings;
        InitDiagram();
        SetModelBuilderOptions();
      }
      else if (string.IsNullOrEmpty(xmlcontent) || "<error>NoDiagram</error>".Equals(xmlcontent))
      {
        // Empty content or the NoDiagram marker gives a freshly initialized diagram, which is then
        // redrawn.
        _PerfLog.Message("Error NoDiagram", "LoadDiagramAsync");
        _olderVersionPopup = false;
        diagram.MBSettings = _MBCurrentSettings.Settings;
        diagram.MBExSettings = _MBCurrentSettings.ExSettings;
        InitDiagram();
        SetModelBuilderOptions();
        await RedrawDiagramAsync(true);
      }
      else if (xmlcontent.EndsWith(".tmp")) // our conversion from 10.x
      {
        // Here xmlcontent is the path of the temporary conversion file. It is deleted after the
        // redraw, and the version info is marked as coming from ArcGIS Desktop.
        _PerfLog.Message("10.x Model", "LoadDiagramAsync");
        _olderVersionPopup = true;
        diagram.MBSettings = _MBCurrentSettings.Settings;
        diagram.MBExSettings = _MBCurrentSettings.ExSettings;
        InitDiagram();
        SetModelBuilderOptions();
        await RedrawDiagramAsync(true);
        File.Delete(xmlcontent);
        SetVersionInfo("ArcGIS Desktop", "ArcGIS Desktop", "ArcGIS Desktop");

      }
      else
      {
        // Auto layout runs only when the redraw with labels returns true.
        var convertResult = await RedrawDiagramWithLabelsAsync(xmlcontent, true);
        if (convertResult)
        {
          await AutoLayoutAsync(false);
        }

        //save model options
        _MBCurrentSettings.Settings = diagram.MBSettings;
        // The popup flag stays true when VersionLastModified cannot be parsed. Otherwise it is set
        // only for versions below 3.6: "3.5" gives true and "3.6" gives false.
        _olderVersionPopup = true;
        if (Version.TryParse(diagram.MBSettings.VersionLastModified, out var ver))
          _olderVersionPopup = ver < new Version(3, 6);

        ResetDefaults();
      }


      diagram.Tag = null; //see comment in ResumeMBSaveNotificationsAsync
      // Snapshots the loaded settings so later changes can be compared against what was saved.
      _MBSavedSettings.copy(_MBCurrentSettings.Settings);
      // New models are always enabled; loaded ones are enabled only if the password check passes.
      diagram.IsEnabled = isNew? true: await CheckForPasswordAsync();
      // Subscribing after all settings are assigned means the assignments above do not trigger the
      // change handler.
      _MBCurrentSettings.PropertyChanged += OnMBSettingsChangeAsync;

      diagram.Selection.Clear();
      diagram.RouteAllLinks();
      _reportPane?.doRefresh();
      _PerfLog.MetricStop("LoadDiagramAsync");
      return ret;
    }
    /// <summary>
    /// Reads MBProperties/VersionLastModified under the root element. If the node is missing or its
    /// text is empty or unparseable, it falls back to the older storage format.
    /// </summary>
    private static Version GetModifiedVersion(XmlDocument inDoc)
    {
      XmlNode node = inDoc.DocumentElement.SelectSingleNode("MBProperties/VersionLastModified");
      if (node != null)
      {
        Version result;
        if (!string.IsNullOrEmpty(node?.InnerText) && Version.TryParse(node.InnerText, out result))
          return result;
      }
      return GetModifiedVersion_OldModels(inDoc);
    }
    /// <summary>
    /// Deserializes the Properties/Tag text as MBOptionSettings, using Item2 as the success flag.
    /// It returns 0.0 when nothing parses, so such models compare as older than any real version.
    /// </summary>
    private static Version GetModifiedVersion_OldModels(XmlDocument inDoc)
    {
        var options = NRBFDeserializer.Deserialize(inDoc.DocumentElement.SelectSingleNode("Properties/Tag")?.InnerText, typeof(MBOptionSettings));
        Version result = null;
        if (options.Item2)
        {
            MBOptionSettings settings = options.Item1 as MBOptionSettings;
            if (settings != null)
            {
                if (Version.TryParse(settings.VersionLastModified, out result))
                    return result;
            }
        }

        return new Version(0, 0);
    }
        #endregion
    }
}
