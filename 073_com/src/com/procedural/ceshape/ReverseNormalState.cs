/*
 * Flips the winding of polygon faces, either on whole shapes or on single faces, as an undoable
 * operation. The constructor snapshots every affected shape once through addIndices and takes
 * copies of its vertex and texture index arrays. It then reorders those copies face by face, and
 * the shapes themselves stay untouched until doInternal installs the reordered arrays and
 * refreshes each shape. undoInternal restores the snapshots taken before any change.
 */
using com.procedural.cemodel;
using Editor3DState = com.esri.tool.@internal.Editor3DState;
using IKVM.Attributes;
using org.renleza.collections;
using org.renleza.lib3d2;
using IC3DObject = org.renleza.lib3d2.IC3DObject;
using org.renleza.lib3d2.buffers;
using C3DBufferGeometry = org.renleza.lib3d2.buffers.C3DBufferGeometry;
using ArrayUtilities = org.renleza.util.ArrayUtilities;
using Map = java.util.Map;
using IdentityHashMap = java.util.IdentityHashMap;

namespace com.procedural.ceshape
{
	[Modifiers(Modifiers.Super, true)]
	internal class ReverseNormalState : IShapeOperationState
	{
		
		/// <summary>
		/// Geometry of every touched shape before the flip, keyed by reference.
		/// </summary>
		[Signature("Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;>;")]
		internal Map oldData;
		
		/// <summary>
		/// Reordered copies of each shape's vertex index array, built in the constructor.
		/// </summary>
		[Signature("Ljava/util/Map<Lcom/procedural/cemodel/IShape;[I>;")]
		internal Map newIndices;
		
		/// <summary>
		/// Reordered copies of texture index arrays, filled only for shapes that have textures.
		/// </summary>
		[Signature("Ljava/util/Map<Lcom/procedural/cemodel/IShape;[I>;")]
		internal Map newIndicesTex;
		
		[LineNumberTable(new byte[]
		{
			159, 135, 66, 233, 58, 140, 140, 172,
			103, 122, 105, 110, 106, 106, 107, 110,
			121, 138, 102, 127, 4, 109, 111, 117,
			127, 2, 108, 100, 110, 107, 110, 109,
			101, 110, 141, 229, 56, 236, 74, 114,
			111, 111, 117, 127, 2, 108, 106, 112,
			110, 109, 101, 110, 173, 102
		})]
		[Signature("(Lcom/esri/tool/internal/Editor3DState;Ljava/util/Collection<*>;)V")]
		public ReverseNormalState(Editor3DState est, java.util.Collection objects)
		{
			oldData = new IdentityHashMap();
			newIndices = new IdentityHashMap();
			newIndicesTex = new IdentityHashMap();
			// Collects the selected shapes and faces by identity, so the same face passed twice is
			// flipped only once.
			var identityHashSet = new IdentityHashSet();
			java.util.Iterator  iterator = objects.iterator();
			while (iterator.hasNext())
			{
				object obj = iterator.next();
				// Objects that are neither shapes nor faces are skipped.
				if (obj is IShape)
				{
					var shape = (IShape)obj;
					this.addIndices(est, shape);
					identityHashSet.add(shape);
				}
				else if (obj is C3DBufferGeometry.Face)
				{
					var face = (C3DBufferGeometry.Face)obj;
					// A face is snapshotted under its owning shape, because the index arrays
					// belong to the shape.
					this.addIndices(est, (IShape)face.getContainer());
					identityHashSet.add(face);
				}
			}
			
			iterator = identityHashSet.iterator();
			while (iterator.hasNext())
			{
				var item = (IC3DObject)iterator.next();
				if (item is IShape)
				{
					var shape = (IShape)item;
					int[] indices = (int[])newIndices.get(shape);
					int[] texIndices = shape.hasTextures() ? (int[])this.newIndicesTex.get(shape) : null;
					// This row holds the vertex count of each face, and faces occupy consecutive
					// ranges of the index array: sizes {3, 4} give the ranges [0, 3) and [3, 7).
					int[] faceSizes = shape.getFaces()[0];
					int start = 0;
					for (int i = 0; i < faceSizes.Length; i++)
					{
						int end = start + faceSizes[i];
						// Reversing every index after the first and then rotating the range keeps
						// the same vertices but reverses their cyclic order, which flips the
						// face's winding.
						ArrayUtilities.reverseArrayRange(indices, start + 1, end);
						ArrayUtilities.rotateArrayRange(indices, start, end, -1);
						if (texIndices != null)
						{
							ArrayUtilities.reverseArrayRange(texIndices, start + 1, end);
							ArrayUtilities.rotateArrayRange(texIndices, start, end, -1);
						}
						start = end;
					}
				}
				else if (item is C3DBufferGeometry.Face && !identityHashSet.contains(((C3DBufferGeometry.Face)item).getContainer()))
				{
					// Reached only when the face's shape was not selected as a whole, since
					// flipping the face a second time would cancel the shape-level flip.
					var face = (C3DBufferGeometry.Face)item;
					var shape = (IShape)face.getContainer();
					int[] indices = (int[])newIndices.get(shape);
					int[] texIndices = shape.hasTextures() ? (int[])newIndicesTex.get(shape) : null;
					int[] faceSizes = shape.getFaces()[0];
					// The face's range starts at its first edge index and spans the face's entry
					// in the face-size row.
					int firstEdgeIndex = face.getFirstEdgeIndex();
					int end = firstEdgeIndex + faceSizes[face.getIndex()];
					ArrayUtilities.reverseArrayRange(indices, firstEdgeIndex + 1, end);
					ArrayUtilities.rotateArrayRange(indices, firstEdgeIndex, end, -1);
					if (texIndices != null)
					{
						ArrayUtilities.reverseArrayRange(texIndices, firstEdgeIndex + 1, end);
						ArrayUtilities.rotateArrayRange(texIndices, firstEdgeIndex, end, -1);
					}
				}
			}
		}
		
