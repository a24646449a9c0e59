/*
 * Declares one parameterless void callback, OnPointSizeSettingsEdited, for implementers to
 * provide.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    internal interface IHasPointSizeSettings
    {
        void OnPointSizeSettingsEdited();
    }
}
