/*
 * Serves as a base for interactive drawing tools. It owns a drawing-plane heuristic, a generalized
 * extrude tool that mirrors its activate, deactivate, refresh and cancel calls, a highlighted
 * projection line and an optional length constraint. activate forwards to the extrude tool,
 * registers a ResolutionChangeGrabber, then runs setupSnapper and initUI; deactivate unregisters
 * the grabber, forwards, and disposes the line. The grabber and toggleMode turn input into
 * overridable calls, and resolution changes reach changeDrawingResolution only while
 * acceptChangeToDrawingResolution returns true. DrawingSnapTargets routes snap filtering back
 * through isValidObjectForSnap.
 */
namespace com.procedural.ceshape.mouse
{

using Modifiers = IKVM.Attributes.Modifiers;

using LineNumberTableAttribute = IKVM.Attributes.LineNumberTableAttribute;

using SourceFileAttribute = IKVM.Attributes.SourceFileAttribute;

using EnclosingMethodAttribute = IKVM.Attributes.EnclosingMethodAttribute;

using ArrayList = java.util.ArrayList;

using AbstractEditTool = com.procedural.ceui.tools.AbstractEditTool;

using Editor3DState = com.esri.tool.@internal.Editor3DState;


using IC3DDisposable = org.renleza.lib3d2.IC3DDisposable;

using IC3DIntersectableObject = org.renleza.lib3d2.IC3DIntersectableObject;

using Snapper = org.renleza.lib3d2.snapper.Snapper;

using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;

using IToolOptions = org.renleza.ui.hid.IToolOptions;

using Vector2Df = org.renleza.math.Vector2Df;

using Vector3Df = org.renleza.math.Vector3Df;

using IEventGrabber = org.renleza.ui.hid.IEventGrabber;

using Event = com.esri.tool.@internal.Event;

using KeyEvent = com.esri.tool.@internal.KeyEvent;

using MouseEvent = com.esri.tool.@internal.MouseEvent;

using Options = com.esri.tool.@internal.Options;


using SnapTargets = org.renleza.lib3d2.snapper.SnapTargets;
using SnapTarget = org.renleza.lib3d2.snapper.SnapTargets.SnapTarget;

using BitConverter = global::System.BitConverter;

using MethodImplAttribute = global::System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = global::System.Runtime.CompilerServices.MethodImplOptions;

[SourceFile("AbstractDrawingTool.java")]
internal abstract class AbstractDrawingTool : AbstractEditTool
{
    /// <summary>
    /// Step in degrees for resolution changes; ResolutionChangeGrabber uses the same step of 5 as
    /// literals.
    /// </summary>
    protected internal const int ANGLE_DELTA = 5;
    protected internal const int MIN_ANGLE = 5;
    protected internal const int MAX_ANGLE = 120;
    protected internal const int DEFAULT_ANGLE_RESOLUTION_DEG = 15;

    /// <summary>
    /// Handle of the projection line from est.createLine; 0 means no line, and every method here
    /// that uses this field checks for 0 first.
    /// </summary>
    protected internal int projectionLine;

    protected internal DrawingPlaneHeuristic drawingPlane;

    protected internal ShapeExtrudeTool extrudeTool;

    protected internal bool moved;
    protected internal bool dragged;
    protected internal Vector2Df dragMousePos;

    /// <summary>
    /// hasLengthConstraint treats NaN in this field as no constraint.
    /// </summary>
    protected internal float lengthConstraint;

    private IEventGrabber drawingResolutionChanger;

    protected internal abstract int getClickNumber();

