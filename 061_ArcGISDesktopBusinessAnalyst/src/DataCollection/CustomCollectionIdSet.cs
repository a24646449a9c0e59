/*
 * Fixed collection IDs for my data, shared data and an unknown collection.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection
{
  internal static class CustomCollectionIdSet
  {
    public const string MyDataId = "MyData";
    public const string SharedDataId = "SharedData";
    public const string UnknownId = "Unknown";
  }
}
