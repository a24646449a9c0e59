/*
 * Lists six kinds of quality check, numbered 0 to 5 in declared order.
 */
namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    public enum QualityCheckTypeEnum
    {
        AverageObservations,
        CalibratedImages,
        CameraCalibration,
        CheckPoint,
        Control,
        MeanReprojectionError
    }
}
