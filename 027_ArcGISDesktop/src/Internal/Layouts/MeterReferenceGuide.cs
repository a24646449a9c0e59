/*
 * Represents a meter reference guide as a layout map surround element. The constructor picks the
 * small icon key from the guide's product specification and locks both aspect ratio and rotation.
 * The frame counts as fixed while the guide is drawn to specification. Saving as a style passes
 * the element's CIM definition through Util.CloneAsync and files it as a map surround style. A
 * static helper turns a subtype string and a size into an application image resource.
 */
using System.Windows;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
  internal class MeterReferenceGuide : MapSurround
  {
    internal MeterReferenceGuide(IElementContainer container, Layout layout, CIMMeterReferenceGuide element)
      : base(container, layout)
    {
      // Only the USTopoStandard specification gets the US National Grid icon; every other
      // specification gets the generic meter reference icon.
      if (element.ProductSpecification == MapProductSpecType.USTopoStandard)
        ImagePath = "USNationalGridReference16";
      else
        ImagePath = "MeterReference16";
      ElementType = LayoutElementType.MeterReferenceGuide;
      IsAspectRatioDisabled = true;
      IsRotationDisabled = true;
    }

    internal override bool CanSaveAsStyle =>  true;
    /// <summary>
    /// The frame is fixed only while the guide's DrawToSpecification flag is set, so toggling that
    /// flag on the CIM element changes this property.
    /// </summary>
    internal override bool HasFixedFrame => (CIMElement as CIMMeterReferenceGuide).DrawToSpecification;
    internal override string Category => Properties.Resources.CategoryMeterReferenceGuides;

    protected override Task<object> GetStyleAsync()
    {
      return Util.CloneAsync<object>(CIMElement);
    }

    protected override StyleItemType GetStyleType() => StyleItemType.MapSurround;

    internal static System.Windows.Media.ImageSource ImageUriPath(string subType, bool useSmall = false)
    {
      string resourcePath = null;
      // For example, ("USTOPO", true) gives "USNationalGridReference16" and ("TLM", false) gives
      // "MeterReference32". An unknown or null subtype leaves resourcePath null, so it falls back
      // to MapSurround16 or MapSurround32.
      if (useSmall)
      {
        switch (subType)
        {
          case "TLM": resourcePath = @"MeterReference16"; break;
          case "ICM": resourcePath = @"MeterReference16"; break;
          case "JOG": resourcePath = @"MeterReference16"; break;
          case "USTOPO": resourcePath = @"USNationalGridReference16"; break;
        }
        if (string.IsNullOrEmpty(resourcePath))
          resourcePath = @"MapSurround16";
      }
      else
      {
        switch (subType)
        {
          case "TLM": resourcePath = @"MeterReference32"; break;
          case "ICM": resourcePath = @"MeterReference32"; break;
          case "JOG": resourcePath = @"MeterReference32"; break;
          case "USTOPO": resourcePath = @"USNationalGridReference32"; break;
        }
        if (string.IsNullOrEmpty(resourcePath))
          resourcePath = @"MapSurround32";
      }
      // The `as` cast yields null when the key is missing or the resource is not an ImageSource.
      return Application.Current.Resources[resourcePath] as System.Windows.Media.ImageSource;
    }
  }
}
