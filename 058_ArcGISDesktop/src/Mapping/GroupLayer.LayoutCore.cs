using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class GroupLayer
  {
    /// <summary>How the group shows its sublayers (all, or one at a time), as its CIM definition holds it; call on the queued thread.</summary>
    public SublayerVisibilityMode SublayerVisibilityMode => (GetDefinition() as CIMGroupLayer)?.SublayerVisibilityMode ?? default;
  }
}
