#pragma warning disable 1591

namespace org.renleza.lib3d2.ui.tools
{
	/// <summary>
	/// A clean-room implementation of java.awt.Rectangle.
	/// Useless methods have been omitted.
	/// </summary>
	internal class Rectangle : object
	{
		/// <summary>
		/// The X coordinate of the upper-left corner of this <code>Rectangle</code>.
		/// </summary>
		public int x;

		/// <summary>
		/// The Y coordinate of the upper-left corner of this <code>Rectangle</code>.
		/// </summary>
		public int y;

		/// <summary>
		/// The width of this <code>Rectangle</code>.
		/// </summary>
		public int width;

		/// <summary>
		/// The height of this <code>Rectangle</code>.
		/// </summary>
		public int height;

		/// <summary>
		/// Constructs a new <code>Rectangle</code>, initialized to location
		/// (<code>x</code>,&nbsp;<code>y</code>) and size
		/// (<code>width</code>&nbsp;x&nbsp;<code>height</code>).
		/// </summary>
		/// <param name="x"> the X coordinate of the upper-left corner of the newly
		/// constructed <code>Rectangle</code> </param>
		/// <param name="y"> the Y coordinate of the upper-left corner of the newly
		/// constructed <code>Rectangle</code> </param>
		/// <param name="width"> the width of the newly constructed
		/// <code>Rectangle</code> </param>
		/// <param name="height"> the height of the newly constructed
		/// <code>Rectangle</code> </param>
		public Rectangle(int x, int y, int width, int height) : base()
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public virtual void reshape(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Rectangle() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Grows this rectangle to the union of both. A negative width or height counts as empty.
		/// </summary>
		public virtual void add(Rectangle r)
		{
			// Working in long keeps x + width from overflowing int before the clamp below.
			long width = this.width;
			long height = this.height;
			// OR of two values is negative exactly when either one is negative.
			if ((width | height) < 0)
			{
				// An empty rectangle takes r's bounds, then the union with r continues and leaves
				// them unchanged.
				this.reshape(r.x, r.y, r.width, r.height);
			}

			long rWidth = r.width;
			long rHeight = r.height;
			if ((rWidth | rHeight) < 0)
			{
				return;
			}

			int x1 = this.x;
			int y1 = this.y;
			// Widths become right and bottom edges. For example, (0,0,10,10) with (5,5,10,10)
			// gives edges 10 and 15, so the result is (0,0,15,15).
			width += x1;
			height += y1;
			int x2 = r.x;
			int y2 = r.y;
			rWidth += x2;
			rHeight += y2;
			if (x1 > x2)
			{
				x1 = x2;
			}
			if (y1 > y2)
			{
				y1 = y2;
			}
			if (width < rWidth)
			{
				width = rWidth;
			}
			if (height < rHeight)
			{
				height = rHeight;
			}
			width -= x1;
			height -= y1;
			// A span from a very negative x to a very large right edge can exceed int, so it is
			// clamped.
			if (width > int.MaxValue)
			{
				width = int.MaxValue;
			}
			if (height > int.MaxValue)
			{
				height = int.MaxValue;
			}
			this.reshape(x1, y1, (int)width, (int)height);
		}
	}
}
