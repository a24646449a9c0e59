/*
 * Splits multi-face shapes in the scene into separate shapes as one undoable operation. The
 * constructor takes whole shapes or single faces, records which face indices were picked per
 * shape, and queues each owning shape that has more than one face. On the first do, separateFaces
 * runs once per queued shape. With no face picks it makes one new shape per outer face, keeping
 * that face's holes. With face picks it makes two shapes, one for the picked faces and one for the
 * rest. Later do calls re-add the stored new shapes, and undo swaps the originals back in.
 */
using System;
using System.Collections.Generic;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using System.Runtime.CompilerServices;

namespace com.procedural.ceshape
{
    internal class SeparateFacesState : IShapeOperationState
    {
        /// <summary>
        /// Shapes to split, each listed once and each with more than one face; doInternal removes
        /// these from the scene.
        /// </summary>
        internal List/*<IShape>*/ sourceShapes = new LinkedList/*<IShape>*/();
        /// <summary>
        /// Filled by the first doInternal call; while it is empty, doInternal still has to compute
        /// the split, and once filled a redo just re-adds these shapes.
        /// </summary>
        internal Set/*<IShape>*/ newShapes = new IdentityHashSet/*<IShape>*/();
        /// <summary>
        /// The shapes that get selected after doInternal: every per-face shape in the full split,
        /// but only the picked-faces part in a partial split.
        /// </summary>
        internal Set/*<IShape>*/ toSelect = new IdentityHashSet/*<IShape>*/();
        /// <summary>
        /// Face indices picked per owning shape, with no duplicates; a shape with no entry is split
        /// into all of its faces.
        /// </summary>
        internal Map/*<IShape,IntList>*/ subFaceSelections = new java.util.IdentityHashMap/*<IShape,IntList>*/();
        private Editor3DState est;
        internal bool setSelection = true;
        
        /// <summary>
        /// Walks the picked objects once. A face adds its index to its owner's list and then stands
        /// for that owner. The owner is queued only if it has more than one face, so a face of a
        /// single-face shape is still recorded but never acted on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]public SeparateFacesState(Editor3DState est, java.lang.Iterable/*<*>*/ objects, bool setSelection)
        {
            this.est = est;
            this.setSelection = setSelection;
            Iterator it=objects.iterator();
	        while (it.hasNext())
	        {
    	        object sel=it.next();
    	        IShape shape=null;
    	        if(sel is IShape)
    	        {
        	        shape=(IShape)sel;
    	        }
    	        else 
    	        {
        	        if(sel is C3DBufferGeometry.Face) 
        	        {			
            	        C3DBufferGeometry.Face face = (C3DBufferGeometry.Face)sel;
            	        shape=(IShape)face.getSuperObject();
            	        if(!subFaceSelections.containsKey(shape))
                	        subFaceSelections.put(shape, new IntList());
            	        if(!((IntList)subFaceSelections.@get(shape)).contains(face.getIndex()))
                	        ((IntList)subFaceSelections.@get(shape)).@add(face.getIndex());                        
    	        }
    	        }
    	        if(shape!=null && shape.getFaceCount()>1 && !sourceShapes.contains(shape))
    	        {
        	        sourceShapes.@add(shape);
        	        continue;
    	        }			
	        }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]public virtual bool canExecute()
        {
            // Nothing can be split unless at least one shape had more than one face.
            return !sourceShapes.isEmpty();
        }
        
