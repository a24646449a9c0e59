namespace ServiceContracts
{
  /// <summary>The kind of a network element: none, a junction or an edge.</summary>
  public enum ElementType
  {
    esriETNone = 0,
    esriETJunction = 1,
    esriETEdge = 2,
  }

  /// <summary>The status of a subnetwork in the subnetwork table, in the order of the core's circuit status (clean, dirty, invalid).</summary>
  internal enum SubnetworkStatus : short
  {
    Clean = 0,
    Dirty = 1,
    Invalid = 2,
  }
}
