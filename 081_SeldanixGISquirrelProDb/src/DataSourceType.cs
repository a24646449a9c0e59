/*
 * Names the kinds of data source, with Unknown as the zero default.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum DataSourceType
    {
        Unknown = 0,
        Table = 1,
        View = 2,
        Script = 3
    }
}
