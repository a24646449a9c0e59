/*
 * Represents an aviation vertical scale bar as a layout element. Its frame is fixed, aspect-ratio
 * locking and rotation are disabled, and saved styles are filed under the map surround style type.
 * The static ImageUriPath gives the toolbox icon and falls back to the generic map surround icon.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows.Media;
using Application = System.Windows.Application;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
    internal class AviationVerticalScaleBar : Element
    {
        internal AviationVerticalScaleBar(IElementContainer container, Layout layout, CIMAviationVerticalScaleBar scaleBar)
          : base(container, layout)
        {            
            // The interaction flags are set in the constructor, so every instance starts with the
            // fixed-frame behaviour reported by HasFixedFrame.
            IsAspectRatioDisabled = true;

            IsRotationDisabled = true;

            ImagePath = "AviationVerticalScaleBar16";
        }


        internal override bool HasFixedFrame
        {
            get { return true; }
        }

        protected override Task<object> GetStyleAsync()
        {
            return Util.CloneAsync<object>(CIMElement);
        }

        protected override StyleItemType GetStyleType()
        {
            return StyleItemType.MapSurround;
        }

        internal override bool CanSaveAsStyle
        {
            get { return true; }
        }


        /// <summary>
        /// Looks up the 16- or 32-pixel icon and falls back to the map surround icon of the same
        /// size when that entry is missing or is not an ImageSource. The result is null if neither
        /// resolves, and Application.Current must exist.
        /// </summary>
        internal static ImageSource ImageUriPath(bool useSmall = false)
        {
            ImageSource ims = null;

            if (useSmall)
            {
                ims = Application.Current.Resources["AviationVerticalScaleBar16"] as ImageSource;
                if (ims == null)
                {
                    ims = Application.Current.Resources["MapSurround16"] as ImageSource;
                }
            }
            else
            {
                ims = Application.Current.Resources["AviationVerticalScaleBar32"] as ImageSource;
                if (ims == null)
                {
                    ims = Application.Current.Resources["MapSurround32"] as ImageSource;
                }
            }
            return ims;
        }
    }
}
