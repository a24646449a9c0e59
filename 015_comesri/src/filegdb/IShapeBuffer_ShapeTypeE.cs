/*
 * Models a fixed set of 24 shape types as a class-based enum: each instance pairs an integer id
 * with a broad IShapeBuffer_GeometryType, a name and a position. The static constructor builds
 * every instance, and each constructor call registers itself under its id in
 * IShapeBuffer.id2ShapeType, so all 24 are registered once the type is first touched. It then
 * fills valueList in the same order as construction and as InnerEnum. valueOf turns a raw
 * shape-type integer into an instance by masking it and searching that list.
 */
using System.Collections.Generic;



namespace com.esri.filegdb
{
	internal sealed class IShapeBuffer_ShapeTypeE
	{
		//----------------------------------------------------------
		// Begin enum implementation
		//----------------------------------------------------------
		internal static readonly IShapeBuffer_ShapeTypeE shapeNull;
		internal static readonly IShapeBuffer_ShapeTypeE shapePoint;
		internal static readonly IShapeBuffer_ShapeTypeE shapePointM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePointZM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePointZ;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultipoint;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultipointM;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultipointZM;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultipointZ;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolyline;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolylineM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolylineZM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolylineZ;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolygon;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolygonM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolygonZM;
		internal static readonly IShapeBuffer_ShapeTypeE shapePolygonZ;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultiPatchM;
		internal static readonly IShapeBuffer_ShapeTypeE shapeMultiPatch;

		/// <summary>
		/// The General variants use ids 50 to 54 and map onto the same geometry types as the plain
		/// shapes.
		/// </summary>
		internal static readonly IShapeBuffer_ShapeTypeE shapeGeneralPolyline;
		internal static readonly IShapeBuffer_ShapeTypeE shapeGeneralPolygon;
		internal static readonly IShapeBuffer_ShapeTypeE shapeGeneralPoint;
		internal static readonly IShapeBuffer_ShapeTypeE shapeGeneralMultipoint;
		internal static readonly IShapeBuffer_ShapeTypeE shapeGeneralMultiPatch;

