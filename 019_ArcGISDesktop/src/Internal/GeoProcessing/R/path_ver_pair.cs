using System;

namespace ArcGIS.Desktop.Internal.GeoProcessing.R
{
  /// <summary>
  /// A found R engine, package or package archive: where it is, its version (null when no version was read) and,
  /// for the package offered by the repository, the text that comes with it.
  /// </summary>
  internal sealed class path_ver_pair
  {
    public string path;
    public Version ver;
    public string info;
  }
}
