using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>
	/// Who may see a portal item or a portal: its access value as the portal writes it
	/// ("private", "org", "shared", "public").
	/// </summary>
	public enum PortalAccess
	{
		[EnumMember(Value = "private")]
		Private,

		[EnumMember(Value = "org")]
		Organization,

		[EnumMember(Value = "shared")]
		Shared,

		[EnumMember(Value = "public")]
		Public
	}
}
