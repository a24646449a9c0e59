using System;

namespace org.renleza.lib3d2.buffers {

	using IC3DIntersectableObject = org.renleza.lib3d2.IC3DIntersectableObject;
	using IC3DObject = org.renleza.lib3d2.IC3DObject;


	/// <summary>
	/// An interface that specifies an object with some buffers attached. May it be particular just C3DGeometryData or a list of such things. 
	/// Or just only one containing single shapes, it all counts.
	///  
	/// </summary>
	public interface IC3DBufferObject : IC3DObject, IC3DIntersectableObject {
		/// <summary>
		/// Enum with fixed ordinals APPEND = 0 and REPLACE = 1, in the form the Java enum base
		/// class expects.
		/// </summary>
		[Serializable]
		public sealed class FillType : java.lang.Enum {

			public static readonly FillType APPEND;

			public static readonly FillType REPLACE;

			private static readonly FillType[] allValues;

			static FillType() {
				APPEND = new FillType("APPEND", 0);
				REPLACE = new FillType("REPLACE", 1);
				allValues = new FillType[] {APPEND, REPLACE};
			}

			private FillType(System.String str, int i)
				: base(str, i) {
			}

			public static FillType[] values() {
				// Returns a copy so callers cannot change the shared value list.
				return (FillType[])allValues.Clone();
			}

			public static FillType valueOf(System.String name) {
				// Looks up by exact constant name through the Java enum base class.
				return (FillType)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<FillType>.Value, name);
			}
		}

	}

}
