/*
 * Holds a settable Contents instance for whatever implements it.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using ArcGIS.Desktop.Core;

	public interface IContentsHost
	{
		Contents Contents { get; set; }
	}
}
