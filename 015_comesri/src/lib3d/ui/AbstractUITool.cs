/*
 * Base for interactive 3D editor tools that share one Editor3DState. The pointer and lifecycle
 * hooks do nothing and return false unless a subclass overrides them. Every subclass must supply
 * Begin and Execute. ViewportMapper keeps a screen point tied to a viewplane point taken from the
 * editor state.
 */
using ArcGIS.Desktop.Framework;
using com.esri.lib3d.ui3d;
using com.esri.tool;
using com.esri.tool.impl;
using com.esri.lib3d.trans;
using com.esri.math;
using Matrix4x4 = com.esri.math.Matrix4x4;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Editing.Sketch;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace com.esri.lib3d.ui {

    internal abstract class AbstractUITool
    {
        protected internal readonly Editor3DState est;
        /// <summary>
        /// Per-tool flag read and written through DidSnapOnMove; nothing in this class sets it.
        /// </summary>
        private bool didSnapOnMove;

        internal AbstractUITool(Editor3DState est)
        {
            this.est = est;
        }

        internal virtual void Activate(ToolOptions options)
        {
        }

        internal virtual void Deactivate(ToolOptions options)
        {
        }

        internal virtual void Refresh(ToolOptions options)
        {
        }

        internal virtual bool Move(int cx, int cy, ToolOptions options)
        {
            return false;
        }

        internal virtual bool Drag(int cx, int cy, ToolOptions options)
        {
            return false;
        }

        /// <summary>
        /// Every tool must decide whether a press at cx, cy starts an interaction.
        /// </summary>
        internal abstract bool Begin(int cx, int cy, ToolOptions options);

        internal virtual bool End(int cx, int cy, ToolOptions options)
        {
            return false;
        }

        internal virtual void Cancel(ToolOptions options)
        {
        }

        internal abstract bool Execute(ToolOptions options, bool relative, bool angle, float[] args);

        internal virtual bool DidSnapOnMove
        {
            get { return didSnapOnMove; }
            set { didSnapOnMove = value; }
        }

        internal virtual bool Shield3D(ToolOptions options)
        {
            return false;
        }

        internal sealed class ViewportMapper
        {
            internal Vector3Df screen;
            internal Vector3Df viewplane;

            /// <summary>
            /// Captures the screen position and its viewplane counterpart once, at construction.
            /// </summary>
            internal ViewportMapper(Editor3DState est, int x, int y)
            {
                screen = new Vector3Df(x, y, 0f);
                // TaldaFenViewplane may yield null; Update then falls back to the raw coordinates.
                viewplane = est.TaldaFenViewplane(x, y);
            }

            /// <summary>
            /// When a viewplane point exists, the screen position is recomputed from it and x and y
            /// are ignored, so the mapper follows that fixed viewplane point. Only without one are
            /// the passed coordinates copied in.
            /// </summary>
            internal void Update(Editor3DState est, int x, int y)
            {
                if (viewplane != null)
                {
                    est.TaldaFenViewport(viewplane, screen);
                }
                else
                {
                    screen.c[0] = x;
                    screen.c[1] = y;
                }
            }

            /// <summary>
            /// X and Y read the screen coordinates as of construction or the last Update.
            /// </summary>
            internal float X
            {
                get { return screen.c[0]; }
            }

            internal float Y
            {
                get { return screen.c[1]; }
            }
        }
    }
}
