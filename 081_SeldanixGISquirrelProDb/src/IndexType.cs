/*
 * Classifies an index as primary key, unique or other; no member is zero.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum IndexType
    {
        PrimaryKey = 1,
        Unique = 2,
        Other = 3
    }
}
