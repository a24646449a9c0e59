using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The layer type may stay Unknown until the dataset or service is connected.
  /// </summary>
  public interface ISceneLayerInfo
	{
		/// <summary>
		/// The SceneLayerDataSourceType of the connection.
		/// </summary>
		/// <seealso cref="ArcGIS.Desktop.Mapping.SceneLayerDataSourceType"/>
		/// <returns>The data source type of this layer</returns>
		SceneLayerDataSourceType GetDataSourceType();

		/// <summary>
		/// This method returns the both the service type and more specific specialization (2D point, 3D object, etc.).
		/// We know the specific specialization only when the dataset/service is connected in Pro.
		/// </summary>
		/// <returns>The dataset or service type of layer</returns>
		esriSceneServiceLayerType SceneServiceLayerType { get; }

		/// <summary>
		/// Returns connectivity properties for scene layer.
		/// </summary>
		/// <returns>Connectivity to data source</returns>
		CIMDataConnection GetDataConnection();
	}

  /// <summary>
  /// Dataset or service type 
  /// </summary>
  public enum esriSceneServiceLayerType
  {
	  /// <summary>
	  /// Unknown is 0, so a default-initialised value reads as Unknown.
	  /// </summary>
	  Unknown = 0,
	  IntegratedMesh = 1,
	  Point = 2,
	  Object3D = 3,
	  PointCloud = 4,
	  Building = 5,
	  BuildingDiscipline = 6,
    /// <summary>
    /// Values are explicit, so adding members must not renumber existing ones.
    /// </summary>
    Voxel = 7
  }
}
