/*
 * Implements IDatabaseConnectionManagerDependencyContainer by passing each call, with its
 * arguments unchanged, to the static ArcGIS.Desktop.Catalog.DatabaseConnectionManager, so callers
 * can work through an interface instance instead.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog.DatabaseConnections
{
	public class DatabaseConnectionManagerDependencyContainer : IDatabaseConnectionManagerDependencyContainer
	{
		#region Database Connection Management Calls

		/// <summary>
		/// The manager's task is returned without being awaited, so its result or fault reaches the
		/// caller directly.
		/// </summary>
		public Task<IDatabaseConnectionInfoListInterop> GetConnectedUsersInfoArrayAsync(string connectionPath)
		{
			return ArcGIS.Desktop.Catalog.DatabaseConnectionManager.GetConnectedUsersInfoArrayAsync(connectionPath);
		}

		/// <summary>
		/// The session ID is passed on without any checks here.
		/// </summary>
		public Task OnDisconnectAsync(string connectionPath, int sessionID)
		{
			return ArcGIS.Desktop.Catalog.DatabaseConnectionManager.OnDisconnectAsync(connectionPath, sessionID);
		}

		#endregion Database Connection Management Calls
	}
}
