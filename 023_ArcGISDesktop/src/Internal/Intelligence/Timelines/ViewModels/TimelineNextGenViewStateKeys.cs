/*
 * Names two keys, Path and Name, for a timeline view's state entries.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels
{
	internal enum TimelineNextGenViewStateKeys
	{
		Path,
		Name
	}
}
