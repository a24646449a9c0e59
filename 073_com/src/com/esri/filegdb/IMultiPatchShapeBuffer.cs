/*
 * Defines a shape-buffer interface that extends IShapeBuffer and IFileGDBObject and nests three
 * enumerations built on java.lang.Enum. Each enumeration creates all its constants once in its
 * static constructor, numbering them from zero in declaration order, and keeps them in a private
 * array. values() hands out a copy of that array and valueOf() resolves a constant by its exact
 * name through java.lang.Enum. Since the constructors are private, the constants are the only
 * instances and can be compared by reference.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using ikvm.@internal;
using java.lang;

namespace com.esri.filegdb
{
	/// <summary>
	/// Implementers must also satisfy IShapeBuffer and IFileGDBObject, which this interface
	/// extends.
	/// </summary>
	[Modifiers(Modifiers.Interface | Modifiers.Abstract, true)]
	[Implements(new string[] { "com.esri.filegdb.IShapeBuffer" })]
	internal interface IMultiPatchShapeBuffer : IShapeBuffer, IFileGDBObject
	{
		// Twelve material constants with ordinals 0 to 11; the ordinal is the number passed to the
		// constructor, for example materialEdgeColor is 9 and materialEdgeWidth is 10.
		[Serializable]
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum, true)]
		[Signature("Ljava/lang/Enum<Lcom/esri/filegdb/IMultiPatchShapeBuffer$MaterialType;>;")]
		[InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
		internal sealed class MaterialType : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType material0;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialColor;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialTextureMap;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialTransparency;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialShininess;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialSharedTexture;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialCullBackFaces;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType material7;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType material8;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialEdgeColor;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialEdgeWidth;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static MaterialType materialLast;

			/// <summary>
			/// Holds every constant in ordinal order; it is private so callers cannot replace or
			/// reorder entries, and values() copies it on each call.
			/// </summary>
			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static MaterialType[] allValues;

			/// <summary>
			/// Has an empty body; because the type has a static constructor, any call to it first
			/// runs that constructor, so the constants exist afterwards.
			/// </summary>
			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void AccessStub()
			{
			}

			/// <summary>
			/// Private so that no constants beyond those made in the static constructor can exist;
			/// the string becomes name() and the int becomes ordinal() through java.lang.Enum.
			/// </summary>
			[Signature("()V")]
			[LineNumberTable(13)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			private MaterialType(string str, int i)
				: base(str, i)
			{
				// Keeps the new instance reachable until the base constructor has returned and
				// this body ends.
				GC.KeepAlive(this);
			}

			[LineNumberTable(13)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static MaterialType[] values()
			{
				// Returns a fresh copy so that a caller writing into the result cannot change the
				// shared array or what later calls return.
				return allValues.Clone() as MaterialType[];
			}

			[LineNumberTable(13)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static MaterialType valueOf(string name)
			{
				// Matching is exact and case-sensitive on the constant name, for example
				// "materialColor" gives materialColor; an unknown name makes
				// java.lang.Enum.valueOf throw IllegalArgumentException and a null name throws
				// NullPointerException.
				return (MaterialType)java.lang.Enum.valueOf(ClassLiteral<MaterialType>.Value, name);
			}

			[LineNumberTable(new byte[6] { 159, 139, 130, 63, 160, 101 })]
			static MaterialType()
			{
				// Construction order sets the ordinals, so inserting a constant in the middle
				// shifts the ordinal of every later one and must be mirrored in allValues below.
				material0 = new MaterialType("material0", 0);
				materialColor = new MaterialType("materialColor", 1);
				materialTextureMap = new MaterialType("materialTextureMap", 2);
				materialTransparency = new MaterialType("materialTransparency", 3);
				materialShininess = new MaterialType("materialShininess", 4);
				materialSharedTexture = new MaterialType("materialSharedTexture", 5);
				materialCullBackFaces = new MaterialType("materialCullBackFaces", 6);
				material7 = new MaterialType("material7", 7);
				material8 = new MaterialType("material8", 8);
				materialEdgeColor = new MaterialType("materialEdgeColor", 9);
				materialEdgeWidth = new MaterialType("materialEdgeWidth", 10);
				materialLast = new MaterialType("materialLast", 11);
				// Array size and element order must match the constants above, or values() would
				// return them in a different order or with null gaps.
				allValues = new MaterialType[12]
				{
					material0, materialColor, materialTextureMap, materialTransparency, materialShininess, materialSharedTexture, materialCullBackFaces, material7, material8, materialEdgeColor,
					materialEdgeWidth, materialLast
				};
			}
		}

		// Seven part constants with ordinals 0 to 6 in declaration order, for example outerRing is
		// 2 and triangles is 6.
		[Serializable]
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum, true)]
		[Signature("Ljava/lang/Enum<Lcom/esri/filegdb/IMultiPatchShapeBuffer$PartType;>;")]
		[InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
		internal sealed class PartType : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType triangleStrip;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType triangleFan;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType outerRing;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType innerRing;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType firstRing;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType ring;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static PartType triangles;

			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static PartType[] allValues;

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void AccessStub()
			{
			}

			[Signature("()V")]
			[LineNumberTable(7)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			private PartType(string str, int i)
				: base(str, i)
			{
				GC.KeepAlive(this);
			}

			[LineNumberTable(7)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static PartType[] values()
			{
				// Same copy rule as MaterialType.values(): each call yields a new seven-element
				// array that callers may change without effect here.
				return allValues.Clone() as PartType[];
			}

			[LineNumberTable(7)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static PartType valueOf(string name)
			{
				// Resolves names such as "innerRing" to innerRing (ordinal 3); other names throw
				// as in MaterialType.valueOf.
				return (PartType)java.lang.Enum.valueOf(ClassLiteral<PartType>.Value, name);
			}

			[LineNumberTable(new byte[5] { 159, 140, 66, 63, 82 })]
			static PartType()
			{
				triangleStrip = new PartType("triangleStrip", 0);
				triangleFan = new PartType("triangleFan", 1);
				outerRing = new PartType("outerRing", 2);
				innerRing = new PartType("innerRing", 3);
				firstRing = new PartType("firstRing", 4);
				ring = new PartType("ring", 5);
				triangles = new PartType("triangles", 6);
				// Element order here must match the construction order above so that
				// values()[i].ordinal() equals i.
				allValues = new PartType[7] { triangleStrip, triangleFan, outerRing, innerRing, firstRing, ring, triangles };
			}
		}

		// Five constants with ordinals 0 to 4; ILLEGAL takes ordinal 0 and compressionJPEGPlus
		// takes 4.
		[Serializable]
		[Modifiers(Modifiers.Final | Modifiers.Super | Modifiers.Enum, true)]
		[Signature("Ljava/lang/Enum<Lcom/esri/filegdb/IMultiPatchShapeBuffer$TexCompStyle;>;")]
		[InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
		internal sealed class TexCompStyle : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static TexCompStyle ILLEGAL;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static TexCompStyle compressionNever;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static TexCompStyle compressionNone;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static TexCompStyle compressionJPEG;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
			public static TexCompStyle compressionJPEGPlus;

			[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
			private static TexCompStyle[] allValues;

			[SpecialName]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static void AccessStub()
			{
			}

			[Signature("()V")]
			[LineNumberTable(10)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			private TexCompStyle(string str, int i)
				: base(str, i)
			{
				GC.KeepAlive(this);
			}

			[LineNumberTable(10)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static TexCompStyle[] values()
			{
				// Returns a new five-element copy, so callers may modify it without touching the
				// shared array.
				return allValues.Clone() as TexCompStyle[];
			}

			[LineNumberTable(10)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static TexCompStyle valueOf(string name)
			{
				// Names must match exactly, so "compressionJPEG" resolves to ordinal 3 while
				// "COMPRESSIONJPEG" throws IllegalArgumentException.
				return (TexCompStyle)java.lang.Enum.valueOf(ClassLiteral<TexCompStyle>.Value, name);
			}

			[LineNumberTable(new byte[5] { 159, 140, 162, 63, 50 })]
			static TexCompStyle()
			{
				ILLEGAL = new TexCompStyle("ILLEGAL", 0);
				compressionNever = new TexCompStyle("compressionNever", 1);
				compressionNone = new TexCompStyle("compressionNone", 2);
				compressionJPEG = new TexCompStyle("compressionJPEG", 3);
				compressionJPEGPlus = new TexCompStyle("compressionJPEGPlus", 4);
				// Listed in ordinal order, starting with ILLEGAL at index 0, so
				// values()[i].ordinal() equals i.
				allValues = new TexCompStyle[5] { ILLEGAL, compressionNever, compressionNone, compressionJPEG, compressionJPEGPlus };
			}
		}
	}
}
