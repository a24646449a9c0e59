/*
 * Marks a column as ordinary, the id column or the geometry column.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum SpecialColumn
    {
        None = 0,
        Id = 1,
        Geometry = 2
    }
}
