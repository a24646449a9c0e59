using System;
using System.Collections.Generic;
using System.Diagnostics;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
	/// <summary>
	/// A graphic that draws a starting location, a stopping location or a barrier at a given location on the map.
	/// </summary>
	internal sealed class TracingFlag
	{
		/// <summary>
		/// Creates an instance of a TracingFlag
		/// </summary>
		/// <param name="flagType">The type of flag. Usually a starting location or a barrier.</param>
		/// <param name="x">The display x position</param>
		/// <param name="y">The display y position</param>
		/// <param name="spatialRef">The spatial reference</param>
		/// <param name="isNew">Whether this is a new flag or not</param>
		/// <param name="terminalID">The terminal id</param>
		/// <param name="percentAlong">The percent along</param>
		/// <param name="objectID">The object id, or -1</param>
		/// <param name="firstUnit">The first unit</param>
		/// <param name="lastUnit">The last unit</param>
		public TracingFlag(ServiceContracts.esriTracingFlagType flagType, double x, double y, SpatialReference spatialRef, bool isNew = false, int terminalID = -1,
			double percentAlong = -1, long objectID = -1, short firstUnit = 1, short lastUnit = 1)
		{
			// The marker location is fixed here from x and y. Later changes to DisplayX or
			// DisplayY do not move the drawn graphic.
			_mapPoint = MapPointBuilder.CreateMapPoint(x, y, spatialRef);
			DisplayX = x;
			DisplayY = y;
			FlagType = flagType;
			IsNew = isNew;
			TerminalID = terminalID;
			PercentAlong = percentAlong;
			ObjectID = objectID;
			FirstUnit = firstUnit;
			LastUnit = lastUnit;

			// Holds one overlay ID per map view, so the same flag can be drawn in several views at
			// once.
			_overlayIDsByViewerID = new Dictionary<int, int>();
			// Builds the overlay XML now, so Show can be called right after construction.
			UpdateSymbol();
		}

		~TracingFlag()
		{
		}

		#region Public Properties

		public ServiceContracts.esriTracingFlagType FlagType { get; set; }
		public ServiceContracts.ElementType ElementType { get; set; }
		public int EID { get; set; }
		public double DisplayX { get; set; }
		public double DisplayY { get; set; }
		public bool IsNew { get; set; }
		public int TerminalID { get; set; }
		public double PercentAlong { get; set; }
		public long ObjectID { get; set; }
		public short FirstUnit { get; set; }
		public short LastUnit { get; set; }

		#endregion

		#region Public functions

		/// <summary>
		/// Draws the flag in the given view. It does nothing while the view is busy, and the
		/// drawing runs later on the queued task thread.
		/// </summary>
		public void Show(MapViewInternal mapview)
		{
			if (mapview == null || mapview.Busy)
				return;

			QueuedTask.Run(() =>
			{
				// Show and Hide on this flag run one at a time, so the stored overlay IDs keep
				// matching what is on the map.
				lock (_lock)
				{
					try
					{
						int overlayID = -1;

						//If we have an existing overlay for this viewerID remove it
						if (_overlayIDsByViewerID.TryGetValue(mapview.ViewerID, out overlayID))
						{
							// A stored -1 means the flag was hidden in this view, so there is
							// nothing to remove.
							if (overlayID >= 0)
								mapview.RemoveOverlayGraphicAsync(overlayID).Wait();
						}

						//Add it to the overlay and save the ID
						overlayID = mapview.AddOverlayGraphicAsync(_flagOverlayXml, false).Result;
						_overlayIDsByViewerID[mapview.ViewerID] = overlayID;
					}
					catch (Exception e)
					{
						// Failures are only written to the trace, and the caller is not told.
						Trace.WriteLine("--- TracingFlag Show() failed ---");
						Trace.WriteLine(e.Message);
						Trace.WriteLine("--- TracingFlag Show() failed ---");
					}
				}
			});
		}

		/// <summary>
		/// Unlike Show, this runs even while the view is busy.
		/// </summary>
		public void Hide(MapViewInternal mapview)
		{
			if (mapview == null)
				return;

			QueuedTask.Run(() =>
			{
				lock (_lock)
				{
					try
					{
						int overlayID = -1;

						//If we have an existing overlay for this viewerID remove it
						if (_overlayIDsByViewerID.TryGetValue(mapview.ViewerID, out overlayID))
						{
							if (overlayID >= 0)
							{
								mapview.RemoveOverlayGraphicAsync(overlayID).Wait();

								//Set the overlay value to -1 as it not on the map anymore
								_overlayIDsByViewerID[mapview.ViewerID] = -1;
							}
						}
					}
					catch (Exception e)
					{
						Trace.WriteLine("--- TracingFlag Hide() failed ---");
						Trace.WriteLine(e.Message);
						Trace.WriteLine("--- TracingFlag Hide() failed ---");
					}
				}
			});
		}
		#endregion

		#region Private helper functions

		/// <summary>
		/// Call this again after changing FlagType or IsNew, then call Show, for the marker to
		/// reflect the change. New flags are grey. Existing starts are green and other existing
		/// flags red. An unmatched flag type falls through to a green circle.
		/// </summary>
		public void UpdateSymbol()
		{
			CIMColor color = ColorFactory.Instance.GreenRGB;
			SimpleMarkerStyle style = SimpleMarkerStyle.Circle;

			if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTStartingLocation && !IsNew)
			{
				color = ColorFactory.Instance.GreenRGB;
				style = SimpleMarkerStyle.Circle;
			}
			else if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTStartingLocation && IsNew)
			{
				color = ColorFactory.Instance.GreyRGB;
				style = SimpleMarkerStyle.Circle;
			}
			else if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTBarrier && !IsNew)
			{
				color = ColorFactory.Instance.RedRGB;
				style = SimpleMarkerStyle.Square;
			}
			else if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTBarrier && IsNew)
			{
				color = ColorFactory.Instance.GreyRGB;
				style = SimpleMarkerStyle.Square;
			}
			else if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTStoppingLocation && !IsNew)
			{
				color = ColorFactory.Instance.RedRGB;
				style = SimpleMarkerStyle.Triangle;
			}
			else if (FlagType == ServiceContracts.esriTracingFlagType.esriTFTStoppingLocation && IsNew)
			{
				color = ColorFactory.Instance.GreyRGB;
				style = SimpleMarkerStyle.Triangle;
			}

			CIMSymbolReference symbol = new CIMSymbolReference()
			{
				Symbol = SymbolFactory.Instance.ConstructPointSymbol(color, 10.0, style)
			};

			// The marker is 10 points, half transparent, and centered on the stored point.
			CIMPointGraphic cimGraphic = new CIMPointGraphic
			{
				Placement = Anchor.CenterPoint,
				Location = _mapPoint,
				Symbol = symbol,
				Transparency = 0.5,
			};

			//Save this for later
			_flagOverlayXml = XmlUtil.ToXml(cimGraphic);
		}
		#endregion

		#region Private members

		private MapPoint _mapPoint = null;
		private string _flagOverlayXml = null;
		private Dictionary<int, int> _overlayIDsByViewerID = null; //Key is the viewerID, value is the overlay ID
		private object _lock = new object();
		#endregion
	}
}
