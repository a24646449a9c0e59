/*
 * Gathers editing options into one settings surface: boolean switches, auto-save thresholds,
 * fallback tools, annotation modes, vertex and segment symbols, conflict handling and table
 * display. Most members are get-set pairs. The Default-prefixed members, the Min and Max limits
 * and the segment symbol values are read-only, so within this interface symbols change only
 * through UpdateVertexSymbol and UpdateSegmentSymbol.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	using System.Collections.Generic;
	using ArcGIS.Core.CIM;
	using ArcGIS.Core.Data;
	using ArcGIS.Desktop.Core;

	public interface IEditingSettingsInternal
	{
		bool EnforceAttributeValidation { get; set; }

		bool AutoApplyAttributes { get; set; }

		bool SelectLayerNode { get; set; }

		bool WarnOnSubtypeChange { get; set; }

		bool InitializeDefaultValuesOnSubtypeChange { get; set; }

		bool WarnOnDiscardAttributePrompt { get; set; }

		/// <summary>
		/// Apply and discard for attribute edits are two separate booleans, mirrored by the
		/// geometry pair below.
		/// </summary>
		bool ApplyUncommittedAttributeEdits { get; set; }

		bool DiscardUncommittedAttributeEdits { get; set; }

		bool AllowMergeToCreateNonPlanarPolygons { get; set; }

		bool StretchGeometry { get; set; }

		bool StretchTopology { get; set; }

		bool WarnOnDiscardGeometryPrompt { get; set; }

		bool ApplyUncommittedGeometryEdits { get; set; }

		bool DiscardUncommittedGeometryEdits { get; set; }

		bool ActivateMoveAfterPaste { get; set; }

		bool ShowFeatureSketchSymbology { get; set; }

		bool FinishSketchOnDoubleClick { get; set; }

		bool AllowVertexEditingWhileSketching { get; set; }

		bool ShowDeleteDialog { get; set; }

		bool EnableStereoEscape { get; set; }

		bool DragSketch { get; set; }

		bool ShowDynamicConstraints { get; set; }

		bool IsDeflectionDefaultDirectionConstraint { get; set; }

		bool IsDirectionDefaultInputConstraint { get; set; }

		bool ShowToolbar { get; set; }

		ToolbarPosition ToolbarPosition { get; set; }

		ToolbarSize ToolbarSize { get; set; }

		bool MagnifyToolbar { get; set; }

		bool ShowInference { get; set; }

		bool EnableEditingFromEditTab { get; set; }

		bool IsSingleWorkspace { get; set; }

		bool AutomaticallySaveEdits { get; set; }

		bool AutoSaveByTime { get; set; }

		int SaveEditsInterval { get; set; }

		int SaveEditsOperations { get; set; }

		/// <summary>
		/// These four limits are read-only: callers can read them, but only the implementation sets
		/// them.
		/// </summary>
		int MinSaveEditsInterval { get; }

		int MaxSaveEditsInterval { get; }

		int MinSaveEditsOperations { get; }

		int MaxSaveEditsOperations { get; }

		bool SaveEditsOnProjectSave { get; set; }

		bool ShowSaveEditsDialog { get; set; }

		bool ShowDiscardEditsDialog { get; set; }

		bool DeactivateToolOnSaveOrDiscard { get; set; }

		bool NewLayersEditable { get; set; }

		/// <summary>
		/// A read-only list; the chosen FallbackTool is a settable string, with DefaultFallbackTool
		/// as its read-only companion.
		/// </summary>
		List<string> FallbackTools { get; }

		string DefaultFallbackTool { get; }

		string FallbackTool { get; set; }

		bool AutomaticallyFollowLinkedLineFeatures { get; set; }

		bool AutomaticallyFollowLinkedPolygonFeatures { get; set; }

		bool UseAnnotationPlacementProperties { get; set; }

		bool EnableAnnoRotate { get; set; }

		bool EnableAnnoResize { get; set; }

		AnnotationFollowMode AnnotationFollowMode { get; set; }

		AnnotationPlacementMode AnnotationPlacementMode { get; set; }

		CIMColor DefaultVertexRegularColor { get; }

		CIMColor DefaultVertexRegularOutlineColor { get; }

		double DefaultVertexOutlineWidth { get; }

		double DefaultVertexSize { get; }

		double DefaultVertexAngleRotation { get; }

		/// <summary>
		/// Vertex symbol XML comes three ways: the default for a symbol type, the current one, or
		/// one built from explicit marker, colour, outline, size and rotation values.
		/// </summary>
		string GetDefaultVertexSymbolXml(VertexSymbolType symbolType);

		string GetVertexSymbolXml(VertexSymbolType symbolType);

		string GetVertexSymbolXml(VertexSymbolType symbolType, VertexMarkerType markerType,
			string color, string outlineColor, double outlineWidth, double size, double angleRotation);

		/// <summary>
		/// Takes the same values as the building GetVertexSymbolXml overload, in the same order,
		/// with colours passed as strings.
		/// </summary>
		void UpdateVertexSymbol(
			VertexSymbolType symbolType,
			VertexMarkerType markerType,
			string color,
			string outlineColor,
			double outlineWidth,
			double size,
			double angleRotation);

		/// <summary>
		/// Maps a CIM vector marker back to a VertexMarkerType value.
		/// </summary>
		VertexMarkerType GetMarkerType(CIMVectorMarker vectorMaker);

		bool EnableControlPoints { get; set; }

		/// <summary>
		/// The segment symbol values have getters only; UpdateSegmentSymbol sets the primary
		/// colour, the secondary-colour flag, the secondary colour and the width together.
		/// </summary>
		string SegmentPrimaryColorXml { get; }

		bool SegmentHasSecondaryColor { get; }

		string SegmentSecondaryColorXml { get; }

		double SegmentWidth { get; }

		void UpdateSegmentSymbol(string primaryColor, bool hasSecondaryColor, string secondaryColor, double width);

		/// <summary>
		/// The default segment colours come both as XML strings and as CIMColor objects.
		/// </summary>
		string DefaultSegmentPrimaryColorXml { get; }

		CIMColor DefaultSegmentPrimaryColor { get; }

		bool DefaultSegmentHasSecondaryColor { get; }

		string DefaultSegmentSecondaryColorXml { get; }

		CIMColor DefaultSegmentSecondaryColor { get; }

		double DefaultSegmentWidth { get; }

		ConflictDetectionType DefineConflicts { get; set; }

		ConflictResolutionType ResolveConflicts { get; set; }

		bool ShowReconcileDialog { get; set; }

		bool ShowConflictsDialog { get; set; }

		bool IsTraditional { get; set; }

		bool HideAddNewRow { get; set; }

		bool ActivateMapViewAfterOperations { get; set; }

		bool AutoRefreshTableAfterChanges { get; set; }

		bool HonorSelectionColorOverrides { get; set; }

		/// <summary>
		/// The default font name and size are read-only; FontName and FontSize are the settable
		/// current values.
		/// </summary>
		string DefaultFontName { get; }

		string FontName { get; set; }

		double DefaultFontSize { get; }

		double FontSize { get; set; }

		/// <summary>
		/// Header height and row height share the TableRowHeightType type.
		/// </summary>
		TableRowHeightType ColumnHeaderHeightType { get; set; }

		TableRowHeightType RowHeightType { get; set; }

		/// <summary>
		/// Three independent table filter switches: time, range and extent.
		/// </summary>
		bool FilterByTime { get; set; }

		bool FilterByRange { get; set; }

		bool FilterByExtent { get; set; }
	}
}
