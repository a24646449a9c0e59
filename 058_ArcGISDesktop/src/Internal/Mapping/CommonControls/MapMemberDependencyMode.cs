using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// For use in the CIM Dependency Check Ok validation routine: <see cref="DependencyChecker.IsOk(ArcGIS.Core.CIM.CIMObject, string, string, MapMemberDependencyMode)"/>
  /// </summary>
  internal enum MapMemberDependencyMode
  {
    /// <summary>
    /// The mode when combining a <see cref="ArcGIS.Desktop.Mapping.Map"/> or <see cref="ArcGIS.Desktop.Mapping.Layer"/>
    /// with the CIM object.
    /// </summary>
    MapMember,
    /// <summary>
    /// The mode when simply combining the CIM object from <see cref="ArcGIS.Core.CIM.CIMDependency"/>'s like pen reference styles and simple symbol reference styles
    /// </summary>
    NonMapMember,
  }
}
