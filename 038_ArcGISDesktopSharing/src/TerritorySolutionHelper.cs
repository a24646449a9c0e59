using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Lets the territory design part open the sharing pane on its solution, which the pane shares
  /// as a web layer through TDSViewModel.
  /// </summary>
  public static class TerritorySolutionHelper
  {
    public static Task OpenSharingPane()
    {
      return SharingUtilities.OpenSharingPane(SharingType.ShareTDSUsingWebLayer);
    }
  }
}
