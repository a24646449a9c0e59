using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client
{
	/// <summary>
	/// The workflow server, its portal and the workflow item that one connection is made to. Two infos
	/// naming the same server, portal and item are the same connection.
	/// </summary>
	internal sealed class WorkflowConnectionInfo
	{
		internal WorkflowConnectionInfo(string serverUrl, string portalUrl, string itemId)
		{
			ServerUrl = serverUrl;
			PortalUrl = portalUrl;
			ItemId = itemId;
		}

		internal string ServerUrl { get; }
		internal string PortalUrl { get; }
		internal string ItemId { get; }

		public override bool Equals(object obj) => obj is WorkflowConnectionInfo o
			&& string.Equals(ServerUrl, o.ServerUrl, StringComparison.OrdinalIgnoreCase)
			&& string.Equals(PortalUrl, o.PortalUrl, StringComparison.OrdinalIgnoreCase) && ItemId == o.ItemId;

		public override int GetHashCode() => (ItemId ?? "").GetHashCode();

		public static bool operator ==(WorkflowConnectionInfo a, WorkflowConnectionInfo b) => a is null ? b is null : a.Equals(b);
		public static bool operator !=(WorkflowConnectionInfo a, WorkflowConnectionInfo b) => !(a == b);

		public override string ToString() => $"{ServerUrl} (portal {PortalUrl}, item {ItemId})";
	}

	/// <summary>Who opened the online project: a workflow step of this client, or the user from outside.</summary>
	internal enum OnlineProjectOpenType { Internal, External }

	/// <summary>Portal access for one connection: the organisation, the signed-in user and the token.</summary>
	internal interface IWorkflowPortalHelper
	{
		string OrgId { get; }
		Task Initialize();
		string GetCurrentUsername();
		string GetToken();
		bool IsValidPortal();
	}
}
