/*
 * Planar predicates and interpolation over the vertex coordinates s and t. VertLeq orders vertices
 * by s and then t, and TransLeq orders them by t and then s. The Eval and Sign functions measure
 * how far a middle vertex lies from the line through its neighbours. EdgeIntersect builds on these
 * and on Interpolate to place an intersection point one coordinate at a time.
 */
using System;
namespace com.esri.lib3d.tesselator;


internal class Geom
{
    internal const double EPSILON = 0.00001;

    internal static readonly double ONE_MINUS_EPSILON = 0.99999;

    /// <summary>
    /// Expects u, v and w in s order. It returns how far v lies in t above the line u–w at v.s.
    /// Example: u=(0,0), v=(1,1), w=(2,0) gives dist_uv=1 and dist_wv=1. The else branch then
    /// yields 1-0+(0-0)*0.5 = 1. It returns 0 when u.s equals w.s.
    /// </summary>
    internal static double EdgeEval(GLUvertex u, GLUvertex v, GLUvertex w)
    {
        double dist_uv = v.s - u.s;
        double dist_wv = w.s - v.s;

        if (dist_uv + dist_wv > 0.0d)
        {
            if (dist_uv < dist_wv)
            {
                return v.t - u.t + (u.t - w.t) * (dist_uv / (dist_uv + dist_wv));
            }
            else
            {
                return v.t - w.t + (w.t - u.t) * (dist_wv / (dist_uv + dist_wv));
            }
        }
        return 0.0d;
    }

    /// <summary>
    /// Has the same sign as EdgeEval but skips the division. For the example above it gives
    /// (1-0)*1+(1-0)*1 = 2.
    /// </summary>
    internal static double EdgeSign(GLUvertex u, GLUvertex v, GLUvertex w)
    {
        double dist_uv = v.s - u.s;
        double dist_wv = w.s - v.s;

        if (dist_uv + dist_wv > 0.0d)
        {
            return (v.t - w.t) * dist_uv + (v.t - u.t) * dist_wv;
        }
        return 0.0d;
    }

    /// <summary>
    /// Mirrors EdgeEval with the roles of s and t swapped, for vertices in t order.
    /// </summary>
    internal static double TransEval(GLUvertex u, GLUvertex v, GLUvertex w)
    {
        double dist_uv = v.t - u.t;
        double dist_wv = w.t - v.t;

        if (dist_uv + dist_wv > 0.0d)
        {
            if (dist_uv < dist_wv)
            {
                return v.s - u.s + (u.s - w.s) * (dist_uv / (dist_uv + dist_wv));
            }
            else
            {
                return v.s - w.s + (w.s - u.s) * (dist_wv / (dist_uv + dist_wv));
            }
        }
        return 0.0d;
    }

    /// <summary>
    /// Mirrors EdgeSign with s and t swapped.
    /// </summary>
    internal static double TransSign(GLUvertex u, GLUvertex v, GLUvertex w)
    {
        double dist_uv = v.t - u.t;
        double dist_wv = w.t - v.t;

        if (dist_uv + dist_wv > 0.0d)
        {
            return (v.s - w.s) * dist_uv + (v.s - u.s) * dist_wv;
        }
        return 0.0d;
    }

    /// <summary>
    /// Returns the point between a and b at fraction dist_a/(dist_a+dist_b), after clamping
    /// negative distances to zero. Example: dist_a=1, a=0, dist_b=3, b=8 gives 0+8*(1/4) = 2. When
    /// both distances are zero it returns the midpoint of a and b.
    /// </summary>
    internal static double Interpolate(double dist_a, double a, double dist_b, double b)
    {
        dist_a = dist_a < 0.0d ? 0 : dist_a;
        dist_b = dist_b < 0.0d ? 0 : dist_b;

        if (dist_a <= dist_b)
        {
            if (dist_b == 0.0d)
            {
                return (a + b) / 2.0d;
            }
            else
            {
                return a + (b - a) * (dist_a / (dist_a + dist_b));
            }
        }
        else
        {
            return b + (a - b) * (dist_b / (dist_a + dist_b));
        }
    }

