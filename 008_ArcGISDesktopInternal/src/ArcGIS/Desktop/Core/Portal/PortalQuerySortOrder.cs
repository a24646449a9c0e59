using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>The order of a portal query's results, written in the query as the portal spells it.</summary>
	public enum PortalQuerySortOrder
	{
		[EnumMember(Value = "asc")]
		Ascending,
		[EnumMember(Value = "desc")]
		Descending
	}
}
