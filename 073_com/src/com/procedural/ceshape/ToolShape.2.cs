using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

using com.esri.tool;
using com.esri.tool.@internal;
using com.esri.filegdb;
using com.procedural.cemodel;
using org.renleza.lib3d2;
using org.renleza.lib3d2.trans;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;

namespace com.procedural.ceshape
{
    [Implements(new string[] {"com.procedural.cemodel.IShape", "org.renleza.lib3d2.IC3DDisposable", "com.esri.filegdb.IGeometryAcceess"})]
    [Modifiers(Modifiers.Super, true)]
    internal class ToolShape : Shape, IShape, org.renleza.lib3d2.buffers.IC3DBufferObject, org.renleza.lib3d2.IC3DIntersectableObject, org.renleza.lib3d2.IC3DObject, org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer, org.renleza.lib3d2.IC3DMutableObject, org.renleza.lib3d2.IC3DVertexProvider, org.renleza.lib3d2.trans.IC3DBasisProvider, org.renleza.lib3d2.buffers.IC3DGeometryContainer, org.renleza.lib3d2.IC3DDisposable, IGeometryAcceess
    {
        [Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
        private static int[] NONE;
        [Signature("Lcom/esri/tool/internal/IObjectListener<Lcom/procedural/cemodel/IShape;>;")]
        public static IObjectListener listener;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private C3DBufferGeometry g;
        private string name;
        private float[][] vertexAttr;
        private int[][] indices;
        private int[][] faces;
        private IC3DMaterial[] materials;
        private MultipatchMaterial[] mpMaterials;
        private ShapeBufferWrapper shapeBuffer;
        private int[] vertSel;
        private int[] edgeSel;
        private int[] faceSel;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private Editor3DState est;
        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private long nativeHandle;
        private bool enabled;
        [Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
        private static IC3DMaterial[] NO_MAT;

        [LineNumberTable(new byte[] {
            159, 29, 162, 104
        })]
        public virtual void setShapeBuffer(ShapeBufferWrapper buffer)
        {
            shapeBuffer = buffer;
        }

        [LineNumberTable(355)]
        public virtual long getNativeHandle()
        {
            return nativeHandle;
        }

        [LineNumberTable(206)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Face getFace(int faceIdx)
        {
            return g.getFace(faceIdx);
        }

        [LineNumberTable(538)]
        public virtual bool isEnabled()
        {
            return enabled;
        }

        [LineNumberTable(new byte[] {
            159, 14, 98, 104, 104, 104, 105
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void setSelected(int[] faceSel, int[] edgeSel, int[] vertSel)
        {
            this.faceSel = faceSel;
            this.edgeSel = edgeSel;
            this.vertSel = vertSel;
            refresh();
        }

        [LineNumberTable(98)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int getFaceCount()
        {
            return g.getFaceCount();
        }

        [LineNumberTable(new byte[] {
            159, 128, 66, 223, 76
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices, float[] texcoords, IC3DMaterial material)
        : this(est, nativeHandle, name, new float[][]
        {
            vertices,
            texcoords
        }, new int[][]
        {
            ArrayUtilities.countUp(vertices.Length / 3),
            ArrayUtilities.countUp(vertices.Length / 3)
        }, new int[][]
        {
            new int[]{ vertices.Length / 3 },
            new int[]{ 0 }
        }, new IC3DMaterial[] {material})
        {
        }

        // One face covering all the vertices. holes is null, so hasHoles reports false.
        [LineNumberTable(new byte[] {
            159, 127, 162, 159, 8
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices)
        : this(est, nativeHandle, name, vertices, ArrayUtilities.countUp(vertices.Length / 3), new int[]
        {
            vertices.Length / 3
        }, null)
        {
        }

        // The single material starts at face 0, because new int[1] is {0}.
        [LineNumberTable(new byte[] {
            159, 125, 66, 159, 46
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolShape(Editor3DState est, long nativeHandle, string name, float[] vertices, int[] indices, int[] counts, int[] holes)
        : this(est, nativeHandle, name, new float[][]
        {
            vertices
        }, new int[][]
        {
            indices
        }, new int[][]
        {
            counts,
            new int[1],
            holes
        }, new IC3DMaterial[]
        {
            MultipatchMaterial.ga
        })
        {
        }

        [LineNumberTable(new byte[] {
            159, 123, 66, 233, 35, 108, 108, 236, 92, 104, 104, 127, 23, 109, 105, 105,
            105, 105, 103, 117
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolShape(Editor3DState ppcb, long nativeHandle, string name, float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials)
        {
            // The selections start out as the shared empty array, so the getters never return null
            // before setSelected is called.
            vertSel = NONE;
            edgeSel = NONE;
            faceSel = NONE;
            est = ppcb;
            this.nativeHandle = nativeHandle;
            // When no name is given, a placeholder name is built from the handle in hexadecimal.
            // For example, handle 255 gives "<shape_ff>".
            this.name = ((name != null) ? name : ("<shape_" + Convert.ToString(nativeHandle, 16) + ">"));
            // The geometry is created before the data fields are set, and the data is only read
            // when refresh runs at the end.
            g = new C3DBufferGeometry(this);
            this.vertexAttr = vertexAttr;
            this.indices = indices;
            this.faces = faces;
            this.materials = materials;
            // The listener is told about the shape only once it is fully set up and refreshed.
            refresh();
            if (listener != null)
                listener.alloc(this);
        }

        [Signature("(Lcom/esri/tool/internal/Editor3DState;JLjava/lang/String;Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;)V")]
        [LineNumberTable(new byte[] {
            159, 124, 98, 127, 9
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolShape(Editor3DState est, long nativeHandle, string name, C3DGeometryData data) : this(est, nativeHandle, name, data.getVertexAttr(), data.getIndices(), data.getFaces(), data.getMaterials())
        {
        }

        // Nothing happens if the state does not change, so the listener is only told on a real
        // transition.
        [LineNumberTable(new byte[] {
            159, 10, 129, 67, 106, 104, 106, 150
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void setEnabled(bool enabled)
        {
            int num = enabled ? 1 : 0;
            if (num != (this.enabled ? 1 : 0))
            {
                this.enabled = (num != 0);
                // Only enabling triggers a refresh. Disabling leaves the buffers as they are.
                if (num != 0)
                {
                    refresh();
                }
                if (listener != null)
                {
                    listener.setEnabled(this, num != 0);
                }
            }
        }

        // This only notifies the listener. The geometry and the native handle are not released
        // here.
        [LineNumberTable(new byte[] {
            158, 254, 98, 117
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void dispose()
        {
            if (listener != null)
            {
                listener.dispose(this);
            }
        }

        // Sets untextured data with one material starting at face 0. The null materials become the
        // default material in set.
        [LineNumberTable(new byte[] {
            159, 0, 66, 127, 27
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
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
                new int[1],
                holes
            }, null);
        }

        // mat2face holds the first-face index of each material, one entry per material in mat.
        [LineNumberTable(new byte[] {
            158, 255, 66, 127, 30
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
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

        [LineNumberTable(new byte[] {
            159, 120, 162, 108, 143
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void refresh()
        {
            // The geometry is rebuilt before the editor state is told, so the editor sees the
            // updated geometry.
            g.refresh();
            est.refresh(this);
        }

        [LineNumberTable(124)]
        public virtual float[][] getVertexAttr()
        {
            return vertexAttr;
        }

        [LineNumberTable(new byte[] {
            159, 99, 162, 104, 104, 104, 101, 104, 106, 115, 105, 103, 10, 167, 105, 105
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set(float[][] vertexAttr, int[][] indices, int[][] faces, IC3DMaterial[] materials)
        {
            this.vertexAttr = vertexAttr;
            this.indices = indices;
            this.faces = faces;
            if (materials == null)
            {
                // When materials is null, the shared empty array is used here. With a non-empty
                // faces[1], it is then grown by the copy, so the static array itself is never
                // written to.
                materials = NO_MAT;
            }
            // Each material needs exactly one face-start entry in faces[1]. Arrays.copyOf cuts off
            // extra materials. If there are too few, it pads with nulls, and the loop below
            // replaces those nulls.
            if (materials.Length != faces[1].Length)
            {
                materials = (IC3DMaterial[])java.util.Arrays.copyOf(materials, faces[1].Length);
            }
            // Nulls in a caller's array are also replaced here, and this changes that array in
            // place.
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] == null)
                {
                    materials[i] = MultipatchMaterial.ga;
                }
            }
            // The material arrays are set first and refresh runs last. That way the geometry and
            // editor state rebuild from the complete new data.
            setMaterialsNoRefresh(materials);
            refresh();
        }

        [LineNumberTable(new byte[] {
            159, 78, 66, 99, 104, 104
        })]
        public void setMaterialsNoRefresh(IC3DMaterial[] materials)
        {
            // Clearing the cache makes getMultipatchMaterials build it again from the new
            // materials.
            mpMaterials = null;
            this.materials = materials;
        }

        [LineNumberTable(134)]
        public virtual int[][] getFaces()
        {
            return faces;
        }

        [LineNumberTable(129)]
        public virtual int[][] getIndices()
        {
            return indices;
        }

        [LineNumberTable(159)]
        public override bool hasHoles()
        {
            // Holes exist only when a third row is present and non-empty. A missing row, a null
            // row or an empty row all count as no holes.
            return faces.Length > 2 && faces[2] != null && faces[2].Length != 0;
        }

        [LineNumberTable(new byte[] {
            159, 34, 98, 113, 115, 105, 109, 116, 20, 231, 69
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override MultipatchMaterial[] getMultipatchMaterials()
        {
            // The array is allocated only once, but every call refills every slot by looking up
            // the texture path again. If a path has no known multipatch material, its slot gets
            // DEFAULT.
            if (mpMaterials == null && materials != null)
            {
                mpMaterials = new MultipatchMaterial[materials.Length];
            }
            if (mpMaterials != null)
            {
                for (int i = 0; i < mpMaterials.Length; i++)
                {
                    MultipatchMaterial material = MultipatchUtilities.getMaterial(materials[i].getWSTexturePath());
                    mpMaterials[i] = ((material != null) ? material : MultipatchMaterial.DEFAULT);
                }
            }
            return mpMaterials;
        }

        [LineNumberTable(new byte[] {
            159, 82, 98, 109, 122, 140, 99, 104, 103, 108, 231, 61, 231, 69
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int[] getFaceToMaterialIdx()
        {
            // Each entry of faces[1] is the index of the first face using that material, so
            // starts[k] marks where material k begins. The copy adds one extra slot set to
            // int.MaxValue, so the last real material never ends before the final face.
            int[] result = new int[getFaceCount()];
            int[] starts = java.util.Arrays.copyOf(faces[1], faces[1].Length + 1);
            starts[starts.Length - 1] = int.MaxValue;
            // The counter is kept one ahead of the material it reports; the loop stores material -
            // 1. For faces[1] = {0, 2} and four faces, starts is {0, 2, MaxValue} and the result
            // is {0, 0, 1, 1}.
            int material = 1;
            for (int i = 0; i < result.Length; i++)
            {
                // The counter moves up by at most one step per face. If two materials start at the
                // same face, the later one only takes effect on the following face.
                if (i >= starts[material])
                {
                    // Math.Min keeps the counter at no more than starts.Length, so it cannot run
                    // past the sentinel slot.
                    material = Math.Min(starts.Length, material + 1);
                }
                result[i] = material - 1;
            }
            return result;
        }

        [LineNumberTable(144)]
        public override string getName()
        {
            return name;
        }

        [LineNumberTable(113)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int getVertexCount()
        {
            return g.getVertexCount();
        }

        [LineNumberTable(139)]
        public virtual IC3DMaterial[] getMaterials()
        {
            return materials;
        }

        [Signature("([FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionMode;Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)Z")]
        [LineNumberTable(103)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, java.util.Collection result)
        {
            return g.getIntersection(matrix, mode, result);
        }

        [LineNumberTable(108)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult toAdd)
        {
            return g.getRayIntersection(matrix, mode, rayOrig, rayDir, toAdd);
        }

        [LineNumberTable(new byte[] {
            159, 113, 130, 106, 110
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void copyVertices(float[] vertices, int offset)
        {
            // The target must have room for all x, y, z floats starting at offset.
            float[] array = getVertexAttr()[0];
            ByteCodeHelper.arraycopy_primitive_4(array, 0, vertices, offset, array.Length);
        }

        [LineNumberTable(149)]
        public virtual bool allFacesAreConvex()
        {
            return false;
        }

        [LineNumberTable(154)]
        public override bool hasTextures()
        {
            // Textures need both a UV attribute array and a UV index array, meaning a second row
            // in each.
            return vertexAttr.Length > 1 && indices.Length > 1;
        }

        [LineNumberTable(164)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Components getComponents()
        {
            return g.getComponents();
        }

        [Signature("(Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;)V")]
        [LineNumberTable(new byte[] {
            159, 100, 98, 127, 2
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void set(C3DGeometryData data)
        {
            set(data.getVertexAttr(), data.getIndices(), data.getFaces(), data.getMaterials());
        }

        [LineNumberTable(191)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Edge getEdge(int edgeIdx)
        {
            return g.getEdge(edgeIdx);
        }

        [LineNumberTable(196)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Edge getEdge(int faceIndex, int edgeIndex)
        {
            return g.getEdge(faceIndex, edgeIndex);
        }

        [LineNumberTable(201)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int getEdgeCount()
        {
            return g.getEdgeCount();
        }

        [LineNumberTable(211)]
        public virtual C3DBufferGeometry getGeometry()
        {
            return g;
        }

        [LineNumberTable(216)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Vertex getVertex(int vertexIdx)
        {
            return g.getVertex(vertexIdx);
        }

        [LineNumberTable(new byte[] {
            159, 87, 98, 100, 104, 106, 125
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Vector3Df getVertexPosition(int idx, Vector3Df v)
        {
            if (v == null)
            {
                v = new Vector3Df();
            }
            float[] array = getVertexAttr()[0];
            // The position is read as three floats starting at idx * 3. A caller-supplied vector
            // is reused so no new one is allocated.
            v.set(array[idx * 3], array[idx * 3 + 1], array[idx * 3 + 2]);
            return v;
        }

        [LineNumberTable(new byte[] {
            159, 85, 130, 138, 104, 103, 5, 199
        })]
        public virtual int getMaterialIndex(int faceIndex)
        {
            // This does a linear scan over the start indices in faces[1]. It returns the last
            // material whose start is not above faceIndex. If the first start is above faceIndex,
            // it returns -1. If faces[1] is empty, it also returns -1.
            int[] starts = faces[1];
            for (int i = 0; i < starts.Length; i++)
            {
                if (starts[i] > faceIndex)
                {
                    return i - 1;
                }
            }
            return starts.Length - 1;
        }

        [Signature("(Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;[Lorg/renleza/lib3d2/buffers/IC3DMaterial;)V")]
        [LineNumberTable(new byte[] {
            159, 77, 162, 124
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void set(C3DGeometryData data, IC3DMaterial[] materials)
        {
            set(data.getVertexAttr(), data.getIndices(), data.getFaces(), materials);
        }

        [LineNumberTable(268)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBufferGeometry.Vertex getVertex(int faceIndex, int vertexIndex)
        {
            return g.getVertex(faceIndex, vertexIndex);
        }

        [LineNumberTable(new byte[] {
            159, 74, 97, 67, 131, 99, 111, 46, 167, 141, 127, 34, 163, 100, 100, 148,
            142, 145, 142, 144, 100, 255, 28, 57, 236, 75, 232, 49, 236, 82, 101, 131
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool checkIndexRanges(bool debug)
        {
            // The sum of the per-face vertex counts must equal the number of vertex indices.
            // Otherwise the offset loop below would read past the end of the index array.
            int total = 0;
            for (int i = 0; i < getFaces()[0].Length; i++)
            {
                total += getFaces()[0][i];
            }
            if (total != getIndices()[0].Length)
            {
                if (debug)
                {
                    est.info("number of indices mismatch! nr. face indices: " + total + ", nr. actual indices: " + getIndices()[0].Length);
                }
                return false;
            }
            int offset = 0;
            bool outOfRange = false;
            for (int face = 0; face < getFaces()[0].Length; face++)
            {
                int count = getFaces()[0][face];
                for (int j = offset; j < offset + count; j++)
                {
                    int index = getIndices()[0][j];
                    // Only the upper bound is checked against vertices / 3. Negative indices are
                    // not checked here.
                    if (index >= getVertexAttr()[0].Length / 3)
                    {
                        outOfRange = true;
                        if (debug)
                        {
                            est.info("face index out of range! faceIdx: " + face + ", index: " + index);
                        }
                    }
                }
                offset += count;
            }
            // All faces are scanned before returning, so every out-of-range index gets logged when
            // debug is on.
            if (outOfRange)
            {
                return false;
            }
            return true;
        }

        [LineNumberTable(new byte[] {
            159, 64, 98, 139, 104, 108, 108, 106, 136
        })]
        public virtual void createHoleArray()
        {
            // This brings a two-row faces array up to three rows with an empty hole list. If faces
            // already has three or more rows, it is left unchanged.
            if (faces.Length < 3)
            {
                int[][] withHoles = new int[3][];
                withHoles[0] = faces[0];
                withHoles[1] = faces[1];
                withHoles[2] = new int[0];
                faces = withHoles;
            }
        }

        [LineNumberTable(325)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool getIsClosedPolygon()
        {
            return g.getIsClosedPolygon();
        }

        [LineNumberTable(330)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float[] getNormals()
        {
            return g.getNormals();
        }

        [LineNumberTable(new byte[] {
            159, 59, 161, 67, 109, 105
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void setIsClosedPolygon(bool isClosedPolygon)
        {
            g.setIsClosedPolygon(isClosedPolygon);
            refresh();
        }

        [LineNumberTable(new byte[] {
            159, 57, 98, 105
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void update()
        {
            refresh();
        }

        [LineNumberTable(346)]
        public void disposeMaterials()
        {
        }

        [LineNumberTable(350)]
        public virtual IC3DSuperGeometryContainer getGeometryContainer()
        {
            return this;
        }

        [LineNumberTable(new byte[] {
            159, 53, 162, 159, 28, 106, 127, 14, 122, 104, 63, 5, 135, 156, 110, 138,
            127, 36, 106, 63, 45, 137, 188, 107, 106, 127, 24, 107, 63, 7, 137, 188,
            110, 107, 127, 24, 107, 63, 7, 137, 188, 107, 127, 15, 112, 63, 67, 172,
            110, 124, 107, 127, 15, 109, 63, 43, 201, 156
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string toDBGString()
        {
            string text = java.lang.Object.instancehelper_getClass(this).getName() + "(" + System.Convert.ToString(java.lang.System.identityHashCode(this)) + ") {\n";
            int[] array = faces[0];
            text = text + "  face counts [ " + array.Length + " ]:  ";
            // faces[0][0] is read without checking, so a shape with no faces fails here. The UV
            // dump below reads its first element the same way.
            text += array[0];
            for (int i = 1; i < array.Length; i++)
            {
                text = text + ", " + array[i];
            }
            text += "\n\n";
            if (faces.Length > 1)
            {
                int[] array2 = faces[1];
                text = text + "  materials [ " + array2.Length + ":=" + materials.Length + " ]:\n";
                for (int i = 0; i < array2.Length; i++)
                {
                    // This expects materials to have at least as many entries as faces[1], which
                    // set guarantees.
                    text = text + "    " + Convert.ToString(array2[i]) + " := " + java.lang.String.valueOf((object)materials[i].getWSTexturePath()) + "\n";
                }
                text += "\n";
            }
            int[] array3 = indices[0];
            // The vertex index list is guarded against being empty, unlike the UV list below.
            if (array3.Length > 0)
            {
                text = text + "  vertex indices [ " + array3.Length + " ]:  " + Convert.ToString(array3[0]);
                for (int i = 1; i < array3.Length; i++)
                {
                    text = text + ", " + Convert.ToString(array3[i]);
                }
                text += "\n\n";
            }
            if (indices.Length > 1)
            {
                int[] array4 = indices[1];
                text = text + "      uv indices [ " + array4.Length + " ]:  " + Convert.ToString(array4[0]);
                for (int i = 1; i < array4.Length; i++)
                {
                    text = text + ", " + Convert.ToString(array4[i]);
                }
                text += "\n\n";
            }
            float[] array5 = vertexAttr[0];
            text = text + "  vertices [ " + array5.Length + " ]:\n";
            for (int i = 0; i < array5.Length / 3; i++)
            {
                text = text + "    ( " + java.lang.Float.toString(array5[3 * i]) + ", " + java.lang.Float.toString(array5[3 * i + 1]) + ", " + java.lang.Float.toString(array5[3 * i + 2]) + " )\n";
            }
            if (vertexAttr.Length > 1)
            {
                text += "\n";
                float[] array6 = vertexAttr[1];
                text = text + "  UVs [ " + array6.Length + " ]:\n";
                for (int i = 0; i < array6.Length / 2; i++)
                {
                    text = text + "    ( " + java.lang.Float.toString(array6[2 * i]) + ", " + java.lang.Float.toString(array6[2 * i + 1]) + " )\n";
                }
            }
            string text2 = text + "}\n";
            return text2;
        }

        [LineNumberTable(413)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int[] getVertexCounts()
        {
            return getFaces()[0];
        }

        [LineNumberTable(418)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override float[] getVertices()
        {
            return getVertexAttr()[0];
        }

        [LineNumberTable(423)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool isClosedPolygon()
        {
            return g.getIsClosedPolygon();
        }

        [LineNumberTable(428)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int[] getVertexIndices()
        {
            return getIndices()[0];
        }

        [LineNumberTable(446)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int[] getHoles()
        {
            return !hasHoles() ? null : getFaces()[2];
        }

        [LineNumberTable(451)]
        public override ShapeBufferWrapper getInitialShapeBuffer()
        {
            return shapeBuffer;
        }

        [LineNumberTable(new byte[] {
            159, 27, 98, 126, 98
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ShapeBufferWrapper fillMultipatchShapeBuffer(ShapeBufferWrapper buffer)
        {
            // If a geodatabase conversion error happens, the buffer passed in is returned
            // unchanged instead of passing the exception on.
            ShapeBufferWrapper result;
            try
            {
                result = MultipatchUtilities.toMultipatch(this, buffer);
            }
            catch (GeodatabaseException)
            {
                result = buffer;
            }
            return result;
        }

        [LineNumberTable(new byte[] {
            159, 25, 98, 112
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void updateVertices(float[] vertices, int offset)
        {
            g.updateVertices(vertices, offset);
        }

        [LineNumberTable(474)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Matrix4x4f getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
        {
            return g.getBasisTransformation(mode);
        }

        [LineNumberTable(479)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual C3DBoundingBox getBoundingBox()
        {
            return g.getBoundingBox();
        }

        [LineNumberTable(new byte[] {
            159, 21, 65, 67, 104, 109, 118, 3, 199, 100, 127, 8, 120, 139
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int getMultipatchMaterialIndex(MultipatchMaterial mm, bool add)
        {
            // This call makes sure mpMaterials exists and matches materials before the search. If
            // materials is null, mpMaterials stays null.
            getMultipatchMaterials();
            for (int i = 0; i < mpMaterials.Length; i++)
            {
                // Materials are matched by multipatch id, not by reference.
                if (mpMaterials[i].getId() == mm.getId())
                {
                    return i;
                }
            }
            if (add)
            {
                // The two arrays are appended together so their indices stay in step. The new
                // plain material is named after the multipatch id. This does not touch faces[1],
                // so no face uses the new entry yet.
                materials = (IC3DMaterial[])ArrayUtilities.append(materials, new C3DMaterialUtilities.C3DSimpleMaterial(java.lang.Long.toString(mm.getId())));
                mpMaterials = (MultipatchMaterial[])ArrayUtilities.append(mpMaterials, mm);
                return mpMaterials.Length - 1;
            }
            return -1;
        }

        [LineNumberTable(499)]
        public override int[] getSelectedVertexIndices()
        {
            return vertSel;
        }

        [LineNumberTable(504)]
        public override int[] getSelectedEdgeIndices()
        {
            return edgeSel;
        }

        [LineNumberTable(509)]
        public override int[] getSelectedFaceIndices()
        {
            return faceSel;
        }

        [LineNumberTable(new byte[] {
            159, 12, 98, 104, 104, 105, 104, 46, 135
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override long[] getFaceToMaterialId()
        {
            MultipatchMaterial[] mpMats = getMultipatchMaterials();
            int[] materialIdx = getFaceToMaterialIdx();
            long[] ids = new long[materialIdx.Length];
            for (int i = 0; i < materialIdx.Length; i++)
            {
                // This maps face to material index, then to multipatch id. It assumes faces[1] has
                // no more entries than mpMats.
                ids[i] = mpMats[materialIdx[i]].getId();
            }
            return ids;
        }

        [LineNumberTable(new byte[] {
            159, 7, 162, 105, 104, 106, 99, 105, 107, 112, 240, 61, 233, 69
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int[] getEdges(int faceIndex)
        {
            C3DBufferGeometry.Face face = getFace(faceIndex);
            int edgeCount = face.getEdgeCount();
            int[] result = new int[edgeCount * 2];
            int pos = 0;
            for (int i = 0; i < edgeCount; i++)
            {
                C3DBufferGeometry.Edge edge = face.getEdge(i);
                result[pos++] = edge.getVertexIndex(0);
                result[pos++] = edge.getVertexIndex(1);
            }
            return result;
        }

        [LineNumberTable(559)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool getRayIntersectionComponent(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
        {
            return g.getRayIntersection(matrix, mode, rayOrig, rayDir, result);
        }

        [LineNumberTable(new byte[] { 159, 1, 66, 104 })]
        public virtual void setName(string name)
        {
            this.name = name;
        }

        [LineNumberTable(new byte[] { 158, 253, 130, 127, 11, 159, 12, 118, 127, 6, 248, 59 })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string toString()
        {
            // A disabled shape is shown with a leading "//".
            return new java.lang.StringBuilder().append(enabled ? "" : "//").append("'").append(getName()).append("',id:").append(nativeHandle).append(",#faces:").append(getFaceCount()).append(",#vertices:").append(getVertexCount()).append(",textures").append(org.renleza.util.TextUtilities.toString("{", ",", "}", getMaterials(), 0)).toString();
        }

        [LineNumberTable(new byte[] {
            158, 250, 65, 69
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override float[][] getTriangles(bool normals, bool uvs)
        {
            int num = normals ? 1 : 0;
            int num2 = uvs ? 1 : 0;
            return g.getTriangles(num != 0, num2 != 0);
        }

        // These shared empty arrays are never written to, so all instances can share them.
        [LineNumberTable(new byte[] { 159, 134, 98, 99, 236, 160, 138 })]
        static ToolShape()
        {
            NONE = new int[0];
            NO_MAT = new IC3DMaterial[0];
        }
    }
}
