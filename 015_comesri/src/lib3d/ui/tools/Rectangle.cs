/*
 * Mutable integer rectangle with public fields, used as a pick region that add can grow.
 */
namespace com.esri.lib3d.ui.tools
{
	internal sealed class Rectangle
	{
	  internal int x;

	  internal int y;

	  internal int width;

	  internal int height;

	  internal Rectangle()
	  {
		  this.reshape(0, 0, 0, 0);
	  }

	  internal Rectangle(int x, int y, int width, int height)
	  {
		  reshape(x, y, width, height);
	  }

	  /// <summary>
	  /// Unions r into this in 64-bit arithmetic, clamping sizes to int.MaxValue; zero size counts
	  /// as a point, negative size as empty. E.g. (10,20,0,0) add (50,60,0,0) gives (10,20,40,40).
	  /// </summary>
	  internal void add(Rectangle r)
	  {
		 long x2 = this.width;
		 long y2 = this.height;

		 if ((x2 | y2) < 0)
		 {
			reshape(r.x, r.y, r.width, r.height);
		 }

		long w = r.width;
		long h = r.height;
		if ((w | h) < 0)
		{
			return;
		}

		int x1 = this.x;
		int y1 = this.y;
		x2 += x1;
		y2 += y1;
		int x0 = r.x;
		int y0 = r.y;
		w += x0;
		h += y0;

		if (x1 > x0)
		{
			x1 = x0;
		}
		if (y1 > y0)
		{
			y1 = y0;
		}
		if (x2 < w)
		{
			x2 = w;
		}
		if (y2 < h)
		{
			y2 = h;
		}
		x2 -= x1;
		y2 -= y1;
		if (x2 > int.MaxValue)
		{
			x2 = int.MaxValue;
		}
		if (y2 > int.MaxValue)
		{
			y2 = int.MaxValue;
		}

		reshape(x1, y1, (int)x2, (int)y2);
	  }

	  internal void reshape(int x, int y, int width, int height)
	  {
		  this.x = x;
		  this.y = y;
		  this.width = width;
		  this.height = height;
	  }

	}

}
