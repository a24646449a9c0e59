using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>
	/// How a portal is set up: its portalMode value as the portal writes it.
	/// </summary>
	public enum PortalMode
	{
		[EnumMember(Value = "arcGISOnline")]
		ArcGISOnline,

		[EnumMember(Value = "multiTenantOrganization")]
		MultiTenantOrganization,

		[EnumMember(Value = "multiTenantStandaloneServer")]
		MultiTenantStandaloneServer,

		[EnumMember(Value = "multiTenantStandaloneHostedServer")]
		MultiTenantStandaloneHostedServer,

		[EnumMember(Value = "singleTenantOrganization")]
		SingleTenantOrganization
	}
}
