namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The file dialogs of the core module, which the framework asks for (e.g. where to export the
  /// customizations); the core module implements it.
  /// </summary>
  public interface ICoreModuleFileHandler
  {
    /// <summary>Asks where to save a file; returns its path, or an empty string when the user cancels.</summary>
    string SaveFile(string title, string defaultFileName, string filter, string defaultExtension, string initialFolder);
  }
}
