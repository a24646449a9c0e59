/*
 * Enumerations for the spectral viewer. One names which miscellaneous colour slot a value refers
 * to; the other names the active mouse mode: rectangle, polygon or lasso selection, or zoom.
 */
namespace ArcGIS.Desktop.Internal.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
    public enum MiscColorType
    {
        enumMiscColorType_Selection,
        enumMiscColorType_TooltipBG,
        enumMiscColorType_TooltipText,
        enumMiscColorType_TooltipBorder,
        enumMiscColorType_Background,
        enumMiscColorType_TooltipTableRowOddBG,
    }

    public enum MouseModeType
    {
        MouseModeType_SelectByRect,
        MouseModeType_SelectByPoly,
        MouseModeType_SelectByLasso,
        MouseModeType_Zoom,
    }
}
