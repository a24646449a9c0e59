/*
 * License server sources, and license levels whose codes have gaps; Invalid 0 means no core
 * product.
 */
namespace ArcGIS.Desktop.Internal.Core.Licensing.Configuration
{
	enum LicenseServer
	{
		Online,
		Portal,
		Local
	}

	enum LicenseLevel
	{
		/// <summary>No core product code.</summary>
		Invalid = 0,
		Advanced = 1,
		Standard = 3,
		Basic = 11
	}
}
