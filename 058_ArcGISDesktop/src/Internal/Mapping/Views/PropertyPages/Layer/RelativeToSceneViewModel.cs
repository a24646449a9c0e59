/*
 * Elevation-mode view model that places layers relative to the scene. Setup is the base behavior
 * followed by marking itself initialized.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  class RelativeToSceneViewModel : LayerElevationModeViewModel
  {
    public RelativeToSceneViewModel() : base(ElevationViewRes.RelativeToScene, ElevationViewRes.RelativeToSceneLong, "ElevationRelativeToScene32")
    {
    }

    public override async Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      await base.Initialize(infos, reset);
      _initialized = true;
    }

    /// <summary>
    /// The initialize argument is ignored: the base ResetWhenSelected always receives false.
    /// </summary>
    internal override async Task ResetWhenSelected(bool initialize)
    {
      await base.ResetWhenSelected(false);
    }

    internal override LayerElevationType ElevationType
    {
      get { return LayerElevationType.RelativeToScene; }
    }
  }
}
