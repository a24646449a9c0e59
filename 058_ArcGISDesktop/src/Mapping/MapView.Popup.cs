using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The name of the range (of the layers' range definitions) that the view's range slider applies; null for none.</summary>
    public string ActiveRangeName { get; set; }

    /// <summary>Shows the features (object IDs by layer or table) as the view's pop-up.</summary>
    public void ShowPopup(IReadOnlyDictionary<MapMember, List<long>> features) => MapViewInternal?.ShowPopup(features);

    /// <summary>Shows the given contents in a pop-up window of the view, with the commands on each of its features.</summary>
    public void ShowCustomPopup(IList<PopupContent> popups, IEnumerable<PopupCommand> commands = null, bool includeDefaultCommands = true) =>
      MapViewInternal?.IdentifyWindowManager.ShowCustomPopup(popups, commands, includeDefaultCommands);
  }
}
