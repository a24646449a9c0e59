/*
 * Turns a DGFlag record into a marker drawn as an overlay in a map view. The constructor copies
 * type, EID and coordinates, builds a point in the given spatial reference, picks a colour and
 * marker style from the flag type, and serializes the point graphic to XML once. Show and Hide add
 * and remove that XML as an overlay graphic and keep the returned overlay id in _overlayID, where
 * -1 means nothing is shown.
 */
using System;
using System.Security.AccessControl;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal sealed class DiagramFlag
	{
		private MapPoint _mapPoint;
		private string _flagOverlayXml;
		/// <summary>
		/// -1 means no overlay is shown; any non-negative value is the id returned by
		/// AddOverlayGraphicAsync.
		/// </summary>
		private int _overlayID = -1;

		public DiagramFlag(DGFlag dgFlag, SpatialReference spatialRef)
		{
			FlagType = (NetworkDiagramFlagType) dgFlag.flagType;
			EID = dgFlag.EID;
			x = dgFlag.x;
			y = dgFlag.y;
			_mapPoint = MapPointBuilder.CreateMapPoint(x, y, spatialRef);

			CIMColor color;
			SimpleMarkerStyle markerStyle = SimpleMarkerStyle.Circle;
			// Error markers get a blue X, missing flags a grey star, misplaced and cannot-place
			// flags a red diamond; information and any unlisted type get a green circle.
			switch (FlagType)
			{
				case NetworkDiagramFlagType.FlagTypeErrorMarker:
					color = ColorFactory.Instance.BlueRGB;
					markerStyle = SimpleMarkerStyle.X;
					break;
				case NetworkDiagramFlagType.FlagTypeInformation:
				default:
					color = ColorFactory.Instance.GreenRGB;
					break;
				case NetworkDiagramFlagType.FlagTypeMissing:
					color = ColorFactory.Instance.GreyRGB;
					markerStyle = SimpleMarkerStyle.Star;
					break;
				case NetworkDiagramFlagType.FlagTypeMisplaced:
				case NetworkDiagramFlagType.FlagTypeCannotPlace:
					color = ColorFactory.Instance.RedRGB;
					markerStyle = SimpleMarkerStyle.Diamond;
					break;
			}

			var symbolReference = new CIMSymbolReference()
				{
					Symbol = SymbolFactory.Instance.ConstructPointSymbol(color, 10, markerStyle)
				};
			var pointGraphic = new CIMPointGraphic()
			{
				Location = _mapPoint,
				Symbol = symbolReference,
			};

			_flagOverlayXml = XmlUtil.ToXml(pointGraphic);
		}

		public NetworkDiagramFlagType FlagType { get; set; }

		public int EID { get; set; }

		public double x { get; set; }

		public double y { get; set; }

		public async void Show(MapViewInternal mapView)
		{
			if (mapView == null)
			{
				return;
			}
			// An overlay already shown is removed before a new one is added.
			if (_overlayID >= 0)
			{
				this.Hide(mapView);
			}

			_overlayID = await mapView.AddOverlayGraphicAsync(_flagOverlayXml, false);
		}

		public async void Hide(MapViewInternal mapView)
		{
			if (mapView == null)
			{
				return;
			}
			if (_overlayID < 0)
			{
				return;
			}
			// The id is captured before the await, and _overlayID is reset afterwards only if it
			// still holds that id, so an id stored by a Show that finished in between is kept.
			int overlayID = _overlayID;
			await mapView.RemoveOverlayGraphicAsync(overlayID);
			if (_overlayID == overlayID)
			{
				_overlayID = -1;
			}
		}
	}
}