        /// <summary>
        /// Builds the new shapes from one source shape and adds each to the scene, to newShapes and
        /// possibly to toSelect; a null or empty subFaceSelection means the full split.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]internal static void separateFaces(Editor3DState est, IShape shape, Set/*<IShape>*/ newShapes, Set/*<IShape>*/ toSelect, IntList subFaceSelection)
        {
	        float[][] vertexAttr=shape.getVertexAttr();
	        int[][] indices = shape.getIndices();
	        float[] positions=vertexAttr[0];
			int[] positionIndices=shape.getIndices()[0];
	        int[] facePositionCounts=shape.getFaces()[0];
            float[] texcoords= vertexAttr.Length > 1 ? vertexAttr[1] : null;
            int[] texcoordIndices = indices.Length > 1 ? indices[1] : null;
	        IC3DMaterial[] materials=shape.getMaterials();
	        int[] faceMaterials = shape.getFaces()[1];
	        // Running read position in positionIndices; only the partial split advances it, one
	        // face at a time.
	        int posOffset=0;
	        if(subFaceSelection==null || subFaceSelection.size()==0)
	        {
		        for(int i = 0; i<shape.getFaceCount();++i)
		        {			
			        //we have face i here
			        //skip if it's an inner face of a hole
			        //but only hole face without the need to compute the texture coordinates because we don't show holes anyway
			        IC3DGeometryContainerUtils.HoleHelper holeHelper=!shape.hasHoles() ? null : new IC3DGeometryContainerUtils.HoleHelper(shape.getFaces()[2]);
			        int additionalVertexCount=0;
			        if(holeHelper!=null)
			        {
				        // A hole face is emitted inside its outer face's new shape, so it gets no
				        // shape of its own.
				        if(holeHelper.isInner(i))
				        {
					        continue;
				        }
				        else if(holeHelper.hasHoles(i))
				        {
					        IntList holes=holeHelper.getHoles(i);
					        for(int j=0; j<holes.size(); ++j)
					        {
						        // The hole vertices are counted first, so the position and
						        // texcoord streams can be allocated at their full size.
						        additionalVertexCount+=shape.getFace(holes.@get(j)).getVertexCount();
					        }
				        }
			        }
			
			        C3DBufferGeometry.Face face = shape.getFace(i);
			        // Three floats per vertex; the outer face fills the start and its holes are
			        // appended after it.
			        float[] positionStream = new float[3*(face.getVertexCount()+additionalVertexCount)];
			        face.copyVertices(positionStream, 0);			
			        float[] texcoordStream=null;
			        if(shape.hasTextures())
			        {
				        texcoordStream=new float[2*(face.getVertexCount()+additionalVertexCount)];
				        face.copyTexcoords(texcoordStream, 0);	
			        }
			        // Per-face vertex counts for the new shape, starting with the outer face; each
			        // hole appends its own count.
			        int[] facePositionCount=new int[] {face.getVertexCount()};			
			        IC3DGeometryContainerUtils.HoleHelper newHoleHelper=null;			
			        if(holeHelper!=null && holeHelper.hasHoles(i))
			        {
				        int vertexOffset=face.getVertexCount();
				        newHoleHelper=new IC3DGeometryContainerUtils.HoleHelper();
				        IntList holes=holeHelper.getHoles(i);				
				        for(int j=0; j<holes.size(); ++j)
				        {
					        int holeFaceIndex=holes.@get(j);
					        C3DBufferGeometry.Face holeFace=shape.getFace(holes.@get(j));
					        holeFace.copyVertices(positionStream, vertexOffset*3);
					        if(texcoordStream!=null)
						        holeFace.copyTexcoords(texcoordStream, vertexOffset*2);
					        vertexOffset+=holeFace.getVertexCount();
					        // In the new shape the outer face is face 0 and hole j becomes face
					        // j+1, keeping its filled flag.
					        newHoleHelper.setHoleRelation(0, j+1, holeHelper.isFilledHole(holeFaceIndex));
					        facePositionCount=ArrayUtilities.append(facePositionCount, holeFace.getVertexCount());
				        }			
			        }
			        IC3DMaterial[] faceMaterial=new IC3DMaterial[]{getFaceMaterial(shape, i)};
			        int[] faceMaterialOffsets=new int[]{0};
			        int[][] connectivity=null;
			        // The suffix is the original face index, so names are unique within one source
			        // shape.
			        String newName=shape.getName()+"_"+i;
			        float[][] vertexAttribs=null;
			        int[][] indexAttribs=null;
			        if(shape.hasTextures())
			        {
				        vertexAttribs=new float[][]{positionStream, texcoordStream};
				        // Both attributes use the same countUp index list over the vertex count,
				        // so texcoord k pairs with position k.
				        indexAttribs=new int[][]{ArrayUtilities.countUp(positionStream.Length/3), ArrayUtilities.countUp(positionStream.Length/3)};
				        IC3DMaterial refMaterial=getFaceMaterial(shape, i);
				        int refMatCount=1;
				        if(holeHelper!=null && holeHelper.hasHoles(i))
				        {
					        IntList holes=holeHelper.getHoles(i);
					        for(int j=0; j<holes.size(); ++j)
					        {
						        int holeFaceIdx=holes.@get(j);
						        IC3DMaterial holeFaceMaterial=getFaceMaterial(shape, holeFaceIdx);
						        String texA=holeFaceMaterial.getWSTexturePathShortened();
						        String texB=refMaterial.getWSTexturePathShortened();
						        // A new material run starts when exactly one path is null or both
						        // exist and differ. For example, outer path "a" with hole paths
						        // "a" and then "b" gives offsets {0,2} (faces 0..1 use the outer
						        // material and face 2 uses the hole's). Two null paths count as
						        // equal.
						        if( (texA==null?3:2)!=(texB==null?3:2) || (!(texA==null) && !(texB==null) && !texA.Equals(texB)))
						        {
							        faceMaterialOffsets=ArrayUtilities.append(faceMaterialOffsets, refMatCount);
							        refMaterial=holeFaceMaterial;
							        faceMaterial=(IC3DMaterial[])ArrayUtilities.append((Object[])faceMaterial, refMaterial);
						        }
						        // refMatCount is the new-shape index of the next hole face, which
						        // is where a run would begin.
						        ++refMatCount;
					        }
				        }
			        }
			        // Untextured shapes get only the position stream.
			        if(vertexAttribs==null)
			        {
				        vertexAttribs=new float[][]{positionStream};
				        indexAttribs=new int[][]{ArrayUtilities.countUp(positionStream.Length/3)};
			        }
			        if(newHoleHelper!=null)
			        {
				        connectivity=new int[][]{facePositionCount, faceMaterialOffsets, newHoleHelper.createArray()};
			        }
			        else
			        {
				        connectivity=new int[][]{facePositionCount, faceMaterialOffsets};
			        }
			        IShape newPart=est.newShape(newName, vertexAttribs, indexAttribs, connectivity, faceMaterial);
			        newShapes.@add(newPart);
			        est.modifyScene(Collections.singleton(newPart), null, false);
			        toSelect.@add(newPart);
		        }		
	        }
	        else
	        {
		        // Partial split: index lists, face sizes and material runs are built up in
		        // parallel for the picked part and for the rest.
		        int[] positionOfSelectedFaces=new int[] {};
		        int[] positionALeftOverFaces=new int[] {};
		        int[] texcoordOfSelectedFaces=new int[] {};
		        int[] texcoordOfLeftOverFaces=new int[] {};
		        //connectivity
		        int[] offsetOfSelectedFaces=new int[] {};
		        int[] numPositionOfSelectedFaces=new int[]{};
		        int[] offsetOfLeftOverFaces=new int[] {};
		        int[] numPositionOfLeftOverFaces=new int[]{};
		        
		        // Both parts start with the shape's first material as a placeholder; the first
		        // textured face placed in each part replaces it.
		        IC3DMaterial[] materialOfSelectedFaces=new IC3DMaterial[]{materials[0]};
		        IC3DMaterial[] materialOfLeftOverFaces=new IC3DMaterial[]{materials[0]};
		        int[] materialOffsetsOfSelectedfaces=new int[]{0};
		        int[] materialOffsetsOfLeftOverFaces=new int[]{0};
		        
		        //if there are outer faces with hole info, seperated surface should contain the inner faces and the others the corresponding outer faces
		        IC3DGeometryContainerUtils.HoleHelper holeHelper= !shape.hasHoles() ? null : new IC3DGeometryContainerUtils.HoleHelper(shape.getFaces()[2]);

                // Holes of every picked outer face are added to the selection, so a hole stays in
                // the same part as its outer face.
                if (holeHelper != null)
                {
                    IntList addHoles = new IntList();
                    for (int i = 0; i < subFaceSelection.size(); ++i)
                    {
                        int selectedFace = subFaceSelection.@get(i);
                        if (holeHelper.hasHoles(selectedFace))
                            addHoles.addAllIfUnique(holeHelper.getHoles(selectedFace));
                    }
                    subFaceSelection.addAllIfUnique(addHoles);
                }
                // Maps each old face index to its index in whichever part it lands in; it is
                // needed only to rebuild hole relations.
                SortedIntMap faceMappings = holeHelper==null ? null : new SortedIntMap();

                for (int i = 0; i < shape.getFaceCount(); ++i)
		        {
			        // End of face i's entries in the index streams. For example, with face sizes
			        // {4,3}, face 0 copies entries 0..3 and face 1 copies entries 4..6.
			        int copyFrom=posOffset+facePositionCounts[i];
			        int[] facePos= new int[facePositionCounts[i]];
			        int[] faceTexcoords=new int[texcoords==null ? 0 : facePositionCounts[i]];
			        IC3DMaterial faceMaterial=null;//same material for whole face, because each material in faceMaterials is a normal face and someone had the good idea to add pairs of materials face0 material0: (always avail), face i material i:(exists only if m_{i-1}!=m_i) ...
			        // Picks the last run whose start face is at most i. For example, with runs
			        // starting at {0,3}, face 4 gets materials[1].
			        for(int fmi=0; fmi < faceMaterials.Length; ++fmi)
			        {
				        if(faceMaterials[fmi]<=i)
					        faceMaterial=materials[fmi];
			        }
			        for(int j=0; posOffset<copyFrom; ++j)
			        {
				        facePos[j]=positionIndices[posOffset];
				        if(texcoords!=null && texcoordIndices!=null)
					        faceTexcoords[j]=texcoordIndices[posOffset];
				        ++posOffset;
			        }
			        //decide if move copy to new shape and material helper stuff
			        //also face material and old material stuff
			        
			        //mappings oldFaceIndex - newFaceIndex
			        bool move=subFaceSelection.contains(i);
			        if(move)
			        {
				        // The face keeps its original position indices; the stream is compacted
				        // later against the copied positions.
				        positionOfSelectedFaces=ArrayUtilities.append(positionOfSelectedFaces, facePos);
				        texcoordOfSelectedFaces=ArrayUtilities.append(texcoordOfSelectedFaces, faceTexcoords);
				        numPositionOfSelectedFaces=ArrayUtilities.append(numPositionOfSelectedFaces, facePositionCounts[i]);
				        if(faceMappings!=null)
					        faceMappings.put(i, java.lang.Integer.valueOf(numPositionOfSelectedFaces.Length-1));
			        }
			        else
			        {
				        positionALeftOverFaces=ArrayUtilities.append(positionALeftOverFaces, facePos);
				        texcoordOfLeftOverFaces=ArrayUtilities.append(texcoordOfLeftOverFaces, faceTexcoords);
				        numPositionOfLeftOverFaces=ArrayUtilities.append(numPositionOfLeftOverFaces, facePositionCounts[i]);
				        if(faceMappings!=null)
					        faceMappings.put(i, java.lang.Integer.valueOf(numPositionOfLeftOverFaces.Length-1));
			        }
			        if(texcoords!=null)
			        {
				        IC3DMaterial[] materials_look=move ? materialOfSelectedFaces : materialOfLeftOverFaces;
				        int[] offsets_look=move ? materialOffsetsOfSelectedfaces : materialOffsetsOfLeftOverFaces;
				        // Index of the current face within its part, since the face was appended
				        // above; 0 means it is the part's first face.
				        int numoffsets_look=move ? numPositionOfSelectedFaces.Length-1 : numPositionOfLeftOverFaces.Length-1;
				        if(faceMaterial!=materials_look[materials_look.Length-1])
				        {
				            // The first face overwrites the placeholder run instead of opening a
				            // second run at offset 0.
				            if(numoffsets_look!=0)
				            {
					            materials_look=(IC3DMaterial[])ArrayUtilities.append(materials_look,faceMaterial);
					            offsets_look=ArrayUtilities.append(offsets_look, numoffsets_look);
				            }
				            else
				            {
					            materials_look[0]=faceMaterial;
					            offsets_look[0]=0;
				            }
				        }
				        // Appending can return new arrays, so the results are written back to the
				        // part's own variables.
				        if(move)
				        {
					        materialOfSelectedFaces=materials_look;
					        materialOffsetsOfSelectedfaces=offsets_look;
				        }
				        else
				        {
					        materialOfLeftOverFaces=materials_look;
					        materialOffsetsOfLeftOverFaces=offsets_look;
				        }
			        }
		        }
		        // Each part starts from its own full copy of the position data, and cleanup is
		        // handed the matching index list with a stride of 3 (2 for texcoords).
		        float[][] newPositions={Arrays.copyOf(positions, positions.Length), Arrays.copyOf(positions, positions.Length)};
		        float[][] newTexcoords=texcoords==null ? null : new float[][]{ Arrays.copyOf(texcoords, texcoords.Length),
								        Arrays.copyOf(texcoords, texcoords.Length) };
		        newPositions[0]=Utilities3D.cleanup(newPositions[0],positionOfSelectedFaces,3);
		        newPositions[1]=Utilities3D.cleanup(newPositions[1],positionALeftOverFaces,3);
		        if(texcoords!=null)
		        {
			        newTexcoords[0]=Utilities3D.cleanup(newTexcoords[0],texcoordOfSelectedFaces,2);
			        newTexcoords[1]=Utilities3D.cleanup(newTexcoords[1],texcoordOfLeftOverFaces,2);
		        }
		        IC3DGeometryContainerUtils.HoleHelper newHoleHelper = holeHelper == null ? null : new IC3DGeometryContainerUtils.HoleHelper();
		        IC3DGeometryContainerUtils.HoleHelper newHoleHelper2 = holeHelper == null ? null : new IC3DGeometryContainerUtils.HoleHelper();
                //for each face take the respective holes. If we have a hole pair in one of the part take that hole pair (whether it is filled is in hole helper)
                if (holeHelper != null)
                {
                    // A hole relation survives only when the outer face and its hole land in the
                    // same part; a hole picked without its outer face loses the relation.
                    for (int i = 0; i < shape.getFaceCount(); ++i)
                    {
                        IntList holes = holeHelper.getHoles(i);
                        if (holes != null)
                        {
                            for (int j = 0; j < holes.size(); ++j)
                            {
                                int holeFaceIdx = holes.@get(j);
                                int newHoleFaceIdx = ((java.lang.Integer)faceMappings.@get(holeFaceIdx)).intValue();
                                int newFaceIdx = ((java.lang.Integer)faceMappings.@get(i)).intValue();
                                bool filledHole = holeHelper.isFilledHole(holeFaceIdx);
                                bool newFaceInSelection = subFaceSelection.contains(i);
                                bool newHoleFaceInSelection = subFaceSelection.contains(holeFaceIdx);
                                if (newFaceInSelection == true && newHoleFaceInSelection == true)
                                    newHoleHelper.setHoleRelation(newFaceIdx, newHoleFaceIdx, filledHole);
                                else if (newFaceInSelection == false && newHoleFaceInSelection == false)
                                    newHoleHelper2.setHoleRelation(newFaceIdx, newHoleFaceIdx, filledHole);
                            }
                        }
                    }
                }

                // Texcoords are attached only when there are texcoord values and at least one
                // texcoord index for this part.
                bool hasTexcoords = newTexcoords != null && newTexcoords[0].Length > 0 && texcoordOfSelectedFaces != null && texcoordOfSelectedFaces.Length > 0;
		        IShape newPart1=est.newShape(shape.getName()+"_1", hasTexcoords ? new float[][]{ newPositions[0], newTexcoords[0]} : new float[][]{ newPositions[0]}, hasTexcoords ? new int[][]{positionOfSelectedFaces,texcoordOfSelectedFaces} : new int[][]{positionOfSelectedFaces}, 
				        newHoleHelper==null ? new int[][]{numPositionOfSelectedFaces,materialOffsetsOfSelectedfaces} : new int[][]{numPositionOfSelectedFaces,materialOffsetsOfSelectedfaces,newHoleHelper.createArray()} , materialOfSelectedFaces);
		        hasTexcoords = newTexcoords != null && newTexcoords[1].Length > 0 && texcoordOfLeftOverFaces != null && texcoordOfLeftOverFaces.Length > 0;
                IShape newPart2 = est.newShape(shape.getName()+"_2", hasTexcoords ? new float[][] { newPositions[1], newTexcoords[1] } : new float[][] { newPositions[1] }, hasTexcoords ? new int[][] { positionALeftOverFaces, texcoordOfLeftOverFaces } : new int[][] { positionALeftOverFaces },
                        newHoleHelper2 == null ? new int[][] { numPositionOfLeftOverFaces, materialOffsetsOfLeftOverFaces } : new int[][] { numPositionOfLeftOverFaces, materialOffsetsOfLeftOverFaces, newHoleHelper2.createArray() }, materialOfLeftOverFaces);
		        newShapes.@add(newPart1);
		        est.modifyScene(Collections.singleton(newPart1), null, false);
		        newShapes.@add(newPart2);
		        est.modifyScene(Collections.singleton(newPart2), null, false);
		        // Only the picked-faces part becomes selected.
		        toSelect.@add(newPart1);
	        }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]private static IC3DMaterial getFaceMaterial(IShape shape, int fIdx)
        {
	        int matIdx=shape.getMaterialIndex(fIdx);
	        IC3DMaterial[] materials=shape.getMaterials();
	        // A material index outside the shape's material array falls back to the default
	        // multipatch material.
	        IC3DMaterial faceMat=matIdx >= 0 && matIdx < materials.Length ? materials[matIdx] : (IC3DMaterial)MultipatchMaterial.defaultMaterial;
	        return faceMat;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]protected internal override IShapeOperationState doInternal()
        {
            List shapes=this.sourceShapes;
            Set createdParted=new IdentityHashSet();
            // An empty newShapes means this is the first run, so the split is computed; otherwise
            // the stored result is reused.
            if(newShapes.size()==0)
            {
    	        Iterator it=shapes.iterator();
    	        while(it.hasNext())
    	        {
        	        IShape fromLayer=(IShape)it.next();
        	        separateFaces(est, fromLayer, newShapes, toSelect, (IntList)subFaceSelections.@get(fromLayer));
    	        }
            }
            else
            {
    	        //redo: add the new shapes again
    	        est.modifyScene(newShapes, null, false);
            }
            //remove the shape here
            est.modifyScene(null, shapes, false);		
            if(setSelection)
            {    
    	        createdParted.addAll(toSelect);
    	        // The selection is replaced by a fresh set holding only the new shapes from
    	        // toSelect.
    	        est.setSelection(createdParted, null);
            }
            return this;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]protected internal override IShapeOperationState undoInternal()
        {
             // Restores the originals first, then removes the parts that doInternal added.
             est.modifyScene(sourceShapes, null, false);	
             est.modifyScene(null, newShapes, false);
             return this;
        }
    }
}
