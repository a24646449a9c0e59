namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
  /// <summary>
  /// A color profile offered on the color management page: its name, the file it is read from, and whether it
  /// is installed (a presentation's stored profile that is not installed is listed with an empty path).
  /// </summary>
  internal class ColorProfile
  {
    public ColorProfile(string name, string path, bool isInstalled)
    {
      Name = name;
      Path = path;
      IsInstalled = isInstalled;
    }

    public string Name { get; }

    public string Path { get; }

    public bool IsInstalled { get; }

    public override string ToString() => Name;
  }
}
