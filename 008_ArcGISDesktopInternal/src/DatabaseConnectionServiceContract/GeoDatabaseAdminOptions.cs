/*
 * Two implicitly numbered options: CONNECTIONS is 0 and LOCKS is 1.
 */
namespace ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract
{
    public enum GeoDatabaseAdminOptions 
    { 
        CONNECTIONS,
        LOCKS
    }
}
