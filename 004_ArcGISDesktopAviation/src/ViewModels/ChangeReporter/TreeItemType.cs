/*
 * Kinds of change report tree items, MapID through Session, numbered 0 to 5.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Models;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
	internal enum TreeItemType
	{
		MapID,
		Status,
		ChangeType,
		Source,
		Source_OID,
		Session
	}
}
