/*
 * Describes 3D objects that can be hit-tested by a ray or by a region test, and collects ray hits
 * so they can be ordered by depth. Implementations report hits into a RayIntersectionResult
 * through add, which drops objects that ShapeOperationsUtils marks as generated and stores an
 * Entry holding the object, the hit point and a preference. sortEntries then reorders those
 * entries in place by their distance along the ray. When asked, it first reduces each distance by
 * the entry's preference, so a preferred hit can move ahead of a slightly nearer one.
 */
using System;
using com.procedural.ceshape;
using ikvm.@internal;
using java.lang;
using java.util;
using java.util.function;
using org.renleza.math;
using org.renleza.util;

namespace org.renleza.lib3d2
{
	public interface IC3DIntersectableObject : IC3DObject
	{
		public const float PREFERENCE_VERTEX = 1f;

		public const float PREFERENCE_EDGE = 0.1f;

		bool getRayIntersection(float[] farr, IC3DIntersectableObject.IntersectionModeRay icdioimr, Vector3Df vd1, Vector3Df vd2, IC3DIntersectableObject.RayIntersectionResult icdiorir);

		bool getIntersection(float[] farr, IC3DIntersectableObject.IntersectionMode icdioim, Collection c);

		[Serializable]
		public sealed class IntersectionModeRay : java.lang.Enum
		{
			/// <summary>
			/// Returns a clone of the internal array, so callers cannot reorder or overwrite the
			/// constants held in allValues.
			/// </summary>
			public static new IC3DIntersectableObject.IntersectionModeRay[] values()
			{
				return (IC3DIntersectableObject.IntersectionModeRay[])IC3DIntersectableObject.IntersectionModeRay.allValues.Clone();
			}

			/// <summary>
			/// Looks the constant up by its exact name through java.lang.Enum.valueOf, which throws
			/// for a name that matches no constant.
			/// </summary>
			public static new IC3DIntersectableObject.IntersectionModeRay valueOf(string name)
			{
				return (IC3DIntersectableObject.IntersectionModeRay)java.lang.Enum.valueOf(ClassLiteral<IC3DIntersectableObject.IntersectionModeRay>.Value, name);
			}

			private IntersectionModeRay(string str, int i) : base(str, i)
			{
				GC.KeepAlive(this);
			}

			/// <summary>
			/// Ordinals follow declaration order, OBJECT 0 and COMPONENTS 1, and allValues lists
			/// them in that same order.
			/// </summary>
			static IntersectionModeRay()
			{
				IC3DIntersectableObject.IntersectionModeRay.OBJECT = new IC3DIntersectableObject.IntersectionModeRay("OBJECT", 0);
				IC3DIntersectableObject.IntersectionModeRay.COMPONENTS = new IC3DIntersectableObject.IntersectionModeRay("COMPONENTS", 1);
				IC3DIntersectableObject.IntersectionModeRay.allValues = new IC3DIntersectableObject.IntersectionModeRay[]
				{
					IC3DIntersectableObject.IntersectionModeRay.OBJECT,
					IC3DIntersectableObject.IntersectionModeRay.COMPONENTS
				};
			}

			public static IC3DIntersectableObject.IntersectionModeRay OBJECT;

			public static IC3DIntersectableObject.IntersectionModeRay COMPONENTS;

			private static IC3DIntersectableObject.IntersectionModeRay[] allValues;
		}

		[Serializable]
		public sealed class IntersectionMode : java.lang.Enum
		{
			public static new IC3DIntersectableObject.IntersectionMode[] values()
			{
				return (IC3DIntersectableObject.IntersectionMode[])IC3DIntersectableObject.IntersectionMode.allValues.Clone();
			}

			public static new IC3DIntersectableObject.IntersectionMode valueOf(string name)
			{
				return (IC3DIntersectableObject.IntersectionMode)java.lang.Enum.valueOf(ClassLiteral<IC3DIntersectableObject.IntersectionMode>.Value, name);
			}

