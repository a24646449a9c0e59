/*
 * Declares a two-value enumeration that separates device additions from deletions. It also
 * declares an interface that converts list items between a master list and a target list, in both
 * directions.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Facility.Tools;
using ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal enum ConnectedDeviceUpdateType
	{
		Addition,
		Deletion
	}
}
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Facility.Tools
{
	internal interface IListItemConverter
	{
		Object Convert(Object masterListItem);
		Object ConvertBack(Object targetListItem);
	}
}
