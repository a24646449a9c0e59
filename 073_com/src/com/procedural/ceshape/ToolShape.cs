/*
 * Holds an editable polygon mesh as nested arrays and keeps a C3DBufferGeometry view and the
 * Editor3DState in step with them, since refresh rebuilds the view and then notifies the state.
 * The arrays follow one layout throughout: vertexAttr[0] holds xyz positions and vertexAttr[1]
 * optional uvs, indices[0] and indices[1] the matching per-corner indices, faces[0] the corner
 * count of each face, faces[1] the first face index of each material run, and faces[2] the hole
 * data. The set methods replace the arrays, reset selections that no longer fit, pad the material
 * list to the runs and refresh. Material and multipatch getters derive per-face data from the run
 * starts in faces[1]. setFaceToMeshPre and setFaceToMeshPost bracket a pass that gives single
 * faces generated child shapes kept in face2shape.
 */
using com.esri.filegdb;
using com.esri.prt.clients.ce;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using ikvm.extensions;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.trans;
using org.renleza.math;
using org.renleza.util;
using System;
namespace com.procedural.ceshape
{
	internal partial class ToolShape : Shape, IShape, IC3DBufferObject, IC3DIntersectableObject, IC3DObject, IC3DSuperGeometryContainer, IC3DMutableObject, IC3DVertexProvider, IC3DBasisProvider, IC3DGeometryContainer, IC3DDisposable, IGeometryAcceess
	{
		/// <summary>
		/// The stored buffer is what getInitialShapeBuffer hands back.
		/// </summary>
		public virtual void setShapeBuffer(ShapeBufferWrapper buffer)
		{
			this.shapeBuffer = buffer;
		}
		public virtual long getNativeHandle()
		{
			return this.nativeHandle;
		}
		public virtual C3DBufferGeometry.Face getFace(int faceIdx)
		{
			return this.g.getFace(faceIdx);
		}
		public virtual bool isEnabled()
		{
			return this.enabled;
		}
		/// <summary>
		/// Each argument is compared by content with the current selection and stored only if it
		/// differs; refresh runs once, and only if at least one of the three changed, so resending
		/// an identical selection causes no redraw.
		/// </summary>
		public virtual void setSelected(int[] faceSel, int[] edgeSel, int[] vertSel)
		{
			int num = 0;
			if (!Arrays.equals(this.faceSel, faceSel))
			{
				this.faceSel = faceSel;
				num = 1;
			}
			if (!Arrays.equals(this.edgeSel, edgeSel))
			{
				this.edgeSel = edgeSel;
				num = 1;
			}
			if (!Arrays.equals(this.vertSel, vertSel))
			{
				this.vertSel = vertSel;
				num = 1;
			}
			if (num != 0)
			{
				this.refresh();
			}
		}
		public override int getFaceCount()
		{
			return this.g.getFaceCount();
		}
		/// <summary>
		/// Builds one face from every vertex in order with one material run at face 0; the same
		/// running index list serves positions and uvs, so texcoords needs one uv pair per vertex.
		/// Example: 12 floats give 4 vertices, indices [0,1,2,3], faces[0] = [4], faces[1] = [0].
		/// </summary>
		public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices, float[] texcoords, IC3DMaterial material) : this(est, nativeHandle, name, new float[][]
		{
			vertices,
			texcoords
		}, new int[][]
		{
			ArrayUtilities.countUp(vertices.Length / 3),
			ArrayUtilities.countUp(vertices.Length / 3)
		}, new int[][]
		{
			new int[]
			{
				vertices.Length / 3
			},
			new int[]
			{
				0
			}
		}, new IC3DMaterial[]
		{
			material
		})
		{
		}
		/// <summary>
		/// Makes one face from all vertices in order; holes is passed as null, which hasHoles
		/// treats as having no holes.
		/// </summary>
		public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices) : this(est, nativeHandle, name, vertices, ArrayUtilities.countUp(vertices.Length / 3), new int[]
		{
			vertices.Length / 3
		}, null)
		{
		}
		/// <summary>
		/// Positions only, with a single material run starting at face 0 that uses the default
		/// material; counts gives corners per face and holes goes straight into faces[2].
		/// </summary>
		public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices, int[] indices, int[] counts, int[] holes) : this(est, nativeHandle, name, new float[][]
		{
			vertices
		}, new int[][]
		{
			indices
		}, new int[][]
		{
			counts,
			new int[]
			{
				0
			},
			holes
		}, new IC3DMaterial[]
		{
			MultipatchMaterial.defaultMaterial
		})
		{
		}
		/// <summary>
		/// Every other constructor ends here. The arrays are stored as given and selections start
		/// empty. The geometry view is created before refresh so refresh can rebuild it, and the
		/// static listener, if set, hears of the new shape last.
		/// </summary>
		public ToolShape(Editor3DState ppcb, long nativeHandle, string name, float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials)
		{
			this.vertSel = NONE;
			this.edgeSel = NONE;
			this.faceSel = NONE;
			this.face2shape = new SortedIntMap();
			this.face2reports = new SortedIntMap();
			this.est = ppcb;
			this.nativeHandle = nativeHandle;
			// An unnamed shape gets a name from its handle in hex, so handle 255 gives
			// "<shape_ff>".
			this.name = ((name != null) ? name : ("<shape_" + Convert.ToString(nativeHandle, 16) + ">"));
			this.g = new C3DBufferGeometry(this);
			this.vertexAttr = vertexAttr;
			this.indices = indices;
			this.faces = faces;
			this.materials = materials;
			this.refresh();
			if (ToolShape.listener != null)
			{
				ToolShape.listener.alloc(this);
			}
		}
		public ToolShape(Editor3DState est, long nativeHandle, string name, C3DGeometryData data) : this(est, nativeHandle, name, data.getVertexAttr(), data.getIndices(), data.getFaces(), data.getMaterials())
		{
		}
		/// <summary>
		/// Acts only on a real change. Enabling refreshes first so the view is current; disabling
		/// does not refresh. The listener is told in both directions.
		/// </summary>
		public virtual void setEnabled(bool enabled)
		{
			int num = enabled ? 1 : 0;
			if (num != (this.enabled ? 1 : 0))
			{
				this.enabled = (num != 0);
				if (num != 0)
				{
					this.refresh();
				}
				if (ToolShape.listener != null)
				{
					ToolShape.listener.setEnabled(this, num != 0);
				}
			}
		}
		/// <summary>
		/// Child shapes made for replaced faces leave the scene in one modifyScene call before the
		/// listener hears of the dispose; the shape then reports itself disabled.
		/// </summary>
		public virtual void dispose()
		{
			if (this.face2shape.size() > 0)
			{
				this.est.modifyScene(null, CollectionUtilities.toList(this.face2shape.values()), true);
				this.face2shape.clear();
			}
			if (ToolShape.listener != null)
			{
				ToolShape.listener.dispose(this);
			}
			this.enabled = false;
			this.disposed = true;
		}
		/// <summary>
		/// hasPRTMaterial is only set as a side effect of getMultipatchMaterials, so that call has
		/// to come first.
		/// </summary>
		public virtual bool hasPRTMaterials()
		{
			this.getMultipatchMaterials();
			return this.hasPRTMaterial;
		}
		/// <summary>
		/// Looks up a multipatch material for each material by its texture path, using
		/// MultipatchMaterial.DEFAULT when none is found, and sets hasPRTMaterial once any of them
		/// has PRT parameters. The array is allocated once, but its entries are looked up again on
		/// every call; setMaterialsNoRefresh clears it so the next call sizes it to the new list.
		/// Returns null when there are no materials.
		/// </summary>
		public override MultipatchMaterial[] getMultipatchMaterials()
		{
			if (this.mpMaterials == null && this.materials != null)
			{
				this.mpMaterials = new MultipatchMaterial[this.materials.Length];
			}
			if (this.mpMaterials != null)
			{
				for (int i = 0; i < this.mpMaterials.Length; i++)
				{
					MultipatchMaterial multipatchMaterial = MultipatchMaterial.getMaterial(this.materials[i].getWSTexturePath());
					this.mpMaterials[i] = ((multipatchMaterial != null) ? multipatchMaterial : MultipatchMaterial.DEFAULT);
					this.hasPRTMaterial = (this.hasPRTMaterial || this.mpMaterials[i].getPRTParams() != null);
				}
			}
			return this.mpMaterials;
		}
		/// <summary>
		/// Removes the hole relation of each face that already has a child shape, passing the face
		/// as both arguments, and returns those faces as a bit set. In setFaceToMeshPost, faces
		/// still set in the dispose argument lose their child shape.
		/// </summary>
		public virtual BitSet setFaceToMeshPre()
		{
			BitSet bitSet = ArrayUtilities.toBitSet((int[])this.face2shape.keySet());
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getGeometry().getHoleHelper();
			for (int num = bitSet.nextSetBit(0); num >= 0; num = bitSet.nextSetBit(num + 1))
			{
				holeHelper.removeHole(num, num);
			}
			return bitSet;
		}
		/// <summary>
		/// Material matIdx covers the faces from its run start up to the next run's start, or up to
		/// the face count for the last run. Example: faces[1] = [0,3,7] with 10 faces and matIdx 1
		/// gives faces 3 to 6.
		/// </summary>
		public virtual BitSet getFacesForMaterial(int matIdx)
		{
			int[] array = this.faces[1];
			BitSet bitSet = new BitSet();
			int num = array[matIdx];
			int num2 = (matIdx + 1 < array.Length) ? array[matIdx + 1] : this.getFaceCount();
			for (int i = num; i < num2; i++)
			{
				bitSet.set(i);
			}
			return bitSet;
		}
		/// <summary>
		/// For each face in face2mesh, it clears the face's hole relation. It then reuses the
		/// face's child shape, refilling it and clearing the face from dispose, or makes a new
		/// child through est.newShape and collects it for adding. Each child records its source
		/// face, and the child of the hovered face is kept so hover can move to it. Afterwards
		/// faces[2] is rebuilt from the helper, faces still in dispose drop their child, and the
		/// scene changes in one modifyScene call, only when something was added or removed.
		/// </summary>
		public virtual void setFaceToMeshPost(SortedIntMap face2mesh, SortedIntMap face2reports, BitSet dispose)
		{
			this.face2reports = face2reports;
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getGeometry().getHoleHelper();
			IdentityHashSet identityHashSet = null;
			ToolShape toolShape = null;
			int[] array = (int[])face2mesh.keySet();
			int num = array.Length;
			int num2 = 0;
			while (num2 < num)
			{
				int num3 = array[num2];
				holeHelper.setHoleRelation(num3, num3, false);
				MeshWrapper meshWrapper = (MeshWrapper)face2mesh.get(num3);
				ToolShape toolShape2 = (ToolShape)this.face2shape.get(num3);
				if (toolShape2 == null)
				{
					toolShape2 = (ToolShape)this.est.newShape("tmp", MeshWrapper.getGeometryData(meshWrapper, this.est.materialResolver()));
					this.face2shape.put(num3, toolShape2);
					if (identityHashSet == null)
					{
						identityHashSet = new IdentityHashSet();
					}
					((Set)identityHashSet).add(toolShape2);
				}
				else
				{
					dispose.clear(num3);
					toolShape2.set(MeshWrapper.getGeometryData(meshWrapper, this.est.materialResolver()));
				}
				C3DBufferGeometry.Face face = this.getFace(num3);
				toolShape2.setSourceFace(face);
				if (face.equals(this.est.getHoverObj()))
				{
					toolShape = toolShape2;
				}
				num2++;
			}
			// faces is grown to three slots when it has only two, so faces[2] can take the rebuilt
			// hole array.
			this.faces = ((this.faces.Length > 2) ? this.faces : ((int[][])Arrays.copyOf(this.faces, 3)));
			this.faces[2] = holeHelper.createArray();
			IdentityHashSet identityHashSet2 = null;
			if (dispose.cardinality() > 0)
			{
				identityHashSet2 = new IdentityHashSet();
				for (int num4 = dispose.nextSetBit(0); num4 >= 0; num4 = dispose.nextSetBit(num4 + 1))
				{
					((Set)identityHashSet2).add(this.face2shape.remove(num4));
				}
			}
			if (identityHashSet != null || identityHashSet2 != null)
			{
				this.est.modifyScene(identityHashSet, identityHashSet2, true);
			}
			// Unlike refresh(), this rebuilds only the geometry view and does not call
			// est.refresh.
			this.g.refresh();
			if (toolShape != null)
			{
				this.est.setHoverObject(toolShape, -1, -1);
			}
		}
		public virtual C3DBufferGeometry.Face getSourceFace()
		{
			return this.sourceFace;
		}
		internal virtual void setSourceFace(C3DBufferGeometry.Face face)
		{
			this.sourceFace = face;
		}
		/// <summary>
		/// Builds the nested arrays in the standard layout with one material run at face 0 and null
		/// materials; on a ToolShape, set turns those null materials into one default material.
		/// </summary>
		public static void setNoVertexAttr(IShape geometry, float[] vertices, int[] indices, int[] counts, int[] holes)
		{
			geometry.set(new float[][]
			{
				vertices
			}, new int[][]
			{
				indices
			}, new int[][]
			{
				counts,
				new int[]
				{
					0
				},
				holes
			}, null);
		}
		/// <summary>
		/// mat2face goes into faces[1] as the first face of each material run, parallel to mat.
		/// </summary>
		public static void setNoVertexAttrTex(IShape geometry, float[] vertices, float[] tex, int[] indices, int[] indicesTex, int[] counts, int[] holes, int[] mat2face, IC3DMaterial[] mat)
		{
			geometry.set(new float[][]
			{
				vertices,
				tex
			}, new int[][]
			{
				indices,
				indicesTex
			}, new int[][]
			{
				counts,
				mat2face,
				holes
			}, mat);
		}
		/// <summary>
		/// The view is rebuilt before est is notified, so est reads current geometry.
		/// </summary>
		public virtual void refresh()
		{
			this.g.refresh();
			this.est.refresh(this);
		}
		public virtual float[][] getVertexAttr()
		{
			return this.vertexAttr;
		}
		/// <summary>
		/// Selections are adjusted before the arrays are replaced, because the tests need the old
		/// sizes. When the face count changes, a face selection as long as the old face count
		/// becomes every new face, so 4 of 4 selected followed by 6 faces gives [0..5]; any other
		/// face selection is dropped. Vertex and edge selections are dropped when the position
		/// float count or the vertex index count changes.
		/// </summary>
		public void set(float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials)
		{
			if (this.faces[0].Length != faces[0].Length)
			{
				if (this.faceSel.Length == this.getFaceCount())
				{
					this.faceSel = ArrayUtilities.countUp(faces[0].Length);
				}
				else
				{
					this.faceSel = ToolShape.NONE;
				}
			}
			if (this.vertexAttr[0].Length != vertexAttr[0].Length)
			{
				this.vertSel = ToolShape.NONE;
			}
			if (this.indices[0].Length != indices[0].Length)
			{
				this.edgeSel = ToolShape.NONE;
			}
			this.vertexAttr = vertexAttr;
			this.indices = indices;
			this.faces = faces;
			if (materials == null)
			{
				materials = ToolShape.NO_MAT;
			}
			// Materials are padded or cut to one per run start in faces[1], and any empty slot
			// falls back to MultipatchMaterial.defaultMaterial. A null argument becomes NO_MAT first, and
			// copyOf then gives a fresh array, so the shared empty array is never written.
			if (materials.Length != faces[1].Length)
			{
				materials = (IC3DMaterial[])Arrays.copyOf(materials, faces[1].Length);
			}
			for (int num = 0; num < materials.Length; num++)
			{
				if (materials[num] == null)
				{
					materials[num] = MultipatchMaterial.defaultMaterial;
				}
			}
			this.setMaterialsNoRefresh(materials);
			this.refresh();
		}
		/// <summary>
		/// Clears the cached multipatch materials and the PRT flag so getMultipatchMaterials
		/// rebuilds them from the new list. The array is stored as given, and nothing is refreshed.
		/// </summary>
		public void setMaterialsNoRefresh(IC3DMaterial[] materials)
		{
			this.mpMaterials = null;
			this.hasPRTMaterial = false;
			this.materials = materials;
		}
		public virtual int[][] getFaces()
		{
			return this.faces;
		}
		public virtual int[][] getIndices()
		{
			return this.indices;
		}
		/// <summary>
		/// Holes exist only when faces has a third slot that is non-null and non-empty.
		/// </summary>
		public override bool hasHoles()
		{
			return this.faces.Length > 2 && this.faces[2] != null && this.faces[2].Length != 0;
		}
		/// <summary>
		/// Copies the run starts with int.MaxValue appended and walks the faces once, moving to the
		/// next run each time a face reaches that run's start; each entry is the run index minus
		/// one. Example: faces[1] = [0,3] with 5 faces gives [0,0,0,1,1]. With no runs, every face
		/// gets 0.
		/// </summary>
		public override int[] getFaceToMaterialIdx()
		{
			int[] array = new int[this.getFaceCount()];
			int[] array2 = Arrays.copyOf(this.faces[1], this.faces[1].Length + 1);
			array2[array2.Length - 1] = 2147483647;
			if (array2.Length > 1)
			{
				int num = 1;
				for (int i = 0; i < array.Length; i++)
				{
					while (i >= array2[num])
					{
						// Advances past every run that starts at or before this face, so empty
						// runs (equal start indices) are skipped.
						num = Math.Min(array2.Length, num + 1);
					}
					array[i] = num - 1;
				}
			}
			return array;
		}
		public override string getName()
		{
			return this.name;
		}
		public virtual int getVertexCount()
		{
			return this.g.getVertexCount();
		}
		public virtual IC3DMaterial[] getMaterials()
		{
			return this.materials;
		}
		public virtual C3DBufferGeometry getGeometry()
		{
			return this.g;
		}
		public virtual void set(C3DGeometryData data)
		{
			this.set(data.getVertexAttr(), data.getIndices(), data.getFaces(), data.getMaterials());
		}
		public virtual C3DBufferGeometry.Vertex getVertex(int vertexIdx)
		{
			return this.g.getVertex(vertexIdx);
		}
		public virtual C3DBufferGeometry.Edge getEdge(int edgeIdx)
		{
			return this.g.getEdge(edgeIdx);
		}
		public virtual bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, Collection result)
		{
			return this.g.getIntersection(matrix, mode, result);
		}
		public virtual bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult toAdd)
		{
			return this.g.getRayIntersection(matrix, mode, rayOrig, rayDir, toAdd);
		}
		public virtual void copyVertices(float[] vertices, int offset)
		{
			float[] array = this.getVertexAttr()[0];
			java.lang.System.arraycopy(array, 0, vertices, offset, array.Length);
		}
		/// <summary>
		/// One entry per material, holding its texture path or null for a null entry; the result is
		/// empty when materials is null.
		/// </summary>
		public override string[] getMaterialNames()
		{
			string[] array = new string[(this.materials != null) ? this.materials.Length : 0];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = ((this.materials[i] != null) ? this.materials[i].getWSTexturePath() : null);
			}
			return array;
		}
		public virtual bool allFacesAreConvex()
		{
			return false;
		}
		/// <summary>
		/// Textures count as present when both a second attribute array and a second index array
		/// exist, whatever they contain.
		/// </summary>
		public override bool hasTextures()
		{
			return this.vertexAttr.Length > 1 && this.indices.Length > 1;
		}
		public virtual C3DBufferGeometry.Components getComponents()
		{
			return this.g.getComponents();
		}
		public virtual C3DBufferGeometry.Edge getEdge(int faceIndex, int edgeIndex)
		{
			return this.g.getEdge(faceIndex, edgeIndex);
		}
		public override int getEdgeCount()
		{
			return this.g.getEdgeCount();
		}
		/// <summary>
		/// Reads the xyz triple at idx*3 from the positions; a passed vector is filled in place, so
		/// callers can reuse one instance.
		/// </summary>
		public virtual Vector3Df getVertexPosition(int idx, Vector3Df v)
		{
			if (v == null)
			{
				v = new Vector3Df();
			}
			float[] array = this.getVertexAttr()[0];
			v.set(array[idx * 3 + 0], array[idx * 3 + 1], array[idx * 3 + 2]);
			return v;
		}
		/// <summary>
		/// Finds the first run that starts after faceIndex and returns the run before it. Example:
		/// faces[1] = [0,3,7] gives 1 for face 5 and 2 for face 9; a face before the first start
		/// gives -1.
		/// </summary>
		public virtual int getMaterialIndex(int faceIndex)
		{
			int[] array = this.faces[1];
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] > faceIndex)
				{
					return i - 1;
				}
			}
			return array.Length - 1;
		}
		public virtual void set(C3DGeometryData data, IC3DMaterial[] materials)
		{
			this.set(data.getVertexAttr(), data.getIndices(), data.getFaces(), materials);
		}
		public virtual C3DBufferGeometry.Vertex getVertex(int faceIndex, int vertexIndex)
		{
			return this.g.getVertex(faceIndex, vertexIndex);
		}
		/// <summary>
		/// First, the per-face corner counts must add up to the number of vertex indices, or it
		/// returns false at once. Then every vertex index must be below the vertex count, which is
		/// the position float count divided by 3. The second check keeps scanning after a failure,
		/// so debug mode logs each bad index.
		/// </summary>
		public virtual bool checkIndexRanges(bool debug)
		{
			int num = debug ? 1 : 0;
			ToolShape tool = this;
			int num2 = 0;
			for (int i = 0; i < tool.getFaces()[0].Length; i++)
			{
				num2 += tool.getFaces()[0][i];
			}
			if (num2 != tool.getIndices()[0].Length)
			{
				if (num != 0)
				{
					this.est.info("number of indices mismatch! nr. face indices: " + num2 + ", nr. actual indices: " + tool.getIndices()[0].Length);
				}
				return false;
			}
			int num3 = 0;
			int num4 = 0;
			for (int j = 0; j < tool.getFaces()[0].Length; j++)
			{
				int num5 = tool.getFaces()[0][j];
				for (int k = num3; k < num3 + num5; k++)
				{
					int num6 = tool.getIndices()[0][k];
					if (num6 >= tool.getVertexAttr()[0].Length / 3)
					{
						num4 = 1;
						if (num != 0)
						{
							this.est.info("face index out of range! faceIdx: " + j + ", index: " + num6);
						}
					}
				}
				num3 += num5;
			}
			return num4 == 0;
		}
		/// <summary>
		/// Adds an empty hole array only when faces has two slots; an existing third slot is left
		/// as it is, even when null.
		/// </summary>
		public virtual void createHoleArray()
		{
			if (this.faces.Length < 3)
			{
				this.faces = new int[][]
				{
					this.faces[0],
					this.faces[1],
					new int[0]
				};
			}
		}
		public virtual bool getIsClosedPolygon()
		{
			return this.g.getIsClosedPolygon();
		}
		public float[] getNormals()
		{
			return this.g.getNormals();
		}
		/// <summary>
		/// The refresh lets est see the changed closed state.
		/// </summary>
		public virtual void setIsClosedPolygon(bool isClosedPolygon)
		{
			int num = isClosedPolygon ? 1 : 0;
			this.g.setIsClosedPolygon(num != 0);
			this.refresh();
		}
		public virtual void update()
		{
			this.refresh();
		}
		public void disposeMaterials()
		{
		}
		public virtual IC3DSuperGeometryContainer getGeometryContainer()
		{
			return this;
		}
		/// <summary>
		/// Dumps face counts, material run starts with texture paths, vertex and uv indices, then
		/// positions as triples and uvs as pairs.
		/// </summary>
		public virtual string toDBGString()
		{
			string text = this.getClass().getName() + "(" + java.lang.System.identityHashCode(this) + ") {\n";
			int[] array = this.faces[0];
			text = text + "  face counts [ " + array.Length + " ]:  ";
			text += array[0];
			for (int i = 1; i < array.Length; i++)
			{
				text = text + ", " + array[i];
			}
			text += "\n\n";
			if (this.faces.Length > 1)
			{
				int[] array2 = this.faces[1];
				text = text + "  materials [ " + array2.Length + ":=" + this.materials.Length + " ]:\n";
				for (int j = 0; j < array2.Length; j++)
				{
					text = text + "    " + array2[j] + " := " + this.materials[j].getWSTexturePath() + "\n";
				}
				text += "\n";
			}
			int[] array3 = this.indices[0];
			if (array3.Length > 0)
			{
				text = text + "  vertex indices [ " + array3.Length + " ]:  " + array3[0];
				for (int k = 1; k < array3.Length; k++)
				{
					text = text + ", " + array3[k];
				}
				text += "\n\n";
			}
			if (this.indices.Length > 1)
			{
				int[] array4 = this.indices[1];
				text = text + "      uv indices [ " + array4.Length + " ]:  " + array4[0];
				for (int l = 1; l < array4.Length; l++)
				{
					text = text + ", " + array4[l];
				}
				text += "\n\n";
			}
			float[] array5 = this.vertexAttr[0];
			text = text + "  vertices [ " + array5.Length + " ]:\n";
			for (int m = 0; m < array5.Length / 3; m++)
			{
				text = string.Concat(new object[]
				{
					text,
					"    ( ",
					java.lang.Float.toString(array5[3 * m]),
					", ",
					java.lang.Float.toString(array5[3 * m + 1]),
					", ",
					java.lang.Float.toString(array5[3 * m + 2]),
					" )\n"
				});
			}
			if (this.vertexAttr.Length > 1)
			{
				text += "\n";
				float[] array6 = this.vertexAttr[1];
				text = text + "  UVs [ " + array6.Length + " ]:\n";
				for (int n = 0; n < array6.Length / 2; n++)
				{
					text = text + "    ( " + java.lang.Float.toString(array6[2 * n]) + ", " + java.lang.Float.toString(array6[2 * n + 1]) + " )\n";
				}
			}
			return text + "}\n";
		}
		public override int[] getVertexCounts()
		{
			return this.getFaces()[0];
		}
		public override float[] getVertices()
		{
			return this.getVertexAttr()[0];
		}
		public override bool isClosedPolygon()
		{
			return this.g.getIsClosedPolygon();
		}
		public override int[] getVertexIndices()
		{
			return this.getIndices()[0];
		}
		public override int[] getHoles()
		{
			return (!this.hasHoles()) ? null : this.getFaces()[2];
		}
		public override ShapeBufferWrapper getInitialShapeBuffer()
		{
			return this.shapeBuffer;
		}
		/// <summary>
		/// On GeodatabaseException the passed buffer is returned unchanged and the exception is not
		/// passed on.
		/// </summary>
		public override ShapeBufferWrapper fillMultipatchShapeBuffer(ShapeBufferWrapper buffer, bool cropTextures)
		{
			int num = cropTextures ? 1 : 0;
			ShapeBufferWrapper result;
			try
			{
				result = MultipatchUtilities.toMultipatch(this, buffer, num != 0);
			}
			catch (GeodatabaseException)
			{
				result = buffer;
			}
			return result;
		}
		public virtual void updateVertices(float[] vertices, int offset)
		{
			this.g.updateVertices(vertices, offset);
		}
		public virtual Matrix4x4f getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
		{
			return this.g.getBasisTransformation(mode);
		}
		public virtual C3DBoundingBox getBoundingBox()
		{
			return this.g.getBoundingBox();
		}
		/// <summary>
		/// Matches by material id. When none matches and add is true, it appends a simple material
		/// named after the id and mm itself, so materials and mpMaterials keep the same length and
		/// the returned index fits both; otherwise it returns -1.
		/// </summary>
		public override int getMultipatchMaterialIndex(MultipatchMaterial mm, bool add)
		{
			int num = add ? 1 : 0;
			this.getMultipatchMaterials();
			for (int i = 0; i < this.mpMaterials.Length; i++)
			{
				if (this.mpMaterials[i].getId() == mm.getId())
				{
					return i;
				}
			}
			if (num != 0)
			{
				this.materials = (IC3DMaterial[])ArrayUtilities.append(this.materials, new C3DMaterialUtilities.C3DSimpleMaterial(Convert.ToString(mm.getId())));
				this.mpMaterials = (MultipatchMaterial[])ArrayUtilities.append(this.mpMaterials, mm);
				return this.mpMaterials.Length - 1;
			}
			return -1;
		}
		public override int[] getSelectedVertexIndices()
		{
			return this.vertSel;
		}
		public override int[] getSelectedEdgeIndices()
		{
			return this.edgeSel;
		}
		public override int[] getSelectedFaceIndices()
		{
			return this.faceSel;
		}
		/// <summary>
		/// Maps each face through getFaceToMaterialIdx to its run, then to that run's multipatch
		/// material id.
		/// </summary>
		public override long[] getFaceToMaterialId()
		{
			MultipatchMaterial[] multipatchMaterials = this.getMultipatchMaterials();
			int[] faceToMaterialIdx = this.getFaceToMaterialIdx();
			long[] array = new long[faceToMaterialIdx.Length];
			for (int i = 0; i < faceToMaterialIdx.Length; i++)
			{
				array[i] = multipatchMaterials[faceToMaterialIdx[i]].getId();
			}
			return array;
		}
		/// <summary>
		/// Flattens the two vertex indices of each edge of the face, so a triangle gives six
		/// entries.
		/// </summary>
		public override int[] getEdges(int faceIndex)
		{
			C3DBufferGeometry.Face face = this.getFace(faceIndex);
			int edgeCount = face.getEdgeCount();
			int[] array = new int[edgeCount * 2];
			int num = 0;
			for (int i = 0; i < edgeCount; i++)
			{
				C3DBufferGeometry.Edge edge = face.getEdge(i);
				array[num++] = edge.getVertexIndex(0);
				array[num++] = edge.getVertexIndex(1);
			}
			return array;
		}
		public virtual bool getRayIntersectionComponent(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
		{
			return this.g.getRayIntersection(matrix, mode, rayOrig, rayDir, result);
		}
		public virtual void setName(string name)
		{
			this.name = name;
		}
		/// <summary>
		/// A disabled shape's text starts with "//".
		/// </summary>
		public override string toString()
		{
			return ((!this.enabled) ? "//" : "") + "'" + this.getName() + "',id:" + this.nativeHandle + ((this.sourceFace != null) ? ("',sourceFace:" + this.sourceFace) : "") + ",#faces:" + this.getFaceCount() + ",#vertices:" + this.getVertexCount() + ",textures" + TextUtilities.toString("{", ",", "}", this.getMaterials(), 0);
		}
		public override float[][] getTriangles(bool normals, bool uvs)
		{
			int num = normals ? 1 : 0;
			int num2 = uvs ? 1 : 0;
			return this.g.getTriangles(num != 0, num2 != 0);
		}
		/// <summary>
		/// Faces without reports get one shared empty map instead of null.
		/// </summary>
		public virtual Map getReports(int face)
		{
			Map map = (Map)this.face2reports.get(face);
			return (map != null) ? map : ToolShape.NO_REPORTS;
		}
		/// <summary>
		/// Identity rests on the native handle: equal handles make equal shapes, and the hash is
		/// the handle narrowed to int.
		/// </summary>
		public override int hashCode()
		{
			return (int)this.nativeHandle;
		}
		public override bool equals(object obj)
		{
			return obj is ToolShape && ((ToolShape)obj).nativeHandle == this.nativeHandle;
		}
		private ShapeBufferWrapper shapeBuffer;
		/// <summary>
		/// Child shape per face index, filled by setFaceToMeshPost and taken out of the scene by
		/// dispose.
		/// </summary>
		private SortedIntMap face2shape;
		/// <summary>
		/// Report maps per face index, replaced as a whole by setFaceToMeshPost.
		/// </summary>
		private SortedIntMap face2reports;
		private bool disposed;
		private bool hasPRTMaterial;
		private C3DBufferGeometry.Face sourceFace;
		/// <summary>
		/// Selected vertex, edge and face indices; NONE means nothing is selected, and set resets
		/// them when sizes change.
		/// </summary>
		private int[] vertSel;
		private int[] edgeSel;
		private int[] faceSel;
		private static readonly int[] NONE = new int[0];
		/// <summary>
		/// NO_MAT replaces a null materials argument in set before it is padded to the run count.
		/// </summary>
		private static readonly IC3DMaterial[] NO_MAT = new IC3DMaterial[0];
		private static readonly Map NO_REPORTS = new HashMap();
	}
}
