using ArcGIS.Core.Data.UtilityNetwork.Trace;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a color scheme that is defined for a utility network.
  /// </summary>
  public class ColorScheme
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ColorScheme(int id, string name, IReadOnlyList<ColorSchemeGroup> groups)
    {
      // Values are stored as given; Groups may be null if the caller passes null.
      ID = id;
      Name = name;
      Groups = groups;
    }

    /// <summary>
    /// The unique identifer of the color scheme.
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// The name of the color scheme.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// A read-only list of the groups associated with the color scheme.
    /// </summary>
    public IReadOnlyList<ColorSchemeGroup> Groups { get; }
  }
}