		static IShapeBuffer_ShapeTypeE()
		{
			// Construction order fixes each ordinal: shapeNull gets 0 and shapeGeneralMultiPatch
			// gets 23, so the order of these lines must match the InnerEnum declaration and the
			// valueList additions below.
			shapeNull = new IShapeBuffer_ShapeTypeE("shapeNull", InnerEnum.shapeNull, 0, IShapeBuffer_GeometryType.mitaDorNull);
			shapePoint = new IShapeBuffer_ShapeTypeE("shapePoint", InnerEnum.shapePoint, 1, IShapeBuffer_GeometryType.mitaDorPoint);
			shapePointM = new IShapeBuffer_ShapeTypeE("shapePointM", InnerEnum.shapePointM, 21, IShapeBuffer_GeometryType.mitaDorPoint);
			shapePointZM = new IShapeBuffer_ShapeTypeE("shapePointZM", InnerEnum.shapePointZM, 11, IShapeBuffer_GeometryType.mitaDorPoint);
			shapePointZ = new IShapeBuffer_ShapeTypeE("shapePointZ", InnerEnum.shapePointZ, 9, IShapeBuffer_GeometryType.mitaDorPoint);
			shapeMultipoint = new IShapeBuffer_ShapeTypeE("shapeMultipoint", InnerEnum.shapeMultipoint, 8, IShapeBuffer_GeometryType.mitaDorMultipoint);
			shapeMultipointM = new IShapeBuffer_ShapeTypeE("shapeMultipointM", InnerEnum.shapeMultipointM, 28, IShapeBuffer_GeometryType.mitaDorMultipoint);
			shapeMultipointZM = new IShapeBuffer_ShapeTypeE("shapeMultipointZM", InnerEnum.shapeMultipointZM, 18, IShapeBuffer_GeometryType.mitaDorMultipoint);
			shapeMultipointZ = new IShapeBuffer_ShapeTypeE("shapeMultipointZ", InnerEnum.shapeMultipointZ, 20, IShapeBuffer_GeometryType.mitaDorMultipoint);
			shapePolyline = new IShapeBuffer_ShapeTypeE("shapePolyline", InnerEnum.shapePolyline, 3, IShapeBuffer_GeometryType.mitaDorPolyline);
			shapePolylineM = new IShapeBuffer_ShapeTypeE("shapePolylineM", InnerEnum.shapePolylineM, 23, IShapeBuffer_GeometryType.mitaDorPolyline);
			shapePolylineZM = new IShapeBuffer_ShapeTypeE("shapePolylineZM", InnerEnum.shapePolylineZM, 13, IShapeBuffer_GeometryType.mitaDorPolyline);
			shapePolylineZ = new IShapeBuffer_ShapeTypeE("shapePolylineZ", InnerEnum.shapePolylineZ, 10, IShapeBuffer_GeometryType.mitaDorPolyline);
			shapePolygon = new IShapeBuffer_ShapeTypeE("shapePolygon", InnerEnum.shapePolygon, 5, IShapeBuffer_GeometryType.mitaDorPolygon);
			shapePolygonM = new IShapeBuffer_ShapeTypeE("shapePolygonM", InnerEnum.shapePolygonM, 25, IShapeBuffer_GeometryType.mitaDorPolygon);
			shapePolygonZM = new IShapeBuffer_ShapeTypeE("shapePolygonZM", InnerEnum.shapePolygonZM, 15, IShapeBuffer_GeometryType.mitaDorPolygon);
			shapePolygonZ = new IShapeBuffer_ShapeTypeE("shapePolygonZ", InnerEnum.shapePolygonZ, 19, IShapeBuffer_GeometryType.mitaDorPolygon);
			shapeMultiPatchM = new IShapeBuffer_ShapeTypeE("shapeMultiPatchM", InnerEnum.shapeMultiPatchM, 31, IShapeBuffer_GeometryType.mitaDorMultiPatch);
			shapeMultiPatch = new IShapeBuffer_ShapeTypeE("shapeMultiPatch", InnerEnum.shapeMultiPatch, 32, IShapeBuffer_GeometryType.mitaDorMultiPatch);

			shapeGeneralPolyline = new IShapeBuffer_ShapeTypeE("shapeGeneralPolyline", InnerEnum.shapeGeneralPolyline, 50, IShapeBuffer_GeometryType.mitaDorPolyline);
			shapeGeneralPolygon = new IShapeBuffer_ShapeTypeE("shapeGeneralPolygon", InnerEnum.shapeGeneralPolygon, 51, IShapeBuffer_GeometryType.mitaDorPolygon);
			shapeGeneralPoint = new IShapeBuffer_ShapeTypeE("shapeGeneralPoint", InnerEnum.shapeGeneralPoint, 52, IShapeBuffer_GeometryType.mitaDorPoint);
			shapeGeneralMultipoint = new IShapeBuffer_ShapeTypeE("shapeGeneralMultipoint", InnerEnum.shapeGeneralMultipoint, 53, IShapeBuffer_GeometryType.mitaDorMultipoint);
			shapeGeneralMultiPatch = new IShapeBuffer_ShapeTypeE("shapeGeneralMultiPatch", InnerEnum.shapeGeneralMultiPatch, 54, IShapeBuffer_GeometryType.mitaDorMultiPatch);

			// Built after all instances exist; its order is the order values() returns and valueOf
			// searches.
			valueList = new List<IShapeBuffer_ShapeTypeE>();
			// By this point the 24 constructor calls have already taken ordinals 0 to 23; this
			// sets the shared counter back to 0 after that.
			nextOrdinal = 0;
			valueList.Add(shapeNull);
			valueList.Add(shapePoint);
			valueList.Add(shapePointM);
			valueList.Add(shapePointZM);
			valueList.Add(shapePointZ);
			valueList.Add(shapeMultipoint);
			valueList.Add(shapeMultipointM);
			valueList.Add(shapeMultipointZM);
			valueList.Add(shapeMultipointZ);
			valueList.Add(shapePolyline);
			valueList.Add(shapePolylineM);
			valueList.Add(shapePolylineZM);
			valueList.Add(shapePolylineZ);
			valueList.Add(shapePolygon);
			valueList.Add(shapePolygonM);
			valueList.Add(shapePolygonZM);
			valueList.Add(shapePolygonZ);
			valueList.Add(shapeMultiPatchM);
			valueList.Add(shapeMultiPatch);
			valueList.Add(shapeGeneralPolyline);
			valueList.Add(shapeGeneralPolygon);
			valueList.Add(shapeGeneralPoint);
			valueList.Add(shapeGeneralMultipoint);
			valueList.Add(shapeGeneralMultiPatch);
		}
	   /// <summary>
	   /// Declared in the same order as the instances are constructed, so an instance's
	   /// innerEnumValue and its ordinal() name the same position.
	   /// </summary>
	   internal enum InnerEnum
	   {
		   shapeNull,
		   shapePoint,
		   shapePointM,
		   shapePointZM,
		   shapePointZ,
		   shapeMultipoint,
		   shapeMultipointM,
		   shapeMultipointZM,
		   shapeMultipointZ,
		   shapePolyline,
		   shapePolylineM,
		   shapePolylineZM,
		   shapePolylineZ,
		   shapePolygon,
		   shapePolygonM,
		   shapePolygonZM,
		   shapePolygonZ,
		   shapeMultiPatchM,
		   shapeMultiPatch,
		   shapeGeneralPolyline,
		   shapeGeneralPolygon,
		   shapeGeneralPoint,
		   shapeGeneralMultipoint,
		   shapeGeneralMultiPatch
	   }

