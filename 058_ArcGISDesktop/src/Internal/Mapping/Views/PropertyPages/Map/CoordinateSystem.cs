using System;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
  /// <summary>
  /// A coordinate system as the transformation pages show it: its name, the name shown for it, and the
  /// well-known id and text that the datum transformation queries take. Two are equal when their id and text are.
  /// </summary>
  public class CoordinateSystem : IEquatable<CoordinateSystem>
  {
    public CoordinateSystem(string name, int wkid, string wkt) : this(name, name, wkid, wkt) { }

    public CoordinateSystem(string name, string displayName, int wkid, string wkt)
    {
      Name = name;
      DisplayName = displayName ?? name;
      Wkid = wkid;
      Wkt = wkt;
    }

    public string Name { get; }
    public string DisplayName { get; }
    public int Wkid { get; }
    public string Wkt { get; }

    public bool Equals(CoordinateSystem other) =>
      other != null && Wkid == other.Wkid && string.Equals(Wkt ?? "", other.Wkt ?? "", StringComparison.Ordinal);

    public override bool Equals(object obj) => Equals(obj as CoordinateSystem);

    public override int GetHashCode() => HashCode.Combine(Wkid, Wkt ?? "");

    public override string ToString() => DisplayName;
  }
}
