namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>The properties of the locator the sheet edits, shared by its pages; the page showing them is their parent.</summary>
  internal class LocProps
  {
    /// <summary>The page that shows the properties.</summary>
    public LocatorPropertyPage Parent { get; private set; }

    public void SetParent(LocatorPropertyPage parent)
    {
      Parent = parent;
    }
  }
}
