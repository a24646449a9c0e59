/*
 * Declares one check that reports whether a given child object is unique.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalChildUniqueHelper
	{
		bool IsChildUnique(object child);
	}
}
