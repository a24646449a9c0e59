using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The topographic map's elevation guide bar: a map surround that draws the elevation bands of a layer
  /// (CIMTMElevationGuideBarElement), its bands, lines and text being styled as sub elements.
  /// </summary>
  internal class ElevationGuideBar : MapSurround
  {
    internal ElevationGuideBar(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      ImagePath = "ElevationGuideBar16";
      ElementType = LayoutElementType.ElevationGuideBar;
      IsAspectRatioDisabled = true;
      IsRotationDisabled = true;
    }

    internal override bool CanSaveAsStyle => true;
    internal override string Category => Internal.Layouts.Properties.Resources.CategoryElevationGuideBar;

    protected override Task<object> GetStyleAsync()
    {
      // Cloned so the saved style is detached from the element on the page.
      return Util.CloneAsync<object>(CIMElement);
    }

    protected override StyleItemType GetStyleType() => StyleItemType.MapSurround;

    /// <summary>The guide bar's icon (16 or 32 pixels), the map surround's where it has none.</summary>
    internal static System.Windows.Media.ImageSource ImageUriPath(bool useSmall = false)
    {
      var size = useSmall ? "16" : "32";
      return System.Windows.Application.Current.Resources["ElevationGuideBar" + size] as System.Windows.Media.ImageSource
        ?? System.Windows.Application.Current.Resources["MapSurround" + size] as System.Windows.Media.ImageSource;
    }
  }
}
