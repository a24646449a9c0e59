using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that runs only at the license levels it names.
    /// </summary>
    internal interface ILicensedTask : IOMProcessingTask
    {
        IReadOnlyList<Drone2MapLicenseLevelEnum> SupportedLicenseLevels { get; }
    }
}
