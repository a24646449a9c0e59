/*
 * Dock pane page choices; General is 0 and the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter;

public enum Object3DRenderingFilterDockPanePage
{
    General,
    Settings
}
