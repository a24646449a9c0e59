/*
 * Four cell kinds, numbered 0 to 3 in declared order.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public enum CadModelCellType
    {
        Graphics,
        Menu,
        Point,
        Parametric
    }
}
