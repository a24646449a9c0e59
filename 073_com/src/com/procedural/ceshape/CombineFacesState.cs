using System.Collections.Generic;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.util;

namespace com.procedural.ceshape
{
	/// <summary>
	/// Combines shapes into one new shape that holds all their faces, materials, texture
	/// coordinates and holes, the faces of each shape following those of the shape before it. With
	/// a shape to intersect, vertices of the combined shape that meet (closer than
	/// <see cref="EPS"/>) are joined, so the new faces share edges with the faces they touch.
	/// Doing the state swaps the shapes for the new shape in the scene, undoing swaps back.
	/// </summary>
	public class CombineFacesState : IShapeOperationState
	{
		public const float EPS = 1e-4f;

		private readonly Editor3DState est;
		private readonly java.util.List shapes;
		private readonly Dictionary<IShape, int> faceOffsets = new Dictionary<IShape, int>(ReferenceEqualityComparer.Instance);

		/// <summary>The combined shape.</summary>
		public IShape newShape;

		/// <param name="shapes">the shapes to combine, in face order</param>
		/// <param name="geometry">the shape whose name the new shape takes, unless nameSource is given</param>
		/// <param name="intersect">when set, vertices that meet are joined</param>
		/// <param name="nameSource">the shape whose name the new shape takes, or null</param>
		public CombineFacesState(Editor3DState est, java.util.List shapes, IShape geometry, IShape intersect, IShape nameSource)
		{
			this.est = est;
			this.shapes = shapes;
			bool textured = false;
			for (int s = 0; s < shapes.size(); s++)
			{
				textured |= ((IShape)shapes.get(s)).hasTextures();
			}
			FloatList positions = new FloatList();
			FloatList texcoords = new FloatList();
			IntList indices = new IntList();
			IntList texIndices = new IntList();
			IntList counts = new IntList();
			IntList materialStarts = new IntList();
			var materials = new List<IC3DMaterial>();
			IC3DGeometryContainerUtils.HoleBuilder holes = new IC3DGeometryContainerUtils.HoleBuilder();
			bool anyHoles = false;
			int faceOffset = 0;
			for (int s = 0; s < shapes.size(); s++)
			{
				IShape shape = (IShape)shapes.get(s);
				faceOffsets[shape] = faceOffset;
				int vertexOffset = positions.size() / 3;
				int texOffset = texcoords.size() / 2;
				positions.addAll((float[])shape.getVertexAttr()[0].Clone());
				int[] shapeIndices = shape.getIndices()[0];
				for (int i = 0; i < shapeIndices.Length; i++)
				{
					indices.add(shapeIndices[i] + vertexOffset);
				}
				if (textured)
				{
					if (shape.hasTextures())
					{
						texcoords.addAll((float[])shape.getVertexAttr()[1].Clone());
						int[] shapeTex = shape.getIndices()[1];
						for (int i = 0; i < shapeTex.Length; i++) texIndices.add(shapeTex[i] + texOffset);
					}
					else
					{
						// A shape without texture coordinates maps all its corners to (0, 0).
						texcoords.add(0f);
						texcoords.add(0f);
						for (int i = 0; i < shapeIndices.Length; i++) texIndices.add(texOffset);
					}
				}
				int[] shapeCounts = shape.getFaces()[0];
				int[] shapeStarts = shape.getFaces()[1];
				IC3DMaterial[] shapeMaterials = shape.getMaterials();
				for (int f = 0; f < shapeCounts.Length; f++)
				{
					counts.add(shapeCounts[f]);
					int m = C3DMaterialUtilities.getMaterialIndex(shapeStarts, f);
					IC3DMaterial material = m >= 0 && shapeMaterials != null && m < shapeMaterials.Length ? shapeMaterials[m] : null;
					if (materials.Count == 0 || !ReferenceEquals(materials[materials.Count - 1], material))
					{
						materials.Add(material);
						materialStarts.add(faceOffset + f);
					}
				}
				if (shape.hasHoles())
				{
					anyHoles = true;
					int[] relation = shape.getFaces()[2];
					int outer = -1;
					foreach (int h in relation)
					{
						if (h == -1)
						{
							outer = -1;
						}
						else if (outer == -1)
						{
							outer = h + faceOffset;
						}
						else
						{
							holes.addHole(outer, (h >= 0 ? h : -h - 2) + faceOffset);
						}
					}
				}
				faceOffset += shapeCounts.Length;
			}
			float[] combinedPositions = (float[])positions.toSimpleArray();
			int[] combinedIndices = indices.toSimpleArray();
			if (intersect != null)
			{
				combinedPositions = IC3DGeometryContainerUtils.mergeVertices(combinedPositions, combinedIndices, counts.toSimpleArray(), null, EPS, true);
			}
			C3DGeometryData data = new C3DGeometryData(combinedPositions, textured ? (float[])texcoords.toSimpleArray() : null, combinedIndices, textured ? texIndices.toSimpleArray() : null, counts.toSimpleArray(), anyHoles ? holes.createArray() : null, materialStarts.toSimpleArray(), materials.ToArray());
			newShape = est.newShape((nameSource ?? geometry).getName(), data);
		}

		/// <summary>The index in the new shape of face oldIdx of shape g (of one of the combined shapes).</summary>
		public virtual int getNewFaceIndex(IShape g, int oldIdx)
		{
			return g != null && faceOffsets.TryGetValue(g, out int offset) ? offset + oldIdx : oldIdx;
		}

		protected internal override IShapeOperationState doInternal()
		{
			est.modifyScene(java.util.Collections.singleton(newShape), shapes, false);
			return this;
		}

		protected internal override IShapeOperationState undoInternal()
		{
			est.modifyScene(shapes, java.util.Collections.singleton(newShape), false);
			return this;
		}
	}
}
