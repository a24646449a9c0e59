/*
 * Wraps a view snap result together with the input event that produced it, which is a modifier bit
 * word and a click count. The constructor copies the base snap. In stereo view without a valid 3D
 * hit, it fills cursor3D from the view ray on the default plane or, failing that, the view plane.
 * The read-only properties decode fixed bits and bit fields of modifiers, and the position getters
 * choose between the first snap point and the raw 3D cursor. Static helpers turn bit masks and
 * snap targets into sets of SnapType, which the instance methods test or pass on to the first
 * snap.
 */
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.util;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace com.esri.tool
{

    /// <summary>
    /// Extended version of SnapResult having three dimensions;
    /// For example, this class has info about where the cursor is
    /// on the window as well as the point where the ray hit the 3D scene.
    /// </summary>
    internal sealed class C3DCursor : ViewSnapResult
    {
        /// <summary>
        /// Null when the cursor is built without an editor state; ViewMode and IsStereo read it
        /// directly, so they need a cursor built with a non-null state.
        /// </summary>
        internal readonly IViewportSupport vps;
        /// <summary>
        /// Bit word decoded by the properties below: single flag bits, a two-bit selection field at
        /// 0x40 and 0x80, and a three-bit phase field masked by 0x70000.
        /// </summary>
        internal readonly int modifiers;

        /// <summary>
        /// Compared with exactly 2 by IsDoubleClick; a negative value makes the constructor skip
        /// the default-plane projection.
        /// </summary>
        internal readonly int clickCount;

        internal C3DCursor(Editor3DState est, ViewSnapResult snap, int modifiers, int clickCount) : base(snap)
        {
            vps = est == null ? null : est.vps;
            // The fallback runs only in stereo mode when the snap carries no valid 3D position, so
            // a real 3D hit is never overwritten.
            if (vps != null && ViewMode == IViewportSupport.Mode.STEREO && !IsValid3D)
            {
                // When the default plane has a height, the view ray is passed to
                // TaldaFenWorldPlanar with the Y axis and the negated plane distance; otherwise
                // viewRay starts null.
                Vector3Df viewRay = clickCount >= 0 && est.DefaultPlane.HasHeight ? vps.TaldaFenWorldPlanar(vps.GetViewRay(est, this), Vector3Df.C_Y, -est.DefaultPlane.Distance) : null;
                if (viewRay == null)
                {
                    // Second attempt when the planar call returned nothing or was skipped.
                    viewRay = vps.TaldaFenViewplane(est, this);
                }
                if (viewRay != null)
                {
                    // If both attempts return null, cursor3D keeps the value copied from the snap.
                    cursor3D.Set(viewRay);
                }
            }
            this.modifiers = modifiers;
            this.clickCount = clickCount;
        }

        internal override Vector3Df SnapOrCursor3D
        {
            get
            {
                // The snapped point wins only when 3D positions are in use and a snap happened;
                // otherwise the raw cursor is returned. Either way a new vector is built.
                return !Use3DPosition || !DidSnap ? new Vector3Df(cursor3D) : new Vector3Df(snapInfos[0].snap3D);
            }
        }

        internal Vector3 Vector3
        {
            get
            {
                // Same choice as SnapOrCursor3D, converted component by component to
                // System.Numerics.
                return !Use3DPosition || !DidSnap ? new Vector3(cursor3D.X, cursor3D.Y, cursor3D.Z) : new Vector3(snapInfos[0].snap3D.X, snapInfos[0].snap3D.Y, snapInfos[0].snap3D.Z);
            }
        }

        internal Vector2Df Cursor2D
        {
            get
            {
                // The cursor2D components are narrowed to float.
                return new Vector2Df((float)cursor2D.X, (float)cursor2D.Y);
            }
        }

        internal bool DisableSnapping
        {
            get
            {
                // An empty snap type set counts as disabled, the same as an explicit override.
                return snapTypes.Contains(SnapType.SNAP_OVERRIDE) || snapTypes.Count == 0;
            }
        }

        internal bool IsAlternative2
        {
            get
            {
                return (modifiers & 0x2) != 0;
            }
        }

        internal bool IsAlternative3
        {
            get
            {
                return (modifiers & 0x4) != 0;
            }
        }

        internal bool IsAlternative4
        {
            get
            {
                return (modifiers & 0x8) != 0;
            }
        }

        internal bool IsESC
        {
            get
            {
                // Tests the same bit as IsCancel, so the two always agree.
                return (modifiers & 16) != 0;
            }
        }

        internal bool Use3DPosition
        {
            get
            {
                // Complement of Ignore3D, further gated by the snap having a valid 3D result; with
                // bit 0x100 clear and no valid 3D, both Use3DPosition and Ignore3D are false.
                return (modifiers & 0x100) == 0 && IsValid3D;
            }
        }

        internal bool IsForceHandle
        {
            get
            {
                // Bit 0x80 is also the high bit of the SelectionMode field, so a SUBTRACT or
                // INVERT cursor also reports IsForceHandle as true.
                return (modifiers & 0x80) != 0;
            }
        }

        internal bool Ignore3D
        {
            get
            {
                return (modifiers & 0x100) != 0;
            }
        }

        internal bool IsDoubleClick
        {
            get
            {
                return clickCount == 2;
            }
        }

        internal bool DoRaySnap
        {
            get
            {
                return (modifiers & 0x1000) != 0;
            }
        }

        internal bool Debug
        {
            get
            {
                return (modifiers & 0x20) != 0;
            }
        }

        internal SelectionMode SelectionMode
        {
            get
            {
                // Bits 0x40 and 0x80 form one field. 0x40 alone gives ADD, 0x80 alone gives
                // SUBTRACT, both give INVERT and neither gives REPLACE. For example, modifiers
                // 0x1C0 masks to 0xC0, which is 192 and returns INVERT.
                if ((modifiers & 0xc0) == 64)
                {
                    return SelectionMode.ADD;
                }
                if ((modifiers & 0xc0) == 128)
                {
                    return SelectionMode.SUBTRACT;
                }
                if ((modifiers & 0xc0) == 192)
                {
                    return SelectionMode.INVERT;
                }
                return SelectionMode.REPLACE;
            }
        }

        internal IViewportSupport.Mode ViewMode
        {
            get
            {
                return vps.ViewMode;
            }
        }

        internal bool IsStereo
        {
            get
            {
                // Stricter than ViewMode alone, because it also needs a valid 3D result.
                return ViewMode == IViewportSupport.Mode.STEREO && IsValid3D;
            }
        }

        internal bool IsActivate
        {
            get
            {
                // The phase field holds one value from 1 to 7. Each phase property compares the
                // whole masked field, so at most one of them is true and a zero field leaves all
                // false. For example, 0x30010 masks to 0x30000, a drag, while the value 16 stays
                // the separate cancel flag.
                return (modifiers & 0x70000) == 0x10000;
            }
        }

        internal bool IsBegin
        {
            get
            {
                return (modifiers & 0x70000) == 0x20000;
            }
        }

        internal bool IsDrag
        {
            get
            {
                return (modifiers & 0x70000) == 0x30000;
            }
        }

        internal bool IsEnd
        {
            get
            {
                return (modifiers & 0x70000) == 0x40000;
            }
        }

        internal bool IsMove
        {
            get
            {
                return (modifiers & 0x70000) == 0x50000;
            }
        }

        internal bool IsDeactivate
        {
            get
            {
                return (modifiers & 0x70000) == 0x60000;
            }
        }

        internal bool IsExecute
        {
            get
            {
                return (modifiers & 0x70000) == 0x70000;
            }
        }

        internal bool IsCancel
        {
            get
            {
                // The cancel flag is M_CANCEL (value 16, bit 4), outside the 0x70000 phase field, as IsESC tests.
                return (modifiers & 16) != 0;
            }
        }

        internal bool IsInvalid
        {
            get
            {
                return (modifiers & 0x800) != 0;
            }
        }

        public bool HasMainAxis
        {
            get
            {
                // A NaN X component marks the axis as unset, in addition to a null reference.
                return mainAxis != null && !float.IsNaN(mainAxis.X);
            }
        }

        public bool SnapOverride
        {
            get
            {
                return snapTypes.Contains(SnapType.SNAP_OVERRIDE);
            }
        }

        public bool IsVerticalSnap
        {
            get
            {
                // True as soon as any snap info, not only the first, came from Z_HISTORY.
                foreach (SnapInfo sInfo in snapInfos)
                {
                    if (sInfo.snapType == SnapType.Z_HISTORY)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Treats each SnapType value as a bit mask. A member is added when any of its bits is set
        /// in snapTypes, so a member whose value is zero is never added.
        /// </summary>
        internal static HashSet<SnapType> SnapTypes(uint snapTypes)
        {
            HashSet<SnapType> result = new HashSet<SnapType>();
            foreach (SnapType type in Enum.GetValues(typeof(SnapType)).Cast<SnapType>())
            {
                if ((snapTypes & (uint)type) != 0)
                {
                    result.Add(type);
                }
            }
            return result;
        }

        internal static HashSet<SnapType> SnapTypesForSnapTargets(SnapTargets snapTargets)
        {
            HashSet<SnapType> result = new HashSet<SnapType>();
            foreach (SnapTargets.SnapTarget target in Enum.GetValues(typeof(SnapTargets.SnapTarget)).Cast<SnapTargets.SnapTarget>())
            {
                // Each enabled target maps to snap types. SHAPE expands to four types, any target
                // not listed maps to POINT, and the set collapses duplicates.
                if (snapTargets.IsSnappingTo(target))
                {
                    switch (target)
                    {
                        case SnapTargets.SnapTarget.SHAPE:
                            result.Add(SnapType.SHAPE);
                            result.Add(SnapType.EDGE);
                            result.Add(SnapType.VERTEX);
                            result.Add(SnapType.POINT);
                            break;
                        case SnapTargets.SnapTarget.FACE:
                            result.Add(SnapType.FACE);
                            break;
                        case SnapTargets.SnapTarget.GUIDE:
                            result.Add(SnapType.GUIDE);
                            break;
                        case SnapTargets.SnapTarget.CENTER:
                            result.Add(SnapType.CENTER);
                            break;
                        default:
                            result.Add(SnapType.POINT);
                            break;
                    }
                }
            }
            return result;
        }

        internal bool IsValidSnapTarget(SnapTargets.SnapTarget snapTarget)
        {
            // Checks a target against this cursor's snapTypes. SHAPE passes if any of POINT,
            // VERTEX, EDGE or SHAPE is present, and targets not listed always pass.
            switch (snapTarget)
            {
                case SnapTargets.SnapTarget.SHAPE:
                    foreach (var type in C3DCursor.SNAP_ALL_COMPONENTS)
                    {
                        if (snapTypes.Contains(type))
                        {
                            return true;
                        }
                    }
                    return snapTypes.Contains(SnapType.SHAPE);
                case SnapTargets.SnapTarget.FACE:
                    return snapTypes.Contains(SnapType.FACE);
                case SnapTargets.SnapTarget.GUIDE:
                    return snapTypes.Contains(SnapType.GUIDE);
                case SnapTargets.SnapTarget.CENTER:
                    return snapTypes.Contains(SnapType.CENTER);
                default:
                    return true;
            }
        }

        internal List<SnapResult> Snap(Editor3DState est)
        {
            // Null when there was no snap; otherwise the first snap computes results limited to
            // this cursor's snap types.
            return !DidSnap ? null : FirstSnap.Snap(est, snapTypes);
        }

        /// <summary>
        /// Shared mutable static sets. SNAP_ALL holds 12 types, of which 7 are in SNAP_ALL_POINTS
        /// and 3 in SNAP_ALL_LINES, leaving FACE and SHAPE in neither.
        /// </summary>
        internal static HashSet<SnapType> SNAP_ALL = new HashSet<SnapType>
        {
            SnapType.POINT, SnapType.END_POINT, SnapType.VERTEX, SnapType.EDGE, SnapType.CENTER, SnapType.INTERSECTION, SnapType.TANGENT,
            SnapType.GRID, SnapType.FACE, SnapType.GUIDE, SnapType.SHAPE, SnapType.Z_HISTORY
        };
        internal static HashSet<SnapType> SNAP_ALL_POINTS = new HashSet<SnapType>
        {
            SnapType.POINT, SnapType.END_POINT, SnapType.VERTEX, SnapType.CENTER, SnapType.INTERSECTION, SnapType.GRID, SnapType.Z_HISTORY
        };
        internal static HashSet<SnapType> SNAP_ALL_LINES = new HashSet<SnapType>
        {
            SnapType.EDGE, SnapType.GUIDE, SnapType.TANGENT,
        };
        /// <summary>
        /// Used by IsValidSnapTarget as the component types that satisfy a SHAPE target.
        /// </summary>
        internal static HashSet<SnapType> SNAP_ALL_COMPONENTS = new HashSet<SnapType>
        {
            SnapType.POINT, SnapType.VERTEX, SnapType.EDGE
        };
        internal static HashSet<SnapType> SNAP_OVERRIDE = new HashSet<SnapType>
        {
            SnapType.SNAP_OVERRIDE
        };

        public override string ToString()
        {
            // Flags follow the 2D position, the 3D cursor to two decimals and the click count in a
            // fixed order; Debug, DoRaySnap and SelectionMode are not printed.
            String result = $"({TextUtilities.ToString(cursor2D)}) ({cursor3D.ToString("F2")}) {clickCount}";
            if (DisableSnapping) result += " DISABLE_SNAP";
            if (IsAlternative2) result += " M_ALT2";
            if (IsAlternative3) result += " M_ALT3";
            if (IsAlternative4) result += " M_ALT4";
            if (IsESC) result += " M_CANCEL";
            if (Use3DPosition) result += " M_3D";
            if (IsForceHandle) result += " M_FORCE_HANDLE";
            if (Ignore3D) result += " M_IGNORE_3D";
            // Only the phase field is switched on, so a zero phase adds no label.
            switch (modifiers & 0x70000)
            {
                case 0x10000: result += " ACTIVATE"; break;
                case 0x20000: result += " BEGIN"; break;
                case 0x30000: result += " DRAG"; break;
                case 0x40000: result += " END"; break;
                case 0x50000: result += " MOVE"; break;
                case 0x60000: result += " DEACTIVATE"; break;
                case 0x70000: result += " EXECUTE"; break;
            }
            if (IsInvalid) result += " INVALID";
            // The base snap description is appended last.
            result += base.ToString();
            return result;
        }

    }
}
