/*
 * Elevation-mode entry used when several layers are selected, labeled with the different-values
 * and multiple-layers strings and given no image. It reports no elevation type, runs the base
 * setup and then marks itself initialized.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  internal class MultipleValuesViewModel : LayerElevationModeViewModel
  {
    public MultipleValuesViewModel() : base(LayerPropertyManagerRes.DifferentValues, ElevationViewRes.MultipleLayersSelected, "")
    {
    }

    public override async Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      await base.Initialize(infos, reset);
      _initialized = true;
    }

    internal override LayerElevationType ElevationType => LayerElevationType.None;
  }
}
