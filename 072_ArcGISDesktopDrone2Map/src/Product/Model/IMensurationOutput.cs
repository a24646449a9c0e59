/*
 * Project output that adds only its mensuration type to IProjectOutput.
 */
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model;

internal interface IMensurationOutput : IProjectOutput
{
    MensurationType MensurationType { get; }
}
