/*
 * Routes each pointer event of a sketch tool either to an active fallback tool or to the concrete
 * tool from getTool, wrapping position and modifiers in Options with a force-snap flag. A double
 * click on a snapped vertex can swap in a move fallback that selects that vertex and runs until
 * its end countdown reaches zero. A static commit time, kept current by one history listener,
 * blocks that swap for moveBackoffTimeMs after any done or composited operation.
 */
using ikvm.@internal;
using java.io;
using java.lang;
using org.renleza.math;
using com.esri.tool.@internal;
using IKVM.Attributes;
using com.esri.tool.undoredo;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.ui.hid;
using java.lang.reflect;
using java.util;

namespace com.esri.tool
{
    [Implements(new string[] {"com.esri.tool.IExtrudeTool"})]
    public abstract class ISketchTool : ITool, IExtrudeTool, IForceDistance
    {
        // Shared by all sketch tools; the move fallback may start only after lastCommit plus this
        // value, so a commit at 5000 blocks it through 6000.
        public static long moveBackoffTimeMs = 1000L;
        // Zero until the first constructor runs; afterwards the listener keeps it at the latest
        // commit time.
        private static long lastCommit;
        // End events the move fallback still consumes before teardown; set to 2 when it starts.
        private int fallbackEndCountdown = 0;

        protected internal abstract AbstractTool getTool();

        protected internal abstract int getClickNumber();

        protected internal abstract SnapTargets getSnapTargets();

        protected internal abstract IC3DIntersectableObject getSnapObject();

        protected internal abstract void reset(IToolOptions ito, bool b);

        [HideFromJava]
        public abstract void forceDistance(float p0);

        [HideFromJava]
        public abstract void cyclePushPullHandles(bool p0);


        [LineNumberTable(new byte[] { 159, 105, 162, 110, 105, 154, 109, 125, 111, 144 })]
        public override void move(int cx, int cy, float x, float y, float z, int modifiers)
        {
            Editor3DState state = gt;
            state.cursorPos(cx, cy);
            if (fallback != null)
            {
                fallback.move(cx, cy, x, y, z, modifiers);
            }
            else
            {
                getTool().didSnapOnMove(false);
                Options options = new Options(gt, new Vector3Df(x, y, z), modifiers, 0);
                options.forceSnap(doForceSnap(modifiers));
                getTool().move(cx, cy, options);
            }
        }

        [LineNumberTable(new byte[] { 159, 116, 66, 104, 157, 107, 118, 119, 105, 109, 114, 127, 9, 106, 136, 131 })]
        protected internal virtual bool startMoveTool(int cx, int cy, Options options)
        {
            IC3DIntersectableObject obj = getSnapObject();
            if (obj is C3DBufferGeometry.Vertex && fallbackTool is MoveTool && options.isDoubleClick() && java.lang.System.currentTimeMillis() > lastCommit + moveBackoffTimeMs)
            {
                gt.setModelSelection((Set)Collections.singleton((object)obj), ITargetTool.SelectionMode.REPLACE);
                reset((IToolOptions)options, true);
                fallback = fallbackTool;
                ((MoveTool)fallback).activate((IToolOptions)options);
                fallback.begin(cx, cy, 0.0f, 0.0f, 0.0f, options.getModifiers() & -17, 1);
                if (fallbackEndCountdown <= 0) fallbackEndCountdown = 2;
                return true;
            }
            return false;
        }

        [LineNumberTable((ushort)176)]
        private bool doForceSnap(int modifiers)
        {
            // True only for bit 16 set on a non-push-pull tool; modifiers 16 give true on a
            // rectangle tool and false on a push-pull tool.
            return ((modifiers & 16) != 0 && !(this is IPushPullTool) ? 1 : 0) != 0;
        }

        [EnclosingMethod(null, "<init>", "(Lcom.esri.tool.internal.Editor3DState;)V")]
        internal class CommitListener : Object, IOperationHistoryListener
        {
            [Modifiers(Modifiers.Synthetic | Modifiers.Final)]
            internal ISketchTool outer;

            [LineNumberTable(new byte[] { 159, 132, 130, 113, 108 })]
            public virtual void historyNotification(IShapeOperationState @event, IShapeOperationState.OperationHistoryEvent operation)
            {
                if (operation == IShapeOperationState.OperationHistoryEvent.DONE || operation == IShapeOperationState.OperationHistoryEvent.COMPOSITED)
                {
                    ISketchTool.setLastCommit(java.lang.System.currentTimeMillis());
                }
            }

            [LineNumberTable((ushort)39)]
            internal CommitListener(ISketchTool a)
            {
                outer = a;
            }
        }

        [LineNumberTable(new byte[] { 159, 130, 162, 110, 109, 152, 115, 143, 106, 127, 0, 104, 136, 121, 125, 114, 109, 163, 127, 8, 104, 105, 159, 7, 107, 121, 99 })]
        public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            gt.cursorPos(cx, cy);
            getTool().didSnapOnMove(false);
            if (clickCount > 1) move(cx, cy, x, y, z, modifiers);
            // Only a first click with a real height sets the default height; a NaN y leaves it
            // untouched.
            if (!java.lang.Float.isNaN(y) && getClickNumber() == 0)
            {
                gt.setDefaultHeight(y);
            }

