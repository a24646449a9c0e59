/*
 * Base class for UI tools driven by cursor events on a shared Editor3DState. Subclasses must
 * implement Begin and Execute; the remaining event handlers default to doing nothing and returning
 * false. Activate clears the snap-on-move flag. Delete hands deletion to the editor, together with
 * the tool's snap targets and a callback that reruns Move on the cursor the editor supplies.
 */
using com.esri.lib3d;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.util;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace com.esri.tool
{
    abstract class AbstractUITool
    {
        protected internal readonly Editor3DState est;
        private bool didSnapOnMove;
        internal AbstractUITool(Editor3DState est)
        {
            this.est = est;
        }
        internal abstract bool Begin(C3DCursor cursor);
        // return value is false if execution failed because current selection is null
        // or because execution is not valid in some other way (e.g. cube of 0,0,0)
        internal abstract bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args);
        internal virtual void Activate(C3DCursor cursor)
        {
            // Each activation starts with the flag false. Subclasses may set it through
            // DidSnapOnMove.
            didSnapOnMove = false;
        }
        internal virtual void Deactivate(C3DCursor cursor) { }
        internal virtual void Refresh() { }
        internal virtual bool Move(C3DCursor cursor) { return false; }
        internal virtual bool Drag(C3DCursor cursor) { return false; }
        internal virtual bool End(C3DCursor cursor) { return false; }
        internal virtual void Cancel(C3DCursor cursor) { }
        /// <summary>
        /// Base snap targets, which may be null here. SnapTargets combines them with a cursor into
        /// a new object on every call.
        /// </summary>
        protected com.esri.lib3d.snapper.SnapTargets snapTargets;
        internal virtual bool DidSnapOnMove
        {
            get { return didSnapOnMove; }
            set { didSnapOnMove = value; }
        }
        internal virtual bool Shield3D(C3DCursor cursor)
        {
            return false;
        }
        internal void Delete(C3DCursor cursor)
        {
            // The lambda lets the editor re-run this tool's hover logic after deletion. Move's
            // return value is discarded.
            est.Delete(cursor, SnapTargets(cursor), (C3DCursor c) => { this.Move(c); });
        }

        internal SnapTargets SnapTargets(C3DCursor cursor)
        {
            return new SnapTargets(cursor, snapTargets);
        }
    }
}
