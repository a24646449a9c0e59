/*
 * Start-up modes with the explicit values 0, 1 and 2.
 */
namespace ArcGIS.Desktop.Core
{
    internal enum StartUpMode
    {
        New = 0,
        Open = 1,
        Untitled = 2,
    }
}
