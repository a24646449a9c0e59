/*
 * Association role types numbered implicitly: none 0, container 1, structure 2.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	enum AssociationRoleType
	{
		esriAssociationRoleNone,
		esriAssociationRoleContainer,
		esriAssociationRoleStructure
	}
}
