namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// StartSketch through StartMoveAnchor count implicitly up to 35. Values 36 and 37 are unused
/// before the explicit run that begins at 38.
/// </summary>
public enum SketchOperationType
{
	None,
	StartSketch,
	FinishSketch,
	ClearSketch,
	LoadSymbol,
	LoadGeometry,
	LoadMultipatch,
	ChangeModificationType,
	MultipatchTransform,
	GeometryTransform,
	Extrusion,
	SymbolSize,
	SymbolRotation,
	AddVertex,
	InsertVertex,
	MoveVertices,
	RemoveVertices,
	SetGeometry,
	ReverseOrientation,
	GraphicScale,
	LoadGraphic,
	LoadSelection,
	SelectVertices,
	ReplaceVertices,
	MoveAnchor,
	InsertSegments,
	FinishPart,
	ZOffset,
	MoveSegmentCurve,
	ChangeSegmentType,
	MoveVertexControl,
	UpdateFormattedText,
	StartTextSketch,
	ReplaceVertexZs,
	UpdateSelection,
	StartMoveAnchor,
	/// <summary>
	/// From this point the values are explicit, so new members should take 42 or higher.
	/// </summary>
	ModifyDimension = 38,
	UpdateVertexElevation = 39,
	SplitPlane = 40,
	InsertSegmentGroup = 41
}
