/*
 * Specializes the extrude tool with a creator that builds PushPullHandleX handles. These forward
 * cursor information to the editor state, ignore selection and report 0 for every render node.
 * move can also reposition the new handle's start point, and under the second alternative option
 * it forces the handle off.
 */
using System.Runtime.CompilerServices;
using com.esri.tool.@internal;
using com.procedural.ceshape.mouse;
using IKVM.Attributes;
using IKVM.Runtime;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.procedural.ceshape.mouse
{
	[Modifiers(Modifiers.Super, true)]
	internal class ShapeExtrudeToolGeneralized : ShapeExtrudeTool
	{
		[LineNumberTable(new byte[]
		{
			159, 130, 98, 112
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ShapeExtrudeToolGeneralized(Editor3DState est) : base(est, new ShapeExtrudeToolGeneralized.ExtrudeHandleCreatorGeneralized(est))
		{
		}

		[LineNumberTable(new byte[]
		{
			159,
			129,
			130,
			139,
			159,
			1,
			144,
			150,
			105,
			103,
			104,
			167
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool move(int cx, int cy, IToolOptions options)
		{
			int result = base.move(cx, cy, options) ? 1 : 0;
			object hoverObj = est.getHoverObj();
			PushPullHandle extrudeHandle = ShapeExtrudeTool.extrudeHandle;
			// When a face is hovered, force-handle is active and a handle position is stored, the
			// handle's start point moves there.
			if (hoverObj is C3DBufferGeometry.Face && extrudeHandle is ShapeExtrudeToolGeneralized.PushPullHandleX && options.isForceHandle() && this.handlePosition != null)
			{
				((ShapeExtrudeToolGeneralized.PushPullHandleX)extrudeHandle).setStartPosition(this.handlePosition);
			}
			if (options.isAlternative2())
			{
				// The lock is lifted just long enough for the disable to take effect, then
				// restored, so later enable requests are ignored until handleTimer releases it.
				ShapeExtrudeTool.preventEnabledChanges = false;
				this.setHandleEnabled(false);
				ShapeExtrudeTool.preventEnabledChanges = true;
			}
			return result != 0;
		}

		internal class ExtrudeHandleCreatorGeneralized : PushPullHandleCreator
		{
			[LineNumberTable(new byte[]
			{
				159,
				133,
				98,
				106,
				104
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ExtrudeHandleCreatorGeneralized(Editor3DState est) : base(est)
			{
				this.est = est;
			}

			[LineNumberTable(new byte[]
			{
				159,
				131,
				66,
				127,
				28
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected internal override void createHandle(Vector3Df normalAvg, Vector3Df position, Vector3Df normal1, Vector3Df normal2, IToolOptions options)
			{
				// Uses the static hoveredComponent and its geometry as the start, so it must not
				// be null here; previousHoveredComponent is passed only when the alternative
				// option is set.
				ShapeExtrudeTool.extrudeHandle = new ShapeExtrudeToolGeneralized.PushPullHandleX(this.est, position, normalAvg, normal1, normal2, ShapeExtrudeTool.hoveredComponent, ShapeExtrudeTool.hoveredComponent.getGeometry(), (!options.isAlternative()) ? null : ShapeExtrudeTool.previousHoveredComponent);
			}

			[Modifiers(Modifiers.Private | Modifiers.Final)]
			private Editor3DState est;
		}

		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		[Modifiers(Modifiers.Super, true)]
		internal class PushPullHandleX : PushPullHandle
		{
			[LineNumberTable(new byte[]
			{
				159, 138, 66, 118
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public PushPullHandleX(Editor3DState est, Vector3Df pos, Vector3Df normalAvg, Vector3Df normal1, Vector3Df normal2, C3DBufferGeometry.Component startComponent, C3DBufferGeometry shape, C3DBufferGeometry.Component previousComponent) : base(est, pos, normalAvg, normal1, normal2, startComponent, shape, previousComponent)
			{
			}

			[LineNumberTable(new byte[]
			{
				159, 135, 66, 109, 109
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void setStartPosition(Vector3Df pos)
			{
				// Both the current position and the start are set, because drag measures the
				// distance relative to positionStart.
				this.position = new Vector3Df(pos);
				this.positionStart = new Vector3Df(pos);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159,
				137,
				66,
				116
			})]
			protected internal override void toolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, IToolCallback.ToolState state)
			{
				this.est.toolCursorInfo(position, displacement, relAngleDeg, state);
			}

			/// <summary>
			/// Selection changes are ignored, and the node getters below all return 0.
			/// </summary>
			[LineNumberTable(22)]
			public override void setSelected(bool selected, IToolOptions options)
			{
			}

			[LineNumberTable(23)]
			public override int getPreRenderNode()
			{
				return 0;
			}

			[LineNumberTable(24)]
			public override int getRenderNode()
			{
				return 0;
			}

			[LineNumberTable(25)]
			public override int getViewportNode()
			{
				return 0;
			}
		}
	}
}
