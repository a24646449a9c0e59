namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>Whether a web service of the type takes custom parameters with its address (the services that say so).</summary>
    public static bool DoesServiceTypeSupportCustomParameters(AddDataServiceType serviceType) =>
      serviceType == AddDataServiceType.ArcGISServiceSupportsCustomParameters;
  }
}
