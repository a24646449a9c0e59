using System;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d
{
    /// <summary>
    /// A circle or circular arc drawn as a polyline of the editor's scene: a centre, a radius, a
    /// plane normal and, for an arc, the directions from the centre to its start and end. Its
    /// points are rebuilt when a value changes and sent to the scene by Render.
    /// </summary>
    internal sealed class C3DArc : IDisposable
    {
        private readonly Editor3DState est;
        private readonly int maxSegments;
        private int numSegs;
        private float radius;
        private Vector3Df center = new Vector3Df();
        private Vector3Df dirStart;
        private Vector3Df dirEnd;
        private Vector3Df normal = new Vector3Df(Vector3Df.C_Y);
        private bool fullCircle = true;
        private Vector3Df[] points;

        /// <summary>
        /// The scene node that draws the arc.
        /// </summary>
        internal int handle;

        internal C3DArc(Editor3DState est, int maxSegments, bool closed, params Style[] styles)
        {
            this.est = est;
            this.maxSegments = maxSegments;
            numSegs = maxSegments - 1;
            handle = est.CreateArc(maxSegments, closed, styles);
        }

        /// <summary>
        /// At most one less than the arc was made for, so the points of an open arc still fit.
        /// </summary>
        internal int NumSegments
        {
            get => numSegs;
            set
            {
                numSegs = Math.Max(1, Math.Min(value, maxSegments - 1));
                points = null;
            }
        }

        internal float Radius => radius;

        /// <summary>
        /// The direction from the centre to the first point; a full circle starts there too.
        /// </summary>
        internal Vector3Df DirStart
        {
            get => dirStart;
            set
            {
                dirStart = value;
                points = null;
            }
        }

        internal Style Color
        {
            set => est.SetStyle(handle, value);
        }

        internal void SetArc(float radius, Vector3Df center, Vector3Df dirStart, Vector3Df dirEnd, Vector3Df normal)
        {
            this.radius = radius;
            this.center = center;
            this.dirStart = dirStart;
            this.dirEnd = dirEnd;
            this.normal = normal;
            fullCircle = false;
            points = null;
        }

        internal void SetFullCircle(float radius, Vector3Df center, Vector3Df normal)
        {
            this.radius = radius;
            this.center = center;
            dirStart = null;
            dirEnd = null;
            this.normal = normal;
            fullCircle = true;
            points = null;
        }

        /// <summary>
        /// The angle from start to end around the normal (2π for a full circle).
        /// </summary>
        internal float SpanAngle => fullCircle ? MathF.PI * 2 : dirStart.AngleRefplane(dirEnd, normal);

        private Vector3Df StartDir => (dirStart != null ? new Vector3Df(dirStart) : normal.Orthogonal).ToLength(radius);

        /// <summary>
        /// The points of the polyline: NumSegments for a full circle (the polyline closes it),
        /// one more for an arc, whose last point lies on its end direction.
        /// </summary>
        internal Vector3Df[] Points
        {
            get
            {
                if (points == null)
                {
                    int count = fullCircle ? numSegs : numSegs + 1;
                    var rot = new Matrix4x4f();
                    Vector3Df axis = new Vector3Df(normal).Normalize();
                    rot.SetRotate(SpanAngle / numSegs, axis.c[0], axis.c[1], axis.c[2]);
                    var r = new Vector3Df[count];
                    Vector3Df v = StartDir;
                    for (int i = 0; i < count; i++)
                    {
                        r[i] = center.Add(v);
                        v = rot.Multiply3v(v, null);
                    }
                    points = r;
                }
                return points;
            }
        }

        internal Vector3Df StartPoint => Points[0];

        internal Vector3Df EndPoint => fullCircle ? Points[0] : Points[Points.Length - 1];

        /// <summary>
        /// The direction of travel at the start: the normal crossed with the radius.
        /// </summary>
        internal Vector3Df StartTangent => Tangent(StartPoint);

        internal Vector3Df EndTangent => Tangent(EndPoint);

        private Vector3Df Tangent(Vector3Df p)
        {
            return normal.Cross(p.Sub(center)).Normalize();
        }

        /// <summary>
        /// Sends the points to the scene node.
        /// </summary>
        internal void Render()
        {
            est.SetPoints(handle, Points);
        }

        public void Dispose()
        {
            est.Dispose(ref handle, false);
        }
    }
}
