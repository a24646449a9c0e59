using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// A function a trace computes over the network attribute of the elements it reaches (a sum,
  /// a count, a minimum...), optionally only where a condition holds, and optionally written to
  /// a field of the subnetwork.
  /// </summary>
  public abstract class Function
  {
    private protected Function(TraceFunctionType traceFunctionType, NetworkAttribute networkAttribute, Condition condition)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(networkAttribute, nameof(networkAttribute));
      TraceFunctionType = traceFunctionType;
      NetworkAttribute = networkAttribute;
      Condition = condition;
    }

    /// <summary>The kind of function.</summary>
    internal TraceFunctionType TraceFunctionType { get; }

    /// <summary>The network attribute the function is computed over.</summary>
    public NetworkAttribute NetworkAttribute { get; }

    /// <summary>The condition the elements must meet to count, or null.</summary>
    public Condition Condition { get; }

    /// <summary>The subnetwork field the result is kept in when the subnetwork is updated, or null.</summary>
    public Field PersistedField { get; private set; }

    internal void SetPersistedFieldForSummary(Field persistedField)
    {
      PersistedField = persistedField;
    }

    public override string ToString()
    {
      return TraceFunctionType + "(" + NetworkAttribute?.Name + ")";
    }
  }

  /// <summary>The sum of the attribute.</summary>
  public sealed class Add : Function
  {
    public Add(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Add, networkAttribute, condition) { }
  }

  /// <summary>The average of the attribute.</summary>
  public sealed class Average : Function
  {
    public Average(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Average, networkAttribute, condition) { }
  }

  /// <summary>The number of elements.</summary>
  public sealed class Count : Function
  {
    public Count(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Count, networkAttribute, condition) { }
  }

  /// <summary>The largest value of the attribute.</summary>
  public sealed class Max : Function
  {
    public Max(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Max, networkAttribute, condition) { }
  }

  /// <summary>The smallest value of the attribute.</summary>
  public sealed class Min : Function
  {
    public Min(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Min, networkAttribute, condition) { }
  }

  /// <summary>The attribute of the start subtracted by those of the other elements.</summary>
  public sealed class Subtract : Function
  {
    public Subtract(NetworkAttribute networkAttribute, Condition condition = null) : base(TraceFunctionType.Subtract, networkAttribute, condition) { }
  }
}
