namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// NoChange is the last value, 6, rather than 0, so a default value reads as UndoPush.
/// </summary>
public enum SketchOperationStackChangeType
{
	// The changes that the editing sketch event handler (014) tells apart, numbered below UndoPush so that the others keep their values.
	Clear = -5,
	Redo,
	Reset,
	OneClick,
	Undo,
	UndoPush,
	UndoPop,
	UndoClear,
	RedoPush,
	RedoPop,
	RedoClear,
	NoChange
	,
	// The inline edit tool's names of another version (numbers no file gives): an operation done in part or in
	// whole, a redo or an undo that succeeded.
	DoPartial = 100,
	DoSucceeded = 101,
	RedoSucceeded = 102,
	UndoSucceeded = 103
}
