namespace ESRI.ArcGIS.ItemIndex
{
  internal class ItemInfoSearchManager
  {
  }
}
