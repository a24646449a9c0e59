namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// NoChange is the last value, 6, rather than 0, so a default value reads as UndoPush.
/// </summary>
public enum SketchOperationStackChangeType
{
	UndoPush,
	UndoPop,
	UndoClear,
	RedoPush,
	RedoPop,
	RedoClear,
	NoChange
}