			private IntersectionMode(string str, int i) : base(str, i)
			{
				GC.KeepAlive(this);
			}

			static IntersectionMode()
			{
				IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT = new IC3DIntersectableObject.IntersectionMode("INTERSECTS_OBJECT", 0);
				IC3DIntersectableObject.IntersectionMode.CONTAINS_OBJECT = new IC3DIntersectableObject.IntersectionMode("CONTAINS_OBJECT", 1);
				IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS = new IC3DIntersectableObject.IntersectionMode("CONTAINS_COMPONENTS", 2);
				IC3DIntersectableObject.IntersectionMode.allValues = new IC3DIntersectableObject.IntersectionMode[]
				{
					IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT,
					IC3DIntersectableObject.IntersectionMode.CONTAINS_OBJECT,
					IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS
				};
			}

			public static IC3DIntersectableObject.IntersectionMode INTERSECTS_OBJECT;

			public static IC3DIntersectableObject.IntersectionMode CONTAINS_OBJECT;

			public static IC3DIntersectableObject.IntersectionMode CONTAINS_COMPONENTS;

			private static IC3DIntersectableObject.IntersectionMode[] allValues;
		}

		public class RayIntersectionResult : java.lang.Object
		{
			/// <summary>
			/// Sorts data in place with a DistanceComparator; Collections.sort is stable, so
			/// entries whose computed distances are equal, including those clamped to zero, keep
			/// the order in which they were added.
			/// </summary>
			public virtual void sortEntries(Vector3Df rayOrig, Vector3Df rayDir, bool usePreferences)
			{
				int num = usePreferences ? 1 : 0;
				Collections.sort(this.data, new IC3DIntersectableObject.RayIntersectionResult.DistanceComparator(this, rayOrig, rayDir, num != 0));
			}

			/// <summary>
			/// Adds with preference 0, which leaves the entry's sort key equal to its plain
			/// distance even when preferences are used.
			/// </summary>
			public virtual void add(IC3DIntersectableObject @object, Vector3Df isect)
			{
				this.add(@object, isect, 0f);
			}

			/// <summary>
			/// Objects for which ShapeOperationsUtils.isGenerated is true are silently ignored; a
			/// larger preference lowers the sort key in compDist and so moves the entry earlier.
			/// </summary>
			public virtual void add(IC3DIntersectableObject @object, Vector3Df isect, float preference)
			{
				if (!ShapeOperationsUtils.isGenerated(@object))
				{
					this.data.add(new IC3DIntersectableObject.RayIntersectionResult.Entry(@object, isect, preference));
				}
			}

			public virtual void clear()
			{
				this.data.clear();
			}

			public override string toString()
			{
				return TextUtilities.toString(this.data);
			}

			public RayIntersectionResult()
			{
				this.data = new ArrayList();
			}

			/// <summary>
			/// Projects the offset between the hit point and the ray origin onto rayDir, giving
			/// along-ray distance scaled by rayDir's length, then subtracts the preference if
			/// requested and clamps at zero. For a projection of 2.5, a preference of 1 gives 1.5
			/// and 0.1 gives 2.4; a projection of 0.05 less 0.1 clamps to 0, tying with a hit at
			/// the origin.
			/// </summary>
			internal static float compDist(IC3DIntersectableObject.RayIntersectionResult.Entry entry, Vector3Df rayOrig, Vector3Df rayDir, bool usePreferences)
			{
				int num = usePreferences ? 1 : 0;
				entry.isect.sub(rayOrig, IC3DIntersectableObject.RayIntersectionResult.tmpDir);
				return java.lang.Math.max(rayDir.dot(IC3DIntersectableObject.RayIntersectionResult.tmpDir) - ((num == 0) ? 0f : entry.preference), 0f);
			}

			/// <summary>
			/// Static scratch vector reused by every compDist call; its contents only matter
			/// between the sub call and the dot product that follows it.
			/// </summary>
			internal static Vector3Df tmpDir;

