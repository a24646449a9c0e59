using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// One allowed combination of values of the fields of a field group (a contingent value), for
  /// a subtype or for all.
  /// </summary>
  public sealed class Contingency
  {
    internal Contingency(int id, FieldGroup fieldGroup, bool isEditingRestrictive, Subtype subtype, Dictionary<string, ContingentValue> fieldNameToContingentValue)
    {
      ID = id;
      FieldGroup = fieldGroup;
      IsEditingRestrictive = isEditingRestrictive;
      Subtype = subtype;
      FieldValues = fieldNameToContingentValue;
    }

    /// <summary>The id of the contingency.</summary>
    public int ID { get; }

    /// <summary>The field group the contingency is for.</summary>
    public FieldGroup FieldGroup { get; }

    /// <summary>Whether edits must keep to the contingency.</summary>
    public bool IsEditingRestrictive { get; }

    /// <summary>The subtype the contingency applies to, or null.</summary>
    public Subtype Subtype { get; }

    /// <summary>The allowed value of each field of the group, by field name.</summary>
    public IReadOnlyDictionary<string, ContingentValue> FieldValues { get; }
  }

  /// <summary>
  /// The contingencies a row matches and those it violates.
  /// </summary>
  public sealed class ContingencyValidationResult
  {
    internal ContingencyValidationResult(IReadOnlyList<Contingency> matches, IReadOnlyList<ContingencyViolation> violations)
    {
      Matches = matches;
      Violations = violations;
    }

    public IReadOnlyList<Contingency> Matches { get; }
    public IReadOnlyList<ContingencyViolation> Violations { get; }
  }

  /// <summary>A contingency a row violates.</summary>
  public sealed class ContingencyViolation
  {
    internal ContingencyViolation(Contingency contingency)
    {
      Contingency = contingency;
    }

    public Contingency Contingency { get; }
  }

  /// <summary>The value a field may have in a contingency.</summary>
  public abstract class ContingentValue
  {
  }

  /// <summary>Any value.</summary>
  public sealed class ContingentAnyValue : ContingentValue
  {
  }

  /// <summary>Null.</summary>
  public sealed class ContingentNullValue : ContingentValue
  {
  }

  /// <summary>One code of the field's coded value domain.</summary>
  public sealed class ContingentCodedValue : ContingentValue
  {
    internal ContingentCodedValue(object codedValue, string name)
    {
      CodedValue = codedValue;
      Name = name;
    }

    public object CodedValue { get; }
    public string Name { get; }
  }

  /// <summary>A range of the field's values.</summary>
  public sealed class ContingentRangeValue : ContingentValue
  {
    internal ContingentRangeValue(double minValue, double maxValue)
    {
      MinValue = minValue;
      MaxValue = maxValue;
    }

    public double MinValue { get; }
    public double MaxValue { get; }
  }
}
