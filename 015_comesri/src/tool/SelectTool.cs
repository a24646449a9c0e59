/*
 * Adapts a SelectionUITool to the AbstractTool event interface: activation, deactivation and each
 * cursor event are forwarded to the wrapped tool, and est is told when activation state changes.
 * For each forwarded press, move, drag, end or cancel, the modifiers gain MODIFIER_ALT whenever
 * est's hovered object is a Face.
 */
using System;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.shape;
using com.esri.util;
using static com.esri.lib3d.buffers.C3DBufferGeometry;
using static com.esri.tool.StyleUtils;

namespace com.esri.tool
{
    /// <summary>
    ///  A sample selection tool.
    ///  Same as <see cref="SelectionUITool"/> but implementing the <see cref="AbstractTool"/>
    ///  convenience api. Additional functionality include:
    ///  <list type="table">
    ///    <item><term>a selection cursor pack</term><description>This is an example on how to change cursor in respons to state changes.</description></item>
    ///  </list>
    /// </summary>
    internal sealed class SelectTool : AbstractTool
    {
        /// <summary>
        /// Bit OR-ed into the forwarded modifiers while the hovered object is a Face.
        /// </summary>
        private const int MODIFIER_ALT = 256;

        private readonly SelectionUITool tool;
        
        internal SelectTool( Editor3DState est, bool hoverSelection ) : base( est )
        {
            tool = new SelectionUITool( est, hoverSelection );
        }

        internal SelectTool( Editor3DState est, bool hoverSelection, params System.Type[] filter ) : base(est)
        {
            tool = new SelectionUITool( est, hoverSelection, filter );
        }

        /// <see cref="ITool"/>
        internal override void ToolActivate( C3DCursor cursor )
        {
            // The active flag makes repeated activation a no-op, so the wrapped tool and est see
            // it only once.
            if( !active )
            {
                active = true;
                tool.Activate( cursor );
                est.ToolCursorInfo( this, ToolState.ACTIVATED );
            }
        }

        /// <see cref="ITool"/>
        internal override bool ToolDeactivate( C3DCursor cursor )
        {
            // Returns whether the tool was active before the call, so a second deactivation
            // returns false and does nothing.
            bool cur = active;
            if( active )
            {
                active = false;
                tool.Deactivate( cursor );
                est.ToolCursorInfo( this, ToolState.DEACTIVATED );
            }
            return cur;
        }

        /// <see cref="ITool"/>
        protected override bool ToolBegin( C3DCursor cursor )
        {
            return tool.Begin( est.NewCursorModifiers( false, cursor, cursor.modifiers | (est.HoverObj is Face  ? MODIFIER_ALT : 0 ) ) );
        }

        /// <see cref="ITool"/>
        internal override void ToolCancel( int modifiers )
        {
            // Cancel receives no cursor, so one is built from the modifiers before the Face bit is
            // added.
            tool.Cancel( est.NewCursorModifiers( false, est.NewCursor( modifiers, 0 ), modifiers | (est.HoverObj is Face ? MODIFIER_ALT : 0 ) ) );
        }

        /// <see cref="ITool"/>
        internal override void Delete( C3DCursor cursor )
        {
            // Deletes the whole current selection; the cursor is not read.
            est.DeleteObjects( est.Selection );
        }

        /// <see cref="ITool"/>
        protected override void ToolEnd( C3DCursor cursor )
        {
            tool.End( est.NewCursorModifiers(false, cursor, cursor.modifiers |  ( est.HoverObj is Face ? MODIFIER_ALT : 0 ) ) );
        }

        /// <see cref="ITool"/>
        protected override void ToolMove( C3DCursor cursor )
        {
            tool.Move( est.NewCursorModifiers( false, cursor, cursor.modifiers | ( est.HoverObj is Face ? MODIFIER_ALT : 0 ) ) );
        }

        protected override void ToolDrag( C3DCursor cursor )
        {
            tool.Drag( est.NewCursorModifiers( false, cursor, cursor.modifiers | ( est.HoverObj is Face ? MODIFIER_ALT : 0 ) ) );
        }
        
        /// <summary>
        /// Passing true also turns hover selection off in the wrapped tool, and passing false turns
        /// it on.
        /// </summary>
        internal bool SelectionToolDragEnable
        {
            set => tool.SelectionToolDragEnable = value;
        }

        internal override  string Name => "Select";


        /// <summary>
        /// Runs one hover pick even when hover selection is off, then restores the previous
        /// setting.
        /// </summary>
        internal void HoverSelect( C3DCursor cursor )
        {
            bool old = tool.GetAndSetHoverSelection( true );
            tool.HandleHoverSelection( cursor );
            tool.GetAndSetHoverSelection( old );
        }

        internal override UI3DAbstractHandle CurrentHandle => null;
    }
}
