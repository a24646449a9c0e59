/*
 * Represents a slope guide as a layout map surround element. It can be resized freely and rotated,
 * and its frame is always fixed whatever the CIM settings are. Saving as a style files it as a map
 * surround style from Util.CloneAsync of its CIM element. A static helper returns the slope guide
 * icon at 16 or 32 size.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;

using ServiceContracts;
using System.Windows;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
  internal class SlopeGuide : MapSurround
  {
    internal SlopeGuide(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      ImagePath = "SlopeGuide16";
      ElementType = LayoutElementType.SlopeGuide;
      // Unlike the meter reference guide and the topo north arrow, this element lets both aspect
      // ratio and rotation change.
      IsAspectRatioDisabled = false;
      IsRotationDisabled = false;
    }

    internal override bool CanSaveAsStyle =>  true;
    internal override bool HasFixedFrame => true;
    internal override string Category => Properties.Resources.CategorySlopeGuide;
    protected override Task<object> GetStyleAsync()
    {
      return Util.CloneAsync<object>(CIMElement);
    }
			
    protected override StyleItemType GetStyleType() => StyleItemType.MapSurround;

    internal static System.Windows.Media.ImageSource ImageUriPath(bool useSmall = false)
    {
      System.Windows.Media.ImageSource imgSource = null;
      if (useSmall)
      {
        imgSource = Application.Current.Resources["SlopeGuide16"] as System.Windows.Media.ImageSource;
        // The fallback depends on the resource lookup itself, not on a subtype. If "SlopeGuide16"
        // is absent or not an ImageSource, MapSurround16 is tried, and that can also come back
        // null.
        if (imgSource == null)
          imgSource = Application.Current.Resources["MapSurround16"] as System.Windows.Media.ImageSource;
      }
      else
      {
        imgSource = Application.Current.Resources["SlopeGuide32"] as System.Windows.Media.ImageSource;
        if (imgSource == null)
          imgSource = Application.Current.Resources["MapSurround32"] as System.Windows.Media.ImageSource;
      }
      return imgSource;
    }
  }
}
