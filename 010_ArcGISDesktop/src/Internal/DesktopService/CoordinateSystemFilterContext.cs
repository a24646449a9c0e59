/*
 * Four filter choices valued 0 to 3; the default value is HorizontalGcsAndPcs.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public enum CoordinateSystemFilterContext
    {
        HorizontalGcsAndPcs,
        HorizontalGcs,
        HorizontalPcs,
        Vertical
    }
}
