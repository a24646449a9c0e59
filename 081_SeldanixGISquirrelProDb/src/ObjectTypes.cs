/*
 * Selects whether an object lookup covers tables, views or both.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum ObjectTypes
    {
        Table = 0,
        View = 1,
        Both = 2,
    }
}
