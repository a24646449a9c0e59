using System;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  /// <summary>
  /// A type for displaying the items in the ListBox and notifying the the VM of which CS to display.
  /// </summary>
  internal class DisplayCustomizableSettings
  {
    /// <summary>
    /// The name of the setting being displayed. This must match the name of a page in the Property Sheet for our "Extract Location" composite parser.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// A Func that will return the instance of CustomizableSettings to be edited.
    /// </summary>
    public Func<CustomizableSettings> GetCS { get; set; }
    /// <summary>
    /// instatiate a new DisplayCustomizableSettings
    /// </summary>
    /// <param name="name">The name of the setting being displayed. This must match the name of a page in the Property Sheet for our "Extract Location" composite parser.</param>
    /// <param name="getCS">A Func that will return the instance of CustomizableSettings to be edited.</param>
    public DisplayCustomizableSettings(string name, Func<CustomizableSettings> getCS)
    {
      // Name must match a page name in the property sheet, or no page is shown.
      Name = name;
      // Stored as a Func so the settings instance is fetched when it is needed, not when this item
      // is created.
      GetCS = getCS;
    }
  }
}
