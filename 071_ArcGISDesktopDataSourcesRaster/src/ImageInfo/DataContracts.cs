/*
 * Enums and a callback interface for an image information view. The Description attributes on the
 * geographic coordinate formats hold sample display text. The other types cover a lock state, the
 * side-pane view modes, and a parent that re-checks whether all of its checkboxes are selected.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
    public enum GeoFormat
    {
        [Description("50.12345 N, 60.54321 N")]
        LatLonDeg,
        [Description("50° 1' 12.34\" N, 60° 54' 32.10\" E")]
        LatLonDMS,
        [Description("UTM")]
        UTM,
        [Description("MGRS")]
        MGRS
    }

    public enum LockedStatus
    {
        Unlocked,
        Locked
    }

    internal interface ICheckboxFieldParent
    {
        void CheckIfAllSelected();
    }

    /// <summary>
    /// Possible view modes in the side-pane.
    /// </summary>
    internal enum ViewMode
    {
        Main,
        Configuration,
        LocationDetails,
    }
}
