using com.esri.tool.@internal;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.esri.tool
{
	/// <summary>
	/// Base of the editing tools that the host drives with pointer events: holds the editor state,
	/// the active flag and the fallback tool that takes over events while it runs (a vertex move
	/// during a sketch, for example).
	/// </summary>
	public abstract class ITool : java.lang.Object
	{
		protected internal readonly Editor3DState gt;
		protected internal bool active;
		protected internal ITool fallback;
		protected internal ITool fallbackTool;
		/// <summary>What was hovered when the tool was activated.</summary>
		protected internal org.renleza.lib3d2.IC3DIntersectableObject gu;

		protected internal ITool(Editor3DState est)
		{
			gt = est;
		}

		protected internal abstract void activate(IToolOptions options);

		protected internal abstract bool deactivate(IToolOptions options);

		/// <summary>Makes this the editor's active tool and activates it.</summary>
		public virtual void activate()
		{
			gu = gt.getHoverObj();
			gt.setActiveTool(this);
			activate(new Options(gt));
		}

		/// <summary>Deactivates the tool; true if it was active.</summary>
		public virtual bool deactivate()
		{
			return deactivate(new Options(gt));
		}

		public abstract bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount);

		public abstract void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount);

		public abstract void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount);

		public abstract void move(int cx, int cy, float x, float y, float z, int modifiers);

		public abstract void cancel(int modifiers);

		/// <summary>Deletes the selection, else hands the key on to the running fallback tool.</summary>
		public virtual void delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			if (!gt.getSelection().isEmpty())
			{
				gt.deleteObjects(new java.util.ArrayList(gt.getSelection()));
			}
			else if (fallback != null)
			{
				fallback.delete(cx, cy, x, y, z, modifiers);
			}
		}

		/// <summary>The modifiers without the selection-mode bits (0x40, 0x80).</summary>
		protected internal static int maskSelectionMode(int modifiers)
		{
			return modifiers & ~0xC0;
		}

		/// <summary>When the tool didn't take the press, hands it to the fallback tool, which then owns the gesture.</summary>
		protected internal virtual bool beginWithFallback(bool result, int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			if (!result)
			{
				fallback = fallbackTool;
				if (fallback != null)
				{
					result = fallback.begin(cx, cy, x, y, z, modifiers, clickCount);
				}
			}
			return result;
		}

		public abstract string getName();

		public virtual void toggleMode(int mode, int modifiers)
		{
		}

		public virtual bool isArcMode()
		{
			return false;
		}
	}
}
