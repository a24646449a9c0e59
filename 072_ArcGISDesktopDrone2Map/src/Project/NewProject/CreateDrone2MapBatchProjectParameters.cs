using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Project.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    /// <summary>
    /// What a new batch project is made of: its name, its folder and the drone projects it holds.
    /// </summary>
    internal class CreateDrone2MapBatchProjectParameters
    {
        public string ProjectName { get; set; }

        public string ProjectLocation { get; set; }

        public IList<DroneProjectDetails> Projects { get; set; } = new List<DroneProjectDetails>();
    }
}
