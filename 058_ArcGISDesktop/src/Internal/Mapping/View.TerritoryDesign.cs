using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>Makes the view show the envelope (a layer's extent as Layer.QueryExtent gives it).</summary>
    public void ZoomTo(Envelope envelope)
    {
      if (envelope == null)
        return;
      ZoomTo(new EnvelopeN { XMin = envelope.XMin, YMin = envelope.YMin, XMax = envelope.XMax, YMax = envelope.YMax });
    }
  }
}
