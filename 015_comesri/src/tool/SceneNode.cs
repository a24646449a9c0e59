/*
 * Represents editor scene elements (lines, quads, arcs, polylines, handles and grouping nodes)
 * that mirror native objects through an Editor3DState and a handle, and lets them take part in
 * picking, snapping, bounding and vertex export. Intersection tests read endpoint data back from
 * est by handle, while the local points array feeds bounding boxes and vertex copies. SceneRoot is
 * the top of the tree and keeps a bit set, keyed by handle, of which native objects are enabled;
 * Refresh walks the tree and toggles only the nodes whose state changed. With LEAK_CHECK on,
 * constructors and Dispose record each node in a static set, so LeakCheckBefore and LeakCheckAfter
 * can list the nodes created and not disposed between them.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Editing.PushPull;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using com.esri.util;
using static com.esri.tool.StyleUtils;

namespace com.esri.tool
{
    internal class SceneNode : IC3DIntersectableObject, IC3DObject, ISelectable, IC3DVertexProvider, IDisposable, IOverlay3D
    {
        /// <summary>
        /// Notified of allocation and disposal only while LEAK_CHECK is true; when null, no one is
        /// notified.
        /// </summary>
        internal static IObjectListener<SceneNode>  listener; // the global creation/desposal listener instance 
        internal static bool LEAK_CHECK = false;
        /// <summary>
        /// Pick test volume is a box centred at the origin with half-size 1 on each axis, so a
        /// transformed point counts as inside when each coordinate lies within -1..1.
        /// </summary>
        private static readonly float[] boxcenter = new float[3];
        private static readonly float[] halfsizes = {1f, 1f, 1f};
        /// <summary>
        /// Scratch buffers for transformed endpoints, shared by every node; their contents are
        /// valid only until the next intersection call on any node, so these calls must not run
        /// concurrently.
        /// </summary>
        private static readonly float[] sTp0 = new float[3];
        private static readonly float[] sTp1 = new float[3];
        /// <summary>
        /// Scratch result for GetRayIntersection, shared across nodes like the buffers above.
        /// </summary>
        private static readonly IntersectionUtilities.LineLine3DResult lineResult = new IntersectionUtilities.LineLine3DResult();

        internal static readonly float[][] trivertices = new float[][] {new float[3], new float[3], new float[3]};
        internal static readonly Vector3Df[] trivectors = {new Vector3Df(), new Vector3Df(), new Vector3Df()};
        internal static readonly IntersectionUtilities.RayTriangle3DResult rayTri = new IntersectionUtilities.RayTriangle3DResult();


        internal string alloc, dispose, added; // allocation and disposal stack traces

        internal enum Type {LINE, QUAD, ARC, POLYLINE, HANDLE, NODE };

        /// <summary>
        /// Holds live nodes only while LEAK_CHECK is true; it compares by identity, so nodes that
        /// look equal are still tracked separately.
        /// </summary>
        private static readonly IdentityHashSet<SceneNode> nodes = new IdentityHashSet<SceneNode>();
        private static IdentityHashSet<SceneNode> checkpoint = new IdentityHashSet<SceneNode>();
        /// <summary>
        /// Copies the live set into a new set, so later additions to nodes leave the checkpoint
        /// unchanged. It runs even with LEAK_CHECK off, when nodes receives no new entries.
        /// </summary>
        internal static void LeakCheckBefore()
        {
            IdentityHashSet<SceneNode> opened = new IdentityHashSet<SceneNode>();
            foreach( SceneNode node in nodes )
                opened.Add( node );

            checkpoint = opened;
        }
        /// <summary>
        /// Reports nodes that are live now but were absent at the last checkpoint, printing each
        /// one's allocation stack trace. Example: with checkpoint {A} and live {A, B, C}, it prints
        /// a count of 2 and the traces of B and C.
        /// </summary>
        internal static void LeakCheckAfter()
        {
            if( !LEAK_CHECK )
                return;

            IdentityHashSet<SceneNode> opened = new IdentityHashSet<SceneNode>();
            foreach( SceneNode node in nodes )
                opened.Add( node );

            opened.RemoveAll( checkpoint );

            if( opened.Count != 0 )
            {
                ToolSupport.WriteLine( "------------- " + opened.Count + " SceneNode Leaks -------------" );
                foreach( SceneNode node in opened )
                    ToolSupport.WriteLine( node.alloc );
            }
        }

        /// <summary>
        /// Key passed to est for point access, style and enable state; SceneRoot also uses it as
        /// the bit index in its enabled set.
        /// </summary>
        protected internal readonly int handle;
        /// <summary>
        /// A value of 0 means there is no native object: intersection tests then return false,
        /// FaceCount is 0, and SceneRoot never marks the node for enabling.
        /// </summary>
        internal long nativeHandle;

        internal readonly Type nodeType;
        protected internal readonly Editor3DState est;
        internal readonly float[] points;
        protected internal SceneNode[] children;

        private int style;

        /// <summary>
        /// Leaf constructor: allocates three zeroed floats per point and leaves children null.
        /// </summary>
        internal SceneNode( Editor3DState est, int handle, long nativeHandle, Type type, int style, int numPoints )
        {
            this.est = est;
            this.nativeHandle = nativeHandle;

            this.handle = handle;
            nodeType    = type;
            this.style  = style;
            points      = new float[numPoints * 3];

            if( LEAK_CHECK )
            {
                nodes.Add( this );
                alloc = Environment.StackTrace;
                listener?.Alloc( this );
            }
        }

        /// <summary>
        /// Group constructor: the node has no native object and no points, so it affects bounding
        /// boxes and enabling only through its children.
        /// </summary>
        internal SceneNode( Editor3DState est, int handle, SceneNode[] children )
        {
            this.est = est;
            nativeHandle = 0;

            this.handle = handle;
            this.children = children;

            nodeType = Type.NODE;
            this.
            points = null;

            if( LEAK_CHECK )
            {
                nodes.Add( this );
                alloc = Environment.StackTrace;
                listener?.Alloc( this );
            }
        }

        internal virtual int Id => handle;

        internal virtual SceneNode[] Children => children;

        public bool HasChildren => !(children == null || children.Length == 0);

        /// <summary>
        /// One face for a native node that est does not report as a line, otherwise none.
        /// </summary>
        int IC3DObject.FaceCount => nativeHandle != 0 && !est.IsLine(handle) ? 1 : 0;

        /// <summary>
        /// Only LINE nodes with a native object take part. Both endpoints are fetched from est by
        /// handle and transformed by matrix into pick space. Intersect modes need the segment to
        /// touch the box, and contain modes need both endpoints inside it. On a hit this node is
        /// added to result; any other mode returns false.
        /// </summary>
        bool IC3DIntersectableObject.GetIntersection( float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result )
        {
            if( nativeHandle == 0 )
                return false;

            if( nodeType != Type.LINE )
                return false;

            float[] q0 = sTp0, q1 = sTp1;
            float[] p0 = est.GetPoint( handle, 0).c, p1 = est.GetPoint( handle, 1).c;
            switch( mode )
            {
                case IntersectionMode.INTERSECTS_SHAPE:
                case IntersectionMode.INTERSECTS_COMPONENT:
                    Utilities3D.ApplyMatrix( matrix, p0, 0, q0 );
                    Utilities3D.ApplyMatrix( matrix, p1, 0, q1 );
                    if( OverlapUtilities.LineBox3D( boxcenter, halfsizes, q0, q1 ) )
                    {
                        result.Add( this );
                        return true;
                    }
                    else
                        return false;

                case IntersectionMode.CONTAINS_SHAPE:
                case IntersectionMode.CONTAINS_COMPONENT:
                    Utilities3D.ApplyMatrix( matrix, p0, 0, q0 );
                    if( OverlapUtilities.PointBox3D( boxcenter, halfsizes, q0 ) )
                    {
                        // Reuses q0 for the second endpoint, because the first endpoint's result
                        // has already been tested.
                        Utilities3D.ApplyMatrix( matrix, p1, 0, q0 );;
                        if( OverlapUtilities.PointBox3D( boxcenter, halfsizes, q0 ) )
                        {
                            result.Add( this );
                            return true;
                        }
                    }
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Tests the segment against the pick box first, passing a null result so nothing is
        /// collected there. On a hit it computes the closest points between the view ray and the
        /// segment's line, and reports lineResult.p1 with edge preference. Non-LINE nodes never
        /// hit.
        /// </summary>
        public  bool GetRayIntersection( float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult result )
        {
            if( nodeType != Type.LINE )
                return false;

            float[] p0 = est.GetPoint(handle, 0).c, p1 = est.GetPoint( handle, 1 ).c;
            if( GetSubIntersection( matrix, IntersectionMode.INTERSECTS_SHAPE, null, p0, p1 ) )
            {
                IntersectionUtilities.LineLine3D( ray.origin, ray.direction, new Vector3Df( p0 ), new Vector3Df( p1 ).Sub( new Vector3Df( p0 ), null ), lineResult );
                result.Add( this, new Vector3Df(lineResult.p1), IC3DIntersectableObject.PREFERENCE_EDGE);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same box tests as GetIntersection, but to caller-supplied endpoints and
        /// without the native-handle or type checks; result may be null to test without collecting.
        /// </summary>
        internal virtual bool GetSubIntersection( float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result, float[] node0, float[] node1 )
        {
            float[] q0 = sTp0, q1 = sTp1;
            switch( mode )
            {
                case IntersectionMode.INTERSECTS_SHAPE:
                case IntersectionMode.INTERSECTS_COMPONENT:
                    Utilities3D.ApplyMatrix( matrix, node0, 0, q0 );
                    Utilities3D.ApplyMatrix( matrix, node1, 0, q1 );
                    if( OverlapUtilities.LineBox3D( boxcenter, halfsizes, q0, q1 ) )
                    {
                        result?.Add( this );
                        return true;
                    }
                    else
                        return false;

                case IntersectionMode.CONTAINS_SHAPE:
                case IntersectionMode.CONTAINS_COMPONENT:
                    Utilities3D.ApplyMatrix( matrix, node0, 0, q0 );
                    if( !OverlapUtilities.PointBox3D( boxcenter, halfsizes, q0 ) )
                        return false;
                    Utilities3D.ApplyMatrix( matrix, node1, 0, q0 );
                    if( !OverlapUtilities.PointBox3D( boxcenter, halfsizes, q0) )
                        return false;
                    result?.Add( this );
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Number of vertices exported per type; POLYLINE and NODE export none, so CopyVertices
        /// copies nothing for them.
        /// </summary>
        int IC3DVertexProvider.VertexCount => nodeType switch
            {
                Type.LINE => 2,
                Type.ARC => 1,
                Type.QUAD => 4,
                Type.HANDLE => 1,
                _ => 0
            };

        void IC3DVertexProvider.CopyVertices( float[] vertices, int offset )
        {
            // Copies VertexCount vertices (three floats each) for the node type. For a node with
            // fewer points in its array than that, or when points is null, the copy fails.
            Array.Copy( points, 0, vertices, offset, 3 * ((IC3DVertexProvider)this).VertexCount );
        }


        /// <summary>
        /// Setting a different value also pushes it to the native object; setting the same value
        /// makes no native call.
        /// </summary>
        internal virtual int Style
        {
            get => style;

            set
            {
                if( style != value )
                {
                    style = value;
                    est.ToolSupport.SetStyle( nativeHandle, value );
                }
            }
        }


        /// <summary>
        /// Built fresh on each read as the union of this node's points and, recursively, every
        /// child's box; a node with neither yields an empty box.
        /// </summary>
        public C3DBoundingBox BoundingBox
        {
            get
            {
                C3DBoundingBox box = new C3DBoundingBox();

                if( points != null )
                    box.Add( points );

                if( children != null )
                    foreach( SceneNode child in children )
                        box.Add( child.BoundingBox );

                return box;
            }
        }

        /// <summary>
        /// Line-like types snap as edges, polylines as faces, handles as points and group nodes as
        /// whole shapes.
        /// </summary>
        public SnapType SnapType
        {
            get
            {
                return nodeType switch
                    {
                        Type.LINE => SnapType.EDGE,
                        Type.QUAD => SnapType.EDGE,
                        Type.ARC => SnapType.EDGE,
                        Type.POLYLINE => SnapType.FACE,
                        Type.HANDLE => SnapType.POINT,
                        Type.NODE => SnapType.SHAPE,
                        _ => SnapType.NONE
                    };
            }
        }

        public C3DBufferGeometry.Face GetFace( int face ) => null;

        public IC3DSuperGeometryContainer Container => null;

        /// <summary>
        /// Only updates leak-check bookkeeping; with LEAK_CHECK false it does nothing, and it never
        /// removes the node from the scene.
        /// </summary>
        public void Dispose()
        {
            if( LEAK_CHECK )
            {
                dispose = Environment.StackTrace;
                nodes.Remove( this );
                listener?.Dispose( this );
            }
        }

        /// <summary>
        /// Removes the node from the scene through est before the bookkeeping step runs.
        /// </summary>
        public void RemoveAndDispose()
        {
            est.RemoveSceneNode( this );
            Dispose();
        }

        /// <summary>
        /// Forwards to est keyed by handle; the local points array is not written here.
        /// </summary>
        public void SetPoints( params System.Numerics.Vector3[] points )
        {
            est.SetPoints( handle, points );
        }

        public override string ToString()
        {
            string s = nodeType + "(" + handle + ":" + nativeHandle + "):" + TextUtilities.ToString( StyleUtils.IntToStyles(style) );
            if( points != null )
                s += TextUtilities.ToString( "[", ",", "]", points, 0 );

            s += ", chs:" + TextUtilities.ToString( children );

            return s;
        }
    }

    /// <summary>
    /// Tree top with handle -1 and no native object, starting with an empty child array.
    /// </summary>
    internal sealed class SceneRoot : SceneNode
    {
        /// <summary>
        /// Refresh does work only while this is set, and clears it afterwards.
        /// </summary>
        internal bool dirty;
        /// <summary>
        /// One bit per handle, set while that node's native object is enabled.
        /// </summary>
        private readonly BitSet enabled = new BitSet();

        internal SceneRoot( Editor3DState est ) : base( est, -1, Array.Empty<SceneNode>() )
        {}

        /// <summary>
        /// Turns a node off at once, and skips the native call when it is already off.
        /// </summary>
        internal void Disable( SceneNode n )
        {
            if( enabled[n.handle] )
            {
                est.ToolSupport.SetEnabled( n.nativeHandle, false );
                enabled[n.handle] = false;
            }
        }

        /// <summary>
        /// Brings native enable state in line with the tree. toDisable starts as all enabled
        /// handles. The walk marks each reachable native node to enable and clears it from
        /// toDisable. toDisable therefore ends as the enabled nodes no longer reached, and toEnable
        /// minus the nodes already on gives the newly reached ones. Example: with enabled {2,5} and
        /// the tree reaching 5 and 7, toEnable is {7}, toDisable is {2}, and enabled becomes {5,7}.
        /// </summary>
        internal void Refresh()
        {
            if( !dirty )
                return;

            BitSet toEnable = new BitSet();
            BitSet toDisable = new BitSet();
            toDisable.Or( enabled );
            Refresh( this, toEnable, toDisable );
            toEnable.AndNot( enabled );

            ToolSupport support = est.ToolSupport;
            for( int i = toEnable.NextSetBit( 0 ); i >= 0; i = toEnable.NextSetBit( i + 1 ) )
                support.SetEnabled( est.ToNode( i ).nativeHandle, true );

            for( int i = toDisable.NextSetBit( 0 ); i >= 0; i = toDisable.NextSetBit( i + 1 ) )
                support.SetEnabled( est.ToNode( i ).nativeHandle, false );

            enabled.AndNot( toDisable );
            enabled.Or( toEnable );
            dirty = false;
        }

        /// <summary>
        /// Walks depth-first over the children field, not the virtual Children property. Only nodes
        /// with a native object are marked, so group nodes and the root never get a bit.
        /// </summary>
        private static void Refresh( SceneNode n, BitSet toEnable, BitSet toDisable )
        {
            if( n.children != null )
                foreach( SceneNode child in n.children )
                    Refresh( child, toEnable, toDisable );

            if( n.nativeHandle != 0 )
            {
                toEnable[n.handle] = true;
                toDisable[n.handle] = false;
            }
        }

        /// <summary>
        /// A SceneRoot's handle is -1, so it prints RENDER followed by its enabled bits.
        /// </summary>
        public override string ToString()
        {
            return (handle == -1 ? "RENDER" : "UNKNOWN") + enabled;
        }
    }
}
