/*
 * Flashes the element described by the inherited NetElementInfo, then clears the cached element
 * info.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class FlashNetworkElement : NetworkElementMenuButton
  {
    protected override void OnClick()
    {
      if (NetElementInfo != null)
      {
        NetElementInfo.FlashNetworkElement();
      }
      TerminateOnClick();
    }
  }
}
