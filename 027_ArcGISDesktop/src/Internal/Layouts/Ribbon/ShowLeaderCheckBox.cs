/*
 * Adds or removes leaders and callouts on selected text elements from a ribbon button. OnUpdate
 * enables the button only when every selected element lies in the same container, and reads the
 * leader state from the text elements. A click first queries the element placements, then runs a
 * bulk update that attaches a single leader point offset below each text element's placement,
 * adding a default balloon callout when the text symbol has none. Turning leaders off clears both
 * the leaders and the callout.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class ShowLeaderCheckBox : Button
    {
        #region Fields

        private bool _showLeader;

        #endregion Fields

        public ShowLeaderCheckBox()
            : base()
        {
        }

        protected override async void OnClick()
        {
            await ApplyShowLeaderAsync(!_showLeader);
            // Refreshes the cached state and caption right after the change.
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            bool enabled;
            // Query writes straight into _showLeader, which the next click inverts.
            Query(out enabled, out _showLeader);
            Enabled = enabled;
            Caption = _showLeader ? Resources.LeaderRemove : Resources.LeaderAdd;
        }

        #region Private Methods

        private static void Query(out bool enabled, out bool showLeader)
        {
            // Both outputs start false, so an empty selection leaves the button disabled and
            // showing the add caption.
            enabled = showLeader = false;

            var selected = ElementUtil.SelectedElements;
            if (selected?.Any() != true)
                return;

            var numSelected = 0;
            bool? val = null;
            bool selectedLeaderSame = true;
            IElementContainer parentElement = null;
            bool containerSame = true;
            foreach (var elem in selected)
            {
                numSelected++;
                // The first element only records its container; each later element is compared
                // with the previous one.
                if (parentElement != null)
                    containerSame = containerSame && (parentElement == elem.Container);
                parentElement = elem.Container;

                // Only text elements count toward the leader state; other elements still count for
                // the container check.
                if (Element.IsTextElement(elem))
                {
                    var spinVal = GetShowLeader(elem);
                    if (val != null)
                        selectedLeaderSame = selectedLeaderSame && val == spinVal;
                    val = spinVal;
                }
            }
            enabled = numSelected > 0 && containerSame;
            // The result reflects the last text element visited, or false when no text element is
            // selected.
            showLeader = val != null ? val.Value : false;
        }

        //get the current show leader state of a CIM Text Element
        private static bool GetShowLeader(Element element)
        {
            if (element == null)
                return false;

            var graphicElement = element.CIMElement as CIMGraphicElement;
            if (graphicElement == null)
                return false;

            var textGraphicBase = graphicElement.Graphic as CIMTextGraphicBase;
            if (textGraphicBase == null)
                return false;

            // An empty leader array counts the same as no leaders.
            return textGraphicBase.Leaders != null && textGraphicBase.Leaders.Length > 0;
        }

        //offset to separate leader & text elements a bit.
        private static double GetLeaderOffset(Layout layout)
        {
            // A page without units, or with any unit not listed below, falls back to an offset of
            // 1 page unit.
            switch (layout.Page?.Units?.FactoryCode)
            {
                case 109008: //Inch
                    return 0.25;
                case 1033:   //Centimeter
                    return 1;
                case 1025:   //Millimeter
                    return 10;
                case 109016: //Point
                    return 20;
                default:
                    return 1;
            }
        }

        //create a MapPoint that represents the adjusted text element placement point that
        // the leader will point to. The adjustment is the leader offset (above) in a direction depending on 
        // the text element justification
        private static MapPoint CreateLeaderPoint(IElementContainer container, Placement textPlacement, SpatialReference targetSR)
        {
            var layout = container as Layout;
            if (layout != null)
            {
                // On a layout the point sits at the text's left edge, offset below its bottom: in
                // inches, a placement with left 2 and bottom 3 gives a point at (2, 2.75).
                return MapPointBuilder.CreateMapPoint(textPlacement.left, textPlacement.bottom - GetLeaderOffset(layout), null);
            }
            // Outside a layout the offset is a tenth of the active map view's extent height, so an
            // extent 500 units high moves the point 50 units down.
            var extent = MapView.Active.Extent;
            double offset = extent.Height * 0.1;
            MapPoint mapPoint = MapPointBuilder.CreateMapPoint(textPlacement.left, textPlacement.bottom, MapView.Active.Map.SpatialReference);
            mapPoint = GeometryEngine.Instance.Move(mapPoint, 0, -offset) as MapPoint;
            // The moved point is projected into the target spatial reference of the graphics
            // layer.
            mapPoint = GeometryEngine.Instance.Project(mapPoint, targetSR) as MapPoint;
            return mapPoint;
        }

        //set or clear the leaders on (the grapphics or layout element for) a CIM Text Element
        private static void SetShowLeader(ArcGIS.Core.CIM.CIMElement element, IElementContainer container, bool show, Placement placement, SpatialReference targetSR)
        {
            var graphicElement = element as CIMGraphicElement;
            if (graphicElement == null)
                return;

            var textGraphicBase = graphicElement.Graphic as CIMTextGraphicBase;
            if (textGraphicBase == null)
                return;

            if (show)
            {
                var leaderPoint = CreateLeaderPoint(container, placement, targetSR);

                // Each shown leader gets exactly one leader point, replacing any existing leaders.
                CIMLeaderPoint[] leaders = new[]
                {
                    new CIMLeaderPoint()
                    {
                        Point = leaderPoint
                    }
                };
                //leader
                textGraphicBase.Leaders = leaders;
                // The text symbol is reached through the graphic's symbol reference so the callout
                // can be set on it.
                var txtSymbol = ((CIMGraphic)textGraphicBase).Symbol.Symbol as CIMTextSymbol;
                //callout - a default if it doesn't already have one
                if (txtSymbol.Callout == null)
                {
                    txtSymbol.Callout = new CIMBalloonCallout()
                    {
                        BalloonStyle = BalloonCalloutStyle.RoundedRectangle,
                        BackgroundSymbol = new CIMPolygonSymbol()
                        {
                            SymbolLayers = new CIMSymbolLayer[]
                            {
                                  SymbolUtil.DefaultStroke(CIMColor.CreateRGBColor(125, 125, 125, 70), 1.0),
                                  SymbolUtil.DefaultFill(CIMColor.CreateRGBColor(255, 255, 190, 90))
                            }
                        },
                        Margin = new CIMTextMargin()
                        {
                            Bottom = 2,
                            Left = 2,
                            Right = 2,
                            Top = 2
                        }
                    };
                }
            }
            else
            {
                // Hiding removes the callout as well, including one set before the leader was
                // added.
                textGraphicBase.Leaders = null;
                var txtSymbol = ((CIMGraphic)textGraphicBase).Symbol.Symbol as CIMTextSymbol;
                txtSymbol.Callout = null;
            }
        }

        //add or remove leaders on/from a text element (link text with it's anchor point. it's kinda like a callout)
        private static async Task ApplyShowLeaderAsync(bool show)
        {
            var selected = ElementUtil.SelectedElements;
            if (selected?.Any() != true)
                return;

            var container = LayoutsModule.ActiveElementView?.ElementContainer;
            if (container == null)
                return;

            //default spatial ref is the container's
            SpatialReference newSr = null;
            // The spatial reference is taken from the first selected element's graphics layer and
            // stays null when that container is not a graphics layer.
            var layer = selected.First().Container as IGraphicsLayer;
            if (layer != null)
                newSr = layer.SpatialReference;

            //needed to remain the same.
            var placements = await Element.QueryPlacementsAsync(selected);

            await Layout.DoBulkUpdateAsync(container, (container as IElementContainerInternal).SelectedElementNames, true,
                Resources.OperationUpdateLeaders, (cimElement, i) =>
                {
                    // The index i picks the placement for each element, so the order of the
                    // selected names must match the order of the placements.
                    SetShowLeader(cimElement, container, show, placements[i], newSr);
                });
        }
        #endregion
    }
}
