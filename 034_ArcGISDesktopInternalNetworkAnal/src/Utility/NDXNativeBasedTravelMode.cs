/*
 * One travel mode: name, type, description, impedance, time and distance attribute names,
 * restrictions, hierarchy use, and its JSON text.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal struct NDXNativeBasedTravelMode
  {
    public string Name;
    public string Type;
    public string Description;
    public string ImpedanceAttributeName;
    public string TimeAttributeName;
    public string DistanceAttributeName;
    public string[] RestrictionAttributeNames;
    public bool UseHierarchy;
    public string NativeTravelModeJSON;
  }
}
