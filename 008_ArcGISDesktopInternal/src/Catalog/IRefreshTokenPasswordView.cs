/*
 * Lets a caller ask a view to clear its refresh-token password entry.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
	internal interface IRefreshTokenPasswordView
	{
		void ClearRefreshTokenPassword();
	}
}