		[LineNumberTable(new byte[]
		{
			159, 123, 98, 114,
			110, 103, 111, 106,
			118, 105, 106, 182
		})]
		private void addIndices(IShapeOperationsUtils util, IShape shape)
		{
			// This guard makes sure that a shape reached through several faces, or as both a shape
			// and a face, is snapshotted and copied only once, so all of its faces edit the same
			// copy.
			if (!this.newIndices.containsKey(shape))
			{
				C3DGeometryData c3DGeometryData = new C3DGeometryData(util.createGeometryData(shape));
				c3DGeometryData.deepCopyArrays();
				this.oldData.put(shape, c3DGeometryData);
				int[] indices = shape.getIndices()[0];
				// A copy, so the reordering in the constructor leaves the shape's own indices
				// alone until doInternal runs.
				this.newIndices.put(shape, java.util.Arrays.copyOf(indices, indices.Length));
				if (shape.hasTextures())
				{
					int[] texIndices = shape.getIndices()[1];
					this.newIndicesTex.put(shape, java.util.Arrays.copyOf(texIndices, texIndices.Length));
				}
			}
		}
		
		[LineNumberTable(new byte[]
		{
			159, 119, 66, 127,
			10, 109, 109, 105,
			103, 140, 106, 154,
			103, 102
		})]
		protected internal override IShapeOperationState doInternal()
		{
			java.util.Iterator iterator = this.newIndices.entrySet().iterator();
			while (iterator.hasNext())
			{
				var entry = (java.util.Map.Entry)iterator.next();
				var shape = (IShape)entry.getKey();
				int[] indices = (int[])entry.getValue();
				// Shapes without textures drop their materials before the new vertex indices go
				// in, while textured shapes get both index rows replaced.
				if (!shape.hasTextures())
				{
					shape.disposeMaterials();
					shape.getIndices()[0] = indices;
				}
				else
				{
					shape.getIndices()[0] = indices;
					shape.getIndices()[1] = (int[])this.newIndicesTex.get(shape);
				}
				shape.refresh();
			}
			return this;
		}
		
		[LineNumberTable(new byte[]
		{
			159, 115, 98, 127,
			7, 109, 109, 104,
			103, 99
		})]
		protected internal override IShapeOperationState undoInternal()
		{
			java.util.Iterator iterator = this.oldData.entrySet().iterator();
			while (iterator.hasNext())
			{
				var entry = (java.util.Map.Entry)iterator.next();
				var shape = (IShape)entry.getKey();
				var c3DGeometryData = (C3DGeometryData)entry.getValue();
				// Same order as in the snapshot step: set first, then deepCopyArrays, so the
				// stored data keeps arrays of its own for later undos.
				shape.@set(c3DGeometryData);
				c3DGeometryData.deepCopyArrays();
			}
			return this;
		}
	}
}
