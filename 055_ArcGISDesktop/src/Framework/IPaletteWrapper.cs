namespace ArcGIS.Desktop.Framework
{
  /// <summary>A palette's wrapper: the palette shows one of its items, and running the palette runs that item.</summary>
  public interface IPaletteWrapper : IPlugInWrapper
  {
    /// <summary>The item the palette shows.</summary>
    IPlugInWrapper DefaultItem { get; }
  }
}
