/*
 * Holds the GLU tessellator property, callback, contour and error constants with their standard
 * GLU values. Several names are aliases with the same number. GLU_BEGIN, GLU_VERTEX, GLU_END and
 * GLU_EDGE_FLAG equal their GLU_TESS_ forms. GLU_TESS_ERROR1 to GLU_TESS_ERROR6 equal the
 * descriptive MISSING_, COORD_TOO_LARGE and NEED_COMBINE_CALLBACK names.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using IKVM.Attributes;

namespace javax.media.opengl.glu
{
	[Modifiers(Modifiers.Super, true)]
	internal class GLU : global::java.lang.Object
	{
		public const int GLU_TESS_BEGIN = 100100;

		public const int GLU_BEGIN = 100100;

		public const int GLU_TESS_VERTEX = 100101;

		public const int GLU_VERTEX = 100101;

		public const int GLU_TESS_END = 100102;

		public const int GLU_END = 100102;

		public const int GLU_TESS_ERROR = 100103;

		public const int GLU_TESS_EDGE_FLAG = 100104;

		public const int GLU_EDGE_FLAG = 100104;

		/// <summary>
		/// Each _DATA callback id is its plain callback id plus six, for example 100105 for combine
		/// and 100111 for combine with polygon data.
		/// </summary>
		public const int GLU_TESS_COMBINE = 100105;

		public const int GLU_TESS_BEGIN_DATA = 100106;

		public const int GLU_TESS_VERTEX_DATA = 100107;

		public const int GLU_TESS_END_DATA = 100108;

		public const int GLU_TESS_ERROR_DATA = 100109;

		public const int GLU_TESS_EDGE_FLAG_DATA = 100110;

		public const int GLU_TESS_COMBINE_DATA = 100111;

		public const int GLU_CW = 100120;

		public const int GLU_CCW = 100121;

		public const int GLU_INTERIOR = 100122;

		public const int GLU_EXTERIOR = 100123;

		public const int GLU_UNKNOWN = 100124;

		public const int GLU_TESS_WINDING_RULE = 100140;

		public const int GLU_TESS_BOUNDARY_ONLY = 100141;

		public const int GLU_TESS_TOLERANCE = 100142;

		public const int GLU_TESS_AVOID_DEGENERATE_TRIANGLES = 100149;

		/// <summary>
		/// These share values with the descriptive error names below, so a switch listing both
		/// would have duplicate case labels.
		/// </summary>
		public const int GLU_TESS_ERROR1 = 100151;

		public const int GLU_TESS_ERROR2 = 100152;

		public const int GLU_TESS_ERROR3 = 100153;

		public const int GLU_TESS_ERROR4 = 100154;

		public const int GLU_TESS_ERROR5 = 100155;

		public const int GLU_TESS_ERROR6 = 100156;

		public const int GLU_TESS_ERROR7 = 100157;

		public const int GLU_TESS_ERROR8 = 100158;

		public const int GLU_TESS_MISSING_BEGIN_POLYGON = 100151;

		public const int GLU_TESS_MISSING_BEGIN_CONTOUR = 100152;

		public const int GLU_TESS_MISSING_END_POLYGON = 100153;

		public const int GLU_TESS_MISSING_END_CONTOUR = 100154;

		public const int GLU_TESS_COORD_TOO_LARGE = 100155;

		public const int GLU_TESS_NEED_COMBINE_CALLBACK = 100156;

		/// <summary>
		/// Winding rules occupy 100130 to 100134 and are selected through the GLU_TESS_WINDING_RULE
		/// property.
		/// </summary>
		public const int GLU_TESS_WINDING_ODD = 100130;

		public const int GLU_TESS_WINDING_NONZERO = 100131;

		public const int GLU_TESS_WINDING_POSITIVE = 100132;

		public const int GLU_TESS_WINDING_NEGATIVE = 100133;

		public const int GLU_TESS_WINDING_ABS_GEQ_TWO = 100134;

		/// <summary>
		/// Coordinates larger in magnitude than this are what GLU_TESS_COORD_TOO_LARGE reports.
		/// </summary>
		public const double GLU_TESS_MAX_COORD = 1E+150;

		public const int GLU_INVALID_ENUM = 100900;

		public const int GLU_INVALID_VALUE = 100901;

		public const int GLU_OUT_OF_MEMORY = 100902;

		public const int GLU_INVALID_OPERATION = 100904;

		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GLU()
		{
		}
	}
}
