using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC.Categories
{
  /// <summary>A category whose members keep their order in the map: members moved in the map move in the category too.</summary>
  public abstract class OrderedCategory : Category
  {
    internal OrderedCategory(string name, ImageSource imagePath = null, bool reorderable = true)
      : base(name, imagePath, reorderable)
    {
    }

    /// <summary>Puts each moved member of the category back at its place by the map's new order.</summary>
    internal void OnMembersMoved(Map map, NotifyBulkMoveEventArgs e)
    {
      foreach (var member in e.Moves.Select(move => move.Item).OfType<MapMember>())
      {
        if (!_members.Contains(member))
          continue;
        _members.Remove(member);
        Add(member, map);
      }
    }
  }
}
