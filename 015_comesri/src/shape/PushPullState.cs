extern alias comlib;

using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;
using ComPushPullState = comlib::com.procedural.ceshape.PushPullState;

namespace com.esri.shape
{
    /// <summary>
    /// A push/pull of a face, an edge or a vertex of a shape as the handle drives it. The push/pull
    /// is com's (073): it runs on a copy of the shape (<see cref="ComShapes"/>), Do gives the shape
    /// its result and Undo the geometry the shape had when the state was made.
    /// </summary>
    internal sealed class PushPullState : AbstractShapeOperationState
    {
        /// <summary>
        /// The faces on each edge of a shape, taken once when the drag starts.
        /// </summary>
        internal sealed class Connectivity
        {
            internal readonly ComPushPullState.Connectivity connectivity;

            internal Connectivity(C3DBufferGeometry.GeometryComponents components)
            {
                connectivity = new ComPushPullState.Connectivity(ComShapes.Copy(components.Vertices[0].Container).getComponents());
            }
        }

        /// <summary>
        /// A side face that an extrusion adds, as it starts (of zero area).
        /// </summary>
        internal sealed class NewFaceDesc
        {
            private readonly ComPushPullState.NewFaceDesc desc;

            internal NewFaceDesc(ComPushPullState.NewFaceDesc desc) => this.desc = desc;

            internal bool Equals(NewFaceDesc o, float eps) => desc.equals(o.desc, eps);
        }

        private readonly ToolShape shape;
        private readonly C3DGeometryData start;
        private readonly comlib::com.procedural.ceshape.ToolShape copy;
        private readonly ComPushPullState state;

        internal PushPullState(Editor3DState est, ToolShape shape, ComPushPullState.ObjectType type, int objectIdx, float treshholdDegree,
            bool shouldForceFaces, ComPushPullState.ObjectType filterObjectType, int filterObjectIdx, IntList selectedFaces, int snapIdx,
            bool addCollinear, bool onlyCalcPlanes, Connectivity initialConnectivity)
        {
            this.shape = shape;
            start = new C3DGeometryData(shape, true);
            copy = ComShapes.Copy(shape);
            state = new ComPushPullState(ComShapes.Editor, copy, type, objectIdx, treshholdDegree, shouldForceFaces, filterObjectType,
                filterObjectIdx, new IntList(selectedFaces.ToArray()), snapIdx, false, addCollinear,
                onlyCalcPlanes, initialConnectivity?.connectivity);
        }

        /// <summary>
        /// The index the pushed object has in the pushed shape.
        /// </summary>
        internal int RemappedIndex => state.getRemappedIndex();

        /// <summary>
        /// A free face (no neighbour on any edge) keeps its start as a reversed base face, so
        /// pulling a polygon makes a closed solid.
        /// </summary>
        internal bool ReverseInitialFaces
        {
            set => state.setReverseInitialFaces(value);
        }

        /// <summary>
        /// Pushes by the displacement from the start; no displacement leaves the shape as it was.
        /// </summary>
        internal void Extrude(Vector3Df displacement)
        {
            if (displacement.Length != 0)
                state.extrude(new comlib::org.renleza.math.Vector3Df(displacement.c));
        }

        /// <summary>
        /// The side faces the extrusion adds, as they stand at the start.
        /// </summary>
        internal List<NewFaceDesc> NewZeroFaces
        {
            get
            {
                var result = new List<NewFaceDesc>();
                for (int i = 0; state.getNewZeroFaces() != null && i < state.getNewZeroFaces().size(); i++)
                    result.Add(new NewFaceDesc((ComPushPullState.NewFaceDesc)state.getNewZeroFaces().get(i)));
                return result;
            }
        }

        /// <summary>
        /// The planes of the added side faces by their face index.
        /// </summary>
        internal SortedIntMap<Plane3D> InitialNewFacePlane
        {
            get
            {
                var result = new SortedIntMap<Plane3D>();
                comlib::org.renleza.collections.SortedIntMap planes = state.getInitialNewFacePlane();
                for (int i = 0; planes != null && i < planes.keySet().Length; i++)
                {
                    var plane = (comlib::com.procedural.ceshape.Planef)planes.get(planes.keySet()[i]);
                    result[planes.keySet()[i]] = new Plane3D(new Vector3Df(plane.normal.c), plane.d);
                }
                return result;
            }
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            state.dodo();
            ComShapes.Set(shape, copy);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            shape.Set(start, true);
            return this;
        }
    }
}
