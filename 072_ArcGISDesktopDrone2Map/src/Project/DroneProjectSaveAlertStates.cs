/*
 * Single-member enum, so InitialStep is its only and default value.
 */
namespace ArcGIS.Desktop.Drone2Map.Project;

internal enum DroneProjectSaveAlertStates
{
    InitialStep
}
