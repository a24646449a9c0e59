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
	// The kinds the georeferencing and page navigation tools (007, 027) tell apart: a move of the whole sketch is its transform,
	// a change of its geometry is a set geometry; the sketch's creation, reshape, attribute update and cancelling take new numbers.
	Move = GeometryTransform,
	ChangeGeometry = SetGeometry,
	Create = 42,
	Reshape = 43,
	UpdateAttribute = 44,
	Cancel = 45,
	InsertSegmentGroup = 41
}
