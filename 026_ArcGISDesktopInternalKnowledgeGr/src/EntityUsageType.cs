using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Defines how to find a filtered path: How to reduce the number of a path among potentially many 
  /// origins and destinations.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum EntityUsageType
  {
    #region Values
    /// <summary>
    /// Compute the path withthis origin and this destination for any retrieved origin and destination
    /// </summary>
    [LocalizedCaption(Token = "Ffp_AnyOriginAnyDestination")] AnyOriginAnyDestination,

    /// <summary>
    /// Compute the path from this origin to every destination found
    /// </summary>
    [LocalizedCaption(Token = "Ffp_AnyOriginAllDestinations")] AnyOriginAllDestinations,

    /// <summary>
    /// Compute the path from every origin to this destination
    /// </summary>
    [LocalizedCaption(Token = "Ffp_AllOriginsAnyDestination")] AllOriginsAnyDestination,

    /// <summary>
    /// ompute forward and backward paths: from every origin to this destination and also from this 
    /// origin every destination.
    /// </summary>
    [LocalizedCaption(Token = "Ffp_AllOriginsAllDestinations")] AllOriginsAllDestinations
    #endregion
  }
}
