/*
 * Lists the database kinds; Unknown is -1, so a zero value means MssqlSpatial rather than unset.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum DatabaseType
    {
        Unknown = -1,
        MssqlSpatial = 0,
        MssqlNonSpatial = 1,
        Oracle = 2,
        PostGis = 3,
        DB2 = 4,
        Informix = 5,
    }
}
