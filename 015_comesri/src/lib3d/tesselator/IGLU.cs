/*
 * Integer constants with OpenGL and GLU values, which the tessellator uses for primitive types,
 * callback kinds, orientations, winding rules, properties and error codes.
 */
using com.esri.lib3d.buffers;

namespace com.esri.lib3d.tesselator
{
    /// <summary>
    /// In GLU tessellation, the begin callback reports these primitive kinds, and GL_LINE_LOOP is
    /// the boundary-only case.
    /// </summary>
    internal static class GL
    {
        internal const int GL_TRIANGLES = 0x0004;
        internal const int GL_TRIANGLE_FAN = 0x0006;
        internal const int GL_TRIANGLE_STRIP = 0x0005;
        internal const int GL_LINE_LOOP = 0x0002;

    }

    internal static class GLU
    {
        internal const int GLU_TESS_BEGIN = 100100;
        /// <summary>
        /// GLU_BEGIN, GLU_VERTEX, GLU_END and GLU_EDGE_FLAG share their values with the GLU_TESS_
        /// forms, so either name selects the same callback.
        /// </summary>
        internal const int GLU_BEGIN = 100100;
        internal const int GLU_TESS_VERTEX = 100101;
        internal const int GLU_VERTEX = 100101;
        internal const int GLU_TESS_END = 100102;
        internal const int GLU_END = 100102;
        internal const int GLU_TESS_ERROR = 100103;
        internal const int GLU_TESS_EDGE_FLAG = 100104;
        internal const int GLU_EDGE_FLAG = 100104;
        internal const int GLU_TESS_COMBINE = 100105;
        /// <summary>
        /// The _DATA callback kinds, 100106 to 100111, are the variants whose callbacks also
        /// receive caller data.
        /// </summary>
        internal const int GLU_TESS_BEGIN_DATA = 100106;
        internal const int GLU_TESS_VERTEX_DATA = 100107;
        internal const int GLU_TESS_END_DATA = 100108;
        internal const int GLU_TESS_ERROR_DATA = 100109;
        internal const int GLU_TESS_EDGE_FLAG_DATA = 100110;
        internal const int GLU_TESS_COMBINE_DATA = 100111;
        /// <summary>
        /// The contour orientation and type values run from 100120 to 100124.
        /// </summary>
        internal const int GLU_CW = 100120;
        internal const int GLU_CCW = 100121;
        internal const int GLU_INTERIOR = 100122;
        internal const int GLU_EXTERIOR = 100123;
        internal const int GLU_UNKNOWN = 100124;
        /// <summary>
        /// Property keys for the winding rule, boundary-only output, tolerance and avoiding
        /// degenerate triangles.
        /// </summary>
        internal const int GLU_TESS_WINDING_RULE = 100140;
        internal const int GLU_TESS_BOUNDARY_ONLY = 100141;
        internal const int GLU_TESS_TOLERANCE = 100142;
        internal const int GLU_TESS_AVOID_DEGENERATE_TRIANGLES = 100149;
        /// <summary>
        /// ERROR1 to ERROR6 share the values 100151 to 100156 with the named MISSING_ through
        /// NEED_COMBINE_CALLBACK codes, so a switch statement cannot list both names of a pair as
        /// case labels; ERROR7 and ERROR8 have no named twin.
        /// </summary>
        internal const int GLU_TESS_ERROR1 = 100151;
        internal const int GLU_TESS_ERROR2 = 100152;
        internal const int GLU_TESS_ERROR3 = 100153;
        internal const int GLU_TESS_ERROR4 = 100154;
        internal const int GLU_TESS_ERROR5 = 100155;
        internal const int GLU_TESS_ERROR6 = 100156;
        internal const int GLU_TESS_ERROR7 = 100157;
        internal const int GLU_TESS_ERROR8 = 100158;
        internal const int GLU_TESS_MISSING_BEGIN_POLYGON = 100151;
        internal const int GLU_TESS_MISSING_BEGIN_CONTOUR = 100152;
        internal const int GLU_TESS_MISSING_END_POLYGON = 100153;
        internal const int GLU_TESS_MISSING_END_CONTOUR = 100154;
        internal const int GLU_TESS_COORD_TOO_LARGE = 100155;
        internal const int GLU_TESS_NEED_COMBINE_CALLBACK = 100156;
        /// <summary>
        /// These winding rules are values for GLU_TESS_WINDING_RULE. With ODD, a hole ring inside
        /// an outer ring that runs the same way has winding 2 and stays empty, while NONZERO fills
        /// it.
        /// </summary>
        internal const int GLU_TESS_WINDING_ODD = 100130;
        internal const int GLU_TESS_WINDING_NONZERO = 100131;
        internal const int GLU_TESS_WINDING_POSITIVE = 100132;
        internal const int GLU_TESS_WINDING_NEGATIVE = 100133;
        internal const int GLU_TESS_WINDING_ABS_GEQ_TWO = 100134;
        /// <summary>
        /// This is a double, unlike the other constants, and sets the magnitude past which GLU
        /// reports GLU_TESS_COORD_TOO_LARGE.
        /// </summary>
        internal const double GLU_TESS_MAX_COORD = 1.0e150;
        /// <summary>
        /// General GLU error codes, from 100900 onward.
        /// </summary>
        internal const int GLU_INVALID_ENUM = 100900;
        internal const int GLU_INVALID_VALUE = 100901;
        internal const int GLU_OUT_OF_MEMORY = 100902;
        internal const int GLU_INVALID_OPERATION = 100904;
    }
}
