using System.Collections.Generic;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;

namespace com.esri.texture.preparation.texturing
{
	/// <summary>
	/// Puts a material on the selected faces (given as faces, or as whole shapes) and gives them
	/// texture coordinates: a planar mapping in each face's plane, scaled by the size of one texture
	/// repeat, or a top-down mapping over the world rectangle of a georeferenced texture. Coplanar
	/// faces can share one mapping so the texture runs on across them. The change is committed as a
	/// <see cref="SetMaterialState"/>, or applied as a transient preview.
	/// </summary>
	public class UVWriter : java.lang.Object
	{
		private readonly Editor3DState est;
		private readonly List<Face> faces = new List<Face>();
		private float[] georefBounds;

		public UVWriter(Editor3DState est)
		{
			this.est = est;
		}

		public UVWriter(Editor3DState est, java.util.Collection objects) : this(est)
		{
			init(objects);
		}

		/// <summary>Selects the faces to work on: faces as given, and all faces of shapes.</summary>
		public virtual void init(java.util.Collection objects)
		{
			faces.Clear();
			for (java.util.Iterator i = objects.iterator(); i.hasNext();)
			{
				object o = i.next();
				if (o is Face face)
				{
					faces.Add(face);
				}
				else if (o is IShape shape)
				{
					for (int f = 0; f < shape.getFaceCount(); f++) faces.Add(shape.getFace(f));
				}
			}
		}

		/// <summary>The world rectangle {xMin, zMin, xMax, zMax} of a georeferenced texture, or null.</summary>
		public virtual void setGeorefBounds(float[] bounds)
		{
			georefBounds = bounds;
		}

		public virtual void assignSelection(UVMapperParams attrs, bool groupCoplanarFaces)
		{
			var byShape = new Dictionary<IShape, List<Face>>(ReferenceEqualityComparer.Instance);
			var order = new List<IShape>();
			foreach (Face face in faces)
			{
				IShape shape = (IShape)face.getContainer();
				if (!byShape.TryGetValue(shape, out List<Face> list))
				{
					byShape[shape] = list = new List<Face>();
					order.Add(shape);
				}
				list.Add(face);
			}
			SetMaterialState state = new SetMaterialState();
			foreach (IShape shape in order)
			{
				C3DGeometryData before = new C3DGeometryData(shape);
				before.deepCopyArrays();
				state.add(shape, before, apply(shape, byShape[shape], attrs, groupCoplanarFaces));
			}
			if (state.isEmpty())
			{
				return;
			}
			est.commit(state, attrs.preview);
		}

