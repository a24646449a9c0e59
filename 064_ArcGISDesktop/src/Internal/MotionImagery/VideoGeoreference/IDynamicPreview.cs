/*
 * Internal hooks that hand over an activated map point select tool or a static sensor model.
 */
using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference
{
  interface IMapPointReceiver
  {
    internal void OnMapPointSelectToolActivate(MapPointSelectTool tool);
  }

  interface IDynamicPreview : IDisposable
  {
    internal void SetModel(StaticSensorModel model);
  }
}
