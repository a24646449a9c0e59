namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The values are powers of two without [Flags]. For example, Move | Rotate gives 5.
/// </summary>
public enum SketchModificationType
{
	Move = 1,
	Scale = 2,
	Rotate = 4,
	VertexAdd = 8,
	VertexInsert = 16,
	VertexMove = 32,
	VertexDelete = 64,
	TextEdit = 128
	,
	// The layout's vertex edit buttons' names (same values), and continuing the sketch (a flag no file numbers).
	Add = VertexAdd,
	Delete = VertexDelete,
	Continue = 256
}
