/*
 * Association delete types with implicit values: cascade 0, none 1, restricted 2.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	enum AssociationDeleteType
	{
		esriAssociationDeleteCascade,
		esriAssociationDeleteNone,
		esriAssociationDeleteRestricted
	}
}
