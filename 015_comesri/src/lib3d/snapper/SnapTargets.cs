/*
 * Keeps a set of snap target flags, indexed by the SnapTarget ordinal, plus two options: whether
 * snapping may be disabled and whether ad hoc guides are allowed. The factories and constructors
 * pass each requested target through the cursor's IsValidSnapTarget check, and skip that check
 * when the cursor is null. The mutating methods return this, so calls can be chained after
 * construction. Two virtual hooks let subclasses filter objects and snaps.
 */
using System;
using System.Text;
using com.esri.lib3d.buffers;
using com.esri.tool;

namespace com.esri.lib3d.snapper {

  /**
 * Class describing valid targets for snapping.
 *
 */
  internal class SnapTargets {
    internal enum SnapTarget { SHAPE, FACE, GUIDE, CENTER, ALLOW_DISABLE }

    /// <summary>
    /// Each factory keeps only the targets the given cursor accepts, so FACES can end up with no
    /// target set.
    /// </summary>
    internal static SnapTargets FACES(C3DCursor cursor) { return new SnapTargets(cursor, SnapTarget.FACE); }
    internal static SnapTargets GUIDES(C3DCursor cursor) { return new SnapTargets(cursor, SnapTarget.GUIDE); }
    internal static SnapTargets SHAPES(C3DCursor cursor) { return new SnapTargets(cursor, SnapTarget.SHAPE); }
    internal static SnapTargets SHAPES_AND_FACES(C3DCursor cursor) { return new SnapTargets(cursor, SnapTarget.FACE, SnapTarget.SHAPE); }

    internal static SnapTargets ALL(C3DCursor cursor) { return new SnapTargets(cursor, SnapTarget.GUIDE, SnapTarget.FACE, SnapTarget.SHAPE); }

    /// <summary>
    /// The array has one slot per enum member, ALLOW_DISABLE included, and that slot is separate
    /// from the allowDisable field.
    /// </summary>
    private readonly bool[] snapTo = new bool[Enum.GetValues<SnapTarget>().Length];
    private bool allowDisable;
    private bool allowAdHocGuides;

    internal SnapTargets(C3DCursor cursor, params SnapTarget[] targets) {
      SnapTo(cursor, targets);
    }

    /// <summary>
    /// Copies the flags of another set but checks them again against this cursor, so a target valid
    /// for the old cursor can drop out. Both options are copied unchanged.
    /// </summary>
    internal SnapTargets(C3DCursor cursor, SnapTargets targets) {
      for (int i = 0; i < snapTo.Length; ++i) {
        if (targets.snapTo[i]) {
          if (cursor == null || cursor.IsValidSnapTarget((SnapTarget)i)) {
            snapTo[i] = true;
          }
        }
      }
      allowDisable = targets.allowDisable;
      allowAdHocGuides = targets.allowAdHocGuides;
    }

    internal SnapTargets SnapTo(C3DCursor cursor, params SnapTarget[] targets) {
      foreach (SnapTarget t in targets) {
        if (cursor == null || cursor.IsValidSnapTarget(t)) {
          Add(t);
        }
      }
      return this;
    }

    internal bool IsSnappingTo(SnapTarget t) {
      return snapTo[(int)t];
    }

    internal void Add(SnapTarget t) {
      snapTo[(int)t] = true;
    }

    internal SnapTargets DontSnapTo(params SnapTarget[] targets) {
      foreach (SnapTarget t in targets) {
        snapTo[(int)t] = false;
      }
      return this;
    }

    internal bool IsDisableAllowed => allowDisable;
    internal SnapTargets AllowDisable() {
      allowDisable = true;
      return this;
    }
    internal bool AreAdHocGuidesAllowed => allowAdHocGuides;
    internal SnapTargets AllowAdHocGuides() {
      allowAdHocGuides = true;
      return this;
    }

    /// <summary>
    /// Returns the flag as it was before clearing it, so the caller can pass a true result back to
    /// Add to restore it.
    /// </summary>
    internal bool PauseSnappingTo(SnapTarget t) {
      bool ret = snapTo[(int)t];
      snapTo[(int)t] = false;
      return ret;
    }

    internal virtual bool IsValidObject(IC3DIntersectableObject obj) {
      // Rejects only buffer geometry components whose Shape is transient; every other object
      // counts as valid.
      return !(obj is C3DBufferGeometry.Component component) || !component.Shape.IsTransient;
    }

    internal virtual bool IsValidSnap(IC3DIntersectableObject obj) {
      return true;
    }

    /// <summary>
    /// Lists the set targets in enum declaration order, not in the order they were added; FACE plus
    /// SHAPE gives "[SHAPE, FACE]", and an empty set gives "[]".
    /// </summary>
    public override string ToString() {
      StringBuilder sb = new StringBuilder();

      foreach (SnapTarget t in Enum.GetValues<SnapTarget>()) {
        if (this.IsSnappingTo(t)) {
          if (sb.Length > 0) { sb.Append(", "); }
          sb.Append(t.ToString());
        }
      }
      return "[" + sb + "]";
    }

  }
}
