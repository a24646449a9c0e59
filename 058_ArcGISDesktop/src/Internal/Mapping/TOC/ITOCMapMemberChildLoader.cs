using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Adds children of its own (charts, legend styles, ...) under a map member's node in the contents; it
  /// raises ChildrenStaleEvent when a member's children are to be loaded again.
  /// </summary>
  public interface ITOCMapMemberChildLoader
  {
    event EventHandler<ChildrenStaleEventArgs> ChildrenStaleEvent;

    Task LoadChildrenAsync(TOCMapMemberViewModel mapMemberVM);
  }

  /// <summary>The map member whose children a loader has to load again.</summary>
  public class ChildrenStaleEventArgs : EventArgs
  {
    public ChildrenStaleEventArgs(MapMember mapMember) => MapMember = mapMember;

    public MapMember MapMember { get; }
  }
}
