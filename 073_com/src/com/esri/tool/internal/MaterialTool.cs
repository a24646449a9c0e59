/*
 * Material tool that temporarily applies the current material to the face under the cursor and
 * applies it for good on release. hoverShape and hoverFace record the single face carrying the
 * temporary material. clearHoverFace reverts it through gt.undo and runs before another face is
 * marked or the material is committed. When fallback is set, drag, cancel, delete and end forward
 * to it, while move forwards to fallbackTool. activate and deactivate check active, so repeated
 * calls do nothing.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;

using com.procedural.cemodel;
using com.procedural.ceshape;
using com.procedural.ceui.tools;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.ui.hid;

namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class MaterialTool : global::com.esri.tool.IMaterialTool
	{
		/// <summary>
		/// Shape owning the face that carries the temporary material, or null when none does;
		/// hoverFace means something only while this is set.
		/// </summary>
		private global::com.procedural.cemodel.IShape hoverShape;

		private int hoverFace;

		[global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 137, 162, 106
		})]
		public MaterialTool(global::com.esri.tool.@internal.Editor3DState est) : base(est)
		{
		}

		/// <summary>
		/// Calls undo only when a temporary material was applied, so calling it with nothing
		/// hovered leaves history alone; it always ends with hoverShape null.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 120, 98, 105, 109, 104
		})]
		private void clearHoverFace()
		{
			if (hoverShape != null)
			{
				gt.undo(true);
			}
			hoverShape = null;
		}

		/// <summary>
		/// Resolves the hovered object, and when it is a buffer geometry face that differs from the
		/// recorded one by shape or index, reverts the old one and applies the material to the new
		/// face with false. Staying on the same face does nothing, so the material is not reapplied
		/// on every move, and leaving all faces reverts it.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 118, 66, 110, 127, 1, 109, 104, 108, 104,
			109, 120, 103, 104, 109, 147, 99, 137
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void move(int cx, int cy, float x, float y, float z, int modifiers)
		{
			gt.cursorPos(cx, cy);
            if (fallbackTool != null) fallbackTool.move(cx, cy, x, y, z, modifiers);
			global::org.renleza.lib3d2.IC3DIntersectableObject hovered = gt.getHoverObj();
			hovered = global::com.procedural.ceshape.ShapeOperationsUtils.resolve(hovered);
			if (hovered is global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
			{
				global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)hovered;
				global::com.procedural.cemodel.IShape container = (global::com.procedural.cemodel.IShape)face.getContainer();
				if (container != hoverShape || face.getIndex() != hoverFace)
				{
					clearHoverFace();
					hoverShape = container;
					hoverFace = face.getIndex();
					gt.material.applyMaterialToObject(face, false);
				}
			}
			else
			{
				clearHoverFace();
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 135, 66, 105, 104, 118, 113, 148
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void activate(global::org.renleza.ui.hid.IToolOptions options)
		{
			// Entering the tool clears the model selection by replacing it with an empty list.
			if (!active)
			{
				active = true;
				gt.setModelSelection(global::java.util.Collections.emptyList(), global::org.renleza.ui.hid.ITargetTool.SelectionMode.REPLACE);
				gt.setCursor(global::com.procedural.ceui.tools.IToolCallback.Cursor.APPLY_MATERIAL);
				gt.toolCursorInfo(this, global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED);
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 133, 130, 104, 105, 103, 104, 146
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override bool deactivate(global::org.renleza.ui.hid.IToolOptions options)
		{
			// Returns whether the tool was active, so callers can tell a real deactivation from a
			// no-op.
			bool result = active;
			if (active)
			{
				clearHoverFace();
				active = false;
				gt.toolCursorInfo(this, global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED);
			}
			return result;
		}

		/// <summary>
		/// Refreshes the hover state through move first, then accepts the press only when something
		/// is hovered and a material is loaded.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 130, 98, 110, 115
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			move(cx, cy, x, y, z, modifiers);
			return gt.getHoverObj() != null && gt.material.hasMaterial();
		}

		[LineNumberTable(new byte[]
		{
			159, 128, 66, 110, 103, 127, 5
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
			// Dragging reverts the temporary material, and since move is not called here, no new
			// face is marked during the drag.
			clearHoverFace();
            if (fallback != null) fallback.drag(cx, cy, x, y, z, modifiers, clickCount);
		}

		[LineNumberTable(new byte[]
		{
			159, 127, 162, 103, 119
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void cancel(int modifiers)
		{
			clearHoverFace();
			if (fallback != null) fallback.cancel(modifiers);
		}

		[LineNumberTable(new byte[]
		{
			159, 125, 98, 103, 127, 3, 110, 126
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void delete(int mx, int my, float x, float y, float z, int modifiers)
		{
			// Without fallback, deletes whatever object is hovered, not only faces.
			clearHoverFace();
            if (fallback != null) fallback.delete(mx, my, x, y, z, modifiers);
			else
			{
				if (gt.getHoverObj() != null)
				{
					gt.deleteObjects(global::java.util.Collections.singletonList(gt.getHoverObj()));
				}
			}
		}

		[LineNumberTable(new byte[]
		{
			159, 123, 98, 110, 159, 5, 123, 115, 103, 181
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			gt.cursorPos(cx, cy);
            if (fallback != null) fallback.end(cx, cy, x, y, z, modifiers, clickCount);
			else
			{
				if (hoverShape != null && gt.material.hasMaterial())
				{
					// The face is fetched before clearHoverFace because that call nulls
					// hoverShape, and the temporary material is reverted before the final apply
					// with true.
					global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = hoverShape.getFace(hoverFace);
					clearHoverFace();
					gt.material.applyMaterialToObject(face, true);
				}
			}
		}

		/// <summary>
		/// Reapplies the material with false to every selected object and, after one undo, to the
		/// hovered face. The identity set holds each object once even if the hovered face is also
		/// selected. hoverShape stays set, so a later clearHoverFace calls undo again.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 114, 162, 114, 105, 109, 153, 119, 117
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void updateScene()
		{
			global::org.renleza.collections.IdentityHashSet objects = new global::org.renleza.collections.IdentityHashSet(gt.getSelection());
			if (hoverShape != null)
			{
				gt.undo(true);
				objects.add(hoverShape.getFace(hoverFace));
			}
			global::java.util.Iterator iterator = objects.iterator();
			while (iterator.hasNext())
			{
				gt.material.applyMaterialToObject(iterator.next(), false);
			}
		}

		[LineNumberTable(126)]
		public override string getName()
		{
			return "Material";
		}
	}
}
