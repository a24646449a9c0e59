/*
 * Declares an abstract drawing target that receives text runs, lines, rectangles, polygons, paths,
 * curves and image bytes, plus three plain data classes that carry the font, pen and brush
 * settings passed to those calls. Nothing here enforces the order of the Begin, End, MoveTo and
 * LineTo calls; any such order is left to subclasses.
 */
using System.Windows;
using System.Windows.Media;

namespace dalraRa.ReportingCore {
	internal abstract class EmfOutput {
		public abstract void BeginDrawTextRun(EmfFont font, Color color);
		public abstract void DrawChar(char c, Point p);
		public abstract void EndDrawTextRun();
		public abstract void DrawLine(EmfPen pen, Point p1, Point p2);
		public abstract void DrawRectangle(EmfPen stroke, EmfBrush fill, Rect rect);
		public abstract void BeginDrawPolygon(EmfPen stroke, EmfBrush fill);
		public abstract void BeginPath(EmfPen stroke, EmfBrush fill);
		public abstract void SetFill(EmfPen stroke, EmfBrush fill);
		public abstract void EndPath();
		public abstract void EndDraw();
		public abstract void MoveTo(Point p);
		public abstract void LineTo(Point p);
		public abstract void CurveTo(Point p1, Point p2);
		public abstract void CurveTo(Point p1, Point p2, Point p3);
		public abstract void EndDrawPolygon();
		/// <summary>
		/// The image arrives as a raw byte array with its format left to implementations, placed
		/// into targetRect.
		/// </summary>
		public abstract void DrawImage(byte[] buffer, Rect targetRect);
	}

	class EmfFont {
		public bool Bold;
		public bool Italic;
		public bool Underline;
		public double Size;
		public string Typeface;
		public double Angle;
	}

	class EmfPen {
		public Color Color;
		public double Width;
	}

	class EmfBrush {
		public Color Color;
	}
}
