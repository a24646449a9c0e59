/*
 * Adapts a circle drawing tool to the ICircleTool interface. The constructor builds the inner
 * com.procedural.ceshape.mouse.CircleTool on the same Editor3DState, and most calls are forwarded
 * to it, often with a fresh Options built from gt. The adapter keeps the active flag itself and
 * reports activation and deactivation to gt through toolCursorInfo. It also lets a MoveTool held
 * in fallback take over forced distances.
 */
using System;
using System.Runtime.CompilerServices;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.ceshape.mouse;
using IKVM.Attributes;
using org.renleza.lib3d2;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.esri.tool.@internal
{
    internal class CircleTool : ICircleTool
    {
        [Modifiers(Modifiers.Private | Modifiers.Final)] private com.procedural.ceshape.mouse.CircleTool tool;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 138, 66, 106, 109 })]
        public CircleTool(Editor3DState est) : base(est)
        {
            tool = new com.procedural.ceshape.mouse.CircleTool(est);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 137, 130, 105, 104, 109, 148 })]
        protected internal override void activate(IToolOptions options)
        {
            // Activating twice does nothing more, so the inner tool and gt are notified only once
            // per transition.
            if (!active)
            {
                active = true;
                tool.activate(options);
                gt.toolCursorInfo(this, IToolCallback.ToolState.ACTIVATED);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 135, 162, 104, 105, 104, 109, 114, 136 })]
        protected internal override bool deactivate(IToolOptions options)
        {
            // The state is captured before it is cleared, so the result tells the caller whether
            // anything was deactivated. An inactive tool returns false and touches nothing.
            int forDeactivate = active ? 1 : 0;
            if (active)
            {
                active = false;
                ((com.procedural.ceshape.mouse.AbstractDrawingTool) tool).deactivate(options);
                gt.toolCursorInfo(this, IToolCallback.ToolState.DEACTIVATED);
                // The fallback is dropped here, so a later forceDistance goes to the inner tool
                // until a new fallback is set.
                fallback = null;
            }

            return forDeactivate != 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 132, 162, 127, 20 })]
        public override void delete(int cx, int cy, float x, float y, float z, int modifiers)
        {
            // The world point passed in also becomes the Options position, together with the
            // modifiers and a zero final argument.
            tool.delete(cx, cy, x, y, z,
                new Options(gt, new Vector3Df(x, y, z), modifiers, 0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 129, 98, 110, 149, 109, 123, 159, 21 })]
        public override void forceDistance(float radius)
        {
            // While a MoveTool fallback is set, the radius goes to it and the inner tool is left
            // alone.
            if (fallback is MoveTool tool2)
            {
                tool2.forceDistance(radius);
            }
            else
            {
                Options options = new Options(gt);
                // Otherwise the radius runs through execute as a one-element parameter array. Then
                // move is called at the last cursor screen position that gt recorded, using the
                // same options' modifiers.
                tool.execute(options, true, false, new float[] { radius });
                move(gt.lastCursorX, gt.lastCursorY, BitConverter.Int32BitsToSingle(2143289344),
                    BitConverter.Int32BitsToSingle(2143289344),
                    BitConverter.Int32BitsToSingle(2143289344), options.getModifiers());
            }
        }

        [LineNumberTable(64)]
        public override string getName()
        {
            return "Circle";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 125, 98, 112 })]
        public override void toggleMode(int mode, int modifiers)
        {
            tool.toggleMode(mode, modifiers);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(74)]
        public override bool isArcMode()
        {
            return tool.isArcMode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 123, 162, 126 })]
        public override void forceResolution(int numDivisions)
        {
            // The division count becomes a degree step by integer division: 8 gives 45 and 7 gives
            // 51. A count of -1 maps to -360, and 0 throws DivideByZeroException.
            tool.changeDrawingResolution(numDivisions != -1 ? 360 / numDivisions : -360, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 121, 66, 111 })]
        protected internal override void reset(IToolOptions options, bool keepDrawingPlane)
        {
            // keepDrawingPlane is not passed on; only the options reach the inner tool.
            tool.reset(options);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(89)]
        protected internal override IC3DIntersectableObject getSnapObject()
        {
            return tool.getSnapObject();
        }

        [LineNumberTable(94)]
        protected internal override AbstractTool getTool()
        {
            // Exposes the inner tool object itself, typed as AbstractTool.
            return tool;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] { 159, 118, 161, 67, 127, 17 })]
        public override void cyclePushPullHandles(bool forward)
        {
            int forwardInt = forward ? 1 : 0;
            // The cursor position comes from the last one gt recorded, not from the caller.
            tool.cyclePushPullHandles(new Options(gt), gt.lastCursorX, gt.lastCursorY, forwardInt != 0);
        }

        [LineNumberTable(104)]
        protected internal override SnapTargets getSnapTargets()
        {
            return tool.snapTargets;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(109)]
        protected internal override int getClickNumber()
        {
            return tool.getClickNumber();
        }
    }
}
