/*
 * Lets a caller ask a view to clear its password entry.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
	internal interface IPasswordView
	{
		void ClearPassword();
	}
}
