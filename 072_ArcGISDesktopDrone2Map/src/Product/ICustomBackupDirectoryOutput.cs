/*
 * Lets an output name its own backup directory for a given project.
 */
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface ICustomBackupDirectoryOutput
    {
        string GetBackupDirectory(IDroneProject project);
    }
}
