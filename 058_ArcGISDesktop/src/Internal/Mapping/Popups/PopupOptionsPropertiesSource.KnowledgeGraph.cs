namespace ArcGIS.Desktop.Internal.Mapping.Popups;

public partial class PopupOptionsPropertiesSourcePropertyInfo
{
    /// <summary>
    /// Whether the property is among those the popup shows: an offered property is in until the user
    /// takes it out; the knowledge graph's popup samples skip the ones taken out.
    /// </summary>
    public bool IsSelected { get; set; } = true;
}
