using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Events
{
  public sealed partial class EditCompletedEventArgs
  {
    /// <summary>Whether the edit created features of the map member.</summary>
    public bool FeaturesCreated(MapMember mapMember) => mapMember != null && Creates != null && Creates.Contains(mapMember);
  }
}
