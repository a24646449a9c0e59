/*
 * Selects objects in the 3D view from cursor input. A press records a start point, and a drag
 * (when enabled) shows a dashed frame and a translucent fill through est. The release picks by ray
 * at a click point or by frustum over the dragged rectangle, then applies the selection mode.
 * Hover selection uses the same ray picking on each move to set est's hover object, preferring
 * generated tool shapes and falling back to components or their containers. The filter array
 * limits which object types a click or hover may return, and enabling drag selection turns hover
 * selection off and the reverse.
 */
extern alias comlib;

using System;
using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using static com.esri.tool.StyleUtils;
using static comlib::com.esri.collections.CollectionUtilities;

namespace com.esri.tool
{
    /// <summary>
    ///  A selection UI tool.
    ///  A click selects the object under the cursor, a drag (when enabled) selects the objects in the selection rectangle.
    /// </summary>
    internal sealed class SelectionUITool : AbstractUITool
    {
        private bool enableSelectionToolDrag;
        private ViewportMapper mapper;
        private int quadFrame, quadSolid;
        private int slotNode;
        private bool hoverSelection;
        private readonly System.Type[] filter;


        internal SelectionUITool( Editor3DState est, bool hoverSelection )
            : this( est, hoverSelection, new[] {typeof(IC3DIntersectableObject)} )
        {}

        internal SelectionUITool( Editor3DState est, bool hoverSelection, params System.Type[] filter ) : base(est)
        {
            this.hoverSelection = hoverSelection;

            // An empty filter would match nothing in IsAssignableFrom, so it is replaced with
            // IC3DIntersectableObject, which accepts any intersectable object.
            this.filter = filter.Length == 0 ? new[] {typeof(IC3DIntersectableObject)} : filter;
        }
        
        internal override void Activate( C3DCursor cursor )
        {
            SetSelectionCursor( cursor, SelectionMode.REPLACE );
        }

        internal override void Deactivate( C3DCursor cursor )
        {
            // Clears the hover object only when hover selection is on.
            if( hoverSelection )
                est.SetHoverObject( null, false );

            base.Deactivate( cursor );
        }

        internal override bool Execute( C3DCursor cursor, bool relative, bool angle, float[] args )
        {
            // A single argument is a target length. Each selected two-vertex object keeps its
            // first vertex and moves the second to that distance along the same direction.
            // Example: (0,0,0)-(3,4,0) with 10 gives direction (0.6,0.8,0) and a new end of
            // (6,8,0). The method returns true even when nothing changed; cursor, relative and
            // angle are not read.
            if( args.Length == 1 ) // length
            {
                var sel = est.SelectedMutableObjects;
                var vertices = new float[6];

                foreach( IC3DMutableObject mut in sel )
                    if( mut.VertexCount == 2 )
                    {
                        mut.CopyVertices( vertices, 0 );
                        var p = new Vector3Df( vertices[0], vertices[1], vertices[2]);
                        var q = new Vector3Df( vertices[3], vertices[4], vertices[5]).Sub( p, null ).Normalize();
                        q.Scale( args[0] );
                        var r = p.Add( q);
                        vertices[3] = r.c[0]; vertices[4] = r.c[1]; vertices[5] = r.c[2];
                        mut.UpdateVertices( vertices, 0 );
                    }

                return true;
            }

            return false;
        }


        private readonly Rectangle2D rect = new Rectangle2D();

        internal override bool Move( C3DCursor cursor )
        {
            SetSelectionCursor( cursor, cursor.SelectionMode );
            HandleHoverSelection( cursor );
            return true;
        }

        internal override bool Begin( C3DCursor cursor )
        {
            // The mapper is created on each press and then used by Drag.
            mapper = new ViewportMapper(est, cursor.vps, cursor );

            rect.x = (int)cursor.cursor2D.X;
            rect.y = (int)cursor.cursor2D.Y;
            rect.width = rect.height = 0;

            // The frame, fill and grouping node are created only when quadFrame is 0; End passes
            // all three to est.Dispose by reference.
            if (quadFrame == 0)
            {
                quadFrame = est.CreateQuad(Style.COL_SELECTION, Style.DASH, Style.WIDE );
                quadSolid = est.CreateQuad(Style.COL_SELECTION, Style.SOLID, Style.ALPHA20 );
                slotNode = est.CreateNode( quadSolid, quadFrame );
            }

            // Maps the four screen corners (x,y), (X,y), (X,Y), (x,Y), running from the start
            // point to the cursor, through est, and the fill copies the frame's points; at press
            // time all corners coincide.
            est.SetPoints( quadFrame, est.TaldaFenViewplane( null, rect.x, rect.y, (int)cursor.cursor2D.X, rect.y, (int)cursor.cursor2D.X, (int)cursor.cursor2D.Y, rect.x, (int)cursor.cursor2D.Y ) );
            est.SetPointsTo( quadSolid, quadFrame);
            // The rectangle is shown only when drag selection is enabled.
            if (enableSelectionToolDrag)
                est.AddSceneNode( slotNode);

            return true;
        }

