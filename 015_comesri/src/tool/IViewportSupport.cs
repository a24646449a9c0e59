/*
 * Viewport services for tools. They provide view vectors and rays, build cursors from snap
 * results, and project between the viewport, the view plane and a world plane. They also read the
 * camera, set the cursor, run actions on the tool thread, and report whether extrude is supported.
 * Mode tells whether the view is perspective, orthographic or stereo.
 */
using com.esri.lib3d;
using com.esri.math;
using System;
using ArcGIS.Desktop.Internal.Editing.PushPull;

namespace com.esri.tool
{
    internal interface IViewportSupport
    {
        enum Mode
        {
            PERSPECTIVE,
            ORTHOGRAPHIC,
            STEREO
        }
        int ViewportWidth { get; }
        Vector3Df NegatedViewVector { get; }
        Vector3Df GetNegatedViewVectorRelative(Vector3Df pos);
        /// <summary>
        /// Builds the view ray from the editor state and the cursor.
        /// </summary>
        C3DRay GetViewRay(Editor3DState est, C3DCursor cursor);
        Vector2Df TaldaFenViewport(ToolSupport ts, Vector3Df pos);
        C3DCursor NewCursor(Editor3DState est, ViewSnapResult snap, int modifiers, int clickCount);
        void UpdateState(ToolSupport cb);
        Vector3Df TaldaFenViewplane(Editor3DState est, C3DCursor cursor);
        /// <summary>
        /// The plane is given as a normal plus a distance.
        /// </summary>
        Vector3Df TaldaFenWorldPlanar(C3DRay ray, Vector3Df planeNormal, float planeDistance);
        void RunOnToolThread(Action action);
        void SetCursor(int cursor);
        /// <summary>
        /// Writes into the three caller-allocated arrays rather than returning values.
        /// </summary>
        void GetCamera(int[] viewPort, float[] cameraParams, double[] viewRect);
        Mode ViewMode { get; }
        bool SupportsExtrude { get; }
    }
}
