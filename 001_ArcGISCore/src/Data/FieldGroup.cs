using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A named group of fields whose values are constrained together by contingent values.
  /// </summary>
  public sealed class FieldGroup
  {
    internal FieldGroup(string name, bool isEditingRestrictive, List<string> fieldNames)
    {
      Name = name;
      IsEditingRestrictive = isEditingRestrictive;
      FieldNames = fieldNames.AsReadOnly();
    }

    /// <summary>The name of the group.</summary>
    public string Name { get; }

    /// <summary>Whether edits must keep to the group's contingent values.</summary>
    public bool IsEditingRestrictive { get; }

    /// <summary>The names of the fields in the group, in order.</summary>
    public IReadOnlyList<string> FieldNames { get; }
  }
}