        internal override bool Drag( C3DCursor cursor )
        {
            // With drag off, motion during a press is ignored and End falls back to a pick.
            if( !enableSelectionToolDrag ) return false;

            mapper.Update( cursor );
            // The rectangle origin comes from the mapper rather than the stored press position.
            rect.x = mapper.X;
            rect.y = mapper.Y;

            SetSelectionCursor( cursor, cursor.SelectionMode );
            est.SetPoints( quadFrame, est.TaldaFenViewplane( null, rect.x, rect.y, (int)cursor.cursor2D.X, rect.y, (int)cursor.cursor2D.X, (int)cursor.cursor2D.Y, rect.x, (int)cursor.cursor2D.Y ) );
            est.SetPointsTo( quadSolid, quadFrame);

            return true;
        }

        internal override bool End( C3DCursor cursor )
        {
            // With drag on, the frame is removed from the scene; otherwise the rectangle shrinks
            // to 1x1 at the release point.
            if (enableSelectionToolDrag)
                est.RemoveSceneNode( slotNode);
            else
            {
                rect.x = (int)cursor.cursor2D.X; // degrade to a pick
                rect.y = (int)cursor.cursor2D.Y;
                rect.width = 1;
                rect.height = 1;
            }
            est.Dispose( ref quadFrame, false );
            est.Dispose( ref quadSolid, false );
            est.Dispose( ref slotNode, false );

            // Passing the cursor's own mode as the override always yields that same mode.
            SelectionMode mode = GetOverrideMode( cursor, cursor.SelectionMode );

            int start = rect.x;
            // Growing the rectangle to include the release point gives its final extent; start
            // keeps the earlier x, which is used to detect a click.
            rect.Add( new Rectangle2D( (int)cursor.cursor2D.X, (int)cursor.cursor2D.Y, 0, 0 ) );

            // A rectangle narrower or shorter than the picking size is enlarged by a 12x12 square
            // placed around the cursor at the PICKING_RECT_SIZE2 offset.
            if( rect.width < est.PICKING_RECT_SIZE.Pixel(cursor) || rect.height < est.PICKING_RECT_SIZE.Pixel(cursor) )
                rect.Add( new Rectangle2D((int)cursor.cursor2D.X - est.PICKING_RECT_SIZE2.Pixel(cursor), (int)cursor.cursor2D.Y - est.PICKING_RECT_SIZE2.Pixel(cursor), 12, 12));

            float[][] frustumMat;
            // Only x is compared, so a purely vertical drag also counts as a click.
            bool click = cursor.cursor2D.X == start;
            // Camera viewports build the frustum from the pixel rectangle. Other viewports build
            // it around the snap or cursor point for a click, or around the mapped rectangle
            // centre otherwise, sized in pixels.
            if( cursor.vps is ViewportSupportCamera cam)
                frustumMat = cam.GetPickFrustumAndMatrix( rect.x, rect.y, rect.width, rect.height );
            else
                frustumMat = IntersectionUtilities.GetPickFrustumAndMatrix( est, click ? cursor.SnapOrCursor3D : est.TaldaFenViewplane(null, rect.x + rect.width / 2, rect.y + rect.height / 2)[0], new C3DSize( est, rect.width, C3DSize.Unit.PIXEL ), new C3DSize( est, rect.height, C3DSize.Unit.PIXEL ), true );

            if( click )
            {
                // The ray mode is chosen with true for double clicks or for a filter that includes
                // component types. A hit applies as a one-element selection, and a miss applies an
                // empty selection with the same mode.
                IntersectionModeRay mode2 = Editor3DState.GetRayIntersectionMode( cursor.IsDoubleClick || IsAssignableFrom(typeof(C3DBufferGeometry.Component), filter) );
                IC3DIntersectableObject obj = ClickSelection( est, cursor, mode2, frustumMat, filter );
                if( obj != null )
                    est.SetModelSelection( Singleton<ISelectable>( obj ), mode );
                else
                    est.SetModelSelection( Editor3DState.EMPTY_SELECTION, mode );
            }
            else
            {
                // Rectangle selection takes every object in the frustum, with the intersection
                // mode derived from the end and start x.
                IntersectionMode mode2 = Editor3DState.GetIntersectionMode( (int)cursor.cursor2D.X, start );
                var objs = est.ObjectSet.GetIntersection( frustumMat, mode2 );
                est.SetModelSelection( objs, mode );
            }

            return true;
        }

        /// <summary>
        /// True when some filter type is cls or one of its base types; used to check a picked
        /// object's type.
        /// </summary>
        private static bool IsAssignableFrom( System.Type[] filter, System.Type cls )
        {
            foreach( System.Type cl in filter )
                if( cl.IsAssignableFrom( cls ) )
                    return true;

            return false;
        }

        /// <summary>
        /// Reverse check: true when some filter type is cls or derives from it, such as a filter
        /// that lists component types.
        /// </summary>
        private static bool IsAssignableFrom( System.Type cls, System.Type[] filter )
        {
            foreach( System.Type cl in filter )
                if( cls.IsAssignableFrom( cl ) )
                    return true;

            return false;
        }

