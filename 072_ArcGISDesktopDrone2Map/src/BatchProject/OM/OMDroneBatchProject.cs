/*
 * A concrete batch project type that adds nothing to its base. Its empty constructor just runs the
 * base constructor, so all map, validation and layer-manager behavior, and the scene flag fixed at
 * false, come from MapSupportDroneBatchProject.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Base;
using ArcGIS.Desktop.Drone2Map.Base.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Elevation;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using Task = System.Threading.Tasks.Task;

namespace ArcGIS.Desktop.Drone2Map.BatchProject.OM
{
    internal class OMDroneBatchProject : MapSupportDroneBatchProject
    {
        #region constructors

        public OMDroneBatchProject()
        {
        }

        #endregion
    }
}
