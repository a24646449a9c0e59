/*
 * Picks which of an action's two key bindings is meant: 0 for the first, 1 for the second.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum InputKeyIndex
{
	KeyFirst = 0,
	KeySecond
}
