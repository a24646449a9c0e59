/*
 * Defines plain point, rectangle, line and polygon shapes, and an assistant extension whose
 * functions build them from coordinates and return each one in an AIFunctionResult. Lines and
 * polygons keep a mutable point list. GetExtent scans that list for its bounding rectangle, and
 * SetExtent uses that rectangle to scale and move every point into a new one. Rectangles store
 * four edges and work out width, height and center from them on each read.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.Assistant;
using System.ComponentModel;	//DescriptionAttribute


namespace ArcGIS.Desktop.Internal.Core
{
	[Description("Base class for all the different shapes.")]
	public class AIShape
	{
		public AIShape()
		{
		}
	}

	[Description("Class representing a point with X and Y coordinates.")]
	public class AIPoint : AIShape
	{
		public double X { get; set; }
		public double Y { get; set; }

		public AIPoint() : base()
		{
			X = 0;
			Y = 0;
		}

		public AIPoint(double x, double y) : base()
		{
			X = x;
			Y = y;
		}
	}

	[Description("Class representing a rectangle with left, top, right, and bottom coordinates.")]
	public class AIRectangle : AIShape
	{
		private double _left, _bottom, _right, _top;

		public double Left { get { return _left; } set { _left = value; } }
		public double Bottom { get { return _bottom; } set { _bottom = value; } }
		public double Right { get { return _right; } set { _right = value; } }
		public double Top { get { return _top; } set { _top = value; } }
		/// <summary>
		/// Setting Width keeps Left and moves Right, so with Left 1 and Right 3, setting Width to 5
		/// makes Right 6; Height moves Top in the same way. Edge order is not enforced, so a Right
		/// below Left gives a negative width.
		/// </summary>
		public double Width { get { return _right - _left; } set { _right = _left + value; } }
		public double Height { get { return _top - _bottom; } set { _top = _bottom + value; } }
		/// <summary>
		/// Built fresh on each read from the midpoints of the edges; for edges 0, 0, 4, 2 the
		/// center is (2, 1).
		/// </summary>
		public AIPoint Center { get { return new AIPoint(_left + (_right - _left) / 2.0, _bottom + (_top - _bottom) / 2.0); } }

		public AIRectangle() : base()
		{
			_left = 0;
			_bottom = 0;
			_right = 0;
			_top = 0;
		}

		public AIRectangle(double left, double bottom, double right, double top) : base()
		{
			_left = left;
			_bottom = bottom;
			_right = right;
			_top = top;
		}
	}

	[Description("Class representing a line consisting of an array of point coordinates.")]
	public class AILine : AIShape
	{
		public List<AIPoint> Points { get; set; }

		public AILine() : base()
		{
			Points = new List<AIPoint>();
		}

		public AILine(IEnumerable<AIPoint> points) : base()
		{
			// Copies the points into a new list of the line's own; a null sequence makes the List
			// constructor throw ArgumentNullException.
			Points = new List<AIPoint>(points);
		}

		public AIRectangle GetExtent()
		{
			// Points can be set and may be null; a null or empty list gives an all-zero rectangle
			// instead of throwing.
			if (Points == null || Points.Count == 0)
				return new AIRectangle(0, 0, 0, 0);

			// Seeding with the first point instead of infinities means a single-point line gets a
			// zero-size extent at that point.
			var left = Points[0].X;
			var bottom = Points[0].Y;
			var right = Points[0].X;
			var top = Points[0].Y;
			foreach (var point in Points)
			{
				if (point.X < left) left = point.X;
				if (point.Y < bottom) bottom = point.Y;
				if (point.X > right) right = point.X;
				if (point.Y > top) top = point.Y;
			}

			return new AIRectangle(left, bottom, right, top);
		}

		public void SetExtent(AIRectangle newExtent)
		{
			// Zero or one point is left unchanged, since such a line has no size to scale.
			if (Points == null || Points.Count <= 1)
				return;

			var currentExtent = GetExtent();
			// A side of zero size gets scale 0, which puts every point on the new Left or Bottom
			// instead of dividing by zero.
			var widthScale = currentExtent.Width == 0 ? 0 : newExtent.Width / currentExtent.Width;
			var heightScale = currentExtent.Height == 0 ? 0 : newExtent.Height / currentExtent.Height;
			var translateX = newExtent.Left - currentExtent.Left;
			var translateY = newExtent.Bottom - currentExtent.Bottom;

			for (int i = 0; i < Points.Count; ++i)
			{
				// Example: points (0,0) and (2,4) moved into extent 10, 10, 14, 12 give scales 2
				// and 0.5, so (2,4) maps to (14,12) and (0,0) maps to (10,10).
				var deltaX = (Points[i].X - currentExtent.Left) * widthScale;
				var deltaY = (Points[i].Y - currentExtent.Bottom) * heightScale;
				var x = deltaX + newExtent.Left;
				var y = deltaY + newExtent.Bottom;
				// List entries are replaced by new instances, so AIPoint objects a caller still
				// holds keep their old coordinates.
				Points[i] = new AIPoint(x, y);
			}
		}
	}

	[Description("Class representing a polygon consisting of an array of point coordinates.")]
	public class AIPolygon : AIShape
	{
		public List<AIPoint> Points { get; set; }

		public AIPolygon() : base()
		{
			Points = new List<AIPoint>();
		}

		public AIPolygon(IEnumerable<AIPoint> points) : base()
		{
			Points = new List<AIPoint>(points);
		}

		public AIRectangle GetExtent()
		{
			if (Points == null || Points.Count == 0)
				return new AIRectangle(0, 0, 0, 0);

			var left = Points[0].X;
			var bottom = Points[0].Y;
			var right = Points[0].X;
			var top = Points[0].Y;
			foreach (var point in Points)
			{
				if (point.X < left) left = point.X;
				if (point.Y < bottom) bottom = point.Y;
				if (point.X > right) right = point.X;
				if (point.Y > top) top = point.Y;
			}

			return new AIRectangle(left, bottom, right, top);
		}

		public void SetExtent(AIRectangle newExtent)
		{
			if (Points == null || Points.Count <= 1)
				return;

			var currentExtent = GetExtent();

			var widthScale = currentExtent.Width == 0 ? 0 : newExtent.Width / currentExtent.Width;
			var heightScale = currentExtent.Height == 0 ? 0 : newExtent.Height / currentExtent.Height;

			// Gives the same mapping as the line version in a different form: each point's
			// fraction across the old extent is placed at that fraction of the new one. A side of
			// zero size sends points to the new Left or Bottom.
			for (int i = 0; i < Points.Count; ++i)
			{
				// Normalize the point relative to the current shape's extent
				var normalizedX = currentExtent.Width == 0 ? 0 : (Points[i].X - currentExtent.Left) / currentExtent.Width;
				var normalizedY = currentExtent.Height == 0 ? 0 : (Points[i].Y - currentExtent.Bottom) / currentExtent.Height;

				// Scale and position the point based on the new extent
				var x = newExtent.Left + normalizedX * newExtent.Width;
				var y = newExtent.Bottom + normalizedY * newExtent.Height;

				Points[i] = new AIPoint(x, y);
			}
		}
	}

	[Description("Used to create simple shapes. Capabilities include:" +
				 "1. Create a point shape by specifying an x and y coordinate." +
				 "2. Create a line shape by specifying a list of points." +
				 "3. Create a rectangle shape by specifying left, bottom, right, and top coordinates." +
				 "4. Create a polygon shape by specifying a list of points.")]
	class ShapeFactoryAssistantExtension : AIAssistantExtension
	{
		[AIAssistantFunction, Description("Create a point shape.")]
		public static System.Threading.Tasks.Task<AIFunctionResult> CreatePoint(
				[Description("X coordinate of point.")] double x,
				[Description("Y coordinate of point.")] double y)
		{
			// Each function wraps its shape in a task that has already completed, so no work runs
			// on another thread.
			return System.Threading.Tasks.Task.FromResult(new AIFunctionResult(new AIPoint(x, y)));
		}

		[AIAssistantFunction, Description("Create a rectangle shape.")]
		public static System.Threading.Tasks.Task<AIFunctionResult> CreateRectangle(
				[Description("Left coordinate of rectangle")] double left,
				[Description("Bottom coordinate of rectangle")] double bottom,
				[Description("Right coordinate of rectangle")] double right,
				[Description("Top coordinate of rectangle")] double top)
		{
			return System.Threading.Tasks.Task.FromResult(new AIFunctionResult(new AIRectangle(left, bottom, right, top)));
		}

		[AIAssistantFunction, Description("Create a line shape.")]
		public static System.Threading.Tasks.Task<AIFunctionResult> CreateLine(
				[Description("Point coordintates the define the line.")] AIPoint[] points)
		{
			// The array is copied into the line's own list; a null array throws inside the AILine
			// constructor.
			return System.Threading.Tasks.Task.FromResult(new AIFunctionResult(new AILine(points)));
		}

		[AIAssistantFunction, Description("Create a polygon shape.")]
		public static System.Threading.Tasks.Task<AIFunctionResult> CreatePolygon(
				[Description("Point coordintates the define the polygon.")] AIPoint[] points)
		{
			return System.Threading.Tasks.Task.FromResult(new AIFunctionResult(new AIPolygon(points)));
		}
	}

}
