using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Models
{
  /// <summary>
  /// Makes a new statistical data collection from a feature class.
  /// </summary>
  internal class CreateSDCXModel
  {
    /// <summary>
    /// Builds the collection of the feature class's fields for the dataset, writes it to the path
    /// and adds it to the project. Runs on the CIM thread.
    /// </summary>
    public SDCX Create(string sourcePath, string datasetId, string sdcxPath, string name)
    {
      var sdcx = SDCXFactory.CreateSDCXByFeatureClass(sourcePath, datasetId, sdcxPath, name);
      sdcx.Save();
      sdcx.AddToProject();
      return sdcx;
    }
  }
}
