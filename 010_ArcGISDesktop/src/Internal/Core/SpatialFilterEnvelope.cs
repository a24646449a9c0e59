/*
 * Value type holding an envelope's four bounds, built from either an EnvelopeN or an Envelope and
 * converted back to an EnvelopeN.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;


namespace ArcGIS.Desktop.Internal.Core
{
	internal struct SpatialFilterEnvelope
	{
		/// <summary>
		/// Every bound is zero, so this equals default(SpatialFilterEnvelope).
		/// </summary>
		public static readonly SpatialFilterEnvelope Empty = new SpatialFilterEnvelope { XMin = 0, YMin = 0, XMax = 0, YMax = 0 };

		public double XMin;
		public double YMin;
		public double XMax;
		public double YMax;

		public SpatialFilterEnvelope(EnvelopeN ext)
		{
			XMin = ext.XMin;
			XMax = ext.XMax;
			YMin = ext.YMin;
			YMax = ext.YMax;
		}

		public SpatialFilterEnvelope(Envelope ext)
		{
			XMin = ext.XMin;
			XMax = ext.XMax;
			YMin = ext.YMin;
			YMax = ext.YMax;
		}

		public EnvelopeN ToEnvelope()
		{
			return new EnvelopeN
			{
				XMin = XMin,
				XMax = XMax,
				YMin = YMin,
				YMax = YMax
			};
		}
	}
}
