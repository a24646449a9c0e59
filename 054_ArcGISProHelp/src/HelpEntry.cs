namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// An add-in's help package: the path of its table of contents script, merged after the root one.
  /// </summary>
  internal class HelpEntry
  {
    internal string Path { get; set; }
  }
}
