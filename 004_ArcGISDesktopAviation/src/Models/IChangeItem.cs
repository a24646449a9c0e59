/*
 * Contract exposing a change type that may be null.
 */
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IChangeItem
	{
		CR_ChangeType? ChangeType { get; }
	}
}
