/*
 * Integer rectangle whose Add grows it to the smallest rectangle covering both, treating negative
 * width or height as empty.
 */
namespace com.esri.shape
{
    sealed internal class Rectangle2D
    {
        internal int x;

        internal int y;

        internal int width;

        internal int height;

        internal Rectangle2D() : this(0, 0, 0, 0)
        {
        }

        internal Rectangle2D(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        internal void Add(Rectangle2D r)
        {
            // Edges are computed in long so x + width can't overflow; sizes above int.MaxValue are
            // clamped.
            long w = this.width;
            long h = this.height;
            if ((w | h) < 0)
            {
                Reshape(r.x, r.y, r.width, r.height);
            }
            long r2 = r.width;
            long r4 = r.height;
            // An empty r leaves the result unchanged.
            if ((r2 | r4) < 0)
            {
                return;
            }
            int x0 = this.x;
            int y0 = this.y;
            w += x0;
            h += y0;
            int x1 = r.x;
            int y1 = r.y;
            r2 += x1;
            r4 += y1;
            // Example: (0, 0, 10, 10) plus (5, -5, 10, 10) gives left 0, top -5, right 15, bottom
            // 10, so (0, -5, 15, 15).
            if (x0 > x1)
            {
                x0 = x1;
            }
            if (y0 > y1)
            {
                y0 = y1;
            }
            if (w < r2)
            {
                w = r2;
            }
            if (h < r4)
            {
                h = r4;
            }
            w -= x0;
            h -= y0;
            if (w > int.MaxValue)
            {
                w = int.MaxValue;
            }
            if (h > int.MaxValue)
            {
                h = int.MaxValue;
            }
            Reshape(x0, y0, (int) (w), (int) (h));
        }

        internal void Reshape(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
