/*
 * Holds one on/off flag per SnapTarget, indexed by ordinal, plus two separate permissions for
 * disabling and for ad hoc guides. The constructor switches on only the targets it is given and
 * leaves the rest off. The modifying methods return this so calls can be chained. The two validity
 * checks accept every object and exist to be overridden.
 */
#pragma warning disable 1591

namespace org.renleza.lib3d2.snapper{
using java.lang;

using ikvm.@internal;

public class SnapTargets : Object{
	public sealed class SnapTarget : Enum{
		static SnapTarget(){
			SHAPE = new SnapTargets.SnapTarget("SHAPE", 0);
			FACES = new SnapTargets.SnapTarget("FACES", 1);
			FEATURES = new SnapTargets.SnapTarget("FEATURES", 2);
			CENTER = new SnapTargets.SnapTarget("CENTER", 3);
			ALLOW_DISABLE = new SnapTargets.SnapTarget("ALLOW_DISABLE", 4);
			// Ordinals 0 to 4 follow this array order and serve as indexes into snapFlags.
			allTargets = (new SnapTargets.SnapTarget[] { SHAPE, FACES, FEATURES, CENTER, ALLOW_DISABLE });
		}

		public static SnapTarget[] values(){
			return (SnapTarget[])allTargets.Clone();
		}

		private SnapTarget(string str, int i) : base(str, i){
			global::System.GC.KeepAlive(this);
		}

		public static SnapTarget valueOf(string name){
			return (SnapTarget)Enum.valueOf(ClassLiteral<SnapTarget>.Value, name);
		}

		public static SnapTarget SHAPE;
		public static SnapTarget FACES;
		public static SnapTarget FEATURES;
		public static SnapTarget CENTER;
		public static SnapTarget ALLOW_DISABLE;
		private static SnapTarget[] allTargets;
	}

	/// <summary>
	/// Sized from values(), which gives five slots, one per target. All start false.
	/// </summary>
	private readonly bool[] snapFlags = new bool[SnapTargets.SnapTarget.values().Length];
	/// <summary>
	/// Separate from the ALLOW_DISABLE slot in snapFlags; neither allowDisable nor snapTo changes
	/// the other.
	/// </summary>
	private bool disableAllowed = false;
	private bool adHocGuidesAllowed = false;

	
	public SnapTargets snapTo(params SnapTargets.SnapTarget[] targets){
		foreach (SnapTargets.SnapTarget target in targets){
			// Duplicate targets are harmless, because setting true twice changes nothing.
			snapFlags[target.ordinal()] = true;
		}

		return this;
	}

	public bool isSnappingTo(SnapTargets.SnapTarget t){
		return snapFlags[t.ordinal()];
	}

	
	public SnapTargets(params SnapTargets.SnapTarget[] targets){
		snapTo(targets);
	}

	
	public SnapTargets dontSnapTo(params SnapTargets.SnapTarget[] targets){
		foreach (SnapTargets.SnapTarget target in targets){
			snapFlags[target.ordinal()] = false;
		}

		return this;
	}

	
	public SnapTargets snapToAll(){
		// Sets every slot, ALLOW_DISABLE included, but leaves disableAllowed and
		// adHocGuidesAllowed unchanged.
		java.util.Arrays.fill(snapFlags, true);
		return this;
	}

	public bool isDisableAllowed(){
		return disableAllowed;
	}

	public SnapTargets allowDisable(){
		disableAllowed = true;
		return this;
	}

	public bool areAdHocGuidesAllowed(){
		return adHocGuidesAllowed;
	}

	public SnapTargets allowAdHocGuides(){
		adHocGuidesAllowed = true;
		return this;
	}

	
	/// <summary>
	/// Returns the previous state so the caller can restore it. For example, if FACES was on, this
	/// returns true and turns it off, and snapTo(FACES) turns it back on; if it was off, this
	/// returns false and nothing needs restoring.
	/// </summary>
	public bool pauseSnappingTo(SnapTargets.SnapTarget t){
		bool wasSnapping = snapFlags[t.ordinal()];
		snapFlags[t.ordinal()] = false;
		return wasSnapping;
	}

	/// <summary>
	/// Accepts every object unless a subclass overrides it.
	/// </summary>
	public virtual bool isValidObject(IC3DIntersectableObject @object){
		return true;
	}

	public virtual bool isValidSnap(IC3DIntersectableObject @object){
		return true;
	}
}

}
