/*
 * Adds a RenameAsync overload that forwards to the member's own RenameAsync, passing null as its
 * second argument.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static class InternalMapMemberExtensions
  {
    /// <summary>Renames the member without reporting progress.</summary>
    public static Task RenameAsync(this IInternalMapMember mapMember, string newName) => mapMember.RenameAsync(newName, null);
  }
}