    /// <summary>
    /// Called when the tool gets activated
    /// <p>
    /// Any state that needs initializing should happen in here.
    /// </p>
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 114, 98, 109, 114, 103, 105})]
    public override void activate(IToolOptions options)
    {
        extrudeTool.activate(options);
        @est.addEventGrabber(drawingResolutionChanger);
        setupSnapper();
        initUI();
    }

    /// <summary>
    /// Called when the tool gets deactivated
    /// <p>
    /// Any state that needs cleanup should happen in here.
    /// </p>
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 112, 98, 114, 109, 105})]
    public override void deactivate(IToolOptions options)
    {
        @est.removeEventGrabber(drawingResolutionChanger);
        extrudeTool.deactivate(options);
        disposeUI();
    }

    /// <summary>
    /// Called when a mode should be toggled. </summary>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 86, 66, 151, 127, 3, 131, 127, 3, 131, 127, 3, 195})]
    public virtual void toggleMode(int mode, int modifiers)
    {
        // Each mode becomes a synthesized key press with a NaN position, so it passes through
        // handleKeyEvent and any subclass override. 'a' is not handled in this class and returns
        // false unless a subclass handles it; other mode values do nothing.
        switch (mode)
        {

        case 1:
            handleKeyEvent(new KeyEvent('g', false), new Options(@est, Vector3Df.NaN, modifiers, 0));
            break;

        case 2:
            handleKeyEvent(new KeyEvent('t', false), new Options(@est, Vector3Df.NaN, modifiers, 0));
            break;

        case 3:
            handleKeyEvent(new KeyEvent('a', false), new Options(@est, Vector3Df.NaN, modifiers, 0));
            break;
        }
    }

    [LineNumberTable(240)]
    public virtual bool isArcMode()
    {
        return false;
    }

    [LineNumberTable(170)]
    protected internal virtual void changeDrawingResolution(int angle, bool absolute)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 107, 66, 105, 125, 104})]
    protected internal virtual void reset(IToolOptions options)
    {
        // Only takes the line out of the render list and keeps its handle, unlike disposeUI, which
        // disposes it.
        if (projectionLine != 0)
        {
            @est.remove(projectionLine, @est.RENDER_LINE);
        }
        dragMousePos = null;
    }

    [LineNumberTable(84)]
    protected internal virtual bool isValidObjectForSnap(IC3DIntersectableObject @object)
    {
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 120, 66, 243, 83, 127, 19, 108})]
    protected internal sealed override void initSnapTargets()
    {
        // Starts empty, then gets four target kinds through snapTo, with allowDisable and
        // allowAdHocGuides chained on the result. It runs from the constructor and, being sealed,
        // cannot be replaced by a subclass.
        snapTargets = new DrawingSnapTargets(this, new SnapTarget[0]);
        snapTargets.snapTo(new SnapTarget[] {SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES, SnapTargets.SnapTarget.CENTER}).allowDisable().allowAdHocGuides();
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 124, 66, 112, 131, 105})]
    protected internal virtual bool setLengthConstraint(float l, IToolOptions options)
    {
        // Float.compare returns 0 for identical values, including two NaNs, so setting the value
        // already held reports false.
        if (java.lang.Float.compare(l, lengthConstraint) == 0)
        {
            return false;
        }
        lengthConstraint = l;
        return true;
    }

    [LineNumberTable(67)]
    protected internal virtual void setupSnapper()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 105, 162, 105, 124})]
    protected internal virtual void initUI()
    {
        // Creates the line only when none exists; disposeUI sets the handle back to 0, so the next
        // activation creates a fresh one.
        if (projectionLine == 0)
        {
            projectionLine = @est.createLine(java.util.EnumSet.of(IToolCallback.Style.COL_HIGHLIGHT));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 106, 130, 116, 104})]
    protected internal virtual void disposeUI()
    {
        removeAndDispose(projectionLine);
        projectionLine = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 130, 162, 107, 112, 107, 109, 103, 103, 108, 131, 107, 125, 131})]
    protected internal virtual bool handleKeyEvent(KeyEvent e, IToolOptions options)
    {
        // Key code 27 puts lengthConstraint back to the bit-pattern value the constructor starts
        // with; the result tells whether the value changed.
        if (e.keyCode == 27)
        {
            return setLengthConstraint(BitConverter.Int32BitsToSingle(2143289344), options);
        }
        if (e.character == 'g')
        {
            // setupSnapper is run again after the toggle so a subclass can reapply its snapper
            // settings.
            Snapper snapper = @est.getSnapper();
            snapper.toggleAdHocGuide();
            setupSnapper();
            @est.redrawScene();
            return true;
        }
        if (e.character == 't')
        {
            // Reads the current terrain flag and writes its opposite.
            drawingPlane.forceHorizontalPlaneForTerrain(!drawingPlane.forceHorizontalPlaneForTerrain());
            return true;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 131, 66, 234, 58, 104, 104, 104, 236, 160, 132, 237, 159, 128, 109, 109, 105})]
    public AbstractDrawingTool(Editor3DState est) : base(est)
    {
        moved = false;
        dragged = false;
        dragMousePos = null;
        // The same bit-pattern value that key code 27 restores in handleKeyEvent.
        lengthConstraint = BitConverter.Int32BitsToSingle(2143289344);
        drawingResolutionChanger = new AbstractDrawingTool.ResolutionChangeGrabber(this);
        drawingPlane = new DrawingPlaneHeuristic(est);
        extrudeTool = new ShapeExtrudeToolGeneralized(est);
        initSnapTargets();
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(80)]
    protected internal bool hasLengthConstraint()
    {
        return !java.lang.Float.isNaN(lengthConstraint);
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 110, 66, 104, 111})]
    public override void refresh(IToolOptions options)
    {
        base.refresh(options);
        extrudeTool.refresh(options);
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 109, 130, 109, 104, 110})]
    public override void cancel(IToolOptions options)
    {
        // The extrude tool is cancelled first, then this tool's own state is reset, and only then
        // is the scene redrawn.
        extrudeTool.cancel(options);
        reset(options);
        @est.redrawScene();
    }

    /// <summary>
    /// Updates the projection line using the current world point and the value of snapper. </summary>
    /// <param name="projPos"> the position on the drawing plane, or null if not yet running </param>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 103, 66, 108, 125, 101, 104, 100, 126, 100, 127, 6, 191, 0})]
    protected internal virtual void updateProjectionLine(DrawingPlaneHeuristic.PositionAndOffset projPos)
    {
        // The line is always taken out of rendering first; it is shown again only if a valid end
        // point is found, so a null projPos leaves it hidden.
        if (projectionLine != 0)
        {
            @est.remove(projectionLine, @est.RENDER_LINE);
            if (projPos != null)
            {
                Vector3Df p = projPos.positionOnTerrain;
                if (p == null)
                {
                    // Without a terrain position, the snapper position is used only up to the
                    // first click; after that the line stays hidden.
                    p = (getClickNumber() > 1 ? null : @est.getSnapper().getSnapPosition());
                }
                if (p != null)
                {
                    Vector3Df[] points = new Vector3Df[]{projPos.positionOnPlane, p};
                    @est.setPoints(projectionLine, points);
                    @est.add(projectionLine, @est.RENDER_LINE);
                }
            }
        }
    }

    [LineNumberTable(169)]
    protected internal virtual bool acceptChangeToDrawingResolution()
    {
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 90, 162, 100, 120, 143})]
    protected internal void removeAndDispose(int l)
    {
        if (l != 0)
        {
            // Removes the line from rendering, then disposes its handle; callers must clear any
            // field that still holds it.
            @est.remove(l, @est.RENDER_LINE);
            @est.dispose(l, true);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 88, 130, 100, 137})]
    protected internal void removeAndDispose(IC3DDisposable d)
    {
        if (d != null)
        {
            d.dispose();
        }
    }

    /// <summary>
    /// Draws the cursor from point 0 of the given line along the direction to point 1, in the drag
    /// state while dragging and the move state otherwise.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 81, 66, 111, 111, 127, 16})]
    protected internal virtual void toolCursorInfo(int line, IToolCallback.ToolState toolState)
    {
        Vector3Df p = @est.getPoint(line, 0);
        Vector3Df v = @est.getPoint(line, 1);
        IToolCallback.ToolState cursorState = (!dragged ? IToolCallback.ToolState.MOVE : IToolCallback.ToolState.DRAG);
        @est.toolCursorInfo(p, v.sub(p), 1.0F, cursorState);
    }

    [LineNumberTable(250)]
    public virtual DrawingPlaneHeuristic getDrawingPlane()
    {
        return drawingPlane;
    }


    /// <summary>
    /// Snap targets that ask the owning tool which objects are valid, so subclasses filter snapping
    /// by overriding isValidObjectForSnap; every snap on a valid object is accepted.
    /// </summary>
    [SourceFile("AbstractDrawingTool.java"), EnclosingMethod(null, "initSnapTargets", "()V")]
    internal class DrawingSnapTargets : SnapTargets
    {
        internal AbstractDrawingTool owner;

        [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(88)]
        internal DrawingSnapTargets(AbstractDrawingTool owner, params SnapTarget[] targets) : base(targets)
        {
            this.owner = owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(91)]
        public override bool isValidObject(IC3DIntersectableObject @object)
        {
            return owner.isValidObjectForSnap(@object);
        }

        [LineNumberTable(103)]
        public override bool isValidSnap(IC3DIntersectableObject @object)
        {
            return true;
        }
    }


    /// <summary>
    /// Event grabber registered while the tool is active; it changes the drawing resolution in
    /// relative steps of 5.
    /// </summary>
    [SourceFile("AbstractDrawingTool.java"), EnclosingMethod(null, null, null)]
    internal class ResolutionChangeGrabber : java.lang.Object, IEventGrabber
    {
        internal AbstractDrawingTool owner;

        [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(173)]
        internal ResolutionChangeGrabber(AbstractDrawingTool owner)
        {
            this.owner = owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 98, 66, 110, 131, 107, 155})]
        public virtual bool handle(Event e)
        {
            // When the owner refuses resolution changes, false is returned and nothing changes.
            if (!owner.acceptChangeToDrawingResolution())
            {
                return false;
            }
            if (e.type == 37)
            {
                // For event type 37, a non-negative count passes −5 and a negative count passes
                // +5, both as relative changes. Events of any other type still return true once
                // accepted.
                owner.changeDrawingResolution(e.count >= 0 ? -5 : 5, false);
            }
            return true;
        }

        [LineNumberTable(187)]
        public virtual bool handle(MouseEvent e, IEventGrabber.State newState, int type)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 94, 66, 110, 131, 101, 110, 111, 131, 110, 110, 195})]
        public virtual bool handle(KeyEvent e, int type)
        {
            if (!owner.acceptChangeToDrawingResolution())
            {
                return false;
            }
            // Only key events of type 2 are considered: key code 16777217 passes −5 and 16777218
            // passes +5, and any other key returns false.
            if (type == 2)
            {
                if (e.keyCode == 16777217)
                {
                    owner.changeDrawingResolution(-5, false);
                    return true;
                }
                if (e.keyCode == 16777218)
                {
                    owner.changeDrawingResolution(5, false);
                    return true;
                }
            }
            return false;
        }
    }
}

}
