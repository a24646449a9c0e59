namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Where the inspection symbols take their orientation from: the computed heading and pitch,
    /// the images' yaw, pitch and roll, or their omega, phi and kappa.
    /// </summary>
    public enum InspectionSymbologyOrientationSourceEnum
    {
        Computed,
        YPR,
        OPK
    }
}
