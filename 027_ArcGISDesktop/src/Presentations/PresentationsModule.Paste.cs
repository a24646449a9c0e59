namespace ArcGIS.Desktop.Presentations
{
  internal sealed partial class PresentationsModule
  {
    /// <summary>The presentation at the path, opened (and kept) when <paramref name="createIfNecessary"/> and not open yet (CIM thread).</summary>
    internal Presentation GetPresentation(string path, bool createIfNecessary) => GetPresentation(path, createIfNecessary, true);
  }
}
