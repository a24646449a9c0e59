/*
 * Defines the base class for editor tools, which share an editor state and a remembered snap flag.
 * Subclasses must supply begin and execute. Every other lifecycle hook (activate, move, drag, end,
 * cancel and so on) does nothing by default, and move reports false. The nested ViewportMapper
 * holds a screen point and a viewplane point derived from the editor state, and reads back screen
 * coordinates.
 */
using System;
using System.Runtime.CompilerServices;
namespace org.renleza.lib3d2.ui.tools
{
	using Editor3DState = com.esri.tool.@internal.Editor3DState;
	using IToolOptions = org.renleza.ui.hid.IToolOptions;
	using Vector3Df = org.renleza.math.Vector3Df;

	public abstract class AbstractTool : java.lang.Object
	{

		/// <summary>
		/// The editor state is kept in the protected field so subclasses can reach it without being
		/// given it again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AbstractTool(Editor3DState est)
		{
			this.est = est;
		}

		public abstract bool begin(int cx, int cy, IToolOptions options);

		public abstract bool execute(IToolOptions options, bool mergeFirst, bool lastMerge, float[] vertices);

		public virtual void activate(IToolOptions options)
		{
		}

		public virtual void deactivate(IToolOptions options)
		{
		}

		public virtual void refresh(IToolOptions options)
		{
		}

		/// <summary>
		/// The default reports false, so a tool that does not override move never reports handling
		/// the motion.
		/// </summary>
		public virtual bool move(int cx, int cy, IToolOptions options)
		{
			return false;
		}

		public virtual void drag(int cx, int cy, IToolOptions options)
		{
		}

		public virtual void end(int cx, int cy, IToolOptions options)
		{
		}

		public virtual void cancel(IToolOptions options)
		{
		}

		/// <summary>
		/// Stores the flag that the parameterless overload returns, so a caller can record the snap
		/// outcome of a move and read it later.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void didSnapOnMove(bool didSnap)
		{
			bool b = didSnap;
			this.didSnap = b;
		}

	   /// 
	   /// <returns> true if the last move() operation resulted in a snap. </returns>
	   /// 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool didSnapOnMove()
		{
			return didSnap;
		}

		/// 
		/// <summary> Converts points from screen into viewplane space. </summary>
		/// 
		internal class ViewportMapper : java.lang.Object
		{
			/// <summary>
			/// Keeps the raw screen position with zero depth, and the viewplane value the editor
			/// state gives for that position, which may be null.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ViewportMapper(Editor3DState est, int x, int y)
			{
				screen = new Vector3Df(x, y, 0);
				viewplane = est.taldaFenViewplane(x, y);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void update(Editor3DState est, int x, int y)
			{
				if (viewplane != null)
				{
					est.taldaFenViewport(viewplane, screen);
				}
				else
				{
					screen.c[0] = x;
					screen.c[1] = y;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual float getX()
			{
				return screen.c[0];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual float getY()
			{
				return screen.c[1];
			}

			private Vector3Df screen;
			private Vector3Df viewplane;

		}

		private bool didSnap;
		protected internal Editor3DState est;
	}

}
