namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>
    /// The member's name as lists of features show it: a subtype layer or table is named after
    /// its subtype group too ("group - subtype").
    /// </summary>
    public string GenerateMapMemberDisplayName()
    {
      MapMember group = this switch
      {
        FeatureLayer layer when layer.IsSubtypeLayer => layer.Parent as SubtypeGroupLayer,
        StandaloneTable table when table.IsSubtypeTable => table.Parent as SubtypeGroupTable,
        _ => null
      };
      return group == null ? Name : group.Name + " - " + Name;
    }
  }
}
