/*
 * Holds an immutable pair of optional first and last unit numbers together with an object ID and a
 * global ID. The parameterless and two-argument constructors set the IDs to -1 and an empty
 * string, so only the four-argument constructor takes them from the caller.
 */
namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Telecom Unit Values contain the telecom-specific unit numbers, for a feature or objects in the network.
  /// </summary>
  internal readonly struct TelecomUnitValues
  {
    public TelecomUnitValues()
    {
      // TelecomUtil returns this all-null, unidentified value when no row matches the requested
      // global ID.
      this.FirstUnit = null;
      this.LastUnit = null;
      this.ObjectID = -1;
      this.GlobalID = string.Empty;
    }

    public TelecomUnitValues(short? firstUnit, short? lastUnit, long objectID, string globalID)
    {
      this.FirstUnit = firstUnit;
      this.LastUnit = lastUnit;
      this.ObjectID = objectID;
      this.GlobalID = globalID;
    }

    public TelecomUnitValues(short? firstUnit, short? lastUnit)
    {
      this.FirstUnit = firstUnit;
      this.LastUnit = lastUnit;
      this.ObjectID = -1;
      this.GlobalID = string.Empty;
    }

    internal short? FirstUnit { get; }
    internal short? LastUnit { get; }
    internal long ObjectID { get; }
    internal string GlobalID { get; }
  }
}
