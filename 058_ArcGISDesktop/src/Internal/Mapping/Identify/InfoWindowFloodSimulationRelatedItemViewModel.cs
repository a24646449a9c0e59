/*
 * Represents one flood simulation element, such as a water source, water source area, sink area,
 * barrier or culvert, as a leaf under a relate node in an info window tree. The constructor builds
 * its popup content from the simulation item above the relate node, inheriting that item's map
 * member, screen position, click point and coordinate string. DoLoadPopup then finds the element's
 * geometry by its exact runtime type, moves the popup position to that geometry's center, and asks
 * PopupService for an HTML page URI built from the serialized popup definition and the element's
 * key.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.ControlCommands;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Geometry;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PortalServices;
using ArcGIS.Desktop.Internal.Mapping.MapPopups;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework;


namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
    public class InfoWindowFloodSimulationRelatedItemViewModel : InfoWindowFloodSimulationItemViewModel
    {
        #region Constructor

        /// <summary>
        /// Children are cleared after the base constructor runs, so this node starts with none and,
        /// with CanExpand and CanLoadAll false, never gains any.
        /// </summary>
        public InfoWindowFloodSimulationRelatedItemViewModel(InfoWindowFloodSimulationRelateViewModel parent, CIMPopupInfo popupDefinition,
            CIMFloodSimulationObject floodSimObj, string elementKey, MapViewInternal mapView = null) : base(parent, true, null, mapView)
        {
            FloodSimulationObject = floodSimObj;
            ElementKey = elementKey;
            PopupDefinition = popupDefinition;
            AttributeResults = parent?.AttributeResults;

            // The relate node's own parent is expected to be the simulation item; its popup
            // content is the source for the new popup's map member and starting position until
            // DoLoadPopup recenters it.
            var mySimItem = parent.Parent as InfoWindowFloodSimulationItemViewModel;
            var parentPopupContent = mySimItem?.PopupContent;
            PopupContent = new PopupContent(parentPopupContent.MapMember, 0);

            PopupContent.Title = floodSimObj.Name;
            PopupContent.IsDynamicContent = false;
            PopupContent.XPosition = parentPopupContent.XPosition;
            PopupContent.YPosition = parentPopupContent.YPosition;
            PopupContent.WorldClickPoint = parentPopupContent.WorldClickPoint;
            PopupContent.CoordinateString = parentPopupContent.CoordinateString;

            // Remove all children. Flood sims related items do not have children.
            _children.Clear();
        }

        #endregion

        public CIMFloodSimulationObject FloodSimulationObject { get; private set; }

        public string ElementKey { get; private set; }

        #region Properties

        public override bool CanLoadAll => false;

        public override bool CanExpand => false;

        public override string DisplayName
        {
            get
            {
                return FloodSimulationObject?.Name;
            }
        }

        public Geometry Geometry { get; protected set; }

        #endregion

        protected override PopupContent DoLoadPopup()
        {
            MapViewInternal mapView = this.MapView;
            // A null current project maps to -1, which the check below treats as no project.
            int id = Project.Current?.GetID() ?? -1;
            bool disposed = _disposed;
            // Returns null, so no popup is shown, when this node is disposed, has no map, there is
            // no project ID, or no popup content exists.
            if (disposed || mapView?.Map == null || id < 0 || this.PopupContent == null)
            {
                return null;
            }

            MapPoint centerPoint = null;
            var simObject = FloodSimulationObject;
            var type = simObject.GetType();
            // Types are matched exactly, so a subclass of one of these CIM types takes none of
            // these branches. A point source uses its location directly, while areas and paths use
            // the center of their extent; for example, an area spanning (0,0) to (10,4) is
            // centered at (5,2).
            if (type == typeof(CIMFloodSimulationWaterSource))
            {
                var waterSrc = simObject as CIMFloodSimulationWaterSource;
                centerPoint = waterSrc.Location;
                Geometry = waterSrc.Location;
            }
            else if (type == typeof(CIMFloodSimulationWaterSourceArea))
            {
                var waterSrc = simObject as CIMFloodSimulationWaterSourceArea;
                Geometry = waterSrc.Area;
                centerPoint = Geometry.Extent.Center;
            }
            else if (type == typeof(CIMFloodSimulationWaterSinkArea))
            {
                var waterSink = simObject as CIMFloodSimulationWaterSinkArea;
                Geometry = waterSink.Area;
                centerPoint = Geometry.Extent.Center;
            }
            else if (type == typeof(CIMFloodSimulationBarrier))
            {
                var barrier = simObject as CIMFloodSimulationBarrier;
                Geometry = barrier.Path;
                centerPoint = barrier.Path.Extent.Center;
            }
            else if (type == typeof(CIMFloodSimulationCulvert))
            {
                var culvert = simObject as CIMFloodSimulationCulvert;
                Geometry = culvert.Path;
                centerPoint = culvert.Path.Extent.Center;
            }

            // The popup is anchored at the element's center rather than at the inherited click
            // position.
            PopupContent.XPosition = centerPoint.X;
            PopupContent.YPosition = centerPoint.Y;
            PopupContent.WorldClickPoint = new WKSPointZ() { X = centerPoint.X, Y = centerPoint.Y, Z = centerPoint.Z };

            try
            {
                int mapMemberID = this.PopupContent.MapMemberID;
                string resultsXml = XmlUtil.SerializeCartoXObject(this.PopupDefinition);
                // The element properties XML is read from the same simulation item, two levels up,
                // that the constructor took its popup content from.
                string simElementPropsXml = (((this != null ? this.Parent : null) as InfoWindowTreeViewItemViewModel)?.Parent as InfoWindowFloodSimulationItemViewModel)?.ElementPropertiesXML;

                // Any exception from serialization, the popup service or URI parsing makes the
                // method return null instead of a partially filled popup.
                string uri = PopupService.GenerateFloodSimElementPopup(id, mapMemberID, resultsXml, this.ElementKey, simElementPropsXml, AttributeResults);
                this.PopupContent.HtmlURI = new Uri(uri);
            }
            catch (Exception) { return null; }

            return PopupContent;
        }

        #region Child Loading

        /// <summary>
        /// Always completes at once with no children, since related elements are leaves.
        /// </summary>
        public override Task LoadChildren()
        {
            Children.Clear();
            return Task.CompletedTask;
        }
        #endregion

        /// <summary>
        /// The copy is rebuilt through the constructor from the same inputs, so its popup content
        /// comes from the parent's current popup, and Geometry stays unset until DoLoadPopup runs
        /// on the copy.
        /// </summary>
        public override InfoWindowFloodSimulationItemViewModel Copy()
        {
            return new InfoWindowFloodSimulationRelatedItemViewModel(this._parent as InfoWindowFloodSimulationRelateViewModel, this.PopupDefinition, 
                this.FloodSimulationObject, this.ElementKey, this._mapView);
        }
    }
}
