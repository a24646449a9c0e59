using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The assignment of the streets join table's profile ID field of one day of the week.
	/// </summary>
	public partial class TrafficStreetsProfileIDFieldAssignmentViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
	{
		/// <summary>
		/// The schema flag of the day's profile ID field (Sunday to Saturday are bits 8 to 14).
		/// </summary>
		internal static TrafficSchemaTypeEnumFlag QueryTrafficSchemaTypeEnumFlag(DayOfWeek dayOfWeek)
		{
			return (TrafficSchemaTypeEnumFlag)((uint)TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldName_Sunday << (int)dayOfWeek);
		}
	}
}