			/// <summary>
			/// Raw list of Entry objects; the comparator casts each item to Entry, so anything else
			/// put in directly makes sortEntries fail.
			/// </summary>
			public List data;

			static RayIntersectionResult()
			{
				IC3DIntersectableObject.RayIntersectionResult.tmpDir = new Vector3Df();
			}

			/// <summary>
			/// Captures the ray and the preference flag once, so every comparison in one sort uses
			/// the same settings.
			/// </summary>
			internal class DistanceComparator : java.lang.Object, Comparator
			{
				internal DistanceComparator(IC3DIntersectableObject.RayIntersectionResult outer, Vector3Df vd1, Vector3Df vd2, bool flag)
				{
					int num = flag ? 1 : 0;
					this.outer = outer;
					this.rayOrig = vd1;
					this.rayDir = vd2;
					this.usePreferences = (num != 0);
				}

				public virtual int compare(IC3DIntersectableObject.RayIntersectionResult.Entry arg0, IC3DIntersectableObject.RayIntersectionResult.Entry arg1)
				{
					float value = IC3DIntersectableObject.RayIntersectionResult.compDist(arg0, this.rayOrig, this.rayDir, this.usePreferences);
					float value2 = IC3DIntersectableObject.RayIntersectionResult.compDist(arg1, this.rayOrig, this.rayDir, this.usePreferences);
					return Float.compare(value, value2);
				}

				/// <summary>
				/// Untyped entry point used by Collections.sort; it casts both arguments to Entry
				/// and defers to the typed overload.
				/// </summary>
				public virtual int compare(object obj1, object obj2)
				{
					return this.compare((IC3DIntersectableObject.RayIntersectionResult.Entry)obj1, (IC3DIntersectableObject.RayIntersectionResult.Entry)obj2);
				}

				/// <summary>
				/// These members forward to Comparator's shared default implementations, with this
				/// comparator as the first stage.
				/// </summary>
				public virtual Comparator thenComparing(Comparator other) => Comparator.__DefaultMethods.thenComparing(this, other);

				public virtual Comparator reversed() => Comparator.__DefaultMethods.reversed(this);

				public virtual Comparator thenComparing(Function keyExtractor, Comparator keyComparator) => Comparator.__DefaultMethods.thenComparing(this, keyExtractor, keyComparator);

				public virtual Comparator thenComparing(Function keyExtractor) => Comparator.__DefaultMethods.thenComparing(this, keyExtractor);

				public virtual Comparator thenComparingInt(ToIntFunction keyExtractor) => Comparator.__DefaultMethods.thenComparingInt(this, keyExtractor);

				public virtual Comparator thenComparingLong(ToLongFunction keyExtractor) => Comparator.__DefaultMethods.thenComparingLong(this, keyExtractor);

				public virtual Comparator thenComparingDouble(ToDoubleFunction keyExtractor) => Comparator.__DefaultMethods.thenComparingDouble(this, keyExtractor);

				/// <summary>
				/// Equality is object identity, taken from the base class.
				/// </summary>
				bool Comparator.equals(object obj)
				{
					return base.equals(obj);
				}

				internal Vector3Df rayOrig;

				internal Vector3Df rayDir;

				internal bool usePreferences;

				internal IC3DIntersectableObject.RayIntersectionResult outer;
			}

			internal class Entry : java.lang.Object
			{
				public Entry(IC3DIntersectableObject @object, Vector3Df isect, float preference)
				{
					this.@object = @object;
					this.isect = isect;
					this.preference = preference;
				}

				/// <summary>
				/// Shows only the hit object, not the hit point or preference; a null object makes
				/// this throw.
				/// </summary>
				public override string toString()
				{
					return this.@object.ToString();
				}

				public IC3DIntersectableObject @object;

				public Vector3Df isect;

				public float preference;
			}
		}
	}
}
