/*
 * Collection group kind: Default is 0, Custom is 1.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  public enum GroupType
  {
    Default,
    Custom
  }
}
