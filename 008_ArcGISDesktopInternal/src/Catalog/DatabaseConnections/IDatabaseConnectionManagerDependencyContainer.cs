/*
 * Async seam that lists users connected through a connection path and disconnects one session by
 * its integer ID.
 */
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.DatabaseConnections
{
    public interface IDatabaseConnectionManagerDependencyContainer
    {
        Task<IDatabaseConnectionInfoListInterop> GetConnectedUsersInfoArrayAsync(string connectionPath);
        Task OnDisconnectAsync(string connectionPath, int sessionID);
    }
}