        /// <summary>
        /// Casts the view ray through the pick frustum and considers only the hits stored under one
        /// key of the result map. A ToolShape with exactly one face is replaced by that face before
        /// the filter test. The first hit that passes the filter is returned, or null when none
        /// matches. The super object of each selected component is added to the set handed to the
        /// ray query.
        /// </summary>
        internal static IC3DIntersectableObject ClickSelection( Editor3DState est, C3DCursor cursor, IntersectionModeRay mode, float[][] frustumMat, params System.Type[] filter )
        {
            var ray = est.GetViewRay( cursor );
            var selecting = est.SelectionSet;
            var tmp = new HashSet<ISelectable>();
            foreach( ISelectable selectable in selecting )
                if( selectable is IC3DComponentObject component )
                    tmp.Add( component.SuperObject);
            selecting.AddRange( tmp );

            var result = est.ObjectSet.GetRayIntersectionMap( frustumMat, mode, ray, true, selecting );

            // the first matching item of the highest prio result items
            IC3DIntersectableObject obj0 = null;

            float highestHit = result.GetEqualOrNextKey( 0 );

            foreach( IC3DIntersectableObject obj in result.GetAll( highestHit  ) )
            {
                // reduce to face
                IC3DIntersectableObject test = obj;
                if( obj is ToolShape tool && tool.FaceCount == 1 )
                    test = tool.GetFace( 0 );

                if( IsAssignableFrom( filter, test.GetType() ) )
                    if( obj0 == null )
                        obj0 = test;
            }

            return obj0;
        }

        /// <summary>
        /// Modes other than the four listed leave the cursor unchanged.
        /// </summary>
        internal void SetSelectionCursor( C3DCursor cursor, SelectionMode mode )
        {
            switch( GetOverrideMode( cursor, mode ) )
            {
                case SelectionMode.REPLACE:
                    est.Cursor = ToolCursor.SELECTION;
                    break;

                case SelectionMode.ADD:
                    est.Cursor = ToolCursor.SELECTION_ADD;
                    break;

                case SelectionMode.SUBTRACT:
                    est.Cursor = ToolCursor.SELECTION_SUB;
                    break;

                case SelectionMode.INVERT:
                    est.Cursor = ToolCursor.SELECTION_INV;
                    break;
            }
        }

        /// <summary>
        /// The cursor's own mode wins unless it is REPLACE, in which case overrideMode applies.
        /// Example: cursor ADD with override SUBTRACT gives ADD; cursor REPLACE with override
        /// INVERT gives INVERT.
        /// </summary>
        internal static SelectionMode GetOverrideMode( C3DCursor cursor, SelectionMode overrideMode )
        {
            SelectionMode mode = cursor.SelectionMode;

            return mode == SelectionMode.REPLACE ? overrideMode : mode;
        }

        internal bool GetAndSetHoverSelection( bool enabled )
        {
            bool ret = hoverSelection;
            hoverSelection = enabled;
            return ret;
        }

        /// <summary>
        /// Picks generated tool shapes first in shape mode; if there is none, it retries in
        /// component mode with the tool's filter. A component is replaced by its container when
        /// nothing mutable is selected and the filter admits no component types, or when its
        /// container is generated. The result, which may be null, becomes est's hover object.
        /// </summary>
        internal void  HandleHoverSelection( C3DCursor cursor )
        {
            if( !hoverSelection )
                return;

            var rect = new Rectangle2D( (int)cursor.cursor2D.X - est.PICKING_RECT_SIZE2.Pixel(cursor), (int)cursor.cursor2D.Y - est.PICKING_RECT_SIZE2.Pixel(cursor), 12, 12 );
            float[][] frustumMat;

            if( cursor.vps is ViewportSupportCamera cam)
                frustumMat = cam.GetPickFrustumAndMatrix( rect.x, rect.y, rect.width, rect.height );
            else
                frustumMat = IntersectionUtilities.GetPickFrustumAndMatrix( est, cursor.SnapOrCursor3D, est.PICKING_RECT_SIZE, est.PICKING_RECT_SIZE, true );

            IC3DIntersectableObject obj = ClickSelection(est, cursor, IntersectionModeRay.SHAPE, frustumMat, typeof(ToolShape) );

            if( !(obj is ToolShape shape && ShapeOperationsUtils.IsGenerated( shape)) )
            {
                obj = ClickSelection( est, cursor, IntersectionModeRay.COMPONENT, frustumMat, filter );
                // exception for components
                if( est.SelectedMutableObjects.Count is 0 && obj is C3DBufferGeometry.Component component && !IsAssignableFrom( typeof( C3DBufferGeometry.Component ), filter ) )
                {
                    obj = component.Container;
                }
                else if (obj is C3DBufferGeometry.Component component2 && ShapeOperationsUtils.IsGenerated( component2.Container ))
                    obj = component2.Container;
            }

            est.SetHoverObject( obj, false );
        }

        /// <summary>
        /// Drag and hover selection are exclusive: setting one sets the other to its opposite.
        /// </summary>
        internal bool SelectionToolDragEnable
        {
            set
            {
                enableSelectionToolDrag = value;
                hoverSelection  = !value;
            }
        }
    }
}
