using System;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Geometry.Exceptions;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// A segment defined by two points.  
  /// </summary>
	/// <remarks>
	/// <para><b>Summary</b></para>
	///	<para>The entire segment can be derived from its two endpoints, hence no internal storage of coordinates is required.</para>
  /// </remarks>
  public sealed class LineSegment : Segment
  {
		#region Properties
    /// <summary>
    /// True if the segment is a curve, false if the segment is a straight line.
    /// </summary>
    public override bool IsCurve => false;
    /// <summary>
    /// The type of this segment.
    /// </summary>
    public override SegmentType SegmentType => SegmentType.Line;

		/// <summary>
		/// Returns the angle of the segment.
		/// </summary>
		public Double Angle
		{
			get 
			{ 
        if (this.StartPoint.IsEmpty || this.EndPoint.IsEmpty)
					throw new GeometryObjectException((int)Enums.mitaDorError.mitaDorEmpty);

				// Atan2(dy, dx) gives radians in (-π, π], counterclockwise from the positive X
				// axis. For example, (0,0) to (0,1) gives π/2, and (0,0) to (-1,0) gives π.
				return System.Math.Atan2(this.EndCoordinate.Y - this.StartCoordinate.Y,
					this.EndCoordinate.X - this.StartCoordinate.X); 
			}
		}

    /// <summary>
    /// The length of this segment.  
    /// </summary>
    public override Double Length
		{
			get
			{
        // A negative _length marks the cached value as not yet computed. Once it is set, later
        // reads return it without recomputing.
        if (_length < 0)
				{
					_length = Coordinate2D.Distance(this.StartCoordinate, this.EndCoordinate);
				}
				return _length;
			}
		}

    /// <summary>
    /// The length of this segment calculated in 3d. 
    /// </summary>
    public Double Length3D
    {
      get
      {
        // Both endpoints need Z values. Otherwise a NaN would flow through the 3D distance instead
        // of raising the no-Zs error.
        if (Double.IsNaN(_startPoint.Z) || Double.IsNaN(_endPoint.Z))
          throw new GeometryObjectException((int)Enums.mitaDorError.mitaDorNoZs);

        return Coordinate3D.Distance(_startPoint.Coordinate3D, _endPoint.Coordinate3D);
      }
    }
    #endregion properties

    #region Public Methods

		/// <summary>
		/// Get the 2D envelope for this line segment.
		/// </summary>
		/// <returns> The calculated 2D envelope.  
		/// </returns>
    public Envelope Get2DEnvelope()
		{
			// Min and max keep the envelope well formed whichever way the segment runs.
			Double xmin = System.Math.Min(this.StartCoordinate.X, this.EndCoordinate.X);
			Double xmax = System.Math.Max(this.StartCoordinate.X, this.EndCoordinate.X);
			Double ymin = System.Math.Min(this.StartCoordinate.Y, this.EndCoordinate.Y);
			Double ymax = System.Math.Max(this.StartCoordinate.Y, this.EndCoordinate.Y);
			
      return EnvelopeBuilderEx.CreateEnvelope(xmin, ymin, xmax, ymax, null);
    }
    #endregion

    internal LineSegment(MapPoint start, MapPoint end, SpatialReference sr, bool isPoint = false) :
      base(start, end, sr, isPoint)
    { }

    internal override byte[] ShapeBuffer
		{
			get
			{
        var buff = new Byte[4];
        // The buffer holds only the value 2 as a little-endian Int32. A line needs no further
        // parameters because its endpoints define it.
        ByteBuffer.WriteInt32(buff, 0, 2, ByteBuffer.ByteOrder.LittleEndian);
        return buff;
      }
    }

    #region Curve Splitting

    /// <summary>
    /// Splits this segment at a given distance along the segment and returns its left and right halves.
    /// </summary>
    /// <param name="distance">The distance from the start of the segment to split the segment (0 to the length of the segment).</param>
    /// <param name="segment1">The first half of the segment that is split.</param>
    /// <param name="segment2">The second half of the segment that is split.</param>
    /// <remarks>
    /// <para><b>Summary</b></para>
    /// <para>The split point gets added to both resulting segments.</para>
    /// </remarks>
    internal override void SplitAtDistance(double distance, out Segment segment1, out Segment segment2)
    {
      // Split the segment at the specified distance, and return the left-most and right-most segments
      double ratio = Utilities.GetSegmentRatio(this, distance);
      double x, y;

      GetSplitPointXYForLineSegment(ratio, out x, out y);

      // The same split point ends segment1 and starts segment2, and its attributes use the same
      // ratio as its XY.
      var midPoint = Utilities.CreatePointInterpolateAttributes(StartPoint, EndPoint, x, y, ratio);

      segment1 = LineBuilderEx.CreateLineSegment(StartPoint, midPoint, null);
      segment2 = LineBuilderEx.CreateLineSegment(midPoint, EndPoint, null);
    }

    /// <summary>
    /// Checks the implementation of 'other' for equality.
    /// </summary>
    /// <param name="other">The segment to compare 'this' Segment to.</param>
    /// <returns>True if equal, otherwise false.</returns>
    protected override bool IsEqualImpl(Segment other)
    {
      // must be same types
      // start and end points already done in Equals
      return (true);
    }

    #endregion

    private void GetSplitPointXYForLineSegment(double t, out double x, out double y)
    {
      // Linear interpolation: t = 0 gives the start and t = 1 gives the end. For example, (0,0) to
      // (10,4) at t = 0.25 gives (2.5, 1).
      x = (1 - t) * _startPoint.X + t * _endPoint.X;
      y = (1 - t) * _startPoint.Y + t * _endPoint.Y;
    }
  }
}
