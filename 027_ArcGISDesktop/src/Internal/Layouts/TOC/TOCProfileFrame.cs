/*
 * Builds the contents items of a profile frame from the frame's CIM definition. The frame item
 * creates one child for each obstacle identification surface, then one for each obstacle, and
 * rebuilds them whenever the frame is updated. Each child is selected when the layout has that
 * part of this frame selected. The frame item itself follows the layout's element selection only
 * while no surface or obstacle is selected. Surface items rename their surface's label through a
 * bulk update of the frame. Obstacle items cannot be renamed, and both kinds always report
 * themselves as visible.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  /// <summary>
  /// The contents item of a profile frame's obstacle identification surface; renamed, the surface's
  /// label changes in one operation of the layout. A surface has no visibility of its own.
  /// </summary>
  internal class TOCProfileFrameOISViewModel : TOCElementPartViewModelBase
  {
    public TOCProfileFrameOISViewModel(ProfileFrame profileFrame, CIMProfileOIS ois, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      AutomationId = "layoutTOCItem_" + profileFrame.GetType().Name + "_" + ois.OISLabel;
      Element = profileFrame;
      Part = ois;
    }

    internal CIMProfileOIS ProfileFrameOIS => Part as CIMProfileOIS;

    internal ProfileFrame ProfileFrame => Element as ProfileFrame;

    public override bool IsVisible => true;

    protected override async void UpdateName(string name)
    {
      // A null, empty or all-space name leaves the label as it is; a name with other characters is
      // stored untrimmed.
      if (Layout == null || string.IsNullOrEmpty(name?.Trim()))
        return;
      // Only this frame is updated. The callback looks up the surface in the CIM element it
      // receives, matching it to the held part with ElementPart.IsEqual, and changes nothing when
      // no surface matches.
      await Layout.DoBulkUpdateAsync(Layout, new[] { ProfileFrame.Name }, true, Resources.OperationRenameOISLabel,
        (cimElement, i) =>
        {
          var surface = (cimElement as CIMProfileFrame)?.OISSurfaces?.FirstOrDefault(o => ElementPart.IsEqual(o, ProfileFrameOIS));
          if (surface != null)
            surface.OISLabel = name;
        });
    }
  }

  /// <summary>The contents item of a profile frame's obstacle layer; it has no visibility of its own.</summary>
  internal class TOCProfileFrameObstacleViewModel : TOCElementPartViewModelBase
  {
    public TOCProfileFrameObstacleViewModel(ProfileFrame profileFrame, CIMProfileObstacle obstacle, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      AutomationId = "layoutTOCItem_" + profileFrame.GetType().Name + "_" + obstacle.ObstacleLayerName;
      // Renaming is turned off both here and through the CanRename override below.
      _canRename = false;
      Element = profileFrame;
      Part = obstacle;
    }

    internal CIMProfileObstacle ProfileFrameObstacle => Part as CIMProfileObstacle;

    internal ProfileFrame ProfileFrame => Element as ProfileFrame;

    public override bool CanRename => false;

    public override bool IsVisible => true;
  }

  /// <summary>
  /// The contents item of a profile frame: its surfaces, then its obstacles, made again whenever
  /// the frame changes; the frame is selected with the layout's selection when none of its parts
  /// is.
  /// </summary>
  internal class TOCProfileFrameViewModel : TOCElementViewModel
  {
    public TOCProfileFrameViewModel(ProfileFrame profileFrame, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(profileFrame, root, parent)
    {
      LoadChildren();
      RefreshExpander();
    }

    internal ProfileFrame ProfileFrame => Element as ProfileFrame;

    internal override bool HasParts => true;

    internal override void OnElementUpdated()
    {
      // An update whose CIM is not a profile frame is ignored entirely, base notifications
      // included, so the cast in LoadChildren is not reached from here with another type.
      if (!(ProfileFrame?.CIMElement is CIMProfileFrame))
        return;
      LoadChildren();
      RefreshExpander();
      base.OnElementUpdated();
    }

    internal override void LoadChildren()
    {
      LayoutUtil.EnsureGUIThread(true);
      try
      {
        using (new SuspendContainerSelectionUpdate(Root))
        {
          DisposeAndClearChildren();
          // The old children were just disposed, so a selected part's item must not stay in the
          // tree's selection.
          if (ElementPart.IsPartSelected(Element))
            Root.ItemSelection.ClearSelection();
          var cimProfileFrame = (CIMProfileFrame)Element.CIMElement;
          foreach (CIMProfileOIS ois in cimProfileFrame.OISSurfaces ?? new CIMProfileOIS[0])
            AddChild(new TOCProfileFrameOISViewModel(ProfileFrame, ois, Root, this), ois);
          foreach (CIMProfileObstacle obstacle in cimProfileFrame.Obstacles ?? new CIMProfileObstacle[0])
            AddChild(new TOCProfileFrameObstacleViewModel(ProfileFrame, obstacle, Root, this), obstacle);
          // The frame item is selected only when the layout has no surface or obstacle selected.
          // It is then selected exactly when the layout selects the frame itself.
          if (!Layout.SelectedElementParts.Any(p => p is CIMProfileOIS || p is CIMProfileObstacle))
            Root.ItemSelection.SelectItem(this, Layout.IsSelected(ProfileFrame));
        }
      }
      catch (Exception ex)
      {
        // Any failure during the rebuild is logged and not rethrown, so the children can be left
        // partly built.
        EventLog.Write(EventLog.EventType.Error, "TOCProfileFrameViewModel.LoadChildren: " + ex.Message);
      }
    }

    private void AddChild(TOCElementPartViewModelBase vm, object part)
    {
      Children.Add(vm);
      // The child is selected exactly when the layout has this part of this frame selected. A part
      // that is not a CIMObject is passed on as null.
      Root.ItemSelection.SelectItem(vm, Layout.IsElementPartSelected(ProfileFrame, part as CIMObject));
    }

    /// <summary>The expander shows while the frame has surfaces or obstacles.</summary>
    private void RefreshExpander()
    {
      var cimProfileFrame = Element?.CIMElement as CIMProfileFrame;
      // For example, two surfaces and a null obstacle array give 2 + 0 > 0, so the expander is
      // Visible. With both arrays null the count is 0, so it is Hidden.
      ExpanderVisibility = (cimProfileFrame?.OISSurfaces?.Length ?? 0) + (cimProfileFrame?.Obstacles?.Length ?? 0) > 0
        ? Visibility.Visible : Visibility.Hidden;
    }
  }
}
