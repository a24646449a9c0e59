// Stand-in for the item index engine's search manager, which the native item index provides and
// which is not rebuilt here: the server connection manager only makes one and keeps it.
namespace ESRI.ArcGIS.ItemIndex
{
  internal class ItemInfoSearchManager
  {
  }
}