    internal static void EdgeIntersect(GLUvertex o1, GLUvertex d1, GLUvertex o2, GLUvertex d2, GLUvertex v)
    {
        // Given edges (o1,d1) and (o2,d2), compute their point of intersection.
        // The computed point is guaranteed to lie in the intersection of the
        // bounding rectangles defined by each edge.

        double dist1, dist2, dist3, dist4;

        // This is certainly not the most efficient way to find the intersection
        // of two line segments, but it is very numerically stable.
        //
        // Strategy: find the two middle vertices in the VertLeq ordering,
        // and interpolate the intersection s-value from these. Then repeat
        // using the TransLeq ordering to find the intersection t-value.

        if (!VertLeq(o1, d1))
        {
            // Swaps the endpoints so that each edge's origin comes first in VertLeq order, and
            // then the edges so that o1 is the leftmost origin.
            GLUvertex tmp = o1;
            o1 = d1;
            d1 = tmp;
        }

        if (!VertLeq(o2, d2))
        {
            GLUvertex tmp = o2;
            o2 = d2;
            d2 = tmp;
        }

        if (!VertLeq(o1, o2))
        {
            GLUvertex tmp = o1;
            o1 = o2;
            o2 = tmp;
            tmp = d1;
            d1 = d2;
            d2 = tmp;
        }

        // If o2 is beyond d1, the two s ranges do not overlap.
        if (!VertLeq(o2, d1))
        {
            // Technically, no intersection -- do our best
            v.s = (o2.s + d1.s) / 2.0d;
        }
        else if (VertLeq(d1, d2))
        {
            // Interpolate between o2 and d1
            dist1 = EdgeEval(o1, o2, d1);
            // dist1 measures o2 against edge o1–d1, and dist2 measures d1 against edge o2–d2.
            dist2 = EdgeEval(o2, d1, d2);
            // The signs are flipped together so that the sum is non-negative before Interpolate
            // clamps each value.
            if (dist1 + dist2 < 0.0d)
            {
                dist1 = -dist1;
                dist2 = -dist2;
            }
            v.s = Interpolate(dist1, o2.s, dist2, d1.s);
        }
        else
        {
            // Interpolate between o2 and d2
            dist1 = EdgeSign(o1, o2, d1);
            // Measures d2 against edge o1–d1. The negation makes it comparable with dist1 on the
            // other side of that edge.
            dist2 = -EdgeSign(o1, d2, d1);
            if (dist1 + dist2 < 0.0d)
            {
                dist1 = -dist1;
                dist2 = -dist2;
            }
            v.s = Interpolate(dist1, o2.s, dist2, d2.s);
        }


        // The t pass sorts again in TransLeq order, because the s pass has already swapped the
        // local variables.
        if (!TransLeq(o1, d1))
        {
            GLUvertex tmp = o1;
            o1 = d1;
            d1 = tmp;
        }
        if (!TransLeq(o2, d2))
        {
            GLUvertex tmp = o2;
            o2 = d2;
            d2 = tmp;
        }
        if (!TransLeq(o1, o2))
        {
            GLUvertex tmp = o2;
            o2 = o1;
            o1 = tmp;
            tmp = d2;
            d2 = d1;
            d1 = tmp;
        }
        if (!TransLeq(o2, d1))
        {
            // Technically, no intersection -- do our best
            v.t = (o2.t + d1.t) / 2.0d;
        }
        else if (TransLeq(d1, d2))
        {
            // Interpolate between o2 and d1
            dist1 = TransEval(o1, o2, d1);
            dist2 = TransEval(o2, d1, d2);
            if (dist1 + dist2 < 0)
            {
                dist1 = -dist1;
                dist2 = -dist2;
            }
            v.t = Interpolate(dist1, o2.t, dist2, d1.t);
        }
        else
        {    // Interpolate between o2 and d2
            dist1 = TransSign(o1, o2, d1);
            dist2 = -TransSign(o1, d2, d1);
            if (dist1 + dist2 < 0)
            {
                dist1 = -dist1;
                dist2 = -dist2;
            }
            v.t = Interpolate(dist1, o2.t, dist2, d2.t);
        }
    }

    /// <summary>
    /// Exact comparison with no EPSILON tolerance.
    /// </summary>
    internal static bool VertEq(GLUvertex u, GLUvertex v)
    {
        return u.s == v.s && u.t == v.t;
    }


    internal static bool VertLeq(GLUvertex u, GLUvertex v)
    {
        return u.s < v.s || u.s == v.s && u.t <= v.t;
    }

    internal static bool TransLeq(GLUvertex u, GLUvertex v)
    {
        return u.t < v.t || u.t == v.t && u.s <= v.s;
    }

    /// <summary>
    /// Both EdgeGoesLeft and EdgeGoesRight are true when the two endpoints are equal.
    /// </summary>
    internal static bool EdgeGoesLeft(GLUhalfEdge e)
    {
        return VertLeq(e.Sym.Org, e.Org);
    }

    internal static bool EdgeGoesRight(GLUhalfEdge e)
    {
        return VertLeq(e.Org, e.Sym.Org);
    }

    /// <summary>
    /// Manhattan distance. Example: (0,0) and (3,-4) give 7.
    /// </summary>
    internal static double VertL1dist(GLUvertex u, GLUvertex v)
    {
        return System.Math.Abs(u.s - v.s) + System.Math.Abs(u.t - v.t);
    }

    /// <summary>
    /// Cosine of the angle at o between o→v1 and o→v2. Example: o=(0,0), v1=(1,0), v2=(2,0) gives
    /// 2/(1*2) = 1. If either vector has zero length, the dot product is already 0 and is returned
    /// undivided.
    /// </summary>
    internal static double EdgeCos(GLUvertex o, GLUvertex v1, GLUvertex v2)
    {
        double ar_dist1 = v1.s - o.s;
        double op_dist1 = v1.t - o.t;
        double ar_dist2 = v2.s - o.s;
        double op_dist2 = v2.t - o.t;

        double cos_alph_1_2 = ar_dist1 * ar_dist2 + op_dist1 * op_dist2;
        double dist_1_2 = System.Math.Sqrt(ar_dist1 * ar_dist1 + op_dist1 * op_dist1) * System.Math.Sqrt(ar_dist2 * ar_dist2 + op_dist2 * op_dist2);
        if (dist_1_2 > 0.0d)
        {
            cos_alph_1_2 /= dist_1_2;
        }

        return cos_alph_1_2;
    }
}