		private C3DGeometryData apply(IShape shape, List<Face> selected, UVMapperParams attrs, bool groupCoplanarFaces)
		{
			int faceCount = shape.getFaceCount();
			int[] counts = shape.getFaces()[0];
			int[] firstIndices = IC3DGeometryContainerUtils.getFirstEdgeIndices(shape);
			int[] positionIndices = (int[])shape.getIndices()[0].Clone();
			float[] positions = shape.getVertexAttr()[0];
			bool textured = shape.hasTextures();
			FloatList texcoords = new FloatList();
			int[] texIndices;
			if (textured)
			{
				texcoords.addAll((float[])shape.getVertexAttr()[1].Clone());
				texIndices = (int[])shape.getIndices()[1].Clone();
			}
			else
			{
				texcoords.add(0f);
				texcoords.add(0f);
				texIndices = new int[positionIndices.Length];
			}
			var isSelected = new HashSet<int>();
			foreach (Face f in selected) isSelected.Add(f.getIndex());
			if (!attrs.keepUVs || !textured)
			{
				// Faces in one plane share their mapping axes and origin when grouped.
				var planes = new List<(Vector3Df normal, float d, Vector3Df u, Vector3Df v, Vector3Df origin)>();
				foreach (int f in isSelected)
				{
					Vector3Df normal = IC3DGeometryContainerUtils.calcNormal(shape, f);
					Vector3Df origin = IC3DGeometryContainerUtils.getVertexPosition(positionIndices[firstIndices[f]], positions);
					float d = normal.dot(origin);
					(Vector3Df normal, float d, Vector3Df u, Vector3Df v, Vector3Df origin) axes = default;
					bool found = false;
					for (int p = 0; groupCoplanarFaces && p < planes.Count && !found; p++)
					{
						if (planes[p].normal.dot(normal) > 0.9999f && System.Math.Abs(planes[p].d - d) < 1e-4f)
						{
							axes = planes[p];
							found = true;
						}
					}
					if (!found)
					{
						Vector3Df next = IC3DGeometryContainerUtils.getVertexPosition(positionIndices[firstIndices[f] + (counts[f] > 1 ? 1 : 0)], positions);
						Vector3Df u = next.sub(origin).normalize();
						Vector3Df v = normal.cross(u).normalize();
						axes = (normal, d, u, v, origin);
						planes.Add(axes);
					}
					for (int k = 0; k < counts[f]; k++)
					{
						Vector3Df p = IC3DGeometryContainerUtils.getVertexPosition(positionIndices[firstIndices[f] + k], positions);
						float s, t;
						if (georefBounds != null && georefBounds[2] > georefBounds[0] && georefBounds[3] > georefBounds[1])
						{
							s = (p.c[0] - georefBounds[0]) / (georefBounds[2] - georefBounds[0]);
							t = (p.c[2] - georefBounds[1]) / (georefBounds[3] - georefBounds[1]);
						}
						else
						{
							Vector3Df r = p.sub(axes.origin);
							s = r.dot(axes.u) / attrs.width;
							t = r.dot(axes.v) / attrs.height;
						}
						texIndices[firstIndices[f] + k] = texcoords.size() / 2;
						texcoords.add(s);
						texcoords.add(t);
					}
				}
			}
			// The material of each face, the selected ones set to the new material, written back as
			// ranges of faces in their order.
			IC3DMaterial[] oldMaterials = shape.getMaterials();
			int[] oldStarts = shape.getFaces()[1];
			IC3DMaterial material = attrs.material != null ? new C3DMaterialUtilities.C3DSimpleMaterial(attrs.material) : null;
			var materials = new List<IC3DMaterial>();
			IntList starts = new IntList();
			for (int f = 0; f < faceCount; f++)
			{
				int m = C3DMaterialUtilities.getMaterialIndex(oldStarts, f);
				IC3DMaterial faceMaterial = isSelected.Contains(f) && material != null ? material : (m >= 0 && oldMaterials != null && m < oldMaterials.Length ? oldMaterials[m] : null);
				if (materials.Count == 0 || !ReferenceEquals(materials[materials.Count - 1], faceMaterial))
				{
					materials.Add(faceMaterial);
					starts.add(f);
				}
			}
			int[] holes = shape.hasHoles() ? (int[])shape.getFaces()[2].Clone() : null;
			return new C3DGeometryData((float[])positions.Clone(), (float[])texcoords.toSimpleArray(), positionIndices, texIndices, (int[])counts.Clone(), holes, starts.toSimpleArray(), materials.ToArray());
		}

		/// <summary>Sets shapes' geometry and materials to new data; undoing puts the old data back.</summary>
		public class SetMaterialState : IShapeOperationState
		{
			private readonly List<(IShape shape, C3DGeometryData before, C3DGeometryData after)> changes = new List<(IShape, C3DGeometryData, C3DGeometryData)>();

			internal void add(IShape shape, C3DGeometryData before, C3DGeometryData after)
			{
				changes.Add((shape, before, after));
			}

			internal bool isEmpty() => changes.Count == 0;

			protected internal override IShapeOperationState doInternal()
			{
				foreach (var change in changes) change.shape.set(change.after);
				return this;
			}

			protected internal override IShapeOperationState undoInternal()
			{
				foreach (var change in changes) change.shape.set(change.before);
				return this;
			}
		}
	}
}
