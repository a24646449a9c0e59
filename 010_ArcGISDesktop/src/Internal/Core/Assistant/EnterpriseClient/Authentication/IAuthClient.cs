using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.Authentication
{
	/// <summary>
	/// Supplies the bearer token for enterprise client calls.
	/// </summary>
	public interface IAuthClient
	{
		/// <summary>
		/// Asynchronously get the auth token from local portal or online.
		/// </summary>
		Task<string> GetTokenAsync();
	}
}
