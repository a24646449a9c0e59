using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Events
{
  public sealed partial class EditCompletedEventArgs
  {
    /// <summary>The event token of the edit operation that completed (its EventToken); null for saves, discards, undos and redos.</summary>
    public object EventToken { get; init; }

    /// <summary>Whether the edit created, changed or deleted features of the map member.</summary>
    public bool MapMemberChanged(MapMember mapMember) =>
      Creates?.Contains(mapMember) == true || Modifies?.Contains(mapMember) == true || Deletes?.Contains(mapMember) == true;
  }
}
