/*
 * Marks one face of a shape as a hole inside another face, filled or not, as an undoable
 * operation. The constructor snapshots the shape's hole array and computes the new array with the
 * relation added. On the first do, if the shape has texcoords, the hole gets new texcoords
 * interpolated from the outer face and takes the outer face's material. Every do writes the new
 * hole array and every undo writes the snapshot; both refresh the geometry.
 */
using System.Runtime.CompilerServices;
using java.util;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.collections;
using com.procedural.cemodel;

namespace com.procedural.ceshape
{
    internal class SetHoleState : IShapeOperationState
    {
        /// <summary>
        /// Copy of faces()[2] taken at construction, or null when the shape had none; undo writes a
        /// fresh copy of it back.
        /// </summary>
        internal int[] oldHoleData;
        internal int[] newHoleData;
        internal IShape geometry;
        /// <summary>
        /// Doubles as a first-run flag; doInternal clears it, so later redos skip the texcoord
        /// work.
        /// </summary>
        internal C3DBufferGeometry.Face outerFace;
        internal C3DBufferGeometry.Face holeFace;
        [MethodImpl(MethodImplOptions.NoInlining)]public SetHoleState(IShape geometry, int outerFace, int holeFace, bool fillHole)
        {
	        this.geometry = geometry;
	        this.outerFace = geometry.getFace(outerFace);
	        this.holeFace = geometry.getFace(holeFace);
	        // Called before the hole data is read.
	        geometry.createHoleArray();
	        oldHoleData = geometry.getFaces().Length < 3 || geometry.getFaces()[2]==null ? null : Arrays.copyOf(geometry.getFaces()[2],geometry.getFaces()[2].Length);
	        IC3DGeometryContainerUtils.HoleHelper newHelper = new IC3DGeometryContainerUtils.HoleHelper(oldHoleData);
	        newHelper.setHoleRelation(outerFace, holeFace, fillHole);
	        newHoleData = newHelper.createArray();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]protected internal override IShapeOperationState doInternal()
        {
            if (this.outerFace != null)
            {
    	        float[][] vertexAttr=geometry.getVertexAttr();
    	        int[][] indices = geometry.getIndices();
    	        IC3DMaterial[] materials=geometry.getMaterials();
    	        
    	        if(vertexAttr.Length>1) //check for texcoords
    	        {						
        	        float[] texcoordStream = vertexAttr[1];
        	        int[] texcoordIndexStream = indices[1];
        	        // One new texcoord pair per hole vertex, appended after the existing pairs.
        	        int additionalTexCoordCount=holeFace.getVertexCount();
        	        int newLength=texcoordStream.Length;			
        	        texcoordStream=Arrays.copyOf(texcoordStream, texcoordStream.Length + additionalTexCoordCount*2);
        	        for(int i=0; i<additionalTexCoordCount; ++i)
        	        {
	        	        //previously inner faces did not have any vertices exclusive to the inner face
	        	        texcoordIndexStream[holeFace.getFirstEdgeIndex()+i]=(int)(newLength/2);
	        	        C3DBufferGeometry.Vertex v=holeFace.getVertex(i);
	        	        // Each hole vertex is mapped through the outer face's texture mapping, so
	        	        // the hole keeps that face's texture placement.
	        	        Vector3Df uvPoint=outerFace.interpolateTexcoord(v.getPosition(null));
	        	        texcoordStream[newLength++]=uvPoint.c[0];
	        	        texcoordStream[newLength++]=uvPoint.c[1];
        	        }
        	        vertexAttr[1] = texcoordStream;
                    // The hole face's material slot is given the outer face's material.
                    materials[geometry.getMaterialIndex(holeFace.getIndex())] = materials[geometry.getMaterialIndex(outerFace.getIndex())];
    	        }
    	        outerFace = null;
    	        holeFace = null;
            }
            // A fresh copy is stored each time so that the shape never holds newHoleData itself.
            geometry.getFaces()[2] = Arrays.copyOf(newHoleData,newHoleData.Length);//needs copying because backup cannot be modified
            geometry.refresh();
	        return this;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]protected internal override IShapeOperationState undoInternal()
        {
           geometry.getFaces()[2] = oldHoleData == null ? null : Arrays.copyOf(oldHoleData, oldHoleData.Length);
           geometry.refresh();
	       return this;
        }
    }
}
