/*
 * Declares the data contract for one directions item, along with enums for a task's type, its
 * stage and the severity of its result.
 */
using System.Runtime.Serialization;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// The DataMember names are the serialized keys. Deserializing fails when ID, DirectionType or
  /// DisplayText is missing. An optional member that is absent keeps its default: null for the
  /// nullable doubles, and 0 for the longs and for arrivalTimeUTCOffset.
  /// </summary>
  [DataContract]
  internal struct NADirectionsItem
  {
    [DataMember(Name = "ID", IsRequired = true)]
    internal int id;
    [DataMember(Name = "ParentID", IsRequired = false)]
    internal int parentID;
    [DataMember(Name = "DirectionType", IsRequired = true)]
    internal int directionType;
    [DataMember(Name = "DisplayText", IsRequired = true)]
    internal string text;
    [DataMember(Name = "Meters", IsRequired = false)]
    internal double? meters;
    [DataMember(Name = "Minutes", IsRequired = false)]
    internal double? minutes;
    [DataMember(Name = "ArrivalTime", IsRequired = false)]
    internal long arrivalTime;
    [DataMember(Name = "ArrivalUTCOffset", IsRequired = false)]
    internal double arrivalTimeUTCOffset;
    [DataMember(Name = "WaitMinutes", IsRequired = false)]
    internal double? waitMinutes;
    [DataMember(Name = "ServiceMinutes", IsRequired = false)]
    internal double? serviceMinutes;
    [DataMember(Name = "ViolationMinutes", IsRequired = false)]
    internal double? violationMinutes;
    [DataMember(Name = "TimeWindowStart", IsRequired = false)]
    internal long timeWindowStart;
    [DataMember(Name = "TimeWindowEnd", IsRequired = false)]
    internal long timeWindowEnd;
  }

  /// <summary>
  /// Each of these enums counts from None = 0 in declaration order, so an uninitialized value reads
  /// as None.
  /// </summary>
  internal enum NATaskType
  {
    None,
    MakeNewNALayer,
    LoadLocations,
    Solve,
  }

  internal enum NAStageType
  {
    None,
    Queued,
    Started,
    Finished,
  }

  internal enum NAResultSeverityType
  {
    None,
    Success,
    Warning,
    Error,
    Abort,
  }
}
