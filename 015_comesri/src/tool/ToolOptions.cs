using com.esri.math;

namespace com.esri.tool
{
    /// <summary>
    /// What a pointer or key event carries to a tool: the picked 3D position (NaN where nothing was
    /// picked), the modifier bits, the click count and how the position may be used. Modifier bits:
    /// 1 alternative, 4 escape, 16 use the 3D position, 32 force the handle, 64 and 128 the
    /// selection mode (64 add, 128 subtract, both invert).
    /// </summary>
    internal sealed class ToolOptions
    {
        internal enum Mode
        {
            /// <summary>The position may be used as given.</summary>
            NORMAL,
            /// <summary>A picked position on a face doesn't count as a 3D input.</summary>
            SHIELD_3D,
            /// <summary>The position isn't snapped to the grid.</summary>
            IGNORE_GRID
        }

        private readonly Vector3Df pos3D;
        private readonly Mode mode;

        internal int Modifiers { get; }

        internal int ClickCount { get; }

        internal ToolOptions() : this(Vector3Df.C_NaN, 0, 0, Mode.NORMAL)
        {
        }

        internal ToolOptions(Vector3Df pos3D) : this(pos3D, 0, 0, Mode.NORMAL)
        {
        }

        internal ToolOptions(Vector3Df pos3D, int modifiers, int clickCount, Mode mode)
        {
            this.pos3D = pos3D;
            this.mode = mode;
            // A shielded event drops the 3D bit, so its position isn't taken as a 3D input.
            Modifiers = mode == Mode.SHIELD_3D ? modifiers & ~16 : modifiers;
            ClickCount = clickCount;
        }

        /// <summary>An event over the editor's scene; shielded while a face is hovered.</summary>
        internal ToolOptions(Editor3DState est, Vector3Df pos3D, int modifiers, int clickCount)
            : this(pos3D, modifiers, clickCount, est.HoverObj is com.esri.lib3d.buffers.C3DBufferGeometry.Face ? Mode.SHIELD_3D : Mode.NORMAL)
        {
        }

        /// <summary>The picked position's components (the vector's own array).</summary>
        internal float[] XYZ => pos3D.c;

        internal bool Is3D => (Modifiers & 16) != 0;

        internal bool IsAlternative => (Modifiers & 1) != 0;

        internal bool IsESC => (Modifiers & 4) != 0;

        internal bool IsForceHandle => (Modifiers & 32) != 0;

        internal bool IsDoubleClick => ClickCount == 2;

        internal bool SnapToGrid => mode != Mode.IGNORE_GRID;

        internal SelectionMode SelectionMode
        {
            get
            {
                switch (Modifiers & 0xC0)
                {
                    case 64: return SelectionMode.ADD;
                    case 128: return SelectionMode.SUBTRACT;
                    case 192: return SelectionMode.INVERT;
                    default: return SelectionMode.REPLACE;
                }
            }
        }
    }
}
