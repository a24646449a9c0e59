/*
 * Represents a cruising altitude diagram on a layout. The constructor picks a vertical, horizontal
 * or quadrantal icon from the CIM diagram's type and sets the element type and interaction flags.
 * The style members return a clone of the CIM definition, filed as a map surround. The static
 * ImageUriPath serves the same icons from a sub-type name for callers that hold only a string, and
 * falls back to the generic map surround icon.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;
using Application = System.Windows.Application;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
    internal class CruisingAltitudeDiagram : Element
    {
        internal CruisingAltitudeDiagram(IElementContainer container, Layout layout, CIMCruisingAltitudeDiagram diagram)
          : base(container, layout)
        {
            // A diagram type outside the three cases leaves ImagePath as the base constructor set
            // it, while the remaining flags are still applied.
            switch(diagram.DiagramType)
            {
                case CruisingAltitudeDiagramType.Vertical:
                    ImagePath = "CruisingAltitudeDiagramVertical16";
                    break;
                case CruisingAltitudeDiagramType.Horizontal:
                    ImagePath = "CruisingAltitudeDiagramHorizontal16";
                    break;
                case CruisingAltitudeDiagramType.Quadrantal:
                    ImagePath = "CruisingAltitudeDiagramQuadrantal16";
                    break;
            }

            ElementType = LayoutElementType.CruisingAltitudeDiagram;

            IsAspectRatioDisabled = true;

            IsRotationDisabled = true;
        }

        /// <summary>
        /// The category comes from one localized resource and not from the diagram type, so all
        /// three sub-types share one category label.
        /// </summary>
        internal override string Category
        {
            get
            {
                return Resources.CruisingAltitudeDiagram;
            }
        }
        
        internal override bool HasFixedFrame
        {
            get { return true; }
        }

        /// <summary>
        /// The saved style is whatever Util.CloneAsync builds from the element's current CIM
        /// definition, typed as object for the base class.
        /// </summary>
        protected override Task<object> GetStyleAsync()
        {
           return Util.CloneAsync<object>(CIMElement);
        }

        protected override StyleItemType GetStyleType()
        {
            return StyleItemType.MapSurround;
        }

        /// <summary>
        /// subType must equal a case label exactly and with matching case. For example "vertical",
        /// an unknown name or null matches no case, which leaves imageResource empty so that the
        /// MapSurround16 or MapSurround32 key is used instead.
        /// </summary>
        internal static ImageSource ImageUriPath(string subType, bool useSmall = false)
        {
            string imageResource = string.Empty;

            if (useSmall)
            {
                switch (subType)
                {
                    case "Vertical":
                        {
                            imageResource = "CruisingAltitudeDiagramVertical16";
                            break;
                        }
                    case "Horizontal":
                        {
                            imageResource = "CruisingAltitudeDiagramHorizontal16";
                            break;
                        }
                    case "Quadrantal":
                        {
                            imageResource = "CruisingAltitudeDiagramQuadrantal16";
                            break;
                        }
                }
                // The fallback applies only to an unmatched sub-type; if a matched resource key
                // has no entry, no second lookup is made.
                if (string.IsNullOrEmpty(imageResource))
                {
                    imageResource = "MapSurround16";
                }
            }
            else
            {
                switch (subType)
                {
                    case "Vertical":
                        {
                            imageResource = "CruisingAltitudeDiagramVertical32";
                            break;
                        }
                    case "Horizontal":
                        {
                            imageResource = "CruisingAltitudeDiagramHorizontal32";
                            break;
                        }
                    case "Quadrantal":
                        {
                            imageResource = "CruisingAltitudeDiagramQuadrantal32";
                            break;
                        }
                }
                if (string.IsNullOrEmpty(imageResource))
                {
                    imageResource = "MapSurround32";
                }
            }

            // The as cast makes the result null when the entry is absent or is not an ImageSource;
            // Application.Current must be set for the lookup.
            return Application.Current.Resources[imageResource] as ImageSource;
        }
    }
}
