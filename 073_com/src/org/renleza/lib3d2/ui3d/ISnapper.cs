/*
 * Declares a snapping service for 3D tools together with SnapTargets, a mutable set of Target
 * categories that a snap may consider. Callers in this document call snap with the
 * alternative-option flag and the cursor coordinates, read getSnapPosition after it returns true,
 * and call unsnap when the drag ends. SnapTargets holds its own copy of the set it is given, and
 * its two validity hooks accept every snapper and object unless a subclass overrides them.
 */
using System;
using System.Runtime.CompilerServices;

namespace org.renleza.lib3d2.ui3d
{
    using Vector3Df = org.renleza.math.Vector3Df;

	internal interface ISnapper
	{
		bool snap(bool b, int i1, int i2, SnapTargets snapTargets);

		void unsnap();

		Vector3Df getSnapPosition();

		internal class SnapTargets : java.lang.Object
		{
			private readonly java.util.EnumSet snap;

			public SnapTargets(java.util.EnumSet snap)
			{
				// Cloned so that setSnapTo and clearSnapTo never change the caller's set, and
				// later changes to the caller's set never reach this one.
				this.snap = (java.util.EnumSet)snap.clone();
			}

			public virtual bool snapTo(Target target)
			{
				return this.snap.contains(target);
			}

			/// <summary>
			/// Both validity hooks return true here, so no object or snap is rejected at this
			/// level.
			/// </summary>
			public virtual bool isValidObject(ISnapper snapper, IC3DIntersectableObject @object)
			{
				return true;
			}

			public virtual bool isValidSnap(ISnapper snapper, IC3DIntersectableObject @object)
			{
				return true;
			}

			public virtual void setSnapTo(Target target)
			{
				this.snap.add(target);
			}

			public virtual void clearSnapTo(Target target)
			{
				this.snap.remove(target);
			}

			/// <summary>
			/// Enum-style class of snap categories; each constant gets a fixed ordinal from 0 to 7
			/// in the static constructor.
			/// </summary>
			[Serializable]
			internal sealed class Target : java.lang.Enum
			{
				public static Target GRAPH;

				public static Target SHAPE;

				public static Target FACES;

				public static Target GENERATED_SHAPE;

				public static Target DERIVABLES;

				public static Target FEATURES;

				public static Target CENTER;

				public static Target ALLOW_DISABLE;

				private static Target[] valuesArray;

				private Target(string str, int i)
					: base(str, i)
				{
					GC.KeepAlive(this);
				}

				public static Target[] values()
				{
					// Returns a copy, so a caller cannot alter valuesArray.
					return (Target[])valuesArray.Clone();
				}

				public static Target valueOf(string name)
				{
					// Looks the name up through java.lang.Enum.valueOf, which throws for a name
					// that matches no constant.
					return (Target)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<Target>.Value, name);
				}

				static Target()
				{
					GRAPH = new Target("GRAPH", 0);
					SHAPE = new Target("SHAPE", 1);
					FACES = new Target("FACES", 2);
					GENERATED_SHAPE = new Target("GENERATED_SHAPE", 3);
					DERIVABLES = new Target("DERIVABLES", 4);
					FEATURES = new Target("FEATURES", 5);
					CENTER = new Target("CENTER", 6);
					ALLOW_DISABLE = new Target("ALLOW_DISABLE", 7);
					// The array order matches the ordinals above and is the order values()
					// returns.
					valuesArray = new Target[]
					{
						GRAPH,
						SHAPE,
						FACES,
						GENERATED_SHAPE,
						DERIVABLES,
						FEATURES,
						CENTER,
						ALLOW_DISABLE
					};
				}
			}
		}
	}
}
