using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Management;
using ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
    //This intermediary class is needed for other 3d point cloud products (OBJ, etc.) because this class defines the NotifyPropertyChanged call for LasProductExists
    internal abstract class PointCloudSceneLayerProductModel : SceneLayerProductModel
    {
        public abstract bool LasProductExists { get; }
        protected PointCloudSceneLayerProductModel(IDroneProject project) : base(project)
        {
        }

        /// <summary>
        /// Raises the change for LasProductExists before the base refresh, so bindings on
        /// subclasses see it without each one raising it.
        /// </summary>
        public override async Task RefreshAsync()
        {
            NotifyPropertyChanged(nameof(LasProductExists));
            await base.RefreshAsync();
        }
    }
}
