/*
 * Lets a control report whether it is currently expanded.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IExpandableControl
	{
		bool IsExpanded { get; }
	}
}
