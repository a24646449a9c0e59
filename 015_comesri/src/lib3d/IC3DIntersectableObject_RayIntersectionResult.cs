/*
 * Collects the hits of one ray as entries that pair an intersectable object with its hit point and
 * a preference value, leaving out any object that ShapeOperationsUtils.IsGenerated reports as
 * generated. Sorting builds a comparer around the ray's origin and direction. The comparer orders
 * entries by how far each hit lies along the direction, optionally reduced by its preference and
 * never below zero.
 */
using System;
using System.Collections.Generic;
using com.esri.math;
using com.esri.shape;
using com.esri.util;

namespace com.esri.lib3d
{

	
	internal sealed class RayIntersectionResult : List<RayIntersectionResult.Entry>
	{

		
		internal sealed class Entry
		{
			internal IC3DIntersectableObject obj;
			internal Vector3Df isect;
			internal float preference;

			internal Entry(IC3DIntersectableObject @object, Vector3Df isect, float preference)
			{
				this.obj = @object;
				this.isect = isect;
				this.preference = preference;
			}

			public override string ToString()
			{
				return obj.ToString();
			}
		}

		internal void Add(IC3DIntersectableObject obj, Vector3Df isect)
		{
			// Hits added without a preference get 0, so the preference changes nothing for them
			// when sorting.
			Add(obj, isect, 0);
		}

		internal void Add(IC3DIntersectableObject obj, Vector3Df isect, float preference)
		{
			// Generated objects are dropped silently, so the list can end up shorter than the
			// number of Add calls.
			if (!ShapeOperationsUtils.IsGenerated(obj))
			{
				Add(new Entry(obj, isect, preference));
			}
		}

		/// <summary>
		/// Scratch vector shared by every compDist call; it holds isect minus rayOrig between the
		/// subtraction and the dot product.
		/// </summary>
		internal static readonly Vector3Df tmpDir = new Vector3Df();

		internal static float compDist(Entry entry, Vector3Df rayOrig, Vector3Df rayDir, bool usePreferences)
		{
			entry.isect.Sub(rayOrig, tmpDir);
			// Example: origin (0,0,0), direction (1,0,0), hit (5,2,0) and preference 2 give 5 − 2
			// = 3 with preferences and 5 without. Hits behind the origin, or pulled below zero by
			// their preference, all become 0 and tie. The value is scaled by rayDir's length.
			return Math.Max(rayDir.Dot(tmpDir) - (usePreferences ? entry.preference : 0), 0);
		}

		internal sealed class ComparatorAnonymousInnerClass : IComparer<Entry>
		{
			private readonly RayIntersectionResult outerInstance;

			private Vector3Df rayOrig;
			private Vector3Df rayDir;
			private bool usePreferences;

			public ComparatorAnonymousInnerClass(RayIntersectionResult outerInstance, Vector3Df rayOrig, Vector3Df rayDir, bool usePreferences)
			{
				this.outerInstance = outerInstance;
				this.rayOrig = rayOrig;
				this.rayDir = rayDir;
				this.usePreferences = usePreferences;
			}

			public int Compare(Entry arg0, Entry arg1)
			{
				// Both distances are computed again for every comparison; nothing is cached
				// between calls.
				float a = compDist(arg0, rayOrig, rayDir, usePreferences);
				float b = compDist(arg1, rayOrig, rayDir, usePreferences);
				return a.CompareTo(b);
			}
		}

		internal void SortEntries(Vector3Df rayOrig, Vector3Df rayDir, bool usePreferences)
		{
			Sort(new ComparatorAnonymousInnerClass(this, rayOrig, rayDir, usePreferences));
		}

		/// <summary>
		/// Orders the hits along the ray.
		/// </summary>
		internal void Sort(C3DRay ray, bool usePreferences)
		{
			SortEntries(ray.origin, ray.direction, usePreferences);
		}

		public override string ToString()
		{
			return TextUtilities.ToString(this);
		}
	}

}
