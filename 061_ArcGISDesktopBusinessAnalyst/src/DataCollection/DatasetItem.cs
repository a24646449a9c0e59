namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  /// <summary>
  /// A local dataset installed for the analyst, known by its dataset ID (e.g. "USA_ESRI_2024").
  /// </summary>
  internal class DatasetItem
  {
    public DatasetItem(string datasetId)
    {
      DatasetID = datasetId;
    }

    public string DatasetID { get; }
  }
}
