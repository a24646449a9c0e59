/*
 * Command handlers and their enable checks for the map view's context menus: animation move-handle
 * control points and keyframes, interactive 3D exploratory analysis items (line of sight, view
 * dome, viewshed, cut/fill and slice shapes), profile creation, and flood simulation. Most action
 * methods re-read their paired Can property first and return early, so a command fired after the
 * menu state has changed does nothing. The Can properties read state from the active map view, its
 * animation view model, the interactive analysis dock pane view model (looked up once and cached),
 * or the first selected table-of-contents item. Several Can getters also write the Checked state
 * of an IPlugInWrapper property, so that wrapper must be assigned before the framework first polls
 * the getter. Toggle commands flip a boolean on the pane view model or on the map view's Controls
 * and then give focus back to the map view.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Printing;
using System.Reflection;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Drawing.Printing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Events;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Desktop.Internal.Mapping.Properties;
using System.Security.Principal;
using ArcGIS.Desktop.Mapping.Voxel;
using System.Threading.Tasks.Dataflow;
using System.Security.AccessControl;

namespace ArcGIS.Desktop.Mapping
{
  #region MappingModule

  internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback
    , _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata
    , IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync
    , IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
  {
    #region AnimMenu
    #region AnimMenuResetControlPoints
    /// <summary>
    /// Enabled only when the move handle is shown and its key has control points; the second
    /// operand goes back through ActiveMapView.Map.AnimationVM instead of vm, and it is reached
    /// only after the first operand has proved vm non-null.
    /// </summary>
    internal bool CanAnimMenuResetControlPoints
    {
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm?.ShowMoveHandle == true) && ActiveMapView.Map.AnimationVM.MoveHandleKeyHasControlPoints();
      }
    }
    #endregion

    #region AnimMenuRemoveControlPoint
    /// <summary>
    /// Re-checking the enable rule here makes an invocation from a stale menu a no-op instead of
    /// acting on the wrong handle state.
    /// </summary>
    internal void AnimMenuRemoveControlPoint()
    {
      if (!CanAnimMenuRemoveControlPoint)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleRemoveControlPoint();
    }
    internal bool CanAnimMenuRemoveControlPoint
    {
      // The menu hit must be a control point, and the key must hold more than one; with a count of
      // 1 this is false, so this command never removes the last control point.
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm?.ShowMoveHandle == true) && (vm.MoveHandleMenuHitType == AnimationEnums.MenuHitType.ControlPoint) && vm.MoveHandleKeyControlPointCount() > 1;
      }
    }
    #endregion

    #region AnimMenuLookAtClickPoint
    internal void AnimMenuLookAtClickPoint()
    {
      if (!CanAnimMenuLookAtClickPoint)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleSetLookAtFromClick();
    }
    internal bool CanAnimMenuLookAtClickPoint
    {
      // Needs a shown handle, a right-click that did not land on a key, and at least one keyframe
      // in the animation.
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm?.ShowMoveHandle == true) && !vm.MoveHandleMenuHitKey && vm.HasKeyframes;
      }
    }
    #endregion

    #region AnimMenuLookAtNextKeyframe
    internal void AnimMenuLookAtNextKeyframe()
    {
      if (!CanAnimMenuLookAtNextKeyframe)
        return;
     ActiveMapView.Map.AnimationVM.MoveHandleLookAtNextKeyframe();
    }      
    internal bool CanAnimMenuLookAtNextKeyframe
    {
      // Only offered when the menu hit a key; whether a next keyframe exists is decided entirely
      // by the view model.
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm?.MoveHandleMenuHitKey == true) && vm.CanMoveHandleLookAtNextKeyframe();
      }
    }
    #endregion

    #region AnimMenuRemoveLookAtPoint
    internal void AnimMenuRemoveLookAtPoint()
    {
      if (!CanAnimMenuRemoveLookAtPoint)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleRemoveLookAtPoint();
    }
    internal bool CanAnimMenuRemoveLookAtPoint
    {
      // Unlike the other animation checks, this one does not test ShowMoveHandle; the view model's
      // CanMoveHandleRemoveLookAtPoint carries the whole rule.
      get
      {
        return ActiveMapView?.Map?.AnimationVM is not null && ActiveMapView.Map.AnimationVM.CanMoveHandleRemoveLookAtPoint();
      }
    }
    #endregion

    #region AnimMenuInsertKeyframeBefore
    internal void AnimMenuInsertKeyframeBefore()
    {
      if (!CanAnimMenuInsertKeyframeBefore)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleInsertKeyframeBefore();
    }
    internal bool CanAnimMenuInsertKeyframeBefore
    {
      // All three hit-test flags must be true; requiring MoveHandleMenuHitTestFinished keeps the
      // key-before flag from being read while the hit test is still in progress.
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm is not null)
          && vm.MoveHandleMenuHitTestFinished
          && vm.MoveHandleMenuHitKey
          && vm.MoveHandleMenuHitKeyHasKeyBefore;
      }
    }
    #endregion

    #region AnimMenuInsertKeyframeAfter
    internal void AnimMenuInsertKeyframeAfter()
    {
      if (!CanAnimMenuInsertKeyframeAfter)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleInsertKeyframeAfter();
    }
    internal bool CanAnimMenuInsertKeyframeAfter
    {
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm is not null)
            && vm.MoveHandleMenuHitTestFinished
            && vm.MoveHandleMenuHitKey
            && vm.MoveHandleMenuHitKeyHasKeyAfter
            ;
      }
    }
    #endregion

    #region AnimMenuDeleteKeyframe
    internal void AnimMenuDeleteKeyframe()
    {
      if (!CanAnimMenuDeleteKeyframe)
        return;
      ActiveMapView.Map.AnimationVM.MoveHandleDeleteKeyframe();
    }
    internal bool CanAnimMenuDeleteKeyframe
    {
      // Deleting needs only a finished hit test on a key, with no neighbour check, whereas both
      // insert commands also need a key on the matching side.
      get
      {
        var vm = ActiveMapView?.Map?.AnimationVM;
        return (vm?.MoveHandleMenuHitTestFinished == true) && vm.MoveHandleMenuHitKey;
      }
    }
    #endregion
    #endregion

    #region Interactive Analysis - menus
    #region General
    internal InteractiveAnalysisDockPaneViewModel InteractiveAnalysisPaneVM
    {
      // The pane is looked up by ID on first use and cached in _interactiveAnalysisPaneVM; if Find
      // returns null or another type, the field stays null and the lookup runs again on the next
      // access.
      get
      {
        if (_interactiveAnalysisPaneVM is null)
          _interactiveAnalysisPaneVM = FrameworkApplication.DockPaneManager.Find("esri_mapping_interactiveAnalysisDockPane") as InteractiveAnalysisDockPaneViewModel;
        return _interactiveAnalysisPaneVM;
      }
    }

    internal void ClearInteractiveAnalysis()
    {
      if (!CanClearInteractiveAnalysis)
        return;
      // ExploratoryAnalysisType.None is passed to both CanClearItems and DoClearItems, so the
      // enable check and the clear agree on which items they cover.
      InteractiveAnalysisPaneVM.DoClearItems(ExploratoryAnalysisType.None);
    }
    internal bool CanClearInteractiveAnalysis
    {
      get
      {
        // Is2D == false evaluates to false when there is no active view as well as in 2D, so the
        // command is enabled only for an existing non-2D view.
        if (ActiveMapViewInternal?.Is2D == false)
          return InteractiveAnalysisPaneVM?.CanClearItems(ExploratoryAnalysisType.None) == true;
        return false;
      }
    }

    internal void MoveToInteractiveAnalysis()
    {
      if (!CanMoveToInteractiveAnalysis)
        return;
    }
    internal bool CanMoveToInteractiveAnalysis
    {
      get
      {
        // ItemMenuId >= 0 is false both for a negative ID such as -1 and for a missing pane,
        // because a lifted comparison with null yields false.
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }

    internal void RotateToInteractiveAnalysis()
    {
      if (!CanRotateToInteractiveAnalysis)
        return;
    }
    internal bool CanRotateToInteractiveAnalysis
    {
      get
      {
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }

    internal void MoveCameraToInteractiveAnalysis()
    {
      if (!CanMoveCameraToInteractiveAnalysis)
        return;
      // ItemMenuId identifies the analysis item the context menu was opened on; it is read again
      // on each call rather than stored.
      InteractiveAnalysisPaneVM.GoToItem(InteractiveAnalysisPaneVM.ItemMenuId);
    }

    internal bool CanMoveCameraToInteractiveAnalysis
    {
      get
      {
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }

    internal void DeleteInteractiveAnalysis()
    {
      if (!CanDeleteInteractiveAnalysis)
        return;
      // The item is deleted first and its ID removed afterwards, both using the same ItemMenuId
      // read from the pane.
      InteractiveAnalysisPaneVM.DoDeleteItem(InteractiveAnalysisPaneVM.ItemMenuId);
      InteractiveAnalysisPaneVM.RemoveItemId(InteractiveAnalysisPaneVM.ItemMenuId, addExisting: true);
    }
    internal bool CanDeleteInteractiveAnalysis
    {
      get
      {
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }
    #endregion

    #region Properties

    private void OpenEATProperties(ExploratoryAnalysisType type)
    {
      // Shared by every per-type properties command, and the guard is the same rule each wrapper's
      // Can property returns.
      if (!CanOpenEATProperties)
        return;
      // Only when the pane's latest tool type differs from the requested one is the gallery
      // selection changed, the change reported as user-initiated and the interaction tool
      // activated; otherwise the current tool stays as it is.
      if (InteractiveAnalysisPaneVM.LatestToolType != type)
      {
        InteractiveAnalysisGallery.Instance.UpdateSelectedItem(type, null);
        InteractiveAnalysisPaneVM.OnInteractiveToolChanged(userChanged: true);
        // SetCurrentToolAsync is not awaited, so the pane activation and item selection below can
        // run before the tool switch completes.
        FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploratoryAnalysisInteractionTool");
      }
      FrameworkApplication.DockPaneManager.Find("esri_mapping_interactiveAnalysisDockPane")?.Activate();
      // The map view selects the menu's item so the pane has that analysis selected when it opens.
      ActiveMapViewInternal.Controls.SelectExploratoryAnalysis(InteractiveAnalysisPaneVM.ItemMenuId);

      // Set last, after activation and selection, so the pane ends on the tab at index 1.
      InteractiveAnalysisPaneVM.TabIndex = 1;
    }
    private bool CanOpenEATProperties
    {
      get
      {
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }

    #region LineOfSight
    /// <summary>
    /// Each properties wrapper differs only in the ExploratoryAnalysisType it passes; all their Can
    /// properties return CanOpenEATProperties unchanged.
    /// </summary>
    internal void OpenLineOfSightProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.LineOfSight);
    }
    internal bool CanOpenLineOfSightProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }
    #endregion
    #region ViewDome
    internal void OpenViewDomeProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.ThreatDome);
    }
    internal bool CanOpenViewDomeProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }
    #endregion
    #region ViewShed
    internal void OpenViewshedProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.Viewshed);
    }
    internal bool CanOpenViewshedProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }
    #endregion
    #region Cut/Fill
    internal void OpenCutFillProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.CutAndFillPolygon);
    }
    internal bool CanOpenCutFillProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }
    #endregion
    #endregion

    #region Slicing
    /// <summary>
    /// No guard here, so the framework's check of CanAttachSlicePlaneToCamera is the only
    /// protection against a null pane or a negative ItemMenuId.
    /// </summary>
    internal void AttachSlicePlaneToCamera()
    {
      InteractiveAnalysisPaneVM.AttachSlicePlaneToCamera(InteractiveAnalysisPaneVM.ItemMenuId);
    }

    internal bool CanAttachSlicePlaneToCamera
    {
      get
      {
        return ActiveMapViewInternal?.Is2D == false && InteractiveAnalysisPaneVM?.ItemMenuId >= 0;
      }
    }

    #region Define
    internal void OpenSliceRectProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.SliceRect);
    }
    internal bool CanOpenSliceRectProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }

    internal void OpenSliceBoxProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.SliceBox);
    }
    internal bool CanOpenSliceBoxProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }

    internal void OpenSliceCylinderProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.SliceCylinder);
    }
    internal bool CanOpenSliceCylinderProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }
    internal void OpenSliceSphereProperties()
    {
      OpenEATProperties(ExploratoryAnalysisType.SliceSphere);
    }

    internal bool CanOpenSliceSphereProperties
    {
      get
      {
        return CanOpenEATProperties;
      }
    }

    internal void SliceMove()
    {
      // Toggles the flag on the pane view model; the pane property is dereferenced without a null
      // check, unlike the focus call below.
      InteractiveAnalysisPaneVM.SliceMove = !InteractiveAnalysisPaneVM.SliceMove;
      // Focus goes back to the map view so the next mouse or keyboard input reaches the view
      // rather than the ribbon or menu.
      ActiveMapViewInternal?.Focus();
    }

    /// <summary>
    /// Assigned from outside; CanSliceMove writes its Checked state on every poll so the button
    /// mirrors SliceMove.
    /// </summary>
    internal IPlugInWrapper DelegateCommandSliceMove { get; set; }
    internal bool CanSliceMove
    {
      get
      {
        // Checked falls back to false when the pane is not found, while enablement requires a pane
        // with a selected slice type other than None.
        DelegateCommandSliceMove.Checked = InteractiveAnalysisPaneVM?.SliceMove ?? false;
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }

    internal void SliceRotate()
    {
      InteractiveAnalysisPaneVM.SliceRotate = !InteractiveAnalysisPaneVM.SliceRotate;
      ActiveMapViewInternal?.Focus();
    }
    internal IPlugInWrapper DelegateCommandSliceRotate { get; set; }
    internal bool CanSliceRotate
    {
      get
      {
        DelegateCommandSliceRotate.Checked = InteractiveAnalysisPaneVM?.SliceRotate ?? false;
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }

    internal void SliceMoveRotate()
    {
      InteractiveAnalysisPaneVM.SliceMoveRotate = !InteractiveAnalysisPaneVM.SliceMoveRotate;
      ActiveMapViewInternal?.Focus();
    }

    internal IPlugInWrapper DelegateCommandSliceMoveRotate { get; set; }
    internal bool CanSliceMoveRotate
    {
      get
      {
        DelegateCommandSliceMoveRotate.Checked = InteractiveAnalysisPaneVM?.SliceMoveRotate ?? false;
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }

    internal void SliceScale()
    {
      InteractiveAnalysisPaneVM.SliceScale = !InteractiveAnalysisPaneVM.SliceScale;
      ActiveMapViewInternal?.Focus();
    }

    internal IPlugInWrapper DelegateCommandSliceScale { get; set; }
    internal bool CanSliceScale
    {
      get
      {
        DelegateCommandSliceScale.Checked = InteractiveAnalysisPaneVM?.SliceScale ?? false;
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }

    internal void SliceOk()
    {
      // Ends slice interaction by asking the map view to select analysis -1; no pane state is
      // changed directly.
      ActiveMapViewInternal?.Controls.SelectExploratoryAnalysis(-1);
    }

    internal bool CanSliceOk
    {
      get
      {
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }

    internal void SliceDelete()
    {
      // Unlike DeleteInteractiveAnalysis, no item ID is passed; the pane decides which item
      // DeleteItem removes.
      InteractiveAnalysisPaneVM.DeleteItem();
    }
    internal bool CanSliceDelete
    {
      get
      {
        return InteractiveAnalysisPaneVM is not null && InteractiveAnalysisPaneVM.SelectedSliceType != ExploratoryAnalysisType.None;
      }
    }
    #endregion
    #endregion

    #region Profile
    internal void ProfileMoveRotate()
    {
      // Profile toggles act on the map view's Controls, not on the pane view model, so they need
      // only an active view.
      if (ActiveMapViewInternal is null)
        return;
      ActiveMapViewInternal.Controls.ProfileMoveRotate = !ActiveMapViewInternal.Controls.ProfileMoveRotate;
      ActiveMapViewInternal.Focus();
    }
    internal IPlugInWrapper DelegateCommandProfileMoveRotate { get; set; }
    internal bool CanProfileMoveRotate
    {
      get
      {
        // Checked mirrors ProfileMoveRotate, and the command is enabled only while the view's
        // ProfileId is non-negative.
        DelegateCommandProfileMoveRotate.Checked = ActiveMapViewInternal?.Controls.ProfileMoveRotate ?? false;
        return ActiveMapViewInternal is not null && ActiveMapViewInternal.Controls.ProfileId >= 0;
      }
    }

    internal void ProfileScale()
    {
      if (ActiveMapViewInternal is null)
        return;
      ActiveMapViewInternal.Controls.ProfileScale = !ActiveMapViewInternal.Controls.ProfileScale;
      ActiveMapViewInternal.Focus();
    }
    internal IPlugInWrapper DelegateCommandProfileScale { get; set; }
    internal bool CanProfileScale
    {
      get
      {
        DelegateCommandProfileScale.Checked = ActiveMapViewInternal?.Controls.ProfileScale ?? false;
        return ActiveMapViewInternal is not null && ActiveMapViewInternal.Controls.ProfileId >= 0;
      }
    }

    internal void ProfileFinish()
    {
      // Finishing is enabled whenever a map view is active; ProfileFinished decides what happens
      // when no profile is in progress.
      ActiveMapViewInternal?.Controls.ProfileFinished();
    }
    internal bool CanProfileFinish
    {
      get
      {
        return ActiveMapViewInternal is not null;
      }
    }

    internal void ProfileCancel()
    {
      // Cancelling clears the creating flag and the path, and resets the along-line tool only when
      // it is the current tool, so any other active tool is left untouched.
      if (!CanProfileCancel)
        return;
      ActiveMapViewInternal.Controls.ProfileCreating = false;
      ActiveMapViewInternal.Controls.ProfileViewPath = null;
      if (FrameworkApplication.CurrentTool == "esri_mapping_createProfileViewAlongLineTool")
        ActiveMapViewInternal.Controls.ResetTool("esri_mapping_createProfileViewAlongLineTool");
    }
    internal bool CanProfileCancel
    {
      // Enabled while a profile path exists but the profile has not yet been created; once
      // ProfileCreated is true, cancel is no longer offered.
      get
      {
        return ActiveMapViewInternal?.Controls.ProfileViewPath != null && !ActiveMapViewInternal.Controls.ProfileCreated;
      }
    }

    internal void ProfileMoveForward()
    {
      MoveProfile(true);
    }
    internal bool CanProfileMoveForward
    {
      get
      {
        // Both move commands read InteractiveAnalysisPaneVM from the map view itself rather than
        // from this module's cached property.
        return ActiveMapViewInternal?.InteractiveAnalysisPaneVM is not null && ActiveMapViewInternal.Controls.ProfileId >= 0;
      }
    }

    internal void ProfileMoveBackward()
    {
      MoveProfile(false);
    }

    internal bool CanProfileMoveBackward
    {
      get
      {
        return ActiveMapViewInternal?.InteractiveAnalysisPaneVM is not null && ActiveMapViewInternal.Controls.ProfileId >= 0;
      }
    }

    internal void MoveProfile(bool forward)
    {
      ActiveMapViewInternal?.Controls.MoveProfile(forward);
    }

    internal void ActivateProfileTool()
    {
      // The source is chosen by fixed priority: a created line first, then a selected line, else
      // the default profile tool; with both line flags true, the created-line tool wins, and
      // CreateProfileFromCrossSection is not read here, so it falls to the default tool.
      if (InternalActiveMapViewInternal is null)
        return;
      if (InternalActiveMapViewInternal.Controls.CreateProfileFromCreatedLine)
        FrameworkApplication.SetCurrentToolAsync("esri_mapping_createProfileViewAlongLineTool");
      else if (InternalActiveMapViewInternal.Controls.CreateProfileFromSelectedLine)
        InternalActiveMapViewInternal.Controls.LoadProfilePathFromSelection();
      else
        FrameworkApplication.SetCurrentToolAsync("esri_mapping_createProfileViewTool");
    }
    internal IPlugInWrapper DelegateCommandActivateProfileTool { get; set; }
    internal bool CanActivateProfileTool
    {
      get
      {
        // Enabled only for a non-2D view with no current profile (ProfileId below zero); the
        // button shows as checked only when it is enabled and one of the two profile tools is
        // current.
        bool enabled = InternalActiveMapViewInternal?.Is2D == false && InternalActiveMapViewInternal.Controls.ProfileId < 0;
        DelegateCommandActivateProfileTool.Checked = enabled && (FrameworkApplication.CurrentTool == "esri_mapping_createProfileViewTool"
          || FrameworkApplication.CurrentTool == "esri_mapping_createProfileViewAlongLineTool");
        return enabled;
      }
    }

    #region CreateProfile menu
    internal void ProfileAutoComplete()
    {
      // Auto-complete is a true toggle, whereas the three source commands below only set their own
      // flag to true and never clear the other two.
      if (InternalActiveMapViewInternal is not null)
        InternalActiveMapViewInternal.Controls.ProfileAutoComplete = !InternalActiveMapViewInternal.Controls.ProfileAutoComplete;
    }
    internal IPlugInWrapper DelegateCommandProfileAutoComplete { get; set; }
    internal bool CanProfileAutoComplete
    {
      get
      {
        // Each of these Can getters sets Checked from its own flag, defaulting to false when there
        // is no view, and enables whenever a view exists.
        DelegateCommandProfileAutoComplete.Checked = InternalActiveMapViewInternal?.Controls.ProfileAutoComplete ?? false;
        return InternalActiveMapViewInternal is not null;
      }
    }

    internal void ProfileCrossSection()
    {
      if (InternalActiveMapViewInternal is not null)
        InternalActiveMapViewInternal.Controls.CreateProfileFromCrossSection = true;
    }
    internal IPlugInWrapper DelegateCommandProfileCrossSection { get; set; }
    internal bool CanProfileCrossSection
    {
      get
      {
        DelegateCommandProfileCrossSection.Checked = InternalActiveMapViewInternal?.Controls.CreateProfileFromCrossSection ?? false;
        return InternalActiveMapViewInternal is not null;
      }
    }

    internal void ProfileAlongCreatedLine()
    {
      if (InternalActiveMapViewInternal is not null)
        InternalActiveMapViewInternal.Controls.CreateProfileFromCreatedLine = true;
    }
    internal IPlugInWrapper DelegateCommandProfileAlongCreatedLine { get; set; }
    internal bool CanProfileAlongCreatedLine
    {
      get
      {
        DelegateCommandProfileAlongCreatedLine.Checked = InternalActiveMapViewInternal?.Controls.CreateProfileFromCreatedLine ?? false;
        return InternalActiveMapViewInternal is not null;
      }
    }

    internal void ProfileAlongSelectedLine()
    {
      if (InternalActiveMapViewInternal is not null)
        InternalActiveMapViewInternal.Controls.CreateProfileFromSelectedLine = true;
    }
    internal IPlugInWrapper DelegateCommandProfileAlongSelectedLine { get; set; }
    internal bool CanProfileAlongSelectedLine
    {
      get
      {
        DelegateCommandProfileAlongSelectedLine.Checked = InternalActiveMapViewInternal?.Controls.CreateProfileFromSelectedLine ?? false;
        return InternalActiveMapViewInternal is not null;
      }
    }
    #endregion

    #endregion
    #endregion // Interactive Analysis

    #region Flood simulation
    internal void ClearSimulationCache()
    {
      // The guard ensures an active simulation layer with at least one saved frame before the
      // cache is cleared with argument -1.
      if (!CanClearSimulationCache)
        return;
      ActiveMapViewInternal.Controls.ClearSimulationCache(-1);
    }
    internal bool CanClearSimulationCache
    {
      get
      {
        // The second clause uses a lifted comparison, so a null view or Controls yields false
        // rather than throwing.
        return ActiveMapViewInternal?.Controls.ActiveSimulationLayer is not null
          && ActiveMapViewInternal?.Controls.GetSimSavedFrameCount() > 0;
      }
    }

    internal void RegenerateSimulation()
    {
      if (!CanRegenerateSimulation)
        return;
      ActiveMapViewInternal.Controls.RegenerateSimulation(tools: true);
    }

    internal bool CanRegenerateSimulation
    {
      get
      {
        // Requires the simulation feature to be enabled, a view with a flood simulation and an
        // active simulation layer; the result is then whether the view is ready.
        if (Current.IsSimulationEnabled && ActiveMapViewInternal?.Controls.HasFloodSimulation == true
        && ActiveMapViewInternal.Controls.ActiveSimulationLayer is not null)
          return ActiveMapViewInternal.IsReady;
        return false;
      }
    }

    internal void DuplicateSimulationFromCurrent()
    {
      if (!CanDuplicateSimulationFromCurrent)
        return;
      // Passes the active simulation layer, which the Can check has confirmed has the same URI as
      // the layer selected in the table of contents.
      ActiveMapViewInternal.Controls.DuplicateSimulationFromCurrent(ActiveMapViewInternal.Controls.ActiveSimulationLayer);
    }

    internal bool CanDuplicateSimulationFromCurrent
    {
      get
      {
        // Only the first selected table-of-contents item is considered, so with several items
        // selected the rest are ignored; ActiveTOC.Internal is dereferenced without a null check.
        var selectedNode = ActiveTOC.Internal.TOC?.ItemSelection.SelectedItems.FirstOrDefault();
        if (Current.IsSimulationEnabled && selectedNode is TOCFloodSimulationLayerViewModel node && node.Layer is not null)
          return ActiveMapViewInternal?.Controls.ActiveSimulationLayer?.URI == node.Layer.URI;
        return false;
      }
    }

    internal void OpenSimulationConfiguration()
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_floodSimulationConfigureDockPane");
      pane?.Activate();
    }
    internal bool CanOpenSimulationConfiguration
    {
      get
      {
        // Configuration is offered only for scene maps, and only when the simulation feature is
        // enabled.
        if (Current.IsSimulationEnabled)
          return ActiveMapView?.Map?.MapType == MapType.Scene;
        return false;
      }
    }

    internal void OpenSimulationExport()
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_simulationExportDockPane");
      pane?.Activate();
    }
    internal bool CanOpenSimulationExport
    {
      get
      {
        // Export additionally needs an active simulation layer; configuration does not.
        if (Current.IsSimulationEnabled && ActiveMapView?.Map?.MapType == MapType.Scene)
          return ActiveMapViewInternal?.Controls.ActiveSimulationLayer is not null;
        return false;
      }
    }

    internal void SimModifyArea()
    {
      if (!CanSimModifyArea)
        return;
      ActiveMapViewInternal.Controls.EditSimAreaPolygon(ActiveMapViewInternal.Controls.ActiveSimulationLayer);
    }
    internal IPlugInWrapper DelegateCommandSimModifyArea { get; set; }
    internal bool CanSimModifyArea
    {
      get
      {
        // Checked reflects EditingSimArea even when the simulation feature is disabled, because it
        // is written before the feature check.
        DelegateCommandSimModifyArea.Checked = ActiveMapViewInternal?.Controls.EditingSimArea ?? false;
        if(Current.IsSimulationEnabled)
          return ActiveMapViewInternal?.Controls.ActiveSimulationLayer is not null;
        return false;
      }
    }

    internal void SimModifySelectedArea()
    {
      // The selection is read again here because it may have changed since the menu polled the Can
      // property; the edit targets the selected item's FloodSimLayer, not the active simulation
      // layer.
      var selectedNode = ActiveTOC.Internal.TOC?.ItemSelection.SelectedItems.FirstOrDefault();
      if (CanSimModifySelectedArea && selectedNode is TOCFloodSimulationItemViewModel node)
      {
        ActiveMapViewInternal.Controls.EditSimAreaPolygon(node.FloodSimLayer);
      }
    }
    internal bool CanSimModifySelectedArea
    {
      get
      {
        var selectedNode = ActiveTOC.Internal.TOC?.ItemSelection.SelectedItems.FirstOrDefault();
        // Requires the feature, an active view and a first selected item of type
        // TOCFloodSimulationItemViewModel.
        return Current.IsSimulationEnabled && ActiveMapViewInternal is not null && selectedNode is TOCFloodSimulationItemViewModel;
      }
    }

    internal void ZoomToSimArea()
    {
      if (!CanZoomToSimArea)
        return;
      // Zooms to the active simulation layer by passing it to GotoLayer as a one-element array.
      ActiveMapViewInternal.GotoLayer(new Layer[] { ActiveMapViewInternal.Controls.ActiveSimulationLayer });
    }

    internal bool CanZoomToSimArea
    {
      get
      {
        return ActiveMapViewInternal?.Controls.ActiveSimulationLayer is not null;
      }
    }

    internal void SimCreateChannel()
    {
      // Starts the add-channel tool without awaiting activation; the Can check requires a flood
      // simulation item to be the first selection.
      FrameworkApplication.SetCurrentToolAsync("esri_mapping_simSelectedAddChannelTool");
    }

    internal bool CanSimCreateChannel
    {
      get
      {
        var selectedNode = ActiveTOC.Internal.TOC?.ItemSelection.SelectedItems.FirstOrDefault();
        return Current.IsSimulationEnabled && selectedNode is TOCFloodSimulationItemViewModel;
      }
    }

    /// <summary>
    /// Starts the add-water-source-area tool in the same way, again without awaiting activation.
    /// </summary>
    internal void SimCreateWaterSourceArea()
    {
      FrameworkApplication.SetCurrentToolAsync("esri_mapping_simSelectedAddWaterSourceAreaTool");
    }
    #endregion
  }
  #endregion
}
