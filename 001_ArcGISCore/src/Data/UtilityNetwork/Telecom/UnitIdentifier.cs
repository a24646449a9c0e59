using System;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Identifies the unit container (a row of a network source, by global id) that telecom units
  /// belong to.
  /// </summary>
  public sealed class UnitIdentifier
  {
    public UnitIdentifier(NetworkSource networkSource, Guid globalID)
    {
      NetworkSource = networkSource;
      GlobalID = globalID;
    }

    public NetworkSource NetworkSource { get; }
    public Guid GlobalID { get; }
  }
}
