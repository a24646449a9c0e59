/*
 * Decodes the shape type word of a shape buffer, where the low byte picks a basic shape type and
 * the high bits are flags such as shapeHasZs and shapeHasMs. ShapeType wraps one raw word and
 * decodes it on demand. ShapeTypeE names each known basic type value and links it to one of the
 * GeometryType groups, and ShapeType.toString spells the whole word out. Creating the GeometryType
 * and ShapeTypeE constants fills id2GeometryType and id2ShapeType, so each map holds entries only
 * after the matching nested type's static constructor has run.
 */
using IKVM.Attributes;
using System;

namespace com.esri.filegdb
{
	[Modifiers(Modifiers.Interface | Modifiers.Abstract), Implements(new string[] { "com.esri.filegdb.IFileGDBObject" })]
	internal partial interface IShapeBuffer : IFileGDBObject
	{
		/// <summary>The geometry and shape types by their id, filled as the types are made.</summary>
		static readonly java.util.HashMap id2GeometryType = new java.util.HashMap();

		// Keyed by the low-byte id of each ShapeTypeE, not by the full flagged word, so a raw word
		// has to be masked with shapeBasicTypeMask before it can match a key.
		static readonly java.util.HashMap id2ShapeType = new java.util.HashMap();

		// The flags fill the top nine bits of the word, bits 23 to 31. shapeHasZs is the sign bit,
		// so it is negative as an int and so is any word that carries it. Each test in
		// ShapeType.toString uses the same value as one of these constants.
		public const int shapeHasZs = -2147483648;
		public const int shapeHasMs = 1073741824;
		public const int shapeHasCurves = 536870912;
		public const int shapeHasIDs = 268435456;
		public const int shapeHasNormals = 134217728;
		public const int shapeHasTextures = 67108864;
		public const int shapeHasPartIDs = 33554432;
		public const int shapeHasMaterials = 16777216;
		public const int shapeIsCompressed = 8388608;
		// Keeps the low 8 bits: 0x4000000D & 255 gives 13, the basic type, with the shapeHasMs
		// flag dropped.
		public const int shapeBasicTypeMask = 255;
		// Java-style enum of geometry groups. Each constant carries its own id and display label,
		// kept apart from its ordinal.
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum), Signature("Ljava/lang/Enum<Lcom/esri/filegdb/IShapeBuffer$GeometryType;>;"), Serializable, InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
		internal sealed class GeometryType : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorNull;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorPoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorMultipoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorPolyline;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorPolygon;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.GeometryType mitaDorMultiPatch;
			/// <summary>
			/// Equal to the ordinal for the first five constants, but 9 for mitaDorMultiPatch,
			/// whose ordinal is 5, so a lookup by id must not assume id equals ordinal.
			/// </summary>
			internal int id;
			internal string label;
			/// <summary>
			/// Holds the constants in declaration order and backs values(), which hands out copies
			/// so this array itself is never exposed.
			/// </summary>
			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static IShapeBuffer.GeometryType[] allValues;
			[LineNumberTable(new byte[]
			{
				159,
				115,
				162,
				63,
				103
			})]
			static GeometryType()
			{
				// The second argument is the ordinal and the third the id. ShapeTypeE's static
				// constructor reads these constants, which runs this constructor first, so every
				// ShapeTypeE gets an existing group.
				IShapeBuffer.GeometryType.mitaDorNull = new IShapeBuffer.GeometryType("mitaDorNull", 0, 0, "Null");
				IShapeBuffer.GeometryType.mitaDorPoint = new IShapeBuffer.GeometryType("mitaDorPoint", 1, 1, "Point");
				IShapeBuffer.GeometryType.mitaDorMultipoint = new IShapeBuffer.GeometryType("mitaDorMultipoint", 2, 2, "Multipoint");
				IShapeBuffer.GeometryType.mitaDorPolyline = new IShapeBuffer.GeometryType("mitaDorPolyline", 3, 3, "Polyline");
				IShapeBuffer.GeometryType.mitaDorPolygon = new IShapeBuffer.GeometryType("mitaDorPolygon", 4, 4, "Polygon");
				IShapeBuffer.GeometryType.mitaDorMultiPatch = new IShapeBuffer.GeometryType("mitaDorMultiPatch", 5, 9, "MultiPatch");
				IShapeBuffer.GeometryType.allValues = new IShapeBuffer.GeometryType[]
				{
					IShapeBuffer.GeometryType.mitaDorNull,
					IShapeBuffer.GeometryType.mitaDorPoint,
					IShapeBuffer.GeometryType.mitaDorMultipoint,
					IShapeBuffer.GeometryType.mitaDorPolyline,
					IShapeBuffer.GeometryType.mitaDorPolygon,
					IShapeBuffer.GeometryType.mitaDorMultiPatch
				};
			}
			/// <summary>
			/// str and i go to java.lang.Enum as the constant name and ordinal, while id and label
			/// belong to this type.
			/// </summary>
			[Signature("(ILjava/lang/String;)V"), LineNumberTable(new byte[]
			{
				159,
				114,
				130,
				107,
				104,
				105,
				110
			})]
			private GeometryType(string str, int i, int id, string label) : base(str, i)
			{
				this.id = id;
				this.label = label;
				// Registers the constant while the static constructor is still running, so the map
				// is complete only after all six constants are built. A later constant with the
				// same id would replace an earlier entry.
				IShapeBuffer.id2GeometryType.put(id, this);
			}
			[LineNumberTable(110)]
			public static IShapeBuffer.GeometryType[] values()
			{
				// Returns a copy, so a caller that changes the array cannot change the declared
				// set or its order.
				return (IShapeBuffer.GeometryType[])IShapeBuffer.GeometryType.allValues.Clone();
			}
			[LineNumberTable(110)]
			public static IShapeBuffer.GeometryType valueOf(string name)
			{
				// Looks up by constant name such as "mitaDorPoint", not by label or id; an
				// unknown name throws.
				return (IShapeBuffer.GeometryType)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<IShapeBuffer.GeometryType>.Value, name);
			}
		}
		// Holds one raw shape type word with its flags. Construction checks nothing, so any int is
		// accepted and decoded only when asked.
		[Modifiers(Modifiers.Final | Modifiers.Super), InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		internal sealed class ShapeType : java.lang.Object
		{
			private int type;
			[LineNumberTable(new byte[]
			{
				159,
				133,
				66,
				105,
				104
			})]
			public ShapeType(int type)
			{
				this.type = type;
			}
			[LineNumberTable(41)]
			public IShapeBuffer.ShapeTypeE getType()
			{
				// Decodes only the low byte and returns null when that byte matches no ShapeTypeE
				// id, such as 7.
				return IShapeBuffer.ShapeTypeE.valueOf(this.type);
			}
			[LineNumberTable(45)]
			public int getRaw()
			{
				// Returns the word unchanged with its flags, so 0x80000009 stays negative as an
				// int.
				return this.type;
			}
			[LineNumberTable(49)]
			public IShapeBuffer.GeometryType getGeometryType()
			{
				// Needs a known basic type, because the call is made on the result of getType,
				// which is null otherwise.
				return this.getType().getGeometryType();
			}
			[LineNumberTable(new byte[]
			{
				159,
				129,
				130,
				103,
				116,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				111,
				141,
				127,
				8
			})]
			public override string toString()
			{
				java.lang.StringBuilder stringBuilder = new java.lang.StringBuilder();
				// The basic type comes first, as the decimal value of the low byte.
				stringBuilder.append(this.type & 255);
				// Flags are tested from the highest bit down, so they always print in this fixed
				// order, whatever order they were set in.
				if ((this.type & -2147483648) != 0)
				{
					stringBuilder.append(",esriShapeHasZs");
				}
				if ((this.type & 1073741824) != 0)
				{
					stringBuilder.append(",esriShapeHasMs");
				}
				if ((this.type & 536870912) != 0)
				{
					stringBuilder.append(",esriShapeHasCurves");
				}
				if ((this.type & 268435456) != 0)
				{
					stringBuilder.append(",esriShapeHasIDs");
				}
				if ((this.type & 134217728) != 0)
				{
					stringBuilder.append(",esriShapeHasNormals");
				}
				if ((this.type & 67108864) != 0)
				{
					stringBuilder.append(",esriShapeHasTextures");
				}
				if ((this.type & 33554432) != 0)
				{
					stringBuilder.append(",esriShapeHasPartIDs");
				}
				if ((this.type & 16777216) != 0)
				{
					stringBuilder.append(",esriShapeHasMaterials");
				}
				if ((this.type & 8388608) != 0)
				{
					stringBuilder.append(",esriShapeIsCompressed");
				}
				// For an unknown basic type getType gives null, which C# string concatenation
				// turns into nothing after the dash.
				stringBuilder.append(" - " + this.getType());
				// The whole builder text is kept. With 0x80000009 the builder holds
				// "9,esriShapeHasZs - shapePointZ" and the result is "9,esriShapeHasZs -
				// shapePointZ [80000009]".
				return stringBuilder.toString() + " [" + java.lang.Integer.toHexString(this.type) + ']';
			}
		}
		// Java-style enum of basic shape type values. Each constant keeps the low-byte id found in
		// raw words and the GeometryType group it belongs to. Ordinals follow declaration order,
		// not id order: shapePointZM has ordinal 3 but id 11.
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum), InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum), Signature("Ljava/lang/Enum<Lcom/esri/filegdb/IShapeBuffer$ShapeTypeE;>;"), Serializable]
		internal sealed class ShapeTypeE : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeNull;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePointM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePointZM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePointZ;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultipoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultipointM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultipointZM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultipointZ;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolyline;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolylineM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolylineZM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolylineZ;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolygon;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolygonM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolygonZM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapePolygonZ;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultiPatchM;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeMultiPatch;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeGeneralPolyline;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeGeneralPolygon;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeGeneralPoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeGeneralMultipoint;
			[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
			public static IShapeBuffer.ShapeTypeE shapeGeneralMultiPatch;
			/// <summary>
			/// The low-byte value that valueOf(int) matches. The 24 ids are distinct and run from 0
			/// to 54 with gaps. Id 9 here is shapePointZ, while GeometryType id 9 is MultiPatch;
			/// they sit in separate maps.
			/// </summary>
			[Modifiers(Modifiers.Public | Modifiers.Final)]
			public int id;
			/// <summary>
			/// Several constants share one group: shapePoint, shapePointM, shapePointZM,
			/// shapePointZ and shapeGeneralPoint all hold mitaDorPoint.
			/// </summary>
			private IShapeBuffer.GeometryType geomType;
			[Modifiers(Modifiers.Static | Modifiers.Final | Modifiers.Private | Modifiers.Synthetic)]
			private static IShapeBuffer.ShapeTypeE[] allValues;
			[LineNumberTable(new byte[]
			{
				159,
				140,
				162,
				63,
				161,
				212
			})]
			static ShapeTypeE()
			{
				// The first GeometryType read here runs GeometryType's static constructor if it
				// has not yet run, so the groups exist before the first ShapeTypeE is built.
				IShapeBuffer.ShapeTypeE.shapeNull = new IShapeBuffer.ShapeTypeE("shapeNull", 0, 0, IShapeBuffer.GeometryType.mitaDorNull);
				IShapeBuffer.ShapeTypeE.shapePoint = new IShapeBuffer.ShapeTypeE("shapePoint", 1, 1, IShapeBuffer.GeometryType.mitaDorPoint);
				IShapeBuffer.ShapeTypeE.shapePointM = new IShapeBuffer.ShapeTypeE("shapePointM", 2, 21, IShapeBuffer.GeometryType.mitaDorPoint);
				IShapeBuffer.ShapeTypeE.shapePointZM = new IShapeBuffer.ShapeTypeE("shapePointZM", 3, 11, IShapeBuffer.GeometryType.mitaDorPoint);
				IShapeBuffer.ShapeTypeE.shapePointZ = new IShapeBuffer.ShapeTypeE("shapePointZ", 4, 9, IShapeBuffer.GeometryType.mitaDorPoint);
				IShapeBuffer.ShapeTypeE.shapeMultipoint = new IShapeBuffer.ShapeTypeE("shapeMultipoint", 5, 8, IShapeBuffer.GeometryType.mitaDorMultipoint);
				IShapeBuffer.ShapeTypeE.shapeMultipointM = new IShapeBuffer.ShapeTypeE("shapeMultipointM", 6, 28, IShapeBuffer.GeometryType.mitaDorMultipoint);
				IShapeBuffer.ShapeTypeE.shapeMultipointZM = new IShapeBuffer.ShapeTypeE("shapeMultipointZM", 7, 18, IShapeBuffer.GeometryType.mitaDorMultipoint);
				IShapeBuffer.ShapeTypeE.shapeMultipointZ = new IShapeBuffer.ShapeTypeE("shapeMultipointZ", 8, 20, IShapeBuffer.GeometryType.mitaDorMultipoint);
				IShapeBuffer.ShapeTypeE.shapePolyline = new IShapeBuffer.ShapeTypeE("shapePolyline", 9, 3, IShapeBuffer.GeometryType.mitaDorPolyline);
				IShapeBuffer.ShapeTypeE.shapePolylineM = new IShapeBuffer.ShapeTypeE("shapePolylineM", 10, 23, IShapeBuffer.GeometryType.mitaDorPolyline);
				IShapeBuffer.ShapeTypeE.shapePolylineZM = new IShapeBuffer.ShapeTypeE("shapePolylineZM", 11, 13, IShapeBuffer.GeometryType.mitaDorPolyline);
				IShapeBuffer.ShapeTypeE.shapePolylineZ = new IShapeBuffer.ShapeTypeE("shapePolylineZ", 12, 10, IShapeBuffer.GeometryType.mitaDorPolyline);
				IShapeBuffer.ShapeTypeE.shapePolygon = new IShapeBuffer.ShapeTypeE("shapePolygon", 13, 5, IShapeBuffer.GeometryType.mitaDorPolygon);
				IShapeBuffer.ShapeTypeE.shapePolygonM = new IShapeBuffer.ShapeTypeE("shapePolygonM", 14, 25, IShapeBuffer.GeometryType.mitaDorPolygon);
				IShapeBuffer.ShapeTypeE.shapePolygonZM = new IShapeBuffer.ShapeTypeE("shapePolygonZM", 15, 15, IShapeBuffer.GeometryType.mitaDorPolygon);
				IShapeBuffer.ShapeTypeE.shapePolygonZ = new IShapeBuffer.ShapeTypeE("shapePolygonZ", 16, 19, IShapeBuffer.GeometryType.mitaDorPolygon);
				IShapeBuffer.ShapeTypeE.shapeMultiPatchM = new IShapeBuffer.ShapeTypeE("shapeMultiPatchM", 17, 31, IShapeBuffer.GeometryType.mitaDorMultiPatch);
				IShapeBuffer.ShapeTypeE.shapeMultiPatch = new IShapeBuffer.ShapeTypeE("shapeMultiPatch", 18, 32, IShapeBuffer.GeometryType.mitaDorMultiPatch);
				IShapeBuffer.ShapeTypeE.shapeGeneralPolyline = new IShapeBuffer.ShapeTypeE("shapeGeneralPolyline", 19, 50, IShapeBuffer.GeometryType.mitaDorPolyline);
				IShapeBuffer.ShapeTypeE.shapeGeneralPolygon = new IShapeBuffer.ShapeTypeE("shapeGeneralPolygon", 20, 51, IShapeBuffer.GeometryType.mitaDorPolygon);
				IShapeBuffer.ShapeTypeE.shapeGeneralPoint = new IShapeBuffer.ShapeTypeE("shapeGeneralPoint", 21, 52, IShapeBuffer.GeometryType.mitaDorPoint);
				IShapeBuffer.ShapeTypeE.shapeGeneralMultipoint = new IShapeBuffer.ShapeTypeE("shapeGeneralMultipoint", 22, 53, IShapeBuffer.GeometryType.mitaDorMultipoint);
				IShapeBuffer.ShapeTypeE.shapeGeneralMultiPatch = new IShapeBuffer.ShapeTypeE("shapeGeneralMultiPatch", 23, 54, IShapeBuffer.GeometryType.mitaDorMultiPatch);
				IShapeBuffer.ShapeTypeE.allValues = new IShapeBuffer.ShapeTypeE[]
				{
					IShapeBuffer.ShapeTypeE.shapeNull,
					IShapeBuffer.ShapeTypeE.shapePoint,
					IShapeBuffer.ShapeTypeE.shapePointM,
					IShapeBuffer.ShapeTypeE.shapePointZM,
					IShapeBuffer.ShapeTypeE.shapePointZ,
					IShapeBuffer.ShapeTypeE.shapeMultipoint,
					IShapeBuffer.ShapeTypeE.shapeMultipointM,
					IShapeBuffer.ShapeTypeE.shapeMultipointZM,
					IShapeBuffer.ShapeTypeE.shapeMultipointZ,
					IShapeBuffer.ShapeTypeE.shapePolyline,
					IShapeBuffer.ShapeTypeE.shapePolylineM,
					IShapeBuffer.ShapeTypeE.shapePolylineZM,
					IShapeBuffer.ShapeTypeE.shapePolylineZ,
					IShapeBuffer.ShapeTypeE.shapePolygon,
					IShapeBuffer.ShapeTypeE.shapePolygonM,
					IShapeBuffer.ShapeTypeE.shapePolygonZM,
					IShapeBuffer.ShapeTypeE.shapePolygonZ,
					IShapeBuffer.ShapeTypeE.shapeMultiPatchM,
					IShapeBuffer.ShapeTypeE.shapeMultiPatch,
					IShapeBuffer.ShapeTypeE.shapeGeneralPolyline,
					IShapeBuffer.ShapeTypeE.shapeGeneralPolygon,
					IShapeBuffer.ShapeTypeE.shapeGeneralPoint,
					IShapeBuffer.ShapeTypeE.shapeGeneralMultipoint,
					IShapeBuffer.ShapeTypeE.shapeGeneralMultiPatch
				};
			}
			[LineNumberTable(29)]
			public IShapeBuffer.GeometryType getGeometryType()
			{
				return this.geomType;
			}
			[LineNumberTable(new byte[]
			{
				159,
				137,
				66,
				105,
				117,
				107,
				4,
				199
			})]
			public static IShapeBuffer.ShapeTypeE valueOf(int value)
			{
				// Strips the flag bits before matching: 0x8000000B & 255 is 11, which finds
				// shapePointZM.
				int basicType = IShapeBuffer.shapeBasicTypeMask & value;
				// Scans a fresh copy of all constants on every call, and the first id match wins,
				// which is also the only one since ids are distinct.
				IShapeBuffer.ShapeTypeE[] types = IShapeBuffer.ShapeTypeE.values();
				int i = 0;
				int count = types.Length;
				while (i < count)
				{
					IShapeBuffer.ShapeTypeE shapeTypeE = types[i];
					if (shapeTypeE.id == basicType)
					{
						return shapeTypeE;
					}
					i++;
				}
				// Reached when no constant has this low byte, such as 2 or 7, so the caller gets
				// null rather than an exception.
				return null;
			}
			[LineNumberTable(10)]
			public static IShapeBuffer.ShapeTypeE[] values()
			{
				return (IShapeBuffer.ShapeTypeE[])IShapeBuffer.ShapeTypeE.allValues.Clone();
			}
			[LineNumberTable(10)]
			public static IShapeBuffer.ShapeTypeE valueOf(string name)
			{
				// Matches the exact constant name, such as "shapePolygonZ", and does not parse a
				// numeric string. An unknown name throws.
				return (IShapeBuffer.ShapeTypeE)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<IShapeBuffer.ShapeTypeE>.Value, name);
			}
			[Signature("(ILcom/esri/filegdb/IShapeBuffer$GeometryType;)V"), LineNumberTable(new byte[]
			{
				159,
				139,
				130,
				107,
				104,
				105,
				110
			})]
			private ShapeTypeE(string str, int i, int id, IShapeBuffer.GeometryType geomType) : base(str, i)
			{
				this.id = id;
				this.geomType = geomType;
				// Registers the constant under its low-byte id while ShapeTypeE's static
				// constructor runs, just as GeometryType's constructor does for groups.
				IShapeBuffer.id2ShapeType.put(id, this);
			}
		}
	}
}
