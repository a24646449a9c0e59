/*
 * Keeps a screen position that follows a world point: the constructor stores the cursor's 2D
 * position and the point vpu returns for that cursor, and Update reprojects the point through vpu,
 * or copies the cursor position when no point was found.
 */
using com.esri.math;
using com.esri.tool;
using ArcGIS.Desktop.Internal.Editing.PushPull;

namespace com.esri.tool
{
	/**
   * Maps from world to viewport and vice versa.
   */
	sealed class ViewportMapper
	{
		private readonly IViewportSupport vpu;
		internal Vector2Df viewport;
		internal Vector3Df viewplane;
		private readonly Editor3DState est;

		internal ViewportMapper(Editor3DState est, IViewportSupport vpu, C3DCursor cursor)
		{
			this.est = est;
			this.vpu = vpu;
			this.viewport = cursor.Cursor2D;
			this.viewplane = vpu.TaldaFenViewplane(est, cursor);
		}

		internal void Update(C3DCursor cursor)
		{
			if (viewplane != null)
			{
				viewport = vpu.TaldaFenViewport(est.ToolSupport, viewplane);
			}
			else
			{
				viewport.c[0] = (float)cursor.cursor2D.X;
				viewport.c[1] = (float)cursor.cursor2D.Y;
			}
		}

		internal int X
		{
			get { return viewport.Xi; }
		}

		internal int Y
		{
			get { return viewport.Yi; }
		}
	}
}
