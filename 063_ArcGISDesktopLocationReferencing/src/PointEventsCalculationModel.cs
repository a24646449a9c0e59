/*
 * Turns a point's position relative to a base point into an angle in degrees, measured against one
 * of eight compass directions. PointInfo compares the point's X and Y with the base to place it on
 * a side, in a quadrant or on an axis. DegreesCalculator takes the absolute X and Y offsets and
 * gets an acute angle from Atan2. It then passes that angle to the Apply method for its Direction,
 * which builds a PointInfo for the same point to pick the final value.
 */
using System;
using Geometry = ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal class PointInfo
	{
		internal double BaseX;
		internal double BaseY;
		internal double PointX;
		internal double PointY;

		internal PointInfo(double baseX, double baseY, double pointX, double pointY)
		{
			BaseX = baseX;
			BaseY = baseY;
			PointX = pointX;
			PointY = pointY;
		}

		internal bool IsOnXAxis() => PointY == BaseY;
		internal bool IsOnYAxis() => PointX == BaseX;

		/// <summary>
		/// A point on the base's vertical line counts as east, and a point on its horizontal line
		/// counts as south, so each point falls on exactly one east/west side and one north/south
		/// side.
		/// </summary>
		internal bool IsOnEastSide() => PointX >= BaseX;
		internal bool IsOnWestSide() => PointX < BaseX;
		internal bool IsOnSouthSide() => PointY <= BaseY;
		internal bool IsOnNorthSide() => PointY > BaseY;

		/// <summary>
		/// These quadrants need PointX to differ from BaseX, so a point straight north or south of
		/// the base, or equal to it, is in none of them.
		/// </summary>
		internal bool IsOnSouthEastSide() => PointX > BaseX && PointY <= BaseY;
		internal bool IsOnNorthEastSide() => PointX > BaseX && PointY > BaseY;
		internal bool IsOnSouthWestSide() => PointX < BaseX && PointY <= BaseY;
		internal bool IsOnNorthWestSide() => PointX < BaseX && PointY > BaseY;

		internal bool IsRightOnEast() => IsOnXAxis() && IsOnEastSide();
		internal bool IsRightOnWest() => IsOnXAxis() && IsOnWestSide();
		internal bool IsRightOnSouth() => IsOnYAxis() && IsOnSouthSide();
		internal bool IsRightOnNorth() => IsOnYAxis() && IsOnNorthSide();
	}

	internal class DegreesCalculator
	{
		internal Direction Direction;
		internal double BaseX;
		internal double BaseY;

		internal DegreesCalculator(Direction direction, double baseX, double baseY)
		{
			this.Direction = direction;
			this.BaseX = baseX;
			this.BaseY = baseY;
		}

		internal double GetDegrees(double pointX, double pointY)
		{
			// For North or South the angle is measured from the vertical axis, and otherwise from
			// the horizontal. For example, with base (0,0) and point (3,4), North gives
			// Atan2(3,4), about 36.87, and East gives Atan2(4,3), about 53.13.
			double oppositeCathetus = Math.Abs(pointX - BaseX);
			double adjacentCathetus = Math.Abs(pointY - BaseY);

			double relativeRad;
			if (this.Direction == Direction.South || this.Direction == Direction.North)
				relativeRad = Math.Atan2(oppositeCathetus, adjacentCathetus);
			else
				relativeRad = Math.Atan2(adjacentCathetus, oppositeCathetus);

			// Both Atan2 arguments are non-negative, so the angle is between 0 and 90. A point
			// equal to the base gives 0.
			double relativeDegrees = relativeRad * 180 / Math.PI;
			relativeDegrees = ApplyDirection(relativeDegrees, pointX, pointY);
			return relativeDegrees;
		}

		internal double ApplyDirection(double degrees, double pointX, double pointY)
		{
			switch (this.Direction)
			{
				case Direction.East:
					return ApplyEast(degrees, pointX, pointY);
				case Direction.West:
					return ApplyWest(degrees, pointX, pointY);
				case Direction.South:
					return ApplySouth(degrees, pointX, pointY);
				case Direction.North:
					return ApplyNorth(degrees, pointX, pointY);
				case Direction.SouthEast:
					return ApplySouthEast(degrees, pointX, pointY);
				case Direction.NorthEast:
					return ApplyNorthEast(degrees, pointX, pointY);
				case Direction.SouthWest:
					return ApplySouthWest(degrees, pointX, pointY);
				case Direction.NorthWest:
					return ApplyNorthWest(degrees, pointX, pointY);
				case Direction.Unknown:
				default:
					return 0;
			}
		}

		internal PointInfo CreatePointInfo(double pointX, double pointY)
		{
			return new PointInfo(BaseX, BaseY, pointX, pointY);
		}

		internal double ApplyEast(double degrees, double pointX, double pointY)
		{
			// A point on the side opposite the direction is mirrored. With East, base (0,0) and
			// point (-1,1), 45 becomes 135.
			if (!CreatePointInfo(pointX, pointY).IsOnEastSide())
				return 180 - degrees;
			return degrees;
		}

		internal double ApplyWest(double degrees, double pointX, double pointY)
		{
			if (!CreatePointInfo(pointX, pointY).IsOnWestSide())
				return 180 - degrees;
			return degrees;
		}

		internal double ApplySouth(double degrees, double pointX, double pointY)
		{
			if (!CreatePointInfo(pointX, pointY).IsOnSouthSide())
				return 180 - degrees;
			return degrees;
		}

		internal double ApplyNorth(double degrees, double pointX, double pointY)
		{
			if (!CreatePointInfo(pointX, pointY).IsOnNorthSide())
				return 180 - degrees;
			return degrees;
		}

		internal double ApplySouthEast(double degrees, double pointX, double pointY)
		{
			PointInfo info = CreatePointInfo(pointX, pointY);
			// A point straight west or north gives 135. With base (0,0) and point (1,1), the angle
			// 45 becomes 90. Point (2,-1) gives |45 - 26.57| = 18.43. A point straight east lands
			// in the south-east branch and gives 45. The final else covers only points straight
			// south of the base or equal to it.
			if (info.IsRightOnWest() || info.IsRightOnNorth())
				return 135;
			else if (info.IsOnNorthEastSide())
				return 45 + degrees;
			else if (info.IsOnSouthEastSide())
				return Math.Abs(45 - degrees);
			else if (info.IsOnNorthWestSide())
			{
				// The angle is cut by 45 only when it is above 45, so 60 gives 150 and 30 gives
				// 165. The result stays between 135 and 180.
				degrees = degrees > 45 ? degrees - 45 : degrees;
				return 135 + degrees;
			}
			else if (info.IsOnSouthWestSide())
				return 135 - degrees;
			else
				return 45;
		}

		internal double ApplyNorthEast(double degrees, double pointX, double pointY)
		{
			PointInfo info = CreatePointInfo(pointX, pointY);
			// This mirrors ApplySouthEast with north and south swapped. Points straight west or
			// south give 135, and the final 45 covers only points straight north.
			if (info.IsRightOnWest() || info.IsRightOnSouth())
				return 135;
			else if (info.IsOnNorthEastSide())
				return Math.Abs(45 - degrees);
			else if (info.IsOnSouthEastSide())
				return 45 + degrees;
			else if (info.IsOnNorthWestSide())
				return 135 - degrees;
			else if (info.IsOnSouthWestSide())
			{
				degrees = degrees > 45 ? degrees - 45 : degrees;
				return 135 + degrees;
			}
			else
				return 45;
		}

		internal double ApplySouthWest(double degrees, double pointX, double pointY)
		{
			PointInfo info = CreatePointInfo(pointX, pointY);
			// This mirrors ApplySouthEast with east and west swapped. Points straight east or
			// north give 135.
			if (info.IsRightOnEast() || info.IsRightOnNorth())
				return 135;
			else if (info.IsOnNorthEastSide())
			{
				degrees = degrees > 45 ? degrees - 45 : degrees;
				return 135 + degrees;
			}
			else if (info.IsOnSouthEastSide())
				return 135 - degrees;
			else if (info.IsOnNorthWestSide())
				return 45 + degrees;
			else if (info.IsOnSouthWestSide())
				return Math.Abs(45 - degrees);
			else
				return 45;
		}

		internal double ApplyNorthWest(double degrees, double pointX, double pointY)
		{
			PointInfo info = CreatePointInfo(pointX, pointY);
			// Points straight east or south give 135. Points straight west fall in the south-west
			// branch and give 45 + 0 = 45.
			if (info.IsRightOnEast() || info.IsRightOnSouth())
				return 135;
			else if (info.IsOnNorthEastSide())
				return 135 - degrees;
			else if (info.IsOnSouthEastSide())
			{
				degrees = degrees > 45 ? degrees - 45 : degrees;
				return 135 + degrees;
			}
			else if (info.IsOnNorthWestSide())
				return Math.Abs(45 - degrees);
			else if (info.IsOnSouthWestSide())
				return 45 + degrees;
			else
				return 45;
		}
	}
}
