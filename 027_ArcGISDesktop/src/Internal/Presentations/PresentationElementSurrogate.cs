/*
 * Wraps a layout Element hosted on a presentation page and exposes its position, size, bounds, CIM
 * definition and geometry in presentation coordinates. The getters refresh the element's cached
 * placement and convert page-local values with the presentation's coordinate system. The setters
 * convert incoming values to local form, build a new Placement or CIM element, and submit it as an
 * operation through the host's OperationManager. When the host is not a PresentationPage or has no
 * coordinate system, the setters pass values through unconverted, but the simple getters return
 * NaN. QueryPlacement fills Element._placement for simple placements, and GetUpdatedPlacement
 * reads that cache after Element.UpdatePlacement.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Presentations;
using ServiceContracts;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal class PresentationElementSurrogate
    {
        /// <summary>
        /// The wrapped element; its _host, Name and _placement drive the service queries and
        /// operations below.
        /// </summary>
        protected Element Element { get; set; }
        
        internal PresentationElementSurrogate(Element element)
        {
            Element = element;
        }

        /// <summary>
        /// Returns null when the element has no cached placement, or when its host is not a
        /// presentation page with a coordinate system. Callers on such hosts therefore get NaN
        /// rather than raw local values.
        /// </summary>
        private Placement? GetUpdatedPlacement()
        {
            Element.UpdatePlacement(); // updated _placement privately
            // Read only after UpdatePlacement, so the cache reflects the element's current state
            // rather than an earlier query.
            var pagePlacement = Element._placement;
            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;

            if (pagePlacement is null || pageCoordSys is null) return null;
            else return pageCoordSys.FromLocalPlacement(pagePlacement.Value);
        }

        /// <summary>
        /// NaN when GetUpdatedPlacement yields null; GetY, GetWidth and GetHeight follow the same
        /// rule.
        /// </summary>
        public double GetX()
        {
            return GetUpdatedPlacement() is Placement placement ? placement.x : double.NaN;
        }

        /// <summary>
        /// Moves the element horizontally and keeps its width; y, bottom and the size fields are
        /// left as queried.
        /// </summary>
        public void SetX(double x)
        {
            // Requires the CIM thread, as checked by LayoutUtil.EnsureCIMThread; every setter
            // starts with this check.
            LayoutUtil.EnsureCIMThread();

            var placement = Element.QueryPlacement();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            // The incoming x is in presentation units, but the queried placement is page-local, so
            // x is converted before the delta is taken.
            if (pageCoordSys != null) x = pageCoordSys.ToLocalX(x);

            // Anchor x and left edge shift by the same delta, so the frame moves rather than
            // stretches. For example, a local x of 5 with placement.x 2 and left 1 gives dx 3, x 5
            // and left 4.
            double dx = x - placement.x;
            placement.x += dx;
            placement.left += dx;

            (Element._host as IElementContainerInternal).OperationManager.Do(new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI,
                    new string[] { Element.Name }, new Placement[] { placement }, -1, LayoutsModule.GetActiveMapScale()));
        }

        public double GetY()
        {
            return GetUpdatedPlacement() is Placement placement ? placement.y : double.NaN;
        }

        /// <summary>
        /// Vertical counterpart of SetX: y and bottom shift together and x, left and the size
        /// fields stay.
        /// </summary>
        public void SetY(double y)
        {
            LayoutUtil.EnsureCIMThread();

            var placement = Element.QueryPlacement();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) y = pageCoordSys.ToLocalY(y);

            // For example, a local y of 1 with placement.y 4 and bottom 3 gives dy -3, y 1 and
            // bottom 0.
            double dy = y - placement.y;
            placement.y += dy;
            placement.bottom += dy;

            (Element._host as IElementContainerInternal).OperationManager.Do(new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI, new string[] { Element.Name },
                new Placement[] { placement }, -1, LayoutsModule.GetActiveMapScale()));
        }

        public double GetWidth()
        {
            return GetUpdatedPlacement() is Placement placement ? placement.width : double.NaN;
        }

        /// <summary>
        /// Only the size fields change; x, y, left and bottom keep their queried values.
        /// </summary>
        public void SetWidth(double width)
        {
            LayoutUtil.EnsureCIMThread();

            var placement = Element.QueryPlacement();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) width = pageCoordSys.ToLocalWidth(width);

            placement.width = width;
            // Unit-aspect elements stay square, so height copies the converted width; for example,
            // a width of 3 gives a 3 by 3 element.
            if (Element.IsUnitAspectRatio)
            {
                placement.height = width;
            }
            // Set together with the new size so the placement passed to ApplyPlacementOperation is
            // marked as resized.
            placement.sizeChanged = true;

            (Element._host as IElementContainerInternal).OperationManager.Do(new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI, new string[] { Element.Name },
                new Placement[] { placement }, -1, LayoutsModule.GetActiveMapScale()));
        }

        public double GetHeight()
        {
            return GetUpdatedPlacement() is Placement placement ? placement.height : double.NaN;
        }

        /// <summary>
        /// Mirror of SetWidth: with a unit aspect ratio, width copies the converted height.
        /// </summary>
        public void SetHeight(double height)
        {
            LayoutUtil.EnsureCIMThread();

            var placement = Element.QueryPlacement();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) height = pageCoordSys.ToLocalHeight(height);

            placement.height = height;
            if (Element.IsUnitAspectRatio)
            {
                placement.width = height;
            }
            placement.sizeChanged = true;

            (Element._host as IElementContainerInternal).OperationManager.Do(new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI, new string[] { Element.Name },
                new Placement[] { placement }, -1, LayoutsModule.GetActiveMapScale()));
        }

        public Coordinate2D GetAnchorPoint()
        {
            // The placement is read once, so both coordinates come from the same refresh and are
            // NaN together when it is null.
            var updatedPlacement = GetUpdatedPlacement();
            return new Coordinate2D(updatedPlacement is Placement placement ? placement.x : double.NaN, updatedPlacement is Placement placemen2 ? placemen2.y : double.NaN);
        }

        /// <summary>
        /// Combines SetX and SetY into a single operation; width and height stay unchanged.
        /// </summary>
        public void SetAnchorPoint(Coordinate2D anchorPoint)
        {
            LayoutUtil.EnsureCIMThread();

            var placement = Element.QueryPlacement();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) anchorPoint = pageCoordSys.ToLocalAnchorPoint(anchorPoint);

            // For example, a local anchor of (5, 1) against placement x 2 and y 4 gives dx 3 and
            // dy -3, moving left and bottom by the same amounts.
            double dx = anchorPoint.X - placement.x;
            placement.x += dx;
            placement.left += dx;

            double dy = anchorPoint.Y - placement.y;
            placement.y += dy;
            placement.bottom += dy;

            (Element._host as IElementContainerInternal).OperationManager.Do(new ApplyPlacementOperation(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI, new string[] { Element.Name },
                new Placement[] { placement }, -1, LayoutsModule.GetActiveMapScale()));
        }

        /// <summary>
        /// Unlike the simple getters, this queries a fresh placement, Simple or Rotated, and
        /// returns local values unconverted when no page coordinate system exists.
        /// </summary>
        public Envelope GetBounds(bool rotated = false)
        {
            LayoutUtil.EnsureCIMThread();
            var placement = Element.QueryPlacement(rotated ? ElementPlacementOptions.Rotated : ElementPlacementOptions.Simple);

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) placement = pageCoordSys.FromLocalPlacement(placement);

            // The envelope runs from the lower-left corner to left plus width and bottom plus
            // height, with no spatial reference. For example, left 1, bottom 2, width 3 and height
            // 4 give (1, 2) to (4, 6).
            EnvelopeBuilderEx builder = new(new Coordinate2D(placement.left, placement.bottom), new Coordinate2D(placement.left + placement.width, placement.bottom + placement.height), null);
            return builder.ToGeometry();
        }

        /// <summary>
        /// Fetches the full serialization of this one element by name for the host URI,
        /// deserializes it, and converts it to presentation coordinates.
        /// </summary>
        public CIMElement GetDefinition()
        {
            LayoutUtil.EnsureCIMThread();
            try
            {
                var payloads = LayoutsModule.ElementService.QueryElements(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI,
                    new string[] { Element.Name }, SerializationFlags.complete);

                // Null when the service returns no payload for the name.
                if (payloads == null || !payloads.Any()) return null;
                CIMElement[] cimElements = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payloads);
                // One name is requested, so only the first deserialized element is used.
                CIMElement cimElement = cimElements?.FirstOrDefault();

                var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
                if (pageCoordSys != null) cimElement = pageCoordSys.FromLocalElement(cimElement);

                return cimElement;
            }
            catch (Exception ex)
            {
                // Any exception in the query, deserialization or conversion is logged and
                // swallowed, so callers receive null instead.
                ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, $"CIMElement.GetDefinition: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Converts the definition to page-local coordinates, then replaces the element's
        /// definition on its host through an UpdateElementsOperation.
        /// </summary>
        public void SetDefinition(CIMElement cimElement)
        {
            LayoutUtil.EnsureCIMThread();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) cimElement = pageCoordSys.ToLocalElement(cimElement);

            (Element._host as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(Element._host, new string[] { Element.Name }, new CIMElement[] { cimElement }, null, true, true));
        }

        public ArcGIS.Core.Geometry.Geometry GetGeometry()
        {
            LayoutUtil.EnsureCIMThread();
            // Uses GetDefinition, so the geometry is derived from a definition already in
            // presentation coordinates, and from null when that query fails.
            return Element.GetGeometry(GetDefinition());
        }

        /// <summary>
        /// Converts the geometry to local form, then ElementUtil.UpdateElement supplies the
        /// element's CIM definition to the callback, which writes the geometry into it.
        /// </summary>
        public void SetGeometry(ArcGIS.Core.Geometry.Geometry geometry)
        {
            LayoutUtil.EnsureCIMThread();

            var pageCoordSys = (Element._host as PresentationPage)?.Presentation?.CoordinateSystem;
            if (pageCoordSys != null) geometry = pageCoordSys.ToLocalGeometry(geometry);

            ElementUtil.UpdateElement(Element._host, Element.Name, Resources.OperationUpdateGraphicElements, (cimElement) =>
            {
                Element.SetGeometry(cimElement, geometry);
            });
        }


        /// <summary>
        /// Same query as GetDefinition, but the element is returned in page-local coordinates,
        /// without conversion.
        /// </summary>
        public CIMElement GetDefinitionInternal()
        {
            LayoutUtil.EnsureCIMThread();
            try
            {
                var payloads = LayoutsModule.ElementService.QueryElements(ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI,
                    new string[] { Element.Name }, SerializationFlags.complete);

                if (payloads == null || !payloads.Any()) return null;
                CIMElement[] cimElements = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payloads);
                CIMElement cimElement = cimElements?.FirstOrDefault();

                return cimElement;
            }
            catch (Exception ex)
            {
                // Logs the same message text as GetDefinition, so the two methods cannot be told
                // apart in the event log.
                ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, $"CIMElement.GetDefinition: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// These three flags are constant: the surrogate reports true for map-graphic, lock and
        /// spell-check support regardless of the element.
        /// </summary>
        public bool IsMapGraphic => true;
        public bool CanLock => true;
        public bool SupportsSpellCheck => true;


        /// <summary>
        /// Returns page-local values; the reproject flag is passed through to the element service
        /// unchanged.
        /// </summary>
        public Placement QueryPlacement(ElementPlacementOptions options = ElementPlacementOptions.Simple, bool reproject = true)
        {
            LayoutUtil.EnsureCIMThread();
            ElementUtil.EnsureActiveMapScale(Element._host);
            // The cached placement is reused only for simple queries on hosts that are neither
            // graphics layers nor presentation pages. Those two host kinds always query the
            // service.
            if (!(Element._host is ArcGIS.Desktop.Mapping.GraphicsLayer) && !(Element._host is PresentationPage) &&
                options == ElementPlacementOptions.Simple && Element._placement.HasValue)
                return Element._placement.Value;
            Placement placement;
            try
            {
                placement = LayoutsModule.ElementService.QueryElementPlacement(
                    ArcGIS.Desktop.Core.Project.Current.GetID(), (Element._host as IElementContainerInternal).URI, Element.Name, options, LayoutsModule.GetActiveMapScale(), reproject);
            }
            catch (Exception)
            {
                // A failed query yields a default Placement rather than an exception; for Simple
                // queries that default is also cached.
                placement = default;
            }

            // Only Simple placements are cached, because the cache read above serves Simple
            // requests only, and a Rotated result stored there would be returned for them.
            if (options == ElementPlacementOptions.Simple)
            {
                Element._placement = placement;
            }
            return placement;
        }
    }
}
