/*
 * Declares one call that returns a basis matrix for a requested coordinate-system mode, and the
 * two modes it can be asked for, WORLD and OBJECT. The nested enum keeps its constants in a
 * private array. The static constructor fills that array in declaration order, so the ordinals are
 * 0 and 1.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using ikvm.@internal;
using ikvm.runtime;
using java.lang;
using org.renleza.math;
using org.renleza.lib3d2.trans;

namespace org.renleza.lib3d2.trans
{
	[Modifiers(Modifiers.Public | Modifiers.Interface | Modifiers.Abstract)]
	public interface IC3DBasisProvider
	{
		/// <summary>
		/// Callers pass WORLD or OBJECT; the matrix each mode yields depends on the implementing
		/// class.
		/// </summary>
		Matrix4x4f getBasisTransformation(CoordinateSystemMode icdbpcsm);

		[InnerClass(null, Modifiers.Public | Modifiers.Final | Modifiers.Static | Modifiers.Enum)]
		[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Enum)]
		[Serializable]
		[Signature("Ljava/lang/Enum<Lorg/renleza/lib3d2/trans/IC3DBasisProvider$CoordinateSystemMode;>;")]
		public sealed class CoordinateSystemMode : java.lang.Enum
		{
			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Enum)]
			public static IC3DBasisProvider.CoordinateSystemMode WORLD;

			[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Enum)]
			public static IC3DBasisProvider.CoordinateSystemMode OBJECT;

			[Modifiers(Modifiers.Private | Modifiers.Final | Modifiers.Static | Modifiers.Synthetic)]
			private static IC3DBasisProvider.CoordinateSystemMode[] allValues;

			[LineNumberTable(8)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static IC3DBasisProvider.CoordinateSystemMode[] values()
			{
				// A clone is returned, so callers cannot reorder or overwrite the shared array.
				return (IC3DBasisProvider.CoordinateSystemMode[])allValues.Clone();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[Signature("()V")]
			[LineNumberTable(8)]
			private CoordinateSystemMode(string str, int i)
				: base(str, i)
			{
				GC.KeepAlive(this);
			}

			[LineNumberTable(8)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public static IC3DBasisProvider.CoordinateSystemMode valueOf(string name)
			{
				// Matches the exact constant name, such as "WORLD"; java.lang.Enum.valueOf throws
				// for a name with no matching constant.
				return (IC3DBasisProvider.CoordinateSystemMode)(object)java.lang.Enum.valueOf(ClassLiteral<IC3DBasisProvider.CoordinateSystemMode>.Value, name);
			}

			[LineNumberTable(new byte[]
			{
				159, 140, 98, 63, 2
			})]
			static CoordinateSystemMode()
			{
				// Both constants exist before allValues is built, so the array holds them in
				// ordinal order.
				WORLD = new IC3DBasisProvider.CoordinateSystemMode("WORLD", 0);
				OBJECT = new IC3DBasisProvider.CoordinateSystemMode("OBJECT", 1);
				allValues = new IC3DBasisProvider.CoordinateSystemMode[]
				{
					WORLD,
					OBJECT
				};
			}
		}
	}
}
