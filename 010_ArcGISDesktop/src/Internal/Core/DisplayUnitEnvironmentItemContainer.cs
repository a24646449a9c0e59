using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core 
{
  /// <summary>
  /// Item container for a DisplayUnitEnvironment project item
  /// </summary>
  internal sealed class DisplayUnitEnvironmentItemContainer : ProjectItemContainer<DisplayUnitEnvironmentItem>
  {
    /// <summary>
    /// Constructs a new container for project item DisplayUnitEnvironment
    /// </summary>
    public DisplayUnitEnvironmentItemContainer()
      : base("DisplayUnitEnvironment")
    {
    }
    
    /// <summary>
    /// Creates an instance of DisplayUnitEnvironmentItem from the given name, path, container type and data
    /// </summary>
    /// <param name="name">Name to lable the item</param>
    /// <param name="path">path of the item</param>
    /// <param name="containerType">container type</param>
    /// <param name="data">Data for the item; may be null</param>
    /// <returns>instance of the item</returns>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      // The new item is added to this container before being returned, so every call registers one
      // item.
      var item = new DisplayUnitEnvironmentItem(name, path, containerType, data);
      Add(item);
      return item;
    }
  }
}
