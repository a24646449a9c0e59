/*
 * Field roles for dataset string columns; Unknown is 0 and the default, and both yaw-pitch-roll
 * and omega-phi-kappa angle sets appear.
 */
namespace ArcGIS.Desktop.Drone2Map.Util
{
    internal enum DatasetStringFieldType
    {
        Unknown,

        Latitude,
        Longitude,
        AltitudeElevation,
        AcccuracyXY,
        AcccuracyZ,
        Label,
        Yaw,
        Pitch,
        Roll,
        Omega,
        Phi,
        Kappa,
        VerticalUnits,
        GeoidHeight,
        VerticalReference
    }
}
