/*
 * Describes one candidate snap aid, built either around a line or around an object index, together
 * with two source positions and the kind of aid. The two internal constructors pick the form and
 * both pass to the private one, which fills every field. The form that is not used is marked by a
 * null line or an obj of -1. Text output shows only the kind name.
 */
#pragma warning disable 1591

namespace org.renleza.lib3d2.snapper{
using java.lang;
using org.renleza.math;

using ikvm.@internal;

sealed class SnapFeature : Object{
	/// <summary>
	/// Null when the feature was built from an object index.
	/// </summary>
	public Line3Df line;
	/// <summary>
	/// Set to -1 when the feature was built from a line, so -1 tells the two forms apart.
	/// </summary>
	public int obj;
	public Vector3Df sourceObjPos1;
	public Vector3Df sourceObjPos2;
	public SnapFeatureType snapType;

	internal sealed class SnapFeatureType : Enum{
		static SnapFeatureType(){
			VERTEX = new SnapFeature.SnapFeatureType("VERTEX", 0);
			ANGLED = new SnapFeature.SnapFeatureType("ANGLED", 1);
			PARALLEL = new SnapFeature.SnapFeatureType("PARALLEL", 2);
			LINE_EXTENSION = new SnapFeature.SnapFeatureType("LINE_EXTENSION", 3);
			GLOBAL_AXIS = new SnapFeature.SnapFeatureType("GLOBAL_AXIS", 4);
			GRID_AXIS = new SnapFeature.SnapFeatureType("GRID_AXIS", 5);
			NINETY_DEGREE_TANGENT = new SnapFeature.SnapFeatureType("NINETY_DEGREE_TANGENT", 6);
			PARALLEL_TANGENT = new SnapFeature.SnapFeatureType("PARALLEL_TANGENT", 7);
			// Array order matches the ordinals 0 to 7 given above, so allTypes[k].ordinal() equals
			// k.
			allTypes = (new SnapFeature.SnapFeatureType[] { VERTEX, ANGLED, PARALLEL, LINE_EXTENSION, GLOBAL_AXIS, GRID_AXIS, NINETY_DEGREE_TANGENT, PARALLEL_TANGENT
			});
		}

		private SnapFeatureType(string str, int i) : base(str, i){
			global::System.GC.KeepAlive(this);
		}

		public static SnapFeatureType[] values(){
			// A copy is returned so callers cannot reorder or overwrite the shared array.
			return (SnapFeatureType[])allTypes.Clone();
		}

		public static SnapFeatureType valueOf(string name){
			// The name must match a constant exactly, for example "GRID_AXIS"; lookup is done by
			// the Java Enum helper.
			return (SnapFeatureType)Enum.valueOf(ClassLiteral<SnapFeatureType>.Value, name);
		}

		public static SnapFeatureType VERTEX;
		public static SnapFeatureType ANGLED;
		public static SnapFeatureType PARALLEL;
		public static SnapFeatureType LINE_EXTENSION;
		public static SnapFeatureType GLOBAL_AXIS;
		public static SnapFeatureType GRID_AXIS;
		public static SnapFeatureType NINETY_DEGREE_TANGENT;
		public static SnapFeatureType PARALLEL_TANGENT;
		private static SnapFeatureType[] allTypes;
	}

	/// <summary>
	/// Line form: obj is fixed at -1.
	/// </summary>
	internal SnapFeature(Line3Df line, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType) : this(line, -1, sourceObjPos1, sourceObjPos2, snapType){
	}

	/// <summary>
	/// Object form: line is fixed at null.
	/// </summary>
	internal SnapFeature(int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType) : this(null, obj, sourceObjPos1, sourceObjPos2, snapType){
	}

	private SnapFeature(Line3Df line, int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapFeatureType snapType){
		this.line = line;
		this.obj = obj;
		this.sourceObjPos1 = sourceObjPos1;
		this.sourceObjPos2 = sourceObjPos2;
		this.snapType = snapType;
	}

	
	/// <summary>
	/// Gives only the kind, for example "PARALLEL"; line, object and positions do not appear.
	/// </summary>
	public override string toString(){
		return snapType.toString();
	}
}

}
