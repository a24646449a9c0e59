/*
 * Option enums for UAV orientation input: how the orientation is supplied, the angle convention
 * and the angle unit, each numbered from zero.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    //  Constants
    //============

    internal enum esriOrientationMode
    {
        ImportGPS = 0,
        EditGPS = 1,
        ImportFrames = 2
    }

    internal enum esriOrientationAngleFormat
    {
        OPK = 0,
        POK = 1,
        RPY_FixedWing = 2,
        RPY_Rotary = 3
    }

    internal enum esriAngleUnit
    {
        Degrees = 0,
        Gons = 1,
        Radians = 2
    }
}