            int forceSnap = doForceSnap(modifiers) ? 1 : 0;
            Options options = new Options(gt, new Vector3Df(x, y, z), modifiers, clickCount, false);
            options.forceSnap(forceSnap != 0);
            int flag = options.is3D() ? 1 : 0;
            // Snaps only on a single click that is not 3D, or on a 3D first click that shield3D
            // does not block. Example: not 3D, no snap position, x = 2.5, so flag becomes 1 and
            // modifiers 0 become 16 below.
            if (clickCount == 1 && (flag == 0 || (!shield3D() && getClickNumber() == 0)))
            {
                gt.getSnapper().snap(cx, cy, getSnapTargets(), options);
                Vector3Df snapPosition = gt.getSnapper().getSnapPosition();
                if (snapPosition == null && !java.lang.Float.isNaN(x))
                {
                    flag = 1;
                }
            }
            options = new Options(gt, new Vector3Df(x, y, z), modifiers | (flag == 0 ? 0 : 16), clickCount);
            options.forceSnap(forceSnap != 0);
            // An active fallback takes the press with NaN coordinates, bit 16 cleared and click
            // count 0.
            if (fallback != null)
            {
                return fallback.begin(cx, cy, float.NaN, float.NaN, float.NaN, modifiers & -17, 0);
            }

            if (!active) return false;
            // A successful move-fallback swap consumes the press before the concrete tool sees it.
            if (fallbackTool is MoveTool && startMoveTool(cx, cy, options)) return true;
            return getTool().begin(cx, cy, options);
        }

        [Modifiers(Modifiers.Static | Modifiers.Synthetic)]
        [LineNumberTable((ushort)30)]
        internal static long setLastCommit(long x0)
        {
            return lastCommit = x0;
        }

        protected internal ISketchTool(Editor3DState est)
            :  base(est)
        {
            if (ISketchTool.lastCommit == 0L)
            {
                ISketchTool.lastCommit = java.lang.System.currentTimeMillis();
                est.addOperationHistoryListener((IOperationHistoryListener)new ISketchTool.CommitListener(this));
            }
        }

        [LineNumberTable((ushort)146)]
        protected internal virtual bool shield3D()
        {
            return (getTool().didSnapOnMove() || gt.getHoverObj() is C3DBufferGeometry.Component ? 1 : 0) != 0;
        }

        [LineNumberTable(new byte[] { 159, 119, 130, 110, 126, 111, 119, 106, 145 })]
        public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            gt.cursorPos(cx, cy);
            Options options = new Options(gt, new Vector3Df(x, y, z), modifiers, clickCount);
            options.forceSnap(doForceSnap(modifiers));
            if (!endMoveTool(cx, cy, x, y, z, modifiers, clickCount))
            {
                if (!active) return;
                getTool().end(cx, cy, options);
            }
        }

        [LineNumberTable(new byte[] { 159, 112, 162, 113, 126, 111, 122, 105, 118, 127, 1, 104, 108, 137, 131 })]
        protected internal virtual bool endMoveTool(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            if (fallback is MoveTool)
            {
                Options options = new Options(gt, new Vector3Df(x, y, z), modifiers, clickCount);
                fallbackEndCountdown--;
                fallback.end(cx, cy, x, y, z, modifiers, clickCount);
                if (fallbackEndCountdown == 0)
                {
                    gt.setModelSelection((Set)Collections.emptySet(), ITargetTool.SelectionMode.REPLACE);
                    if (fallbackTool is MoveTool) ((MoveTool)fallbackTool).deactivate((IToolOptions)options);
                    fallback = null;
                    gt.setUndoMark();
                    reset((IToolOptions)options, true);
                }
                return true;
            }
            return false;
        }

        [LineNumberTable(new byte[] { 159, 121, 66, 105, 159, 20, 106, 159, 1 })]
        public override void cancel(int modifiers)
        {
            if (fallback != null)
            {
                end(gt.lastCursorX, gt.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers & -17, 0);
            }
            else
            {
                if (!active) return;
                getTool().cancel(new Options(gt, Vector3Df.NaN, modifiers, 0));
            }
        }

        [LineNumberTable(new byte[] { 159, 101, 66, 110, 105, 156, 109, 126, 111, 145 })]
        public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            gt.cursorPos(cx, cy);
            if (fallback != null)
            {
                fallback.drag(cx, cy, x, y, z, modifiers, clickCount);
            }
            else
            {
                getTool().didSnapOnMove(false);
                Options options = new Options(gt, new Vector3Df(x, y, z), modifiers, clickCount);
                options.forceSnap(doForceSnap(modifiers));
                getTool().drag(cx, cy, options);
            }
        }
    }
}
