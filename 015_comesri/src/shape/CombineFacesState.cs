using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.prt;
using com.esri.tool;

namespace com.esri.shape
{
    /// <summary>
    /// Joins the faces of several shapes into one new shape that takes their place in the scene;
    /// undoing puts the shapes back. Face indices keep their order, shape after shape.
    /// </summary>
    internal sealed class CombineFacesState : AbstractShapeOperationState
    {
        /// <summary>
        /// Corners closer than this are joined into one vertex.
        /// </summary>
        internal const float EPS = 1e-4f;

        private readonly Editor3DState est;
        private readonly List<ToolShape> shapes;
        private readonly Dictionary<ToolShape, int> faceOffsets = new(ReferenceEqualityComparer.Instance);
        internal readonly ToolShape newShape;

        /// <param name="geometry">gives the new shape its name when nameSource is null</param>
        /// <param name="intersect">when given, the shapes' coincident corners become shared vertices</param>
        internal CombineFacesState(Editor3DState est, List<ToolShape> shapes, ToolShape geometry, ToolShape intersect, ToolShape nameSource)
        {
            this.est = est;
            this.shapes = shapes;
            var offsets = Combine(shapes, intersect != null, out C3DGeometryData data);
            for (int i = 0; i < shapes.Count; i++)
                faceOffsets[shapes[i]] = offsets[i];
            newShape = est.CreateShape((nameSource ?? geometry).Name, data);
        }

        internal int GetNewFaceIndex(ToolShape g, int oldIdx)
        {
            return g != null && faceOffsets.TryGetValue(g, out int offset) ? offset + oldIdx : oldIdx;
        }

        /// <summary>
        /// The meshes joined into target's name (the other two arguments as for the state: a
        /// geometry for the name when target has none, and whether to join coincident corners).
        /// </summary>
        internal static MeshWrapper CombineFaces(List<MeshWrapper> meshes, IC3DGeometryContainer geometry,
            IC3DGeometryContainer intersect, MeshWrapper target)
        {
            Combine(meshes, intersect != null, out C3DGeometryData data);
            return new MeshWrapper(data) { name = target?.Name ?? geometry?.Name };
        }

        /// <summary>
        /// The face offset of each container in the joined data.
        /// </summary>
        private static int[] Combine<T>(IList<T> containers, bool joinCorners, out C3DGeometryData data) where T : IC3DGeometryContainer
        {
            bool textured = false;
            foreach (T c in containers)
                textured |= c.HasTextures;
            var positions = new FloatList();
            var texcoords = new FloatList();
            var indices = new IntList();
            var texIndices = new IntList();
            var counts = new IntList();
            var materialStarts = new IntList();
            var materials = new List<C3DMaterial>();
            var holes = new C3DGeometryContainerUtils.HoleHelper();
            bool anyHoles = false;
            int faceOffset = 0;
            var offsets = new int[containers.Count];
            for (int s = 0; s < containers.Count; s++)
            {
                T c = containers[s];
                offsets[s] = faceOffset;
                int vertexOffset = positions.Count / 3, texOffset = texcoords.Count / 2;
                positions.AddRange(c.VertexAttr[0]);
                int[] cornerIndices = c.Indices[0];
                foreach (int i in cornerIndices)
                    indices.Add(i + vertexOffset);
                if (textured)
                {
                    if (c.HasTextures)
                    {
                        texcoords.AddRange(c.VertexAttr[1]);
                        foreach (int i in c.Indices[1])
                            texIndices.Add(i + texOffset);
                    }
                    else
                    {
                        texcoords.Add(0f);
                        texcoords.Add(0f);
                        foreach (int _ in cornerIndices)
                            texIndices.Add(texOffset);
                    }
                }
                int[] faceCounts = c.Faces[0];
                int[] starts = c.Faces.Length > 1 ? c.Faces[1] : null;
                for (int f = 0; f < faceCounts.Length; f++)
                {
                    counts.Add(faceCounts[f]);
                    int m = starts != null ? C3DMaterial.GetMaterialIndex(starts, f) : -1;
                    C3DMaterial material = m >= 0 && c.Materials != null && m < c.Materials.Length ? c.Materials[m] : null;
                    if (materials.Count == 0 || !ReferenceEquals(materials[^1], material))
                    {
                        materials.Add(material);
                        materialStarts.Add(faceOffset + f);
                    }
                }
                if (c.HasHoles)
                {
                    anyHoles = true;
                    var own = new C3DGeometryContainerUtils.HoleHelper(c.Faces[2]);
                    for (int f = 0; f < faceCounts.Length; f++)
                        if (own.IsOuter(f))
                            foreach (int h in own.GetHoles(f))
                                holes.SetHoleRelation(f + faceOffset, h + faceOffset, own.IsFilledHole(h));
                }
                faceOffset += faceCounts.Length;
            }
            float[] joinedPositions = positions.ToArray();
            int[] joinedIndices = indices.ToArray();
            if (joinCorners)
                joinedPositions = JoinCorners(joinedPositions, joinedIndices);
            // Shapes without materials give a shape without them.
            bool anyMaterial = materials.Exists(m => m != null);
            data = new C3DGeometryData(joinedPositions, textured ? texcoords.ToArray() : null, joinedIndices,
                textured ? texIndices.ToArray() : null, counts.ToArray(), anyHoles ? holes.CreateArray() : null,
                anyMaterial ? materialStarts.ToArray() : null, anyMaterial ? materials.ToArray() : null, false);
            return offsets;
        }

        /// <summary>
        /// Points the corners at the first vertex within EPS of theirs and drops the vertices no
        /// corner uses any more; indices are rewritten in place.
        /// </summary>
        private static float[] JoinCorners(float[] positions, int[] indices)
        {
            int n = positions.Length / 3;
            var cells = new Dictionary<(long, long, long), List<int>>();
            var target = new int[n];
            for (int v = 0; v < n; v++)
            {
                float x = positions[3 * v], y = positions[3 * v + 1], z = positions[3 * v + 2];
                var cell = ((long)Math.Floor(x / EPS), (long)Math.Floor(y / EPS), (long)Math.Floor(z / EPS));
                target[v] = v;
                for (long dx = -1; dx <= 1 && target[v] == v; dx++)
                    for (long dy = -1; dy <= 1 && target[v] == v; dy++)
                        for (long dz = -1; dz <= 1 && target[v] == v; dz++)
                            if (cells.TryGetValue((cell.Item1 + dx, cell.Item2 + dy, cell.Item3 + dz), out List<int> near))
                                foreach (int w in near)
                                    if (Math.Abs(positions[3 * w] - x) <= EPS && Math.Abs(positions[3 * w + 1] - y) <= EPS && Math.Abs(positions[3 * w + 2] - z) <= EPS)
                                    {
                                        target[v] = w;
                                        break;
                                    }
                if (target[v] == v)
                {
                    if (!cells.TryGetValue(cell, out List<int> list))
                        cells[cell] = list = new List<int>();
                    list.Add(v);
                }
            }
            var newIndex = new int[n];
            var kept = new FloatList();
            for (int v = 0; v < n; v++)
            {
                if (target[v] != v)
                    continue;
                newIndex[v] = kept.Count / 3;
                kept.Add(positions[3 * v]);
                kept.Add(positions[3 * v + 1]);
                kept.Add(positions[3 * v + 2]);
            }
            for (int i = 0; i < indices.Length; i++)
                indices[i] = newIndex[target[indices[i]]];
            return kept.ToArray();
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            est.ModifyScene(new[] { newShape }, shapes, false);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            est.ModifyScene(shapes, new[] { newShape }, false);
            return this;
        }
    }
}
