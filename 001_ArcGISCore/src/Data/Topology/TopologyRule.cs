/*
 * Two immutable records of a topology: a rule tying an origin class and subtype to a destination
 * class and subtype, and an error or exception raised against a rule. Internal constructors set
 * every value once, and get-only properties expose them.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Topology
{
  /// <summary>
  /// A rule of a topology: how features of an origin class (and subtype) must relate to those
  /// of a destination class.
  /// </summary>
  public sealed class TopologyRule
  {
    /// <summary>
    /// Only code in this assembly creates rules. Arguments are stored as given, with no null or
    /// range checks, so either subtype may be null if passed null.
    /// </summary>
    internal TopologyRule(int id, TopologyRuleType ruleType, string originClass, Subtype originSubtype, string destinationClass, Subtype destinationSubtype)
    {
      ID = id;
      RuleType = ruleType;
      OriginClass = originClass;
      OriginSubtype = originSubtype;
      DestinationClass = destinationClass;
      DestinationSubtype = destinationSubtype;
    }

    public int ID { get; }
    public TopologyRuleType RuleType { get; }
    public string OriginClass { get; }
    public Subtype OriginSubtype { get; }
    public string DestinationClass { get; }
    public Subtype DestinationSubtype { get; }
  }

  /// <summary>
  /// A place where features break a topology rule, or an exception to it.
  /// </summary>
  public sealed class TopologyError
  {
    /// <summary>
    /// Every argument is copied into its get-only property unchanged. Shape is not validated and
    /// may be null.
    /// </summary>
    internal TopologyError(long id, int originClassID, string originClassName, long originObjectID, int destinationClassID,
      string destinationClassName, long destinationObjectID, TopologyRuleType ruleType, bool isException, Geometry.Geometry shape, int ruleID)
    {
      ID = id;
      OriginClassID = originClassID;
      OriginClassName = originClassName;
      OriginObjectID = originObjectID;
      DestinationClassID = destinationClassID;
      DestinationClassName = destinationClassName;
      DestinationObjectID = destinationObjectID;
      RuleType = ruleType;
      IsException = isException;
      Shape = shape;
      RuleID = ruleID;
    }

    public long ID { get; }
    public int OriginClassID { get; }
    public string OriginClassName { get; }
    public long OriginObjectID { get; }
    public int DestinationClassID { get; }
    public string DestinationClassName { get; }
    public long DestinationObjectID { get; }
    public TopologyRuleType RuleType { get; }
    /// <summary>
    /// Tells whether this record marks a rule violation or an exception to the rule.
    /// </summary>
    public bool IsException { get; }
    public Geometry.Geometry Shape { get; }
    public int RuleID { get; }
  }
}
