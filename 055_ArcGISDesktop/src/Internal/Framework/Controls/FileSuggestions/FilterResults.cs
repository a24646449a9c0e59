namespace ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions
{
  /// <summary>Which entries of a folder the path suggestions offer.</summary>
  public enum FilterResults
  {
    /// <summary>Folders and files.</summary>
    None,
    /// <summary>Folders only (a breadcrumb that navigates folders).</summary>
    FilterForFolders,
  }
}
