/*
 * Gives access to a packaging service through a single read-only property.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalPackagingServiceProvider
	{
		IPackagingService PackagingService { get; }
	}	
}
