/*
 * Four model kinds, valued 0 through 3; CadModel.Type stores one.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public enum CadModelType
    {
        Design,
        Sheet,
        Extraction,
        Drawing
    };
}
