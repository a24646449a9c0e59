namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Items wrapper used for attribute sets.
  /// </summary>
  public class AttributeSetItemsWrapper : ItemsWrapper
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AttributeSetItemsWrapper"/> class.
    /// </summary>
    public AttributeSetItemsWrapper()
    {
    }
  }
}
