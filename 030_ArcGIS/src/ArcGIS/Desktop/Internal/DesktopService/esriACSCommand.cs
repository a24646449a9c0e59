/*
 * Lists the commands sent to ExecuteACSCommand, which cross as the integers 0 to 3 in declaration
 * order.
 */
using System.ComponentModel;
using System.Security;

namespace ArcGIS.Desktop.Internal.DesktopService
{
[EditorBrowsable(EditorBrowsableState.Never)]
internal enum esriACSCommand
{
	GetProps,
	OnPropsChanged,
	SaveToFile,
	GetCloudStoresJSON
}
}
