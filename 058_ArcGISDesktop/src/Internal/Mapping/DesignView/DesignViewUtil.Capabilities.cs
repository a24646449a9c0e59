using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class DesignViewUtil
  {
    /// <summary>Whether the service behind a map member supports a capability (false without a member).</summary>
    internal static Task<bool> GetIsCapabilitySupported(MapMember member, esriServerCapability capability) =>
      MappingModule.Current.GetIsCapabilitySupported(member, capability);
  }
}
