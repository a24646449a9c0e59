/*
 * Base class for editor tools that share one Editor3DState. Most entry points call UpdateState,
 * forward to the matching abstract Tool* hook that the subclass implements, and then redraw the
 * scene. Activate registers the tool as the editor's active tool. Deactivate cancels any operation
 * still in progress before clearing it, and scene leak checks bracket the whole time the tool is
 * active. When a subclass's begin declines, BeginWithFallback can hand the gesture to a configured
 * fallback tool. Delete falls through to that same tool when nothing is selected or hovered.
 * Equality is by reference, while hash codes depend on the type.
 */
using System.Windows;
using com.esri.lib3d;
using com.esri.lib3d.ui3d;
using com.esri.util;
using com.esri.collections;
using ArcGIS.Desktop.Editing;

namespace com.esri.tool
{
    abstract class AbstractTool
    {
        /// <summary>
        /// Shared editor state. Entry points refresh it before calling a hook and redraw through it
        /// afterwards, so subclass hooks always see updated state.
        /// </summary>
        protected internal readonly Editor3DState est;
        internal AbstractTool(Editor3DState est)
        {
            this.est = est;
        }
        internal void Activate()
        {
            // Paired with SceneNode.LeakCheckAfter in Deactivate, so the check spans the whole
            // period this tool is active.
            SceneNode.LeakCheckBefore();
            est.UpdateState();
            // The hover object is captured after UpdateState but before this tool becomes the
            // active tool.
            this.hoverOnActivate = est.HoverObj;
            est.ActiveTool = this;
            // The hook receives a cursor newly built by est.NewCursor with fixed arguments, not a
            // live input cursor.
            ToolActivate(est.NewCursor(65536, 0));
            est.RedrawScene();
        }
        internal bool Deactivate()
        {
            est.UpdateState();
            est.DefaultPlane.LastMappedCursor.Reset();
            // Any unfinished operation is cancelled, with no modifiers, before ToolDeactivate
            // runs. The result of ToolDeactivate becomes the return value.
            ToolCancel(0);
            bool result = ToolDeactivate(est.NewCursor(393216, 0));
            // ActiveTool is cleared only after the hooks have run, so this tool is still
            // registered as active during ToolDeactivate.
            est.ActiveTool = null;
            SceneNode.LeakCheckAfter();
            est.RedrawScene();
            return result;
        }
        /// <summary>
        /// Only BeginWithFallback assigns this field, copying fallbackTool into it when the tool's
        /// own begin has failed. Delete consults this field, not fallbackTool.
        /// </summary>
        protected internal AbstractTool fallback = null;
        protected internal AbstractTool fallbackTool = null;

        internal AbstractTool FallbackTool
        {
            get { return fallbackTool; }
            set { fallbackTool = value; }
        }
        internal bool Begin(C3DCursor cursor)
        {
            est.UpdateState();
            // Returns the hook's result, and the scene is redrawn whether the hook succeeded or
            // not.
            bool result = ToolBegin(cursor);
            est.RedrawScene();
            return result;
        }
        internal void Cancel(int modifiers)
        {
            est.UpdateState();
            ToolCancel(modifiers);
            est.RedrawScene();
        }
        internal virtual void Delete(C3DCursor cursor)
        {
            est.UpdateState();
            // Clears the modifier bits 64 and 128 (mask 192). The adjusted cursor is used only if
            // deletion is delegated to the fallback.
            cursor = est.NewCursorModifiers(true, cursor, cursor.modifiers & ~192);
            // Priority order: the whole selection, then the single hovered object wrapped in a
            // one-element list, then the fallback tool. If none of these exist, nothing is
            // deleted, but the scene is still redrawn. The fallback's own Delete updates state and
            // redraws again.
            if (est.SelectionSet.Count > 0)
            {
                est.DeleteObjects(est.Selection);
            }
            else if (est.HoverObj != null)
            {
                est.DeleteObjects(CollectionUtilities.SingletonList<ISelectable>(est.HoverObj));
            }
            else if (fallback != null)
            {
                fallback.Delete(cursor);
            }
            est.RedrawScene();
        }
        internal void End(C3DCursor cursor)
        {
            est.UpdateState();
            ToolEnd(cursor);
            est.RedrawScene();
        }
        internal void Move(C3DCursor cursor)
        {
            est.UpdateState();
            ToolMove(cursor);
            est.RedrawScene();
        }
        internal void Drag(C3DCursor cursor)
        {
            est.UpdateState();
            ToolDrag(cursor);
            est.RedrawScene();
        }
        internal void OptionDelta(C3DCursor cursor, int val)
        {
            // A zero delta returns before UpdateState, and the scene is not redrawn.
            if (val == 0)
            {
                return;
            }
            est.UpdateState();
            // A current handle takes precedence and val is ignored: the handle is forced to the
            // cursor's snapped or raw 3D point. Otherwise -1 and +1 become KeyUp calls with fixed
            // key codes, and any other value goes to Wheel; for example, val 3 calls est.Wheel(3).
            // Only the handle branch redraws here.
            var sel = est.CurrentHandle;
            if (sel != null)
            {
                sel.ForcePosition(false, cursor.SnapOrCursor3D);
                est.RedrawScene();
            }
            else if (val == -1)
            {
                est.KeyUp(16777218);
            }
            else if (val == 1)
            {
                est.KeyUp(16777217);
            }
            else
            {
                est.Wheel(val);
            }
        }
        internal abstract void ToolActivate(C3DCursor cursor);
        internal abstract bool ToolDeactivate(C3DCursor cursor);
        internal virtual void ToggleMode(C3DCursor cursor, int mode) { }
        internal virtual bool IsArcMode => false;
        protected abstract bool ToolBegin(C3DCursor cursor);
        internal abstract void ToolCancel(int modifiers);
        protected abstract void ToolEnd(C3DCursor cursor);
        protected abstract void ToolMove(C3DCursor cursor);
        protected abstract void ToolDrag(C3DCursor cursor);
        /// <summary>
        /// Subclasses pass in the result of their own begin, and true passes through unchanged. On
        /// false, fallbackTool is copied into fallback and its ToolBegin is called directly. This
        /// skips that tool's Begin wrapper, so no extra UpdateState or redraw happens. If there is
        /// no fallback, false is returned.
        /// </summary>
        internal bool BeginWithFallback(C3DCursor cursor, bool result)
        {
            if (!result)
            {
                fallback = fallbackTool;
                if (fallback != null)
                {
                    result = fallback.ToolBegin(cursor);
                }
            }
            return result;
        }
        internal abstract string Name
        {
            get;
        }
        internal abstract UI3DAbstractHandle CurrentHandle
        {
            get;
        }
        protected internal bool active = false;
        /// <summary>
        /// The hash depends only on the runtime type, so every instance of one tool class shares a
        /// hash. This stays consistent with reference Equals, because equal references always have
        /// the same type.
        /// </summary>
        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
        protected internal ISelectable hoverOnActivate = null;
        /// <summary>
        /// Each access builds a new cursor from est.lastCursor, with snapping to all point types
        /// and fixed codes.
        /// </summary>
        internal C3DCursor ExecuteCursor => est.NewCursorModifiersClickCount(est.lastCursor, 458752, C3DCursor.SNAP_ALL_POINTS, 0);
        public override bool Equals(object obj)
        {
            // Want the default identity-based equals, which GetHashCode also uses for consistency.
            return object.ReferenceEquals(this, obj);
        }
    }
}
