using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using static ArcGIS.Desktop.Internal.Core.SymbolOptionsUtils;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Represents all the setting options within the editor environment.
  /// </summary>
  public class EditingOptions
  {
    #region Options

    /// <summary>
    /// Instances are created only inside the assembly. Every property reads and writes the shared
    /// editing settings, so separate instances all see the same values.
    /// </summary>
    internal EditingOptions() { }

    #region Sketching Tab

    /// <summary>
    /// Check/set whether to enforce attribute validation when editing attributes table
    /// </summary>
    public bool EnforceAttributeValidation
    {
      get { return SettingsHelper.EditingSettings.EnforceAttributeValidation; }
      // Writing only on a change avoids touching the stored settings when the value is already
      // current. The same pattern is used by every simple option setter in this class.
      set { if (value != SettingsHelper.EditingSettings.EnforceAttributeValidation)
          SettingsHelper.EditingSettings.EnforceAttributeValidation = value; }
    }

    /// <summary>
    /// Check/set whether to auto apply attributes when hitting escape
    /// </summary>
    public bool AutoApplyAttributeEdits
    {
      get { return SettingsHelper.EditingSettings.AutoApplyAttributes; }
      set { if (value != SettingsHelper.EditingSettings.AutoApplyAttributes)
          SettingsHelper.EditingSettings.AutoApplyAttributes = value; }
    }

    /// <summary>
    /// Check/set whether to highlight selected layer in the contents pane
    /// </summary>
    public bool HighlightLayerOnSelectionChange
    {
      // The stored setting behind this option is the one that selects the layer node in the
      // contents pane.
      get { return SettingsHelper.EditingSettings.SelectLayerNode; }
      set { if (value != SettingsHelper.EditingSettings.SelectLayerNode)
          SettingsHelper.EditingSettings.SelectLayerNode = value; }
    }

    /// <summary>
    /// Check/set whether to warn when the subtype is changed during edit
    /// </summary>
    public bool WarnOnSubtypeChange
    {
      get { return SettingsHelper.EditingSettings.WarnOnSubtypeChange; }
      set { if (value != SettingsHelper.EditingSettings.WarnOnSubtypeChange) SettingsHelper.EditingSettings.WarnOnSubtypeChange = value; }
    }

    /// <summary>
    /// Check/set whether to initialize subtype default values when the subtype is changed during edit (Pro Settings > Editing > Sketching)
    /// </summary>
    public bool InitializeDefaultValuesOnSubtypeChange
    {
      get { return SettingsHelper.EditingSettings.InitializeDefaultValuesOnSubtypeChange; }
      set { if (value != SettingsHelper.EditingSettings.InitializeDefaultValuesOnSubtypeChange) SettingsHelper.EditingSettings.InitializeDefaultValuesOnSubtypeChange = value; }
    }


    /// <summary>
    /// Check/set whether the attribute should be applied or not when a different
    /// feature's attributes are displayed in the attributes window
    /// </summary>
    public UncommitedEditMode UncommitedAttributeEdits
    {
      get
      {
        bool isPromptingToDiscard = SettingsHelper.EditingSettings.WarnOnDiscardAttributePrompt;
        bool isApplying = SettingsHelper.EditingSettings.ApplyUncommittedAttributeEdits;
        bool isDiscarding = SettingsHelper.EditingSettings.DiscardUncommittedAttributeEdits;

        // Prompting takes precedence over the other two flags, and applying over discarding, so
        // Discard is returned whenever neither of the first two flags is set. The discard flag is
        // not consulted for the result.
        if (isPromptingToDiscard)
          return UncommitedEditMode.AlwaysPrompt;
        else if (isApplying)
          return UncommitedEditMode.Apply;
        else
          return UncommitedEditMode.Discard;
      }
      set
      {
        // Each case sets the stored flag that matches the chosen mode and clears the other two. A value outside
        // the three named modes matches no case and changes nothing.
        switch (value)
        {
          case UncommitedEditMode.AlwaysPrompt:
            SettingsHelper.EditingSettings.WarnOnDiscardAttributePrompt = true;
            SettingsHelper.EditingSettings.ApplyUncommittedAttributeEdits = false;
            SettingsHelper.EditingSettings.DiscardUncommittedAttributeEdits = false;
            break;
          case UncommitedEditMode.Apply:
            SettingsHelper.EditingSettings.WarnOnDiscardAttributePrompt = false;
            SettingsHelper.EditingSettings.ApplyUncommittedAttributeEdits = true;
            SettingsHelper.EditingSettings.DiscardUncommittedAttributeEdits = false;
            break;
          case UncommitedEditMode.Discard:
            SettingsHelper.EditingSettings.WarnOnDiscardAttributePrompt = false;
            SettingsHelper.EditingSettings.ApplyUncommittedAttributeEdits = false;
            SettingsHelper.EditingSettings.DiscardUncommittedAttributeEdits = true;
            break;
        }
      }
    }

    /// <summary>
    /// Check/set whether to allow polygon merging to create non planar polygons
    /// </summary>
    public bool AllowMergeToCreateNonPlanarPolygons
    {
      get { return SettingsHelper.EditingSettings.AllowMergeToCreateNonPlanarPolygons; }
      set
      {
        // The comparison is written in the reverse order from most setters, but the effect is the
        // same: the store is written only on a change.
        if (SettingsHelper.EditingSettings.AllowMergeToCreateNonPlanarPolygons != value)
          SettingsHelper.EditingSettings.AllowMergeToCreateNonPlanarPolygons = value;
      }
    }

    /// <summary>
    /// Check/set whether to preserve shape of stretched geometry
    /// </summary>
    public bool StretchGeometry
    {
      get { return SettingsHelper.EditingSettings.StretchGeometry; }
      set { if (value != SettingsHelper.EditingSettings.StretchGeometry)
          SettingsHelper.EditingSettings.StretchGeometry = value; }
    }

    /// <summary>
    /// Check/set whether to preserve shape of stretched topology
    /// </summary>
    public bool StretchTopology
    {
      get { return SettingsHelper.EditingSettings.StretchTopology; }
      set { if (value != SettingsHelper.EditingSettings.StretchTopology)
          SettingsHelper.EditingSettings.StretchTopology = value; }
    }

    /// <summary>
    /// Check/set whether the sketch should be aborted or not when an uncommitted
    /// sketch exists when a feature is selected
    /// </summary>
    public UncommitedEditMode UncommitedGeometryEdits
    {
      get
      {
        bool isPromptingToDiscard = SettingsHelper.EditingSettings.WarnOnDiscardGeometryPrompt;
        bool isApplying = SettingsHelper.EditingSettings.ApplyUncommittedGeometryEdits;
        bool isDiscarding = SettingsHelper.EditingSettings.DiscardUncommittedGeometryEdits;

        // Same precedence as the attribute variant: prompting first, then applying, otherwise
        // Discard. The discard flag does not affect the value returned.
        if (isPromptingToDiscard)
          return UncommitedEditMode.AlwaysPrompt;
        else if (isApplying)
          return UncommitedEditMode.Apply;
        else
          return UncommitedEditMode.Discard;
      }
      set
      {
        // The flag for the requested mode is set and the other two are cleared, and an unrecognised mode leaves the
        // stored settings unchanged.
        switch (value)
        {
          case UncommitedEditMode.AlwaysPrompt:
            SettingsHelper.EditingSettings.WarnOnDiscardGeometryPrompt = true;
            SettingsHelper.EditingSettings.ApplyUncommittedGeometryEdits = false;
            SettingsHelper.EditingSettings.DiscardUncommittedGeometryEdits = false;
            break;
          case UncommitedEditMode.Apply:
            SettingsHelper.EditingSettings.WarnOnDiscardGeometryPrompt = false;
            SettingsHelper.EditingSettings.ApplyUncommittedGeometryEdits = true;
            SettingsHelper.EditingSettings.DiscardUncommittedGeometryEdits = false;
            break;
          case UncommitedEditMode.Discard:
            SettingsHelper.EditingSettings.WarnOnDiscardGeometryPrompt = false;
            SettingsHelper.EditingSettings.ApplyUncommittedGeometryEdits = false;
            SettingsHelper.EditingSettings.DiscardUncommittedGeometryEdits = true;
            break;
        }
      }
    }

    /// <summary>
    /// Check/set whether to activate the move tool after pasting features into the map.
    /// </summary>
    public bool ActivateMoveAfterPaste
    {
      get { return SettingsHelper.EditingSettings.ActivateMoveAfterPaste; }
      set { if (value != SettingsHelper.EditingSettings.ActivateMoveAfterPaste)
          SettingsHelper.EditingSettings.ActivateMoveAfterPaste = value; }
    }

    /// <summary>
    /// Check/set whether to display interactive vertices, segments or midpoints while sketching
    /// </summary>
    public bool ShowFeatureSketchSymbology
    {
      get { return SettingsHelper.EditingSettings.ShowFeatureSketchSymbology; }
      set { if (value != SettingsHelper.EditingSettings.ShowFeatureSketchSymbology)
          SettingsHelper.EditingSettings.ShowFeatureSketchSymbology = value; }
    }

    /// <summary>
    /// Check/set whether to finish sketching or not by double-clicking a point map tool.
    /// </summary>
    public bool FinishSketchOnDoubleClick
    {
      get { return SettingsHelper.EditingSettings.FinishSketchOnDoubleClick; }
      set { if (value != SettingsHelper.EditingSettings.FinishSketchOnDoubleClick)
          SettingsHelper.EditingSettings.FinishSketchOnDoubleClick = value; }
    }

    /// <summary>
    /// Check/set whether to allow shaping features while sketching using construction tools, eg sketch tool
    /// </summary>
    public bool AllowVertexEditingWhileSketching
    {
      get { return SettingsHelper.EditingSettings.AllowVertexEditingWhileSketching; }
      set { if (value != SettingsHelper.EditingSettings.AllowVertexEditingWhileSketching)
          SettingsHelper.EditingSettings.AllowVertexEditingWhileSketching = value; }
    }

    /// <summary>
    /// Check/set whether to show dialog confirmation before delete
    /// </summary>
    public bool ShowDeleteDialog
    {
      get { return SettingsHelper.EditingSettings.ShowDeleteDialog; }
      set { if (value != SettingsHelper.EditingSettings.ShowDeleteDialog)
          SettingsHelper.EditingSettings.ShowDeleteDialog = value; }
    }

    /// <summary>
    /// Check/set whether to allow canceling of current editing operation by moving out of stereo viewing region while stereo mode is on.
    /// </summary>
    public bool EnableStereoEscape
    {
      get { return SettingsHelper.EditingSettings.EnableStereoEscape; }
      set
      {
        if (value != SettingsHelper.EditingSettings.EnableStereoEscape)
          SettingsHelper.EditingSettings.EnableStereoEscape = value;
      }
    }

    /// <summary>
    /// Check/set whether Press &amp; Drag mode is on or if it is off use Click &amp; Click mode
    /// </summary>
    public bool DragSketch
    {
      get { return SettingsHelper.EditingSettings.DragSketch; }
      set { if (value != SettingsHelper.EditingSettings.DragSketch)
          SettingsHelper.EditingSettings.DragSketch = value; }
    }

    #endregion Sketching Tab

    #region Constraints Tab

    /// <summary>
    /// Get the fallback tools that can be used for vertex editing
    /// </summary>
    public IReadOnlyList<string> GetFallbackTools()
    {
      // The list comes straight from the stored settings. It is the set of tool names that
      // FallbackTool is expected to be chosen from.
      return SettingsHelper.EditingSettings.FallbackTools;
    }

    /// <summary>
    /// Return default fall back tool
    /// </summary>
    public string DefaultFallbackTool => SettingsHelper.EditingSettings.DefaultFallbackTool;

    /// <summary>
    /// Get/set default fall back tool for vert editing
    /// </summary>
    public string FallbackTool
    {
      get
      {
        return SettingsHelper.EditingSettings.FallbackTool;
      }
      // No check against GetFallbackTools is made here, so any string that differs from the
      // current value is written as given.
      set { if (value != SettingsHelper.EditingSettings.FallbackTool)
          SettingsHelper.EditingSettings.FallbackTool = value; }
    }

    /// <summary>
    /// Check/set whether to display dynamic constraints
    /// </summary>
    public bool ShowDynamicConstraints
    {
      get { return SettingsHelper.EditingSettings.ShowDynamicConstraints; }
      set { if (value != SettingsHelper.EditingSettings.ShowDynamicConstraints)
          SettingsHelper.EditingSettings.ShowDynamicConstraints = value; }
    }

    /// <summary>
    /// Check/set whether the deflection angle is the default direction constraint
    /// </summary>
    public bool IsDeflectionDefaultDirectionConstraint
    {
      get { return SettingsHelper.EditingSettings.IsDeflectionDefaultDirectionConstraint; }
      set { if (value != SettingsHelper.EditingSettings.IsDeflectionDefaultDirectionConstraint)
          SettingsHelper.EditingSettings.IsDeflectionDefaultDirectionConstraint = value; }
    }

    /// <summary>
    /// Check/set whether the polar angle is be default direction coordinate input
    /// </summary>
    public bool IsDirectionDefaultInputConstraint
    {
      get { return SettingsHelper.EditingSettings.IsDirectionDefaultInputConstraint; }
      set { if (value != SettingsHelper.EditingSettings.IsDirectionDefaultInputConstraint)
          SettingsHelper.EditingSettings.IsDirectionDefaultInputConstraint = value; }
    }

    /// <summary>
    /// Check/set whether to display geometric constraints
    /// </summary>
    public bool ShowGeometricConstraints
    {
      // The public name speaks of geometric constraints, but the value is stored under the
      // inference setting.
      get { return SettingsHelper.EditingSettings.ShowInference; }
      set { if (value != SettingsHelper.EditingSettings.ShowInference)
          SettingsHelper.EditingSettings.ShowInference = value; }
    }

    #endregion Constraints Tab

    #region Toolbar Tab

    /// <summary>
    /// Check/set whether the editing toolbar should be visible
    /// </summary>
    public bool ShowEditingToolbar
    {
      get { return SettingsHelper.EditingSettings.ShowToolbar; }
      set { if (value != SettingsHelper.EditingSettings.ShowToolbar)
          SettingsHelper.EditingSettings.ShowToolbar = value; }
    }

    /// <summary>
    /// Gets or sets the position of the editing toolbar.
    /// </summary>
    public ToolbarPosition ToolbarPosition
    {
      get { return SettingsHelper.EditingSettings.ToolbarPosition; }
      set
      {
        if (value != SettingsHelper.EditingSettings.ToolbarPosition)
          SettingsHelper.EditingSettings.ToolbarPosition = value;
      }
    }

    /// <summary>
    /// Gets or sets the size of the editing toolbar.
    /// </summary>
    public ToolbarSize ToolbarSize
    {
      get { return SettingsHelper.EditingSettings.ToolbarSize; }
      set { if (value != SettingsHelper.EditingSettings.ToolbarSize)
          SettingsHelper.EditingSettings.ToolbarSize = value; }
    }

    /// <summary>
    /// Check/set whether to magnify the editing toolbar when the cursor hovers over it
    /// </summary>
    public bool MagnifyToolbar
    {
      get { return SettingsHelper.EditingSettings.MagnifyToolbar; }
      set { if (value != SettingsHelper.EditingSettings.MagnifyToolbar)
          SettingsHelper.EditingSettings.MagnifyToolbar = value; }
    }

    #endregion Toolbar Tab

    #region General

    /// <summary>
    /// Check/set whether edit tab is enabled when it contains no editable layers
    /// </summary>
    public bool EnableEditingFromEditTab
    {
      get { return SettingsHelper.EditingSettings.EnableEditingFromEditTab; }
      set { if (value != SettingsHelper.EditingSettings.EnableEditingFromEditTab)
          SettingsHelper.EditingSettings.EnableEditingFromEditTab = value; }
    }

    /// <summary>
    /// Check/set whether just one workspace can be edited at once during the session.
    /// </summary>
    public bool IsSingleWorkspaceEditSession
    {
      // The stored setting is the single-workspace flag, and this option is its public name.
      get { return SettingsHelper.EditingSettings.IsSingleWorkspace; }
      set { if (value != SettingsHelper.EditingSettings.IsSingleWorkspace)
          SettingsHelper.EditingSettings.IsSingleWorkspace = value; }
    }

    /// <summary>
    /// Check/set if ArcGIS Pro will automatically save your edits
    /// </summary>
    public bool AutomaticallySaveEdits
    {
      get { return SettingsHelper.EditingSettings.AutomaticallySaveEdits; }
      set { if (value != SettingsHelper.EditingSettings.AutomaticallySaveEdits)
          SettingsHelper.EditingSettings.AutomaticallySaveEdits = value; }
    }

    /// <summary>
    /// Check/set if ArcGIS Pro will auto save if set by time or operations
    /// </summary>
    public bool AutoSaveByTime
    {
      get { return SettingsHelper.EditingSettings.AutoSaveByTime; }
      set { if (value != SettingsHelper.EditingSettings.AutoSaveByTime)
          SettingsHelper.EditingSettings.AutoSaveByTime = value; }
    }

    /// <summary>
    /// Check/set how often to save your edits automatically
    /// Value is set in minutes
    /// </summary>
    public int SaveEditsInterval
    {
      get { return SettingsHelper.EditingSettings.SaveEditsInterval; }
      set { if (value != SettingsHelper.EditingSettings.SaveEditsInterval)
        {
            // The bounds come from the stored settings on every call, not from constants, so the
            // accepted range follows whatever the settings define.
            int min = SettingsHelper.EditingSettings.MinSaveEditsInterval;
            int max = SettingsHelper.EditingSettings.MaxSaveEditsInterval;
            // An interval outside the stored range is ignored rather than rejected. The setter
            // returns without an exception and the previous interval stays in effect. For example,
            // with a range of 1 to 60 minutes, setting 0 or 61 leaves the old value.
            if (Util.IsWithinRange(value, min, max))
              SettingsHelper.EditingSettings.SaveEditsInterval = value;
          } }
    }

    /// <summary>
    /// Check/set how many editing operations to perform before auto-saving edits.
    /// </summary>
    public int SaveEditsOperations
    {
      get { return SettingsHelper.EditingSettings.SaveEditsOperations; }
      set { if (value != SettingsHelper.EditingSettings.SaveEditsOperations)
        {
            // The bounds on the operation count are read from the settings at the moment of
            // assignment.
            int min = SettingsHelper.EditingSettings.MinSaveEditsOperations;
            int max = SettingsHelper.EditingSettings.MaxSaveEditsOperations;
            // An out-of-range count is silently dropped, so callers cannot tell from the setter
            // alone whether the new value took effect. Read the property back to confirm.
            if (Util.IsWithinRange(value, min, max))
              SettingsHelper.EditingSettings.SaveEditsOperations = value;
          } }
    }

    /// <summary>
    /// Check/set if edits are to be saved when the project is saved
    /// </summary>
    public bool SaveEditsOnProjectSave
    {
      get { return SettingsHelper.EditingSettings.SaveEditsOnProjectSave; }
      set { if (value != SettingsHelper.EditingSettings.SaveEditsOnProjectSave)
          SettingsHelper.EditingSettings.SaveEditsOnProjectSave = value; }
    }

    /// <summary>
    /// Check/set whether to prompt to save edits or not
    /// </summary>
    public bool ShowSaveEditsDialog
    {
      get { return SettingsHelper.EditingSettings.ShowSaveEditsDialog; }
      set { if (value != SettingsHelper.EditingSettings.ShowSaveEditsDialog)
          SettingsHelper.EditingSettings.ShowSaveEditsDialog = value; }
    }

    /// <summary>
    /// Check/set whether to prompt before discarding edits
    /// </summary>
    public bool ShowDiscardEditsDialog
    {
      get { return SettingsHelper.EditingSettings.ShowDiscardEditsDialog; }
      set { if (value != SettingsHelper.EditingSettings.ShowDiscardEditsDialog)
          SettingsHelper.EditingSettings.ShowDiscardEditsDialog = value; }
    }

    /// <summary>
    /// Check/set if the editing tools are deactivated on Save or Discard Edits.
    /// </summary>
    public bool DeactivateToolOnSaveOrDiscard
    {
      get { return SettingsHelper.EditingSettings.DeactivateToolOnSaveOrDiscard; }
      set { if (value != SettingsHelper.EditingSettings.DeactivateToolOnSaveOrDiscard)
          SettingsHelper.EditingSettings.DeactivateToolOnSaveOrDiscard = value; }
    }

    #endregion General

    #region Editing Behavior

    /// <summary>
    /// Check/set if new layers are made editable automatically when they are added to the contents pane
    /// </summary>
    public bool NewLayersEditable
    {
      get { return SettingsHelper.EditingSettings.NewLayersEditable; }
      set { if (value != SettingsHelper.EditingSettings.NewLayersEditable)
          SettingsHelper.EditingSettings.NewLayersEditable = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [automatically follow linked features].
    /// </summary>
    /// <value><c>true</c> if [automatically follow linked features]; otherwise, <c>false</c>.</value>
    public bool AutomaticallyFollowLinkedLineFeatures
    {
      get
      {
        return SettingsHelper.EditingSettings.AutomaticallyFollowLinkedLineFeatures;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.AutomaticallyFollowLinkedLineFeatures)
          SettingsHelper.EditingSettings.AutomaticallyFollowLinkedLineFeatures = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [automatically follow linked features].
    /// </summary>
    /// <value><c>true</c> if [automatically follow linked features]; otherwise, <c>false</c>.</value>
    public bool AutomaticallyFollowLinkedPolygonFeatures
    {
      get
      {
        return SettingsHelper.EditingSettings.AutomaticallyFollowLinkedPolygonFeatures;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.AutomaticallyFollowLinkedPolygonFeatures)
          SettingsHelper.EditingSettings.AutomaticallyFollowLinkedPolygonFeatures = value;
      }
    }

    #endregion

    #region Anno/GN Editing

    #region Cartographic Annotation
    /// <summary>
    /// Check/set to use annotation properties when editing
    /// </summary>
    public bool UseAnnotationPlacementProperties
    {
      get
      {
        return SettingsHelper.EditingSettings.UseAnnotationPlacementProperties;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.UseAnnotationPlacementProperties)
          SettingsHelper.EditingSettings.UseAnnotationPlacementProperties = value;
      }
    }

    /// <summary>
    /// Check/set which placement mode to use
    /// </summary>
    public AnnotationFollowMode AnnotationFollowMode
    {
      get
      {
        return SettingsHelper.EditingSettings.AnnotationFollowMode;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.AnnotationFollowMode)
          SettingsHelper.EditingSettings.AnnotationFollowMode = value;
      }
    }

    /// <summary>
    /// Check set annotation placement mode - placement stays relative to the reference
    /// or stay in place
    /// </summary>
    public AnnotationPlacementMode AnnotationPlacementMode
    {
      get
      {
        return SettingsHelper.EditingSettings.AnnotationPlacementMode;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.AnnotationPlacementMode)
          SettingsHelper.EditingSettings.AnnotationPlacementMode = value;
      }
    }

    /// <summary>
    /// Check/set if rotation are only allowed on annotations that support it
    /// </summary>
    public bool EnableAnnoRotate
    {
      get
      {
        return SettingsHelper.EditingSettings.EnableAnnoRotate;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.EnableAnnoRotate)
          SettingsHelper.EditingSettings.EnableAnnoRotate = value;
      }
    }

    /// <summary>
    /// Check/set if resizing is only allowed on annotation that support it.
    /// </summary>
    public bool EnableAnnoResize
    {
      get
      {
        return SettingsHelper.EditingSettings.EnableAnnoResize;
      }
      set
      {
        if (value != SettingsHelper.EditingSettings.EnableAnnoResize)
          SettingsHelper.EditingSettings.EnableAnnoResize = value;
      }
    }

    #endregion
    #endregion

    #region Vertex symbols

    /// <summary>
    /// This returns the point symbol built from the XML of the default vertex symbol for the given
    /// type. The public wrapper decodes it into options.
    /// </summary>
    internal CIMPointSymbol GetDefaultVertexSymbolImpl(VertexSymbolType symbolType)
    {
      return Util.GetPointSymbol(SettingsHelper.EditingSettings.GetDefaultVertexSymbolXml(symbolType));
    }

    /// <summary>
    /// Return the default VertexSymbolOptions for the selected VertexSymbolType
    /// </summary>
    public VertexSymbolOptions GetDefaultVertexSymbolOptions(ArcGIS.Desktop.Core.VertexSymbolType symbolType)
    {
      try
      {
        // Any failure while reading or decoding the symbol is caught, and callers receive null
        // instead of an exception. Callers must handle a null result.
        return SymbolOptionsUtils.DecodePointSymbol(GetDefaultVertexSymbolImpl(symbolType), symbolType);
      }
      catch
      { }
      // This is reached only when building or decoding the symbol threw an exception.
      return null;
    }

    /// <summary>
    /// This returns the point symbol built from the XML currently stored for the given vertex type,
    /// which may differ from the default.
    /// </summary>
    internal CIMPointSymbol GetVertexSymbolImpl(VertexSymbolType symbolType)
    {
      return Util.GetPointSymbol(SettingsHelper.EditingSettings.GetVertexSymbolXml(symbolType));
    }

    /// <summary>
    /// Return the current Vertex Symbol Options for the selected VertexSymbolType
    /// </summary>
    public VertexSymbolOptions GetVertexSymbolOptions(VertexSymbolType symbolType)
    {
      try
      {
        // Failures in parsing or decoding are swallowed here, so null signals that the current
        // symbol could not be read.
        return SymbolOptionsUtils.DecodePointSymbol(GetVertexSymbolImpl(symbolType), symbolType);
      }
      catch
      { }
      return null;
    }

    /// <summary>
    /// Returns true if the symbol can be used for the specified vertex
    /// </summary>
    /// <param name="symbolType">The vertex type</param>
    /// <param name="vertexSymbol">The symbol which will be checked for suitability</param>
    /// <returns>True if symbol can be used</returns>
    public bool CanSetVertexSymbolOptions(VertexSymbolType symbolType, VertexSymbolOptions vertexSymbol)
    {
      // The same check guards SetVertexSymbolOptions, so a caller can test the options first and
      // avoid the ArgumentException.
      return SymbolOptionsUtils.CanSetVertexSymbolOptions(symbolType, vertexSymbol);
    }

    /// <summary>
    /// Set a symbol as the default vertex symbol
    /// </summary>
    /// <param name="symbolType"></param>
    /// <param name="vertexSymbol"></param>
    public void SetVertexSymbolOptions(VertexSymbolType symbolType, VertexSymbolOptions vertexSymbol)
    {
      // The thread check runs before validation, so a call from the wrong thread fails even when
      // the options themselves are valid.
      Interop.ThrowOnWrongThread();

      // Options that fail the suitability check for this vertex type are rejected with an
      // exception. Nothing is serialised or stored in that case.
      if (!CanSetVertexSymbolOptions(symbolType, vertexSymbol))
        throw new ArgumentException("Symbol options are not valid");

      // Both colours are turned into XML before the update because the settings store takes
      // colours as XML strings, not as CIM objects.
      var colorXml = XmlUtil.SerializeCartoXObject(vertexSymbol.Color);
      var outlineColorXml = XmlUtil.SerializeCartoXObject(vertexSymbol.OutlineColor);
      try
      {
        // Exceptions from the settings update are swallowed. A valid call can still leave the
        // stored symbol unchanged, with no error reported to the caller.
        SettingsHelper.EditingSettings.UpdateVertexSymbol(symbolType, vertexSymbol.MarkerType, colorXml, outlineColorXml,
          vertexSymbol.OutlineWidth, vertexSymbol.Size, vertexSymbol.AngleRotation);
      }
      catch { }
    }

    /// <summary>
    /// Check/set whether to always show editing control handles
    /// </summary>
    public bool EnableControlPoints
    {
      get
      {
        return SettingsHelper.EditingSettings.EnableControlPoints;
      }
      set
      {
        // The value is written only when it differs from the stored flag, which keeps redundant
        // writes out of the settings store.
        if (SettingsHelper.EditingSettings.EnableControlPoints != value)
          SettingsHelper.EditingSettings.EnableControlPoints = value;
      }
    }

    #endregion Vertex symbols

    #region Segment symbols

    /// <summary>
    /// Get the default segment symbol properties.
    /// </summary>
    public SegmentSymbolOptions GetDefaultSegmentSymbolOptions()
    {
      // Reading the segment settings and deserialising the colours must happen on the thread the
      // check requires. Otherwise this call throws before anything is read.
      Interop.ThrowOnWrongThread();
      var colorXml = SettingsHelper.EditingSettings.DefaultSegmentPrimaryColorXml;
      bool hasSecondaryColor = SettingsHelper.EditingSettings.DefaultSegmentHasSecondaryColor;
      var secondaryColorXml = SettingsHelper.EditingSettings.DefaultSegmentSecondaryColorXml;
      double width = SettingsHelper.EditingSettings.DefaultSegmentWidth;

      // The colours are deserialised with an "as" cast, so XML that is not a CIMColor yields a
      // null colour rather than an exception.
      return new SegmentSymbolOptions()
      {
        PrimaryColor = XmlUtil.DeserializeCIMObject(colorXml) as CIMColor,
        HasSecondaryColor = hasSecondaryColor,
        SecondaryColor = XmlUtil.DeserializeCIMObject(secondaryColorXml) as CIMColor,
        Width = width
      };
    }

    /// <summary>
    /// Gets the current segment symbol properties.
    /// </summary>
    public SegmentSymbolOptions GetSegmentSymbolOptions()
    {
      // The thread check guards the reads of the current segment settings that follow.
      Interop.ThrowOnWrongThread();
      var colorXml = SettingsHelper.EditingSettings.SegmentPrimaryColorXml;
      bool segmentHasSecondaryColor = SettingsHelper.EditingSettings.SegmentHasSecondaryColor;
      var secondaryColorXml = SettingsHelper.EditingSettings.SegmentSecondaryColorXml;
      double width = SettingsHelper.EditingSettings.SegmentWidth;

      // This mirrors the default-options method but reads the current values. A colour whose XML
      // does not deserialise to a CIMColor comes back as null.
      return new SegmentSymbolOptions()
      {
        PrimaryColor = XmlUtil.DeserializeCIMObject(colorXml) as CIMColor,
        HasSecondaryColor = segmentHasSecondaryColor,
        SecondaryColor = XmlUtil.DeserializeCIMObject(secondaryColorXml) as CIMColor,
        Width = width
      };
    }


    /// <summary>
    /// Returns True if the symbol can be used
    /// </summary>
    /// <param name="segmentSymbol">The symbol which will be checked for suitability</param>
    /// <returns></returns>
    public bool CanSetSegmentSymbolOptions(SegmentSymbolOptions segmentSymbol)
    {
      // This is the same validation that SetSegmentSymbolOptions applies before storing anything.
      return SymbolOptionsUtils.CanSetSegmentSymbolOptions(segmentSymbol);
    }

    /// <summary>
    /// Sets the current segment symbol properties.
    /// </summary>
    public void SetSegmentSymbolOptions(SegmentSymbolOptions segmentSymbol)
    {
      // The thread check comes before validation, so a wrong-thread call throws regardless of the
      // options.
      Interop.ThrowOnWrongThread();
      // Invalid options are rejected with an ArgumentException before any colour is serialised.
      if (!CanSetSegmentSymbolOptions(segmentSymbol))
        throw new ArgumentException("Symbol options are not valid");

      // The secondary colour is serialised even when the options state there is no secondary
      // colour, and it is passed to the store alongside that flag.
      var colorXml = XmlUtil.SerializeCartoXObject(segmentSymbol.PrimaryColor);
      var secondaryColorXml = XmlUtil.SerializeCartoXObject(segmentSymbol.SecondaryColor);

      try
      {
        // Errors from the store are swallowed, so a failed update leaves the previous segment
        // symbol in place without notice.
        SettingsHelper.EditingSettings.UpdateSegmentSymbol(colorXml, segmentSymbol.HasSecondaryColor,
          secondaryColorXml, segmentSymbol.Width);
      }
      catch { }
    }
    #endregion Segment symbols

    #endregion Options
  }
}
