/*
 * Editing state of an item: untouched, modified, or the outcome of applying the edit.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum ItemEditingStatus
{
	None,
	Modified,
	ApplySuccess,
	ApplyFailed
}
