/*
 * Captures the vertices of a set of mutable objects so that an operation can apply or revert them.
 * The constructor first drops the sub-objects of composites from the given collection. It then
 * copies each remaining object's vertices into one flat array and records a float offset and a
 * vertex count per object. doInternal pushes currentVertices back to the objects, and undoInternal
 * pushes startVertices, both through the same offsets.
 */
using org.renleza.lib3d2;
using java.lang;
using java.util;

namespace org.renleza.lib3d2
{
	public class MutableObjectsState : IShapeOperationState
	{

		protected internal IC3DMutableObject[] boundObjects;
		protected internal int[] offsets;
		private int[] counts;

		protected internal float[] startVertices;
		protected internal float[] currentVertices;

		/// 
		/// <summary>
		/// {@inheritDoc} </summary>
		/// 
		public virtual IC3DMutableObject[] getBoundObjects()
		{
			return boundObjects;
		}

	public MutableObjectsState(Collection objects)
	{

		// The array is taken before sub-objects are removed, and offsets and counts keep this
		// first length, so after a rebuild their trailing entries stay zero.
		boundObjects = (IC3DMutableObject[])objects.toArray(new IC3DMutableObject[objects.size()]);
		offsets = new int[boundObjects.Length];
		counts = new int[boundObjects.Length];

		// test for object composition
		int done = 0;
		foreach (IC3DMutableObject o in boundObjects)
		{
			done |= removeSubObjects(o, objects) ? 1 : 0;
		}
		if (done != 0) // rebuild bound objects
		{
			boundObjects = (IC3DMutableObject[])objects.toArray(new IC3DMutableObject[objects.size()]);
		}

		int count = 0;
		foreach (IC3DMutableObject obj in boundObjects)
		{
			count += obj.getVertexCount();
		}

		startVertices = new float[count * 3];

		count = 0;
		int objectNum = 0;
		foreach (IC3DMutableObject obj in boundObjects)
		{
			// Offsets are in floats and counts in vertices: objects with 2 and 4 vertices get
			// offsets 0 and 6, in an 18-float array.
			offsets[objectNum] = count;
			counts[objectNum] = obj.getVertexCount();
			objectNum++;

			obj.copyVertices(startVertices, count);
			count += obj.getVertexCount() * 3;
		}
		// currentVertices starts as a separate copy, so edits to it leave startVertices intact for
		// undo.
		currentVertices = Arrays.copyOf(startVertices, startVertices.Length);
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public virtual float[] getStartVertices()
	{
		return startVertices;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public virtual float[] getCurrentVertices()
	{
		return currentVertices;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	public virtual int[] getCounts()
	{
		return counts;
	}

	/// <summary>
	/// Recursively removes every nested sub-object from the caller's collection, and returns true
	/// for any composite, even one with no sub-objects.
	/// </summary>
	private bool removeSubObjects(IC3DMutableObject o, Collection objects)
	{
		if (o is IC3DCompositeObject)
		{
			IC3DCompositeObject comp = (IC3DCompositeObject) o;

			int num = comp.getSubObjectCount();
			while (--num >= 0)
			{
				IC3DMutableObject subObj = comp.getSubObject(num);
				objects.remove(subObj);
				removeSubObjects(subObj, objects);
			}
			return true;
		}
		else
		{
			return false;
		}

	}

	protected internal virtual void updateObjects(float[] vertices)
	{
		int count = 0;
		foreach (IC3DMutableObject obj in boundObjects)
		{
			obj.updateVertices(vertices, offsets[count++]);
		}
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	protected internal override IShapeOperationState doInternal()
	{
		updateObjects(currentVertices);
		return this;
	}

	/// 
	/// <summary>
	/// {@inheritDoc} </summary>
	/// 
	protected internal override IShapeOperationState undoInternal()
	{
		updateObjects(startVertices);
		return this;
	}

	} // class MutableObjectsState

} // namespace org.renleza.lib3d2
