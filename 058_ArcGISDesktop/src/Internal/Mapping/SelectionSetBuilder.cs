using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Builds a selection set of a map one selected object ID at a time.</summary>
  public partial class SelectionSetBuilder
  {
    private readonly MapMemberIDSetBuilder _ids;

    public SelectionSetBuilder() : this(null) { }

    public SelectionSetBuilder(Map map)
    {
      _ids = new MapMemberIDSetBuilder(new MapMemberIDSetInternal(map));
    }

    public void Add(MapMember member, long oid) => _ids.Add(member, oid);

    public SelectionSet ToPublicSelectionSet() => new SelectionSet(_ids.ToMapMemberIDSet());
  }
}
