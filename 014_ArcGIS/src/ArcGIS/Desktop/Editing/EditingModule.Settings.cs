/*
 * The editing options live in the user settings store, Settings.Default. Each option's getter
 * reads the stored value, and its setter passes the assignment to Save, which assigns and then
 * persists the store. Vertex symbols are stored under a key built from the symbol type; when a
 * stored value is null or empty, a square marker built from the Default* values is used instead.
 * The segment symbol's four values are used together only when a primary color has been stored;
 * otherwise all four defaults apply. GetMarkerType works backwards from a built marker: it
 * compares the marker's outline with each marker type's shape to find the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The editing options (IEditingSettingsInternal): each kept in the user's settings under its own
  /// name and saved when it is set; the vertex symbols are kept as the XML of their point symbols.
  /// </summary>
  internal sealed partial class EditingModule : IEditingSettingsInternal
  {
    /// <summary>
    /// The assignment runs before the store is saved, so the new value is persisted by the time a
    /// setter returns. UpdateSegmentSymbol passes four assignments in one action, so one Save
    /// covers all of them.
    /// </summary>
    private static void Save(Action set)
    {
      set();
      Settings.Default.Save();
    }

    /// <summary>
    /// The setters below store the value as given, with no clamping or checking. Reading a setting
    /// does not fall back to any Default* property.
    /// </summary>
    public bool EnforceAttributeValidation { get => Settings.Default.EnforceAttributeValidation; set => Save(() => Settings.Default.EnforceAttributeValidation = value); }
    public bool AutoApplyAttributes { get => Settings.Default.AutoApplyAttributes; set => Save(() => Settings.Default.AutoApplyAttributes = value); }
    public bool SelectLayerNode { get => Settings.Default.SelectLayerNode; set => Save(() => Settings.Default.SelectLayerNode = value); }
    public bool WarnOnSubtypeChange { get => Settings.Default.WarnOnSubtypeChange; set => Save(() => Settings.Default.WarnOnSubtypeChange = value); }
    public bool InitializeDefaultValuesOnSubtypeChange { get => Settings.Default.InitializeDefaultValuesOnSubtypeChange; set => Save(() => Settings.Default.InitializeDefaultValuesOnSubtypeChange = value); }
    public bool WarnOnDiscardAttributePrompt { get => Settings.Default.WarnOnDiscardAttributePrompt; set => Save(() => Settings.Default.WarnOnDiscardAttributePrompt = value); }
    public bool ApplyUncommittedAttributeEdits { get => Settings.Default.ApplyUncommittedAttributeEdits; set => Save(() => Settings.Default.ApplyUncommittedAttributeEdits = value); }
    public bool DiscardUncommittedAttributeEdits { get => Settings.Default.DiscardUncommittedAttributeEdits; set => Save(() => Settings.Default.DiscardUncommittedAttributeEdits = value); }
    public bool AllowMergeToCreateNonPlanarPolygons { get => Settings.Default.AllowMergeToCreateNonPlanarPolygons; set => Save(() => Settings.Default.AllowMergeToCreateNonPlanarPolygons = value); }
    public bool StretchGeometry { get => Settings.Default.StretchGeometry; set => Save(() => Settings.Default.StretchGeometry = value); }
    public bool StretchTopology { get => Settings.Default.StretchTopology; set => Save(() => Settings.Default.StretchTopology = value); }
    public bool WarnOnDiscardGeometryPrompt { get => Settings.Default.WarnOnDiscardGeometryPrompt; set => Save(() => Settings.Default.WarnOnDiscardGeometryPrompt = value); }
    public bool ApplyUncommittedGeometryEdits { get => Settings.Default.ApplyUncommittedGeometryEdits; set => Save(() => Settings.Default.ApplyUncommittedGeometryEdits = value); }
    public bool DiscardUncommittedGeometryEdits { get => Settings.Default.DiscardUncommittedGeometryEdits; set => Save(() => Settings.Default.DiscardUncommittedGeometryEdits = value); }
    public bool ActivateMoveAfterPaste { get => Settings.Default.ActivateMoveAfterPaste; set => Save(() => Settings.Default.ActivateMoveAfterPaste = value); }
    public bool ShowFeatureSketchSymbology { get => Settings.Default.ShowFeatureSketchSymbology; set => Save(() => Settings.Default.ShowFeatureSketchSymbology = value); }
    public bool FinishSketchOnDoubleClick { get => Settings.Default.FinishSketchOnDoubleClick; set => Save(() => Settings.Default.FinishSketchOnDoubleClick = value); }
    public bool AllowVertexEditingWhileSketching { get => Settings.Default.AllowVertexEditingWhileSketching; set => Save(() => Settings.Default.AllowVertexEditingWhileSketching = value); }
    public bool ShowDeleteDialog { get => Settings.Default.ShowDeleteDialog; set => Save(() => Settings.Default.ShowDeleteDialog = value); }
    public bool EnableStereoEscape { get => Settings.Default.EnableStereoEscape; set => Save(() => Settings.Default.EnableStereoEscape = value); }
    public bool DragSketch { get => Settings.Default.DragSketch; set => Save(() => Settings.Default.DragSketch = value); }
    public bool ShowDynamicConstraints { get => Settings.Default.ShowDynamicConstraints; set => Save(() => Settings.Default.ShowDynamicConstraints = value); }
    public bool IsDeflectionDefaultDirectionConstraint { get => Settings.Default.IsDeflectionDefaultDirectionConstraint; set => Save(() => Settings.Default.IsDeflectionDefaultDirectionConstraint = value); }
    public bool IsDirectionDefaultInputConstraint { get => Settings.Default.IsDirectionDefaultInputConstraint; set => Save(() => Settings.Default.IsDirectionDefaultInputConstraint = value); }
    public bool ShowToolbar { get => Settings.Default.ShowToolbar; set => Save(() => Settings.Default.ShowToolbar = value); }
    public ToolbarPosition ToolbarPosition { get => Settings.Default.ToolbarPosition; set => Save(() => Settings.Default.ToolbarPosition = value); }
    public ToolbarSize ToolbarSize { get => Settings.Default.ToolbarSize; set => Save(() => Settings.Default.ToolbarSize = value); }
    public bool MagnifyToolbar { get => Settings.Default.MagnifyToolbar; set => Save(() => Settings.Default.MagnifyToolbar = value); }
    public bool ShowInference { get => Settings.Default.ShowInference; set => Save(() => Settings.Default.ShowInference = value); }
    public bool EnableEditingFromEditTab { get => Settings.Default.EnableEditingFromEditTab; set => Save(() => Settings.Default.EnableEditingFromEditTab = value); }
    public bool IsSingleWorkspace { get => Settings.Default.IsSingleWorkspace; set => Save(() => Settings.Default.IsSingleWorkspace = value); }
    public bool AutomaticallySaveEdits { get => Settings.Default.AutomaticallySaveEdits; set => Save(() => Settings.Default.AutomaticallySaveEdits = value); }
    public bool AutoSaveByTime { get => Settings.Default.AutoSaveByTime; set => Save(() => Settings.Default.AutoSaveByTime = value); }
    /// <summary>
    /// The setter stores any int. MinSaveEditsInterval and MaxSaveEditsInterval are separate
    /// properties and are not applied here. The same holds for SaveEditsOperations and its bounds.
    /// </summary>
    public int SaveEditsInterval { get => Settings.Default.SaveEditsInterval; set => Save(() => Settings.Default.SaveEditsInterval = value); }
    public int SaveEditsOperations { get => Settings.Default.SaveEditsOperations; set => Save(() => Settings.Default.SaveEditsOperations = value); }
    public bool SaveEditsOnProjectSave { get => Settings.Default.SaveEditsOnProjectSave; set => Save(() => Settings.Default.SaveEditsOnProjectSave = value); }
    public bool ShowSaveEditsDialog { get => Settings.Default.ShowSaveEditsDialog; set => Save(() => Settings.Default.ShowSaveEditsDialog = value); }
    public bool ShowDiscardEditsDialog { get => Settings.Default.ShowDiscardEditsDialog; set => Save(() => Settings.Default.ShowDiscardEditsDialog = value); }
    public bool DeactivateToolOnSaveOrDiscard { get => Settings.Default.DeactivateToolOnSaveOrDiscard; set => Save(() => Settings.Default.DeactivateToolOnSaveOrDiscard = value); }
    public bool NewLayersEditable { get => Settings.Default.NewLayersEditable; set => Save(() => Settings.Default.NewLayersEditable = value); }
    /// <summary>
    /// The setter stores any string. Nothing here checks it against FallbackTools.
    /// </summary>
    public string FallbackTool { get => Settings.Default.FallbackTool; set => Save(() => Settings.Default.FallbackTool = value); }
    public bool AutomaticallyFollowLinkedLineFeatures { get => Settings.Default.AutomaticallyFollowLinkedLineFeatures; set => Save(() => Settings.Default.AutomaticallyFollowLinkedLineFeatures = value); }
    public bool AutomaticallyFollowLinkedPolygonFeatures { get => Settings.Default.AutomaticallyFollowLinkedPolygonFeatures; set => Save(() => Settings.Default.AutomaticallyFollowLinkedPolygonFeatures = value); }
    public bool UseAnnotationPlacementProperties { get => Settings.Default.UseAnnotationPlacementProperties; set => Save(() => Settings.Default.UseAnnotationPlacementProperties = value); }
    public bool EnableAnnoRotate { get => Settings.Default.EnableAnnoRotate; set => Save(() => Settings.Default.EnableAnnoRotate = value); }
    public bool EnableAnnoResize { get => Settings.Default.EnableAnnoResize; set => Save(() => Settings.Default.EnableAnnoResize = value); }
    public AnnotationFollowMode AnnotationFollowMode { get => Settings.Default.AnnotationFollowMode; set => Save(() => Settings.Default.AnnotationFollowMode = value); }
    public AnnotationPlacementMode AnnotationPlacementMode { get => Settings.Default.AnnotationPlacementMode; set => Save(() => Settings.Default.AnnotationPlacementMode = value); }
    public bool EnableControlPoints { get => Settings.Default.EnableControlPoints; set => Save(() => Settings.Default.EnableControlPoints = value); }
    public ConflictDetectionType DefineConflicts { get => Settings.Default.DefineConflicts; set => Save(() => Settings.Default.DefineConflicts = value); }
    public ConflictResolutionType ResolveConflicts { get => Settings.Default.ResolveConflicts; set => Save(() => Settings.Default.ResolveConflicts = value); }
    public bool ShowReconcileDialog { get => Settings.Default.ShowReconcileDialog; set => Save(() => Settings.Default.ShowReconcileDialog = value); }
    public bool ShowConflictsDialog { get => Settings.Default.ShowConflictsDialog; set => Save(() => Settings.Default.ShowConflictsDialog = value); }
    public bool IsTraditional { get => Settings.Default.IsTraditional; set => Save(() => Settings.Default.IsTraditional = value); }
    public bool HideAddNewRow { get => Settings.Default.HideAddNewRow; set => Save(() => Settings.Default.HideAddNewRow = value); }
    public bool ActivateMapViewAfterOperations { get => Settings.Default.ActivateMapViewAfterOperations; set => Save(() => Settings.Default.ActivateMapViewAfterOperations = value); }
    public bool AutoRefreshTableAfterChanges { get => Settings.Default.AutoRefreshTableAfterChanges; set => Save(() => Settings.Default.AutoRefreshTableAfterChanges = value); }
    public bool HonorSelectionColorOverrides { get => Settings.Default.HonorSelectionColorOverrides; set => Save(() => Settings.Default.HonorSelectionColorOverrides = value); }
    /// <summary>
    /// FontName and FontSize return exactly what is stored. DefaultFontName and DefaultFontSize are
    /// only read by callers that ask for them.
    /// </summary>
    public string FontName { get => Settings.Default.FontName; set => Save(() => Settings.Default.FontName = value); }
    public double FontSize { get => Settings.Default.FontSize; set => Save(() => Settings.Default.FontSize = value); }
    public TableRowHeightType ColumnHeaderHeightType { get => Settings.Default.ColumnHeaderHeightType; set => Save(() => Settings.Default.ColumnHeaderHeightType = value); }
    public TableRowHeightType RowHeightType { get => Settings.Default.RowHeightType; set => Save(() => Settings.Default.RowHeightType = value); }
    public bool FilterByTime { get => Settings.Default.FilterByTime; set => Save(() => Settings.Default.FilterByTime = value); }
    public bool FilterByRange { get => Settings.Default.FilterByRange; set => Save(() => Settings.Default.FilterByRange = value); }
    public bool FilterByExtent { get => Settings.Default.FilterByExtent; set => Save(() => Settings.Default.FilterByExtent = value); }

    /// <summary>
    /// These are the bounds offered for SaveEditsInterval: 1 to 60. The setter does not enforce
    /// them.
    /// </summary>
    public int MinSaveEditsInterval => 1;

    public int MaxSaveEditsInterval => 60;

    /// <summary>
    /// These are the bounds offered for SaveEditsOperations: 1 to 1000. The setter does not enforce
    /// them.
    /// </summary>
    public int MinSaveEditsOperations => 1;

    public int MaxSaveEditsOperations => 1000;

    /// <summary>The tools that vertex editing falls back to: the explore tool and the rectangle selection.</summary>
    public List<string> FallbackTools => new List<string> { DefaultFallbackTool, "esri_mapping_selectByRectangleTool" };

    /// <summary>
    /// This is also the first entry of FallbackTools. That list is rebuilt on each read, so a
    /// caller that edits it changes nothing stored.
    /// </summary>
    public string DefaultFallbackTool => "esri_mapping_exploreTool";

    /// <summary>
    /// This default and DefaultFontSize below are the table font's defaults. Nothing here uses
    /// them.
    /// </summary>
    public string DefaultFontName => "Segoe UI";

    public double DefaultFontSize => 10;

    #region Vertex and segment symbols

    /// <summary>
    /// The default vertex symbol has a green fill and a black outline 1 wide. Its size is 6, it has
    /// no rotation, and it uses the Square marker type.
    /// </summary>
    public CIMColor DefaultVertexRegularColor => ColorFactory.Instance.GreenRGB;

    public CIMColor DefaultVertexRegularOutlineColor => ColorFactory.Instance.BlackRGB;

    public double DefaultVertexOutlineWidth => 1;

    public double DefaultVertexSize => 6;

    public double DefaultVertexAngleRotation => 0;

    /// <summary>
    /// The default colors are turned into XML strings here because the builder takes its colors in
    /// that form and parses them back with CIMColor.GetColorObject.
    /// </summary>
    public string GetDefaultVertexSymbolXml(ArcGIS.Desktop.Core.VertexSymbolType symbolType) =>
      GetVertexSymbolXml(symbolType, VertexMarkerType.Square, DefaultVertexRegularColor.ToXml(), DefaultVertexRegularOutlineColor.ToXml(),
        DefaultVertexOutlineWidth, DefaultVertexSize, DefaultVertexAngleRotation);

    /// <summary>The vertex symbol the user set for the type, else the default one.</summary>
    public string GetVertexSymbolXml(ArcGIS.Desktop.Core.VertexSymbolType symbolType)
    {
      // The key is "VertexSymbol" followed by the enum member's name, read through the store's
      // indexer. A null result means nothing was set, and it falls back to the default just like
      // an empty string does.
      string xml = (string)Settings.Default[VertexSymbolSetting(symbolType)];
      // Stored XML is returned as it is, without being parsed or checked.
      return string.IsNullOrEmpty(xml) ? GetDefaultVertexSymbolXml(symbolType) : xml;
    }

    /// <summary>A point symbol of one marker of the type's shape, filled with the color, outlined and turned by the angle.</summary>
    public string GetVertexSymbolXml(ArcGIS.Desktop.Core.VertexSymbolType symbolType, VertexMarkerType markerType, string color, string outlineColor, double outlineWidth, double size, double angleRotation)
    {
      // ConstructMarker's result is cast to CIMVectorMarker, and size becomes the marker's size.
      // MarkerStyle maps the marker type to a simple marker style; types whose names match no
      // style get a circle.
      var marker = (CIMVectorMarker)SymbolFactory.Instance.ConstructMarker(CIMColor.GetColorObject(color), size, MarkerStyle(markerType));
      marker.Rotation = angleRotation;
      // The first marker graphic's symbol is cast to a polygon symbol. The next line depends on
      // that symbol already having at least one layer.
      var shapeSymbol = (CIMPolygonSymbol)marker.MarkerGraphics[0].Symbol;
      // The layer list is replaced by two layers: a new stroke with the outline color and width,
      // followed by the layer that ConstructMarker made.
      shapeSymbol.SymbolLayers = new CIMSymbolLayer[] { SymbolFactory.Instance.ConstructStroke(CIMColor.GetColorObject(outlineColor), outlineWidth), shapeSymbol.SymbolLayers[0] };
      // The marker is wrapped in a point symbol and serialized. That XML is what gets stored and
      // what GetVertexSymbolXml(type) later returns.
      return SymbolFactory.Instance.ConstructPointSymbol(marker).ToXml();
    }

    /// <summary>
    /// The symbol is built first and then stored under the type's key through Save. From then on,
    /// GetVertexSymbolXml for that type returns this XML instead of the default.
    /// </summary>
    public void UpdateVertexSymbol(ArcGIS.Desktop.Core.VertexSymbolType symbolType, VertexMarkerType markerType, string color, string outlineColor, double outlineWidth, double size, double angleRotation) =>
      Save(() => Settings.Default[VertexSymbolSetting(symbolType)] = GetVertexSymbolXml(symbolType, markerType, color, outlineColor, outlineWidth, size, angleRotation));

    /// <summary>The marker type whose shape the marker draws (a circle when none matches).</summary>
    public VertexMarkerType GetMarkerType(CIMVectorMarker vectorMaker)
    {
      // A null marker, a marker with no graphics, or a first graphic whose geometry is not a
      // polygon all give Circle.
      var shape = vectorMaker?.MarkerGraphics?.FirstOrDefault()?.Geometry as Polygon;
      if (shape == null)
        return VertexMarkerType.Circle;
      // Each marker type's shape from ConstructMarkerShape is compared in enum order, and the
      // first match wins. Several types can map to the circle style, so for a circle outline the
      // earliest of them in declaration order is returned. When nothing matches, the result is
      // Circle.
      return Enum.GetValues<VertexMarkerType>().Where(type => SameOutline(shape, SymbolFactory.Instance.ConstructMarkerShape(MarkerStyle(type))))
        .DefaultIfEmpty(VertexMarkerType.Circle).First();
    }

    // The marker types draw the simple marker shapes of their names; the text markers a circle.
    private static SimpleMarkerStyle MarkerStyle(VertexMarkerType markerType) =>
      Enum.TryParse(markerType.ToString(), true, out SimpleMarkerStyle style) ? style : SimpleMarkerStyle.Circle;

    /// <summary>
    /// The outlines match when they have the same number of points and each pair, taken in order,
    /// differs by less than 1e-6 in both X and Y. For example, (0,0) and (0.0000005,0) match. The
    /// same points starting at a different vertex do not.
    /// </summary>
    private static bool SameOutline(Polygon first, Polygon second) =>
      first.Points.Count == second.Points.Count &&
      first.Points.Zip(second.Points, (a, b) => Math.Abs(a.X - b.X) < 1e-6 && Math.Abs(a.Y - b.Y) < 1e-6).All(same => same);

    /// <summary>
    /// For a type named T, the key is "VertexSymbolT", so each type has its own slot in the store.
    /// </summary>
    private static string VertexSymbolSetting(ArcGIS.Desktop.Core.VertexSymbolType symbolType) => "VertexSymbol" + symbolType;

    /// <summary>
    /// The four segment getters all depend on IsSegmentSymbolSet. For example, with a stored width
    /// of 3 and an empty stored primary color, SegmentWidth returns 1.
    /// </summary>
    public string SegmentPrimaryColorXml => IsSegmentSymbolSet ? Settings.Default.SegmentPrimaryColorXml : DefaultSegmentPrimaryColorXml;

    public bool SegmentHasSecondaryColor => IsSegmentSymbolSet ? Settings.Default.SegmentHasSecondaryColor : DefaultSegmentHasSecondaryColor;

    public string SegmentSecondaryColorXml => IsSegmentSymbolSet ? Settings.Default.SegmentSecondaryColorXml : DefaultSegmentSecondaryColorXml;

    public double SegmentWidth => IsSegmentSymbolSet ? Settings.Default.SegmentWidth : DefaultSegmentWidth;

    // The segment symbol is the default one until the user sets one.
    private static bool IsSegmentSymbolSet => !string.IsNullOrEmpty(Settings.Default.SegmentPrimaryColorXml);

    /// <summary>
    /// All four values are assigned and then saved in one call. If primaryColor is null or empty,
    /// all four read back as their defaults afterwards, whatever was passed for the others.
    /// </summary>
    public void UpdateSegmentSymbol(string primaryColor, bool hasSecondaryColor, string secondaryColor, double width) => Save(() =>
    {
      Settings.Default.SegmentPrimaryColorXml = primaryColor;
      Settings.Default.SegmentHasSecondaryColor = hasSecondaryColor;
      Settings.Default.SegmentSecondaryColorXml = secondaryColor;
      Settings.Default.SegmentWidth = width;
    });

    /// <summary>
    /// This is the XML form of black, the same form UpdateSegmentSymbol stores.
    /// </summary>
    public string DefaultSegmentPrimaryColorXml => DefaultSegmentPrimaryColor.ToXml();

    public CIMColor DefaultSegmentPrimaryColor => ColorFactory.Instance.BlackRGB;

    /// <summary>
    /// By default the segment symbol has no secondary color. The white default below is still
    /// returned as the secondary color.
    /// </summary>
    public bool DefaultSegmentHasSecondaryColor => false;

    /// <summary>
    /// This is the XML form of white, returned by SegmentSecondaryColorXml while no segment symbol
    /// is set.
    /// </summary>
    public string DefaultSegmentSecondaryColorXml => DefaultSegmentSecondaryColor.ToXml();

    public CIMColor DefaultSegmentSecondaryColor => ColorFactory.Instance.WhiteRGB;

    /// <summary>
    /// This width is used while no segment symbol is set.
    /// </summary>
    public double DefaultSegmentWidth => 1;

    #endregion
  }
}
