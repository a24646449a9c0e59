/*
 * A plain struct of public fields that holds travel modes, attributes, sources and capability
 * flags; its fields are set and read directly, with no checks.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDGenericProperties
  {
    public string DefaultTravelModeName;
    public NDTravelMode InternalTravelMode;
    /// <summary>
    /// Copying the struct copies the array references, so all copies share the same arrays.
    /// </summary>
    public NDTravelMode[] TravelModes;
    public NDAttribute[] Attributes;
    public NDSource[] Sources;
    public bool SupportsDirections;
    public bool SupportsHierarchy;
    public bool HasAnyTimeAwareAttributes;
    public bool HasAnyTimeNeutralIgnorantAttributes;
    public NDDataSourceType DataSourceType;
  }
}
