using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A geodatabase version listed in a geodatabase connection view: its name, owner, whether it is
  /// the default (as the engine's flag: 1 for the default version), whether it is chosen, and the
  /// view model that lists it.
  /// </summary>
  public class VersionClass
  {
    public string Name { get; set; }

    public string Owner { get; set; }

    public int IsDefault { get; set; }

    public bool IsSelected { get; set; }

    public ViewModelBase ParentVM { get; set; }
  }
}
