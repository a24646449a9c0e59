namespace ArcGIS.Desktop.Drone2Map.Project
{
  //This interface makes known what methods exist on both
  //project types (below the level we would need to downcast).
  internal interface IDroneProjectCore
  {
    /// <summary>
    /// Creates the folder layout shared by both project types.
    /// </summary>
    void InitializeProjectFolders();
  }
}