		internal readonly InnerEnum innerEnumValue;
		private readonly string nameValue;
		private readonly int ordinalValue;
		/// <summary>
		/// Shared counter read and incremented by each constructor call to hand out the next
		/// ordinal.
		/// </summary>
		private static int nextOrdinal;
		//----------------------------------------------------------
		// End enum implementation
		//----------------------------------------------------------

		internal readonly int id;
		/// <summary>
		/// Unlike id, this field is not readonly.
		/// </summary>
		internal IShapeBuffer_GeometryType geomType;


		/// <summary>
		/// Runs only from the static constructor. It registers the instance in
		/// IShapeBuffer.id2ShapeType before its name and ordinal are set, so the map sees the
		/// instance while it is still being built.
		/// </summary>
		internal IShapeBuffer_ShapeTypeE(string name, InnerEnum innerEnum, int id, IShapeBuffer_GeometryType geomType)
		{
			this.id = id;
			this.geomType = geomType;
			IShapeBuffer.id2ShapeType.put(id, this);

			nameValue = name;
			// Post-increment: the first instance built receives 0 and the counter moves to 1.
			ordinalValue = nextOrdinal++;
			innerEnumValue = innerEnum;
		}

		/// <summary>
		/// Keeps only the bits of value selected by IShapeBuffer.shapeBasicTypeMask, then does a
		/// linear search for the instance whose id equals the result. The 24 ids are all distinct,
		/// so at most one instance can match; for example, a masked result of 10 returns
		/// shapePolylineZ. Any masked result that matches no id, such as 2, returns null, so
		/// callers must handle null.
		/// </summary>
		internal static IShapeBuffer_ShapeTypeE valueOf(int value)
		{
			int shapeType = IShapeBuffer.shapeBasicTypeMask & value;

			// Each pass calls values(), which copies the list into a new array before the loop
			// starts.
			foreach (IShapeBuffer_ShapeTypeE st in IShapeBuffer_ShapeTypeE.values())
			{
				if (st.id == shapeType)
				{
					return st;
				}
			}
			return null;
		}

		/// <summary>
		/// This is the broad category, shared across the plain, M, Z and ZM variants of one shape.
		/// For example, shapePolylineZ and shapeGeneralPolyline both give mitaDorPolyline.
		/// </summary>
		internal IShapeBuffer_GeometryType getGeometryType()
		{
			return geomType;
		}

		private static readonly List<IShapeBuffer_ShapeTypeE> valueList;

		/// <summary>
		/// Returns a new array on every call, so callers may change it without affecting valueList.
		/// </summary>
		internal static IShapeBuffer_ShapeTypeE[] values()
		{
			return valueList.ToArray();
		}

		/// <summary>
		/// The position in construction order, not the id: shapePointM has ordinal 2 but id 21.
		/// </summary>
		internal int ordinal()
		{
			return ordinalValue;
		}

		/// <summary>
		/// Returns the name passed to the constructor, which in every construction call matches the
		/// field's own name.
		/// </summary>
		public override string ToString()
		{
			return nameValue;
		}
	}
}
