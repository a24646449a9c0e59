/*
 * Base class for interactive editor tools built on a shared Editor3DState. It defines the
 * activation hooks, the pointer sequence Move, Begin, Drag and End, and a numeric Execute path.
 * Apart from the two abstract members, every hook does nothing and returns false. It also stores a
 * snap-on-move flag that the two didSnapOnMove overloads write and read. ViewportMapper keeps a
 * screen position for a tool across camera changes.
 */
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;

namespace com.esri.lib3d.ui.tools
{
	internal abstract class AbstractUITool
	{
		protected internal readonly Editor3DState est;

		private bool m_didSnapOnMove;
		
		/// <summary>
		/// Tracks a screen point through view changes. When taldaFenViewplane yields a point, update
		/// re-projects it so it follows the camera. Otherwise the raw x and y passed in are kept.
		/// </summary>
		internal sealed class ViewportMapper
		{

			internal Vector3Df screen;
			/// <summary>
			/// Null when taldaFenViewplane returned no point; update then falls back to the raw
			/// coordinates.
			/// </summary>
			internal Vector3Df viewplane;

			internal ViewportMapper(Editor3DState est, int x, int y)
			{
				screen = new Vector3Df(x, y, 0);
				viewplane = est.taldaFenViewplane(x, y);
			}

			internal void update(Editor3DState est, int x, int y)
			{
				if (viewplane != null)
				{
					// Writes the projected position into screen, so the x and y passed to update
					// are ignored in this case.
					est.taldaFenViewport(viewplane, screen);
				}
				else
				{
					screen.c[0] = x;
					screen.c[1] = y;
				}
			}

			internal float getX()
			{
				return screen.c[0];
			}

			internal float getY()
			{
				return screen.c[1];
			}
		}

		internal AbstractUITool(Editor3DState est)
		{
			this.est = est;
		}

		/// <summary>
		/// Begin is abstract, so every tool must decide whether a press starts an interaction.
		/// </summary>
		internal abstract bool Begin(int cx, int cy, ToolOptions options);

		internal virtual void Activate(ToolOptions options)
		{
		}

		internal virtual void Deactivate(ToolOptions options)
		{
		}

		internal virtual void Refresh(ToolOptions options)
		{
		}

		/// <summary>
		/// These defaults return false; AbstractUITransformTool returns false in the same way when
		/// no handle is active.
		/// </summary>
		internal virtual bool Move(int cx, int cy, ToolOptions options)
		{
			return false;
		}

		internal virtual bool Drag(int cx, int cy, ToolOptions options)
		{
			return false;
		}

		internal virtual bool End(int cx, int cy, ToolOptions options)
		{
			return false;
		}

		internal abstract bool Execute(ToolOptions options, bool relative, bool angle, float[] args);

		internal virtual void cancel(ToolOptions options)
		{
		}

		/// <summary>
		/// Only stores the flag; the getter overload below returns whatever was set last, or false
		/// if it was never set.
		/// </summary>
		internal virtual void didSnapOnMove(bool didSnap)
		{
			this.m_didSnapOnMove = didSnap;
		}

		internal virtual bool didSnapOnMove()
		{
			return m_didSnapOnMove;
		}

		internal virtual bool shield3D(ToolOptions options)
		{
			return false;
		}
	}

}
