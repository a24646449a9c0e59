/*
 * What can be paused: selection effects (0) or selection changes (1).
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum PauseTarget
{
	SelectionEffects,
	SelectionChanges
}
