/*
 * A ribbon button whose constructor and click handler perform no action.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  internal class RemoveButton : Button
  {

    public RemoveButton()
    {
    }

    protected override void OnClick()
    {
    }

  }
}
