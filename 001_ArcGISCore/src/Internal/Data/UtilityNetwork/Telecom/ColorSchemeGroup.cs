using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a group of traces that are defined for a color scheme.
  /// </summary>
  public class ColorSchemeGroup
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ColorSchemeGroup(string name, IReadOnlyList<int> capacity, IReadOnlyList<string> labels)
    {
      // Capacity and Labels are separate lists with no length check between them.
      Name = name;
      Capacity = capacity;
      Labels = labels;
    }

    /// <summary>
    /// The name of the group.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// The capacity of each trace type in the group.  This is zero (0) indexed.
    /// </summary>
    public IReadOnlyList<int> Capacity { get; }

    /// <summary>
    /// The labels of each group.  Some trace types don't have any labels, however.
    /// </summary>
    public IReadOnlyList<string> Labels { get; }
  }
}
