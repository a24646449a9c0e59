using System;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Presentations
{
	/// <summary>
	/// Converts between Local units and VirtualPage units.
	/// The caller tells us all the page setup info for the current page using a PresentationPageSize and
	/// we then expose convenience methods to convert from local <-> virtual page units. 
	/// Local coordinates are centered at 0,0; virtual page coordinates start at 0,0.
	/// </summary>
	internal class PageCoordinateSystem
	{
		/// <summary>
		/// Provides page size and extent information about the current page
		/// </summary>
		internal ServiceContracts.PresentationPageSize PageSize { get; set; }

		/// <summary>
		/// Page width in current units
		/// </summary>
		internal double PageWidth { get => PageSize.PageWidth; }

		/// <summary>
		/// Page height in current units
		/// </summary>
		internal double PageHeight { get => PageSize.PageHeight; }

		/// <summary>
		/// Units scaling factor for converting units  
		/// VPU = units * UnitScaling
		/// </summary>
		internal double UnitScaling => PageSize.UnitScaling;

		/// <summary>
		/// Returns the envelope of the local extent, centered at 0,0
		/// </summary>
		internal WKSEnvelope LocalExtent { get => PageSize.LocalExtent; }

		/// <summary>
		/// Returns the envelope of the page extent, starting at 0,0
		/// </summary>
		internal WKSEnvelope PageExtent { get => PageSize.PageExtent; }

		internal PageCoordinateSystem(ServiceContracts.PresentationPageSize pageSize)
		{
			PageSize = pageSize;
		}
		/// <summary>
		/// Convert a local coordinate into a virtual page unit coordinate.
		/// </summary>
		/// <param name="p">Local point</param>
		/// <returns></returns>
		internal (double, double) ToVirtualPageUnits((double, double) p)
		{
			p.Item1 = ToVirtualPageUnits(p.Item1, true);
			p.Item2 = ToVirtualPageUnits(p.Item2, false);
			return p;
		}

		internal double ToVirtualPageUnits(double val, bool isX)
		{
			if (isX)
				val = (val + (PageWidth * 0.5d)) * UnitScaling;
			else
				val = (val + (PageHeight * 0.5d)) * UnitScaling;
			return val;
		}

		internal (double, double) FromVirtualPageUnits((double, double) p)
		{
			p.Item1 = FromVirtualPageUnits(p.Item1, true);
			p.Item2 = FromVirtualPageUnits(p.Item2, false);
			return p;
		}

		internal double FromVirtualPageUnits(double val, bool isX)
		{
			// This is the exact inverse of ToVirtualPageUnits: divide first, then subtract half
			// the page. With the same numbers, 20 becomes 5.
			if (isX)
				val = (val / UnitScaling) - (PageWidth * 0.5d);
			else
				val = (val / UnitScaling) - (PageHeight * 0.5d);

			return val;
		}

		/// <summary>
		/// Converts a placement in local coordinates to virtual page units
		/// </summary>
		/// <param name="placement"></param>
		/// <returns></returns>
		internal ServiceContracts.Placement FromLocalPlacement(ServiceContracts.Placement placement)
		{
			// Positions get the origin shift, while width and height only get scaled, because
			// sizes are independent of the origin.
			placement.x = FromLocalX(placement.x);
			placement.left = FromLocalX(placement.left);
			placement.y = FromLocalY(placement.y);
			placement.bottom = FromLocalY(placement.bottom);

			placement.width = FromLocalWidth(placement.width);
			placement.height = FromLocalHeight(placement.height);
			return placement;
		}

		/// <summary>
		/// Converts a placement in virtual page units to local coordinates
		/// </summary>
		/// <param name="placement"></param>
		/// <returns></returns>
		internal ServiceContracts.Placement ToLocalPlacement(ServiceContracts.Placement placement)
		{
			placement.x = ToLocalX(placement.x);
			placement.left = ToLocalX(placement.left);
			placement.y = ToLocalY(placement.y);
			placement.bottom = ToLocalY(placement.bottom);

			placement.width = ToLocalWidth(placement.width);
			placement.height = ToLocalHeight(placement.height);
			return placement;
		}

		#region Placement Conversion

		/// <summary>
		/// NaN or infinite values pass through unchanged, so placeholder values in a placement
		/// survive the conversion.
		/// </summary>
		internal double FromLocalX(double x)
		{
			if (!double.IsNaN(x) && !double.IsInfinity(x))
				x = ToVirtualPageUnits(x, true);
			return x;
		}

		internal double ToLocalX(double x)
		{
			if (!double.IsNaN(x) && !double.IsInfinity(x))
				x = FromVirtualPageUnits(x, true);
			return x;
		}

		internal double FromLocalY(double y)
		{
			if (!double.IsNaN(y) && !double.IsInfinity(y))
				y = ToVirtualPageUnits(y, false);
			return y;
		}

		internal double ToLocalY(double y)
		{
			if (!double.IsNaN(y) && !double.IsInfinity(y))
				y = FromVirtualPageUnits(y, false);
			return y;
		}

		internal double FromLocalWidth(double w)
		{
			// Zero, negative or non-finite sizes are returned unscaled.
			if (!double.IsNaN(w) && !double.IsInfinity(w) && w > 0)
				w *= UnitScaling;
			return w;
		}
		internal double ToLocalWidth(double w)
		{
			if (!double.IsNaN(w) && !double.IsInfinity(w) && w > 0)
				w /= UnitScaling;
			return w;
		}
		internal double FromLocalHeight(double h)
		{
			if (!double.IsNaN(h) && !double.IsInfinity(h) && h > 0)
				h *= UnitScaling;
			return h;
		}
		internal double ToLocalHeight(double h)
		{
			if (!double.IsNaN(h) && !double.IsInfinity(h) && h > 0)
				h /= UnitScaling;
			return h;
		}
		#endregion

		internal Coordinate2D FromLocalAnchorPoint(Coordinate2D a)
		{
			(double pointX, double pointY) p = ToVirtualPageUnits((a.X, a.Y));
			a.SetComponents(p.pointX, p.pointY);
			return a;
		}
		internal Coordinate2D ToLocalAnchorPoint(Coordinate2D a)
		{
			LayoutUtil.EnsureCIMThread();
			// Note: we are not doing the conversion!
			var x = this.FromVirtualPageUnits((a.X, a.Y));
			a = new Coordinate2D(a.X, a.Y);
			return a;
		}

		/// <summary>
		/// Convert the placement's bounds to virutal page units and build an Envelope
		/// </summary>
		/// <param name="placement">Placement in Local units</param>
		/// <returns></returns>
		internal Envelope FromLocalBounds(ServiceContracts.Placement placement)
		{
			// Corners are built from left and bottom plus width and height, converted together so
			// that both corners share the same shift and scale.
			var lt = ToVirtualPageUnits((placement.left, placement.bottom));
			var ltc = new Coordinate2D(lt.Item1, lt.Item2);
			var rb = ToVirtualPageUnits((placement.left + placement.width, placement.bottom + placement.height));
			var rbc = new Coordinate2D(rb.Item1, rb.Item2);

			var e = new EnvelopeBuilderEx(ltc, rbc).ToGeometry();
			return e;
		}

		/// <summary>
		/// Convert the CIMElement from local units to Virtual Page Units
		/// </summary>
		/// <param name="cimElement"></param>
		/// <returns></returns>
		internal CIMElement FromLocalElement(CIMElement cimElement)
		{
			// Group elements are converted in place, recursing through their children; element
			// types other than graphic and group are returned untouched.
			if (cimElement is CIMGraphicElement cge)
			{
				Geometry geometry = Element.GetGeometry(cge);
				geometry = FromLocalGeometry(geometry);
				Element.SetGeometry(cge, geometry);
			}
			else if (cimElement is CIMGroupElement cgp)
			{
				foreach (var cimChildElem in cgp.Elements)
				{
					FromLocalElement(cimChildElem);
				}
			}

			return cimElement;
		}

		/// <summary>
		/// Convert the CIMElement from Virtual Page Units to local units
		/// </summary>
		/// <param name="cimElement"></param>
		/// <returns></returns>
		internal CIMElement ToLocalElement(CIMElement cimElement)
		{
			if (cimElement is CIMGraphicElement cge)
			{
				Geometry geometry = Element.GetGeometry(cge);

				geometry = ToLocalGeometry(geometry);
				Element.SetGeometry(cge, geometry);
			}
			else if (cimElement is CIMGroupElement cgp)
			{
				foreach (var cimChildElem in cgp.Elements)
				{
					ToLocalElement(cimChildElem);
				}
			}

			return cimElement;

		}

		/// <summary>
		/// Convert every point in the given geometry from local units into virtual page units
		/// </summary>
		/// <param name="geometry"></param>
		/// <returns></returns>
		internal Geometry FromLocalGeometry(Geometry geometry)
		{
			// Move first and then scale about the origin, which matches (val + half page) *
			// scaling. Reversing the order would scale the offset as well.
			var scale = this.UnitScaling;
			var point = MapPointBuilder.CreateMapPoint(0, 0);
			geometry = GeometryEngine.Instance.Move(geometry, this.PageWidth * 0.5d, this.PageHeight * 0.5);
			if (scale != 1)
				geometry = GeometryEngine.Instance.Scale(geometry, point, scale, scale);

			return geometry;
		}

		/// <summary>
		/// Convert every point in the given geometry into local units
		/// </summary>
		/// <param name="geometry"></param>
		/// <returns></returns>
		internal Geometry ToLocalGeometry(Geometry geometry)
		{
			// A null geometry is returned as is.
			if (geometry == null)
				return geometry;
			var scale = this.UnitScaling;
			var point = MapPointBuilder.CreateMapPoint(0, 0);
			// ToLocalGeometry reverses FromLocalGeometry: it unscales first and then shifts back
			// by half the page.
			if (scale != 1)
				geometry = GeometryEngine.Instance.Scale(geometry, point, 1 / scale, 1 / scale);
			geometry = GeometryEngine.Instance.Move(geometry, -(this.PageWidth * 0.5d), -(this.PageHeight * 0.5));

			return geometry;
		}

	}
}
