/*
 * Converts between multipatch shape buffers and mesh geometry, in both directions.
 * multipatchToGeometry reads each part's points, z values, texture coordinates and materials from
 * the buffer. It turns each part into faces with createCountsAndIndices, records ring holes, and
 * passes the combined arrays to an IGeometryFactory; multipatchToShape and multipatchToMeshWrappr
 * only choose which factory receives them. toMultipatch goes the other way, writing a shape's
 * triangle parts as a little-endian multipatch buffer with bounds, offsets, coordinates, normals,
 * texture coordinates and material records. multipartToShape builds a shape from a multipart
 * polygon buffer, classifying rings by signed area and assigning each hole to an outer ring by
 * point-in-polygon tests.
 */
using System;
using com.esri.filegdbapi;
using com.esri.tool.@internal;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;

using V3 = org.renleza.math.Vector3Df;

namespace com.esri.filegdb
{
	/// <summary>
	/// Holds only static conversion helpers plus two nested IGeometryFactory implementations, so
	/// the public constructor is never needed for state.
	/// </summary>
	internal class MultipatchUtilities : java.lang.Object
	{
		/// <summary>
		/// createCountsAndIndices switches on these values but is called with PartType ordinals, so
		/// each constant must equal the ordinal of the matching IMultiPatchShapeBuffer.PartType
		/// member or the wrong face layout is chosen.
		/// </summary>
		private const int SHAPE_MULTIPATCH_PART_TYPE_TRIANGLE_STRIP = 0;
		private const int SHAPE_MULTIPATCH_PART_TYPE_TRIANGLE_FAN = 1;
		private const int SHAPE_MULTIPATCH_PART_TYPE_OUTER_RING = 2;
		private const int SHAPE_MULTIPATCH_PART_TYPE_INNER_RING = 3;
		private const int SHAPE_MULTIPATCH_PART_TYPE_FIRST_RING = 4;
		private const int SHAPE_MULTIPATCH_PART_TYPE_RING = 5;
		private const int SHAPE_MULTIPATCH_PART_TYPE_TRIANGLES = 6;

		//---------------------------------------
		// Multipatch to geometry       -         
		//---------------------------------------
		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static object multipatchToGeometry(IGeometryFactory gf, com.esri.tool.ShapeBufferWrapper multipatch)
		{
			// With DBG true, the texture, material and hole branches below all run and the result
			// goes through the multi-attribute newGeometry overload.
			bool DBG = true;

		// These counters are reported in the finally block, so the warning summary is sent to the
		// factory even when the conversion throws partway.
		int warningsHole = 0;
		int warningsFaceRemoved = 0;

		try
		{
			// parts holds the first vertex index of each part, and points holds interleaved x,y
			// pairs, so the vertex count is points.Length / 2.
			MultiPatchShapeBufferJ pb = new MultiPatchShapeBufferJ(multipatch.getBuffer());
			int[] parts = pb.getParts();
			double[] points = pb.getPoints();
			double[] zs = pb.getZs();
			int[] partDesc = pb.getPartDescriptors();
				// texture coordinates
			Num numT = new Num();
			Num numTP = new Num();
       // One texture-coordinate start offset per part, filled by getTextures in the same part
       // order as parts.
       int[] tOff = new int[parts.Length];
       float[] t = null;
			if (DBG)
			{
				if (pb.hasTextures(pb.getShapeType()))
				{
					// The first call passes a null array only to learn the counts; the array is
					// then sized at two floats (u,v) per coordinate and the second call fills it.
					pb.getTextures(numT, numTP, tOff, null);
					t = new float[((int)numT.value) * 2];
					pb.getTextures(numT, numTP, tOff, t);
				}
			}

			// Textures are used only when both the coordinate count and the per-part count are
			// positive.
			bool hasT = numT.value > 0 && numTP.value > 0 && tOff.Length > 0;
				// material data
			Num numM = new Num();
			Num numMP = new Num();
       int[] mOff = null;
       byte[] materialBlockData = new byte[pb.getMaterialBlockSize()];
       if (DBG)
       {
	      if (pb.hasMaterials(pb.getShapeType()))
	      {
			  // Same two-step pattern as the textures: the first call obtains numM, then mOff is
			  // sized numM + 1 so the second call can store an end offset after the last material.
			  pb.getMaterials(numM, numMP, null, materialBlockData);
			  mOff = new int[((int)numM.value) + 1];
			  pb.getMaterials(numM, numMP, mOff, materialBlockData);
	      }
       }
       bool hasM = numM.value > 0 && mOff != null && mOff.Length > 0;
       // Running accumulators over all parts: iidxs gets the vertex count of each face, iidxtmp
       // the global position indices and iidxmap the parallel texture-coordinate indices. vertices
       // and tcoords get the actual data, and matMapIdxTmp gets one material per face.
       IntList iidxs = new IntList();
       FloatList tcoords = new FloatList();
       FloatList vertices = new FloatList();
       IntList iidxtmp = new IntList();
       IntList iidxmap = new IntList();
       IC3DMaterial[] materialMap = null;
       java.util.ArrayList matMapIdxTmp = new java.util.ArrayList();
				if (DBG && hasM)
				{
				  // Each material block becomes one IC3DMaterial; createMultipatchMaterial
				  // registers the block's properties and returns the material id string that
				  // C3DSimpleMaterial wraps.
				  materialMap = new IC3DMaterial[((int)numM.value)];
				  com.esri.filegdbapi.MultiPatchShapeBufferJ.MaterialBlock[] blocks = pb.getMaterialBlocks();
				  for (int i = 0; i < materialMap.Length; i++)
				  {
					 java.util.List props = blocks[i].getProps();
					 materialMap[i] = new C3DMaterialUtilities.C3DSimpleMaterial(createMultipatchMaterial(multipatch, (com.esri.filegdbapi.MultiPatchShapeBufferJ.MaterialProperty[])props.toArray(new com.esri.filegdbapi.MultiPatchShapeBufferJ.MaterialProperty[props.size()])));
				  }
				}

			// Index of the last outer or first ring seen; later hole parts are attached to it, and
			// it stays -1 until such a ring appears.
			int curHoleIdx = -1;
			IC3DGeometryContainerUtils.HoleBuilder holes = new IC3DGeometryContainerUtils.HoleBuilder();

				//process parts
			for (int part = 0; part < parts.Length; part++)
			{
				int curStart = parts[part];
				// The last part runs to the end of the point list; with parts {0,4,9} and 24 point
				// values (12 vertices), part 2 covers vertices 9 to 11.
				int curEnd = part + 1 >= parts.Length ? points.Length / 2 : parts[part + 1];

				// Only the low byte of the descriptor selects the type; ring types are flagged so
				// toRender trims repeated closing points before transforming.
				IMultiPatchShapeBuffer.PartType curType = getPartDescriptor(partDesc[part]);
				bool isRing = curType != IMultiPatchShapeBuffer.PartType.triangleStrip && curType != IMultiPatchShapeBuffer.PartType.triangleFan && curType != IMultiPatchShapeBuffer.PartType.triangles;

	//---------------------------------------
	// render                       -         
	//---------------------------------------
	// convert the coordinates in logical screen space into
	// world coordinates that can be rendered
				float[] curVertices = toRender(multipatch, java.util.Arrays.copyOfRange(points, 2 * curStart, 2 * curEnd), zs != null ? java.util.Arrays.copyOfRange(zs, curStart, curEnd) : null, isRing);
				int curNumVertices = curVertices.Length / 3;
				// Counted after transformation, so a ring that drops below three points once its
				// closing duplicates are trimmed is also removed.
				if (curNumVertices < 3)
				{
					warningsFaceRemoved++;
					continue;
				}

	//---------------------------------------
	// commpute connectivity:       -         
	//---------------------------------------
				//compute counts and indices for the current part
				Tuple2 curCountsAndIndices = createCountsAndIndices(curType.ordinal(), curNumVertices);

//---------------------------------------
// handle holes                 -         
//---------------------------------------
				int[] aCounts = (int[])curCountsAndIndices.left;
				int[] aFaceVertices = (int[])curCountsAndIndices.right;

				// Outer and first rings become the owner that the following hole parts are
				// attached to.
				if(curType == IMultiPatchShapeBuffer.PartType.outerRing || curType == IMultiPatchShapeBuffer.PartType.firstRing)
				{
					curHoleIdx = part;
				}

				// Inner rings are always holes; a plain ring is a hole only when the shape's first
				// part is a firstRing and this is not part 0.
				bool curIsAHole = (curType == IMultiPatchShapeBuffer.PartType.innerRing || (part > 0 && curType == IMultiPatchShapeBuffer.PartType.ring && getPartDescriptor(partDesc[0]) == IMultiPatchShapeBuffer.PartType.firstRing));

				if (curIsAHole)
				{
					holes.addHole(curHoleIdx, part);
				}
				int curFaceStart = 0;
				// For every face that is not a hole, the face's index range is rotated and then
				// reversed, which flips its winding; hole faces keep their original order.
				for (int i = 0; i < aCounts.Length; i++)
				{
					int curFaceEnd = curFaceStart + aCounts[i];

					if(!curIsAHole)
					{
						ArrayUtilities.rotateArrayRange(aFaceVertices, curFaceStart, curFaceEnd, 2); //comment if winding is CCW
						ArrayUtilities.reverseArrayRange(aFaceVertices, curFaceStart, curFaceEnd);//comment if winding is CCW
					}
					curFaceStart = curFaceEnd;
				}

				// Read before appending, this is the number of vertices from earlier parts and
				// therefore the offset that turns this part's local indices into global ones.
				int vertexCount = vertices.size() / 3;
				vertices.addAll(curVertices);

				iidxs.addAll(aCounts);

				for (int i = 0; i < aFaceVertices.Length; i++)
				{
					aFaceVertices[i] += vertexCount;
				}
				iidxtmp.addAll(aFaceVertices);

		//---------------------------------------
		// Textures                     -         
		//---------------------------------------
				if (DBG)
				{
					float[] curTCoords = new float[0];
					// Base offset of this part's texture coordinates within tcoords, taken before
					// anything is appended.
					int tcCount = tcoords.size() / 2;

					if (hasT)
					{
						int curToffMin = tOff[part];
						// The last part's texture range runs to the end of t; a part whose range
						// is empty gets the (0,0) fallback below.
						int curToffMax = part + 1 >= tOff.Length ? t.Length / 2 : tOff[part + 1];

						if (curToffMax > curToffMin)
						{//if part has TCoords
							// Takes exactly curNumVertices pairs from the part's start, so after
							// trailing ring points are trimmed the remaining coordinates still
							// line up with the remaining vertices.
							curTCoords = java.util.Arrays.copyOfRange(t, curToffMin * 2, curToffMin * 2 + curNumVertices * 2);

							// Negates v (the odd entries); toMultipatch negates v again on
							// writing, so a round trip restores the stored value.
							for (int i = 1; i < curTCoords.Length; i += 2)
							{
								curTCoords[i] = (float)-curTCoords[i];
							}
							// Fresh local indices are needed because aFaceVertices has already
							// been reordered and offset; the same rotate and reverse is applied so
							// each texture index follows its position index.
							int[] indices = (int[])createCountsAndIndices(curType.ordinal(), curNumVertices).right;

						int offset = 0;
						for (int i = 0; i < aCounts.Length; i++)
						{
						   int next = offset + aCounts[i];
						   if (!curIsAHole)
						   {
							  ArrayUtilities.rotateArrayRange(indices, offset, next, 2); //comment if winding is CCW
							  ArrayUtilities.reverseArrayRange(indices, offset, next);//comment if winding is CCW
						   }
						   offset = next;
						}

						for (int i = 0; i < indices.Length; i++)
						{
							indices[i] += tcCount;
						}
						tcoords.addAll(curTCoords);
						iidxmap.addAll(indices);
					  }
				   }

					// A part without texture coordinates gets one (0,0) pair that all its face
					// corners point to, which keeps iidxmap exactly as long as iidxtmp.
					if (curTCoords.Length == 0)
					{
					  curTCoords = new float[]{0, 0};
					  int[] indices =new int[aFaceVertices.Length];
					  java.util.Arrays.fill(indices,tcCount);

					  tcoords.addAll(curTCoords);
					  iidxmap.addAll(indices);
					}

		//---------------------------------------
		// Material                     -         
		//---------------------------------------
					if (hasM)
					{
						// Every face of the part gets the part's material, so matMapIdxTmp ends up
						// with one entry per face across all kept parts.
						int currentMatIdx = pb.getMaterialIndex(part);
						for (int i = 0; i < aCounts.Length; i++)
						{
							matMapIdxTmp.add(materialMap[currentMatIdx]);
						}
					}
				}//DBG
			} //parts

		//---------------------------------------
		// Set arrays                   -         
		//---------------------------------------
			string name = "FeatureID=" + multipatch.getId();
			if (DBG)
			{
				// Collapses consecutive faces that share a material into runs: materialIndices
				// holds the face index where a run starts and matMapArr that run's material. For
				// example, faces A,A,B,B,A give {0,2,4} and {A,B,A}; the comparison is by
				// reference.
				IntList materialIndices = new IntList();
				java.util.ArrayList matMapArr = new java.util.ArrayList();
				if (!matMapIdxTmp.isEmpty())
				{
					materialIndices.add(0);
					matMapArr.add(matMapIdxTmp.get(0));
					IC3DMaterial thisMaterial = (IC3DMaterial)matMapArr.get(0);
					for (int i = 1; i < matMapIdxTmp.size(); i++)
					{
						if (matMapIdxTmp.get(i) != (object)thisMaterial)
						{
							materialIndices.add(i);
							matMapArr.add(matMapIdxTmp.get(i));
							thisMaterial = (IC3DMaterial)matMapIdxTmp.get(i);
						}
					}
				}

				// Two vertex attributes, positions and texture coordinates, each with its own
				// index array of the same length.
				float[][] verticesAttributes = new float[][] {((float[])vertices.toSimpleArray()), ((float[])tcoords.toSimpleArray())};
				int[][] indices = new int[][] {iidxtmp.toSimpleArray(), iidxmap.toSimpleArray()};
				// The counts rows are face sizes, material run starts ({0} when there are none)
				// and the hole array from HoleBuilder.
				int[][] counts = new int[][] {iidxs.toSimpleArray(), materialIndices.isEmpty() ? new int[] {0} : materialIndices.toSimpleArray(), holes.createArray()};
				// Without material runs, the single run start {0} refers to this default material.
				IC3DMaterial[] materials = new IC3DMaterial[] {com.esri.tool.MultipatchMaterial.defaultMaterial};
				if (!matMapArr.isEmpty())
				{
					materials = (IC3DMaterial[])(matMapArr.toArray(new IC3DMaterial[matMapArr.size()]));
				}
				return gf.newGeometry(name, verticesAttributes,  indices, counts, materials) ;

			}
			else
			{
				// Position-only geometry without texture coordinates, materials or holes.
				return gf.newGeometry(name, (float[])vertices.toSimpleArray(), iidxtmp.toSimpleArray(), iidxs.toSimpleArray(), (int[])null);
			}
		}
		finally
		{
			// Runs on both success and failure; nothing is reported when no part was dropped.
			if (warningsHole > 0 || warningsFaceRemoved > 0)
			{
				java.lang.StringBuilder warning = new java.lang.StringBuilder();
				warning.append("FileGDB Import: warning summary for FeatureID=" + multipatch.getId() + ": " + '\n');
				warning.append("- ignored " + warningsHole + " holes" + '\n');
				warning.append("- ignored " + warningsFaceRemoved + " degenerate parts/faces");
				gf.warning(warning.toString());
			}
		}
		}

		/// <summary>
		/// Only ToolShape results get the source buffer attached; any other shape type is returned
		/// unchanged.
		/// </summary>
		private static com.procedural.cemodel.IShape setShapeBuffer(com.procedural.cemodel.IShape result, com.esri.tool.ShapeBufferWrapper buffer)
		{
			if (result is com.procedural.ceshape.ToolShape)
			{
				((com.procedural.ceshape.ToolShape)result).setShapeBuffer(buffer);
			}
			return result;
		}


	//---------------------------------------
	// Multipatch style set         -         
	//---------------------------------------


		private static string createMultipatchMaterial(com.esri.tool.ShapeBufferWrapper multipatch, com.esri.filegdbapi.MultiPatchShapeBufferJ.MaterialProperty[] props)
	{
	   // Bit n of propList marks that a property of material type n was present, including types
	   // the switch ignores; propVals stores values at the P_ slots. The sbyte casts make byte
	   // values above 127 negative, so 200 is stored as -56.
	   int propList = 0;
	   int[] propVals = new int[16];
	   java.nio.ByteBuffer colorMap = null;
	   foreach (com.esri.filegdbapi.MultiPatchShapeBufferJ.MaterialProperty prop in props)
	   {
		  propList |= 1 << prop.materialType;
		  switch (prop.materialType)
		  {
			 case 1: // ambient RGB
				propVals[P_red] = (sbyte)prop.red;
				propVals[P_green] = (sbyte)prop.green;
				propVals[P_blue] = (sbyte)prop.blue;
				break;
			 case 2: // color map
				propVals[P_bpp] = (sbyte)prop.bpp;
				propVals[P_width] = prop.width;
				propVals[P_height] = prop.height;
				propVals[P_alphaOffset] = prop.alphaOffset;
				propVals[P_tcType] = prop.tcType;
				colorMap = prop.texBuff;
				break;
			 case 3: // transparency
				propVals[P_transparency] = (sbyte)prop.transparency;
				break;
			 case 4: // shininess
				propVals[P_shininess] = (sbyte)prop.shininess;
				break;
			 case 5: // material index
				propVals[P_materialIndex] = prop.materialIndex;
				break;
			 case 6: // cull back faces
				propVals[P_cullBackFaces] = prop.cullBackFaces ? 1 : 0;
				break;
			 case 9: // edge colors
				propVals[P_edgeRed] = (sbyte)prop.red;
				propVals[P_edgeGreen] = (sbyte)prop.green;
				propVals[P_edgeBlue] = (sbyte)prop.blue;
				break;
			 case 10: // edge width
				propVals[P_width] = prop.width;
				break;
		  }
	   }

	   // The material is built from the collected flags, values and color map, and its numeric id
	   // is returned as a decimal string.
	   com.esri.tool.MultipatchMaterial m = new com.esri.tool.MultipatchMaterial(multipatch, propList, propVals, colorMap);
	   return java.lang.Long.toString(m.getId());
	}

		private static IMultiPatchShapeBuffer.PartType getPartDescriptor(int desc)
		{
			// Higher bits, such as the material index that toMultipatch shifts into bits 16 and
			// up, are masked off; null is returned when no PartType ordinal matches.
			int partTypeDesc = desc & 255;
			foreach (IMultiPatchShapeBuffer.PartType curType in IMultiPatchShapeBuffer.PartType.values())
			{
				if (curType.ordinal() == partTypeDesc)
				{
					return curType;
				}
			}
			return null;
		}

		private static float[] toRender(com.esri.tool.ShapeBufferWrapper mw, double[] data, double[] z, bool simplify)
		{
			bool fix = simplify;
			// Only rings are trimmed; the z array is passed to transform as given.
			if (fix && data.Length > 2)
			{
				data = removeRedundandPointsAtEnd(data, z, 0);
			}
			return mw.transform(data, z);
		}

		/// <summary>
		/// Returns a Tuple2 whose left is the per-face vertex counts and whose right is the flat
		/// local indices. Strips and fans need num of at least 3, because num - 2 is used as an
		/// array size. An unlisted type leaves both null.
		/// </summary>
		public static Tuple2 createCountsAndIndices(int type, int num)
		{
			Tuple2 curCountsAndIndices = new Tuple2(null, null);

			//compute counts
			switch (type)
			{
				// A strip of 5 vertices gives (0,1,2), (1,3,2), (2,3,4); the last two corners of
				// odd triangles are swapped so all triangles keep the same winding.
				case SHAPE_MULTIPATCH_PART_TYPE_TRIANGLE_STRIP:
					curCountsAndIndices.left = new int[num - 2];
					java.util.Arrays.fill((int[])curCountsAndIndices.left, 3);

					curCountsAndIndices.right = new int[((int[])curCountsAndIndices.left).Length * 3];
					for (int i = 0; i < ((int[])curCountsAndIndices.left).Length; i++)
					{
						((int[])curCountsAndIndices.right)[3 * i + 0] = i;
						((int[])curCountsAndIndices.right)[3 * i + 1] = i % 2 != 0 ? i + 2 : i + 1;
						((int[])curCountsAndIndices.right)[3 * i + 2] = i % 2 != 0 ? i + 1 : i + 2;
					}
					break;
				// A fan of 4 vertices gives (0,1,2) and (0,2,3), all sharing vertex 0.
				case SHAPE_MULTIPATCH_PART_TYPE_TRIANGLE_FAN:
					curCountsAndIndices.left = new int[num - 2];
					java.util.Arrays.fill((int[])curCountsAndIndices.left, 3);

					curCountsAndIndices.right = new int[((int[])curCountsAndIndices.left).Length * 3];
					for (int i = 0; i < ((int[])curCountsAndIndices.left).Length; i++)
					{
						((int[])curCountsAndIndices.right)[3 * i + 0] = 0;
						((int[])curCountsAndIndices.right)[3 * i + 1] = i + 1;
						((int[])curCountsAndIndices.right)[3 * i + 2] = i + 2;
					}
					break;
				// Every ring type becomes a single face that uses all num vertices in order.
				case SHAPE_MULTIPATCH_PART_TYPE_OUTER_RING:
				case SHAPE_MULTIPATCH_PART_TYPE_INNER_RING:
				case SHAPE_MULTIPATCH_PART_TYPE_FIRST_RING:
				case SHAPE_MULTIPATCH_PART_TYPE_RING:
					curCountsAndIndices.left = new int[]{num};
				   curCountsAndIndices.right = ArrayUtilities.countUp(num);
					break;
				// num / 3 triangles over consecutive vertices; the index list still has num
				// entries.
				case SHAPE_MULTIPATCH_PART_TYPE_TRIANGLES:
					curCountsAndIndices.left = new int[num / 3];
					java.util.Arrays.fill((int[])curCountsAndIndices.left, 3);
				   curCountsAndIndices.right = ArrayUtilities.countUp(num);
					break;
			}
			return curCountsAndIndices;
		}

		public static double[] removeRedundandPointsAtEnd(double[] ll, double[] zCoords, int zIndex)
		{
			// Walks back from the last point while it equals the first in x and y (and z when
			// given), never going below one point. For example, the ring A,B,C,A gives l = 4,
			// drops the final A, stops at C and returns A,B,C.
			int l = ll.Length / 2;
			int lNew = l;
			if (zCoords == null)
			{
				for (; lNew >= 2 && ll[0] == ll[2 * lNew - 2] && ll[1] == ll[2 * lNew - 1]; lNew--);
			}
			else
			{
				// A z index one past the end of zCoords counts as matching, so a shorter z array
				// does not stop the trimming.
				for (; lNew >= 2 && ll[0] == ll[2 * lNew - 2] && ll[1] == ll[2 * lNew - 1] && (zIndex + lNew - 1 == zCoords.Length || zCoords[zIndex + lNew - 1] == zCoords[zIndex]); lNew--);
			}
			// Only empty input reaches this branch; otherwise the original array is returned when
			// nothing was removed, and a shortened copy when something was.
			if (lNew < 1)
			{
				return null;
			}
			else if (lNew != l)
			{
				ll = java.util.Arrays.copyOf(ll, 2 * lNew);
			}
			return ll;
		}

	//---------------------------------------
	// toMultipatch                 -         
	//---------------------------------------
		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static com.esri.tool.ShapeBufferWrapper toMultipatch(IGeometryAcceess shape, com.esri.tool.ShapeBufferWrapper result, bool cropTextures)
		{
		  bool massProducedShape = true;
		  // Texture output is requested whenever the shape has textures; normals are always
		  // requested here.
		  bool massProducedShapeTextures = shape.hasTextures();
		  java.io.ByteArrayOutputStream baos = new java.io.ByteArrayOutputStream();
		  try
		  {
			 LittleEndianOutputStream dos = new LittleEndianOutputStream(baos);
			 Exception primaryException = null;

			  try
			  {
				  // The type word combines the general multipatch id with the sign bit and flag
				  // bits. Later steps test 0x08000000 to add normals and 0x04000000 to add texture
				  // coordinates.
				  IShapeBuffer.ShapeType type = new IShapeBuffer.ShapeType(IShapeBuffer.ShapeTypeE.shapeGeneralMultiPatch.id | int.MinValue | (massProducedShape ? 0x08000000 : 0) | (massProducedShapeTextures ? 0x05000000 : 0));
				 dos.writeInt(type.getRaw()); //4 signed integer[little]

				 // Floats per vertex in the arrays from getTriangles: 3 for the position, plus 3
				 // for the normal, plus 2 for texture coordinates. With both flags set that is 8,
				 // with the normal at offsets 3 to 5 and u,v at 6 and 7.
				 int floatPointsPerVertex = 3 + ((type.getRaw() & 0x08000000) != 0 ? 3 : 0) + ((type.getRaw() & 0x04000000) != 0 ? 2 : 0);
				 // One float array per part; null entries are skipped in every loop below, so
				 // counts, offsets and values stay consistent with each other.
				 float[][] triangles = shape.getTriangles((type.getRaw() & 0x08000000) != 0, (type.getRaw() & 0x04000000) != 0);
				 // Collects only the positions so they can be transformed in one call.
				 FloatList verts = new FloatList();

				 int numParts = 0;
				 foreach (float[] curPart in triangles)
				 {
					if (curPart == null)
					{
					   continue;
					}
					for (int i = 0; i < curPart.Length; i += floatPointsPerVertex)
					{
				   verts.add(curPart[i + 0]);
				   verts.add(curPart[i + 1]);
				   verts.add(curPart[i + 2]);
					}
					numParts++;
				 }

				 double[] pnts;
				 double[] zArr;

				 double xmin;
				 double ymin;
				 double zmin;
				 double xmax;
				 double ymax;
				 double zmax;
				 // With no parts, the bounds and z range are written as zeros and no coordinates
				 // follow.
				 if (numParts == 0)
				 {
					xmin = 0;
					ymin = 0;
					zmin = 0;
					xmax = 0;
					ymax = 0;
					zmax = 0;
					pnts = new double[0];
					zArr = new double[0];
				 }
				 else
				 {
					pnts = new double[verts.size() / 3 * 2];
					zArr = new double[verts.size() / 3];
					// Maps the render-space positions back to two x,y doubles and one z value per
					// vertex.
					result.transform((float[])verts.toSimpleArray(), pnts, zArr);

					//bounding box
					zmax = zmin = zArr[0];
					ymax = ymin = pnts[1];
					xmax = xmin = pnts[0];
					for (int i = 1; i < zArr.Length; i++)
					{
					  xmin = Math.Min(xmin, pnts[i * 2 + 0]);
					  ymin = Math.Min(ymin, pnts[i * 2 + 1]);
					  zmin = Math.Min(zmin, zArr[i]);

					  xmax = Math.Max(xmax, pnts[i * 2 + 0]);
					  ymax = Math.Max(ymax, pnts[i * 2 + 1]);
					  zmax = Math.Max(zmax, zArr[i]);
					}
				 }

				 dos.writeDouble(xmin);
				 dos.writeDouble(ymin);
				 dos.writeDouble(xmax);
				 dos.writeDouble(ymax);

				 dos.writeInt(numParts);
				 dos.writeInt(verts.size() / 3);
				 // Part offsets are in vertices; for example, a 24-float part with 8 floats per
				 // vertex advances the next offset by 3.
				 int offset = 0;
				 foreach (float[] curPart in triangles)
				 {
					if (curPart == null)
					{
					   continue;
					}
					dos.writeInt(offset);
					offset += curPart.Length / floatPointsPerVertex;
				 }

				 // Part Types
				 if ((type.getRaw() & 0x04000000) != 0)
				 {
					//material per part
					com.esri.tool.MultipatchMaterial[] materials = shape.getMultipatchMaterials();
					// faceToMat is indexed by the position in triangles, null entries included,
					// which is why this loop uses i directly rather than a counter of written
					// parts.
					int[] faceToMat = shape.getFaceToMaterialIdx();
					for (int i = 0;i < triangles.Length;i++)
					{
					   if (triangles[i] == null)
					   {
						 continue;
					   }
					   com.esri.tool.MultipatchMaterial m = materials[faceToMat[i]];
					  dos.writeInt(IMultiPatchShapeBuffer.PartType.triangles.ordinal() | shape.getMultipatchMaterialIndex(m, false) << 16);
					}
				 }
				 else
				 {
					// Only numParts descriptors are written, matching the number of non-null parts
					// counted above.
					for (int i = 0;i < numParts;i++)
					{
					   dos.writeInt(IMultiPatchShapeBuffer.PartType.triangles.ordinal());
					}
				 }

				 // tmp walks pnts two values per vertex, in the same part order used to fill
				 // verts.
				 int tmp = 0;
				 foreach (float[] curPart in triangles)
				 {
					if (curPart == null)
					{
					   continue;
					}
					for (int i = 0; i < curPart.Length; i += floatPointsPerVertex)
					{
					   dos.writeDouble(pnts[tmp++]);
					   dos.writeDouble(pnts[tmp++]);
					}
				 }

				//compute HeightRange
				 dos.writeDouble(zmin);
				 dos.writeDouble(zmax);

				 tmp = 0;
				 foreach (float[] curPart in triangles)
				 {
					if (curPart == null)
					{
					   continue;
					}
					for (int i = 0; i < curPart.Length; i += floatPointsPerVertex)
					{
					   dos.writeDouble(zArr[tmp++]);
					}
				 }

				 // Both counts are written as zero; texture coordinates, when present, go into the
				 // extension below.
				 dos.writeInt(0);//Number of patch materials
				 dos.writeInt(0);//Number of texturecoordinates

				 // The count is followed by each stored normal written in the component order x,
				 // -z, y.
				 if ((type.getRaw() & 0x08000000) != 0)
				 {
					dos.writeInt(verts.size() / 3);

					foreach (float[] curPart in triangles)
					{
					   if (curPart == null)
					   {
						 continue;
					   }
					   for (int i = 0; i < curPart.Length; i += floatPointsPerVertex)
					   {
						  //Normals
						  dos.writeFloat(curPart[i + 3]);
						  dos.writeFloat(-curPart[i + 5]);
						  dos.writeFloat(curPart[i + 4]);
					   }
					}
				 }
				 else
				 {
					dos.writeInt(0);
				 }

				 // The extension needs textures, materials and the texture flag; otherwise two
				 // zero ints take its place.
				 if (shape.hasTextures() && shape.hasMultipatchMaterials() && ((type.getRaw() & 0x04000000) != 0))
				 {
				   // Textures extension
					dos.writeInt(verts.size() / 3); //num points
					dos.writeInt(2);

					// Texture offsets per part are the same vertex offsets as the position part
					// offsets.
					offset = 0;
					foreach (float[] a in triangles)
					{
					   if (a == null)
					   {
						 continue;
					   }
					   dos.writeInt(offset);
					   offset += a.Length / floatPointsPerVertex;
					}

					// u,v follow the position, or the position and normal when the normal floats
					// are present.
					int textuteCoordOffset = (type.getRaw() & 0x08000000) == 0 ? 3 : 6;

					foreach (float[] a in triangles)
					{
					   if (a == null)
					   {
						 continue;
					   }
					   for (int i = 0;i < a.Length;i += floatPointsPerVertex)
					   {
						  dos.writeFloat(a[i + textuteCoordOffset + 0]);
						  // v is negated, undoing the negation applied when reading in
						  // multipatchToGeometry.
						  dos.writeFloat(-a[i + textuteCoordOffset + 1]);
					   }
					}

					int propList = 0;
					com.esri.tool.MultipatchMaterial[] allMaterials = shape.getMultipatchMaterials();

					int n = allMaterials.Length;
					dos.writeInt(n);
					dos.writeInt(3);//String and Data
					int[] offsets = new int[n + 1];
					// offsets are cumulative byte positions of the material records, starting at
					// 4. The size of each property must match the bytes written below: a material
					// with only ambient color and transparency gives 4 + 4 + 2, so {4, 10}.
					// Property 2 counts 14 bytes of header plus the color map.
					int offsetCount = 4;
					offsets[0] = offsetCount;
					for (int i = 0;i < n;++i)
					{
					   com.esri.tool.MultipatchMaterial matI = allMaterials[i];
					   if (matI.hasProperty(1))
					   {
						  offsetCount += 4;
					   }
					   if (matI.hasProperty(2))
					   {
						  offsetCount += 14 + matI.getColorMapAndAlpha().Length;
					   }
					   if (matI.hasProperty(3))
					   {
						  offsetCount += 2;
					   }
					   if (matI.hasProperty(4))
					   {
						  offsetCount += 2;
					   }
					   if (matI.hasProperty(5))
					   {
						  offsetCount += 5;
					   }
					   if (matI.hasProperty(6) && propList != 0)
					   {
						  offsetCount++;
					   }
					   if (matI.hasProperty(9))
					   {
						  offsetCount += 4;
					   }
					   if (matI.hasProperty(10))
					   {
						  offsetCount += 2;
					   }
					   offsets[i + 1] = offsetCount;
					}

					// All n + 1 offsets are written, the last marking the end of the final record.
					foreach (int ii in offsets)
					{
					  dos.writeInt(ii);
					}

					dos.writeInt(0);//number of string bytes 0 => not used

					// Each property is written as a one-byte type tag followed by its values, in
					// the same order the size loop counted them.
					for (int i = 0;i < n;++i)
					{
					   com.esri.tool.MultipatchMaterial m = allMaterials[i];
					   if (m.hasProperty(1))
					   {
						  dos.write(1);
							  dos.write(m.getRed());
							  dos.write(m.getGreen());
							  dos.write(m.getBlue());
					   }
					   if (m.hasProperty(2))
					   {
						  dos.write(2);
						  dos.write((sbyte)m.getTextureBpp());
						  dos.writeShort(m.getTextureWidth());
						  dos.writeShort(m.getTextureHeight());
						  byte[] colorMap = m.getColorMapAndAlpha();
						  dos.writeInt(colorMap.Length);
						  dos.writeInt((sbyte)m.getTextureTcType());
						  dos.write(colorMap);
					   }

					   if (m.hasProperty(3))
					   {
						  dos.write(3);
						  dos.write(m.getTransparency());
					   }

					   if (m.hasProperty(4))
					   {
						  dos.write(4);
						  dos.write(m.getShininess());
					   }

					   if (m.hasProperty(5))
					   {
						  dos.write(5);
						  dos.writeInt(m.getSharedMaterialIndex());
					   }
					   if (m.hasProperty(6) && propList != 0)
					   {
						  dos.write(6);
					   }
					   if (m.hasProperty(9))
					   {
						  dos.write(9);
						  dos.write(m.getEdgeRed());
						  dos.write(m.getEdgeGreen());
						  dos.write(m.getEdgeBlue());
					   }
					   if (m.hasProperty(10))
					   {
						  dos.write(10);
						  dos.write(m.getEdgeWidth());
					   }
					   offsets[i + 1] = offsetCount;
					}
					}
					else
					{
					dos.writeInt(0);
						dos.writeInt(0);
					}
			  }
			  catch (Exception t)
			  {
				  // The primary exception is remembered so that a failure while closing in the
				  // finally block cannot replace it.
				  primaryException = t;
				  throw;
			  }
			  finally
			  {
				  // Close errors are swallowed only when the write had already failed; after a
				  // successful write they propagate.
				  if (dos != null)
				  {
					  if (primaryException != null)
					  {
						  try
						  {
							  dos.close();
						  }
						  catch (Exception)
						  {
							  // the primary exception is the one reported
						  }
					  }
					  else
					  {
						  dos.close();
					  }
				  }
			  }
		  }
		  catch (Exception exc)
		  {
			// Every failure, including close errors, is rethrown as a GeodatabaseException
			// carrying only the message.
			throw new GeodatabaseException(exc.Message);
		  }
		  // The buffer is replaced only after a complete write, and the same wrapper passed in is
		  // returned.
		  result.setBuffer(baos.toByteArray());
		  return result;
		}

		public MultipatchUtilities()
		{
		}

	//---------------------------------------
	// multipatchToShape            -         
	//---------------------------------------
		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static com.procedural.cemodel.IShape multipatchToShape(Editor3DState est, com.esri.tool.ShapeBufferWrapper multipatch)
		{
		  // Builds an IShape through the editor state and then attaches the source multipatch
		  // buffer to it.
		  return setShapeBuffer((com.procedural.cemodel.IShape)multipatchToGeometry(new ShapeGeometryFactory(est), multipatch), multipatch);
		}

		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static com.esri.prt.clients.ce.MeshWrapper multipatchToMeshWrappr(Editor3DState est, com.esri.tool.ShapeBufferWrapper multipatch)
		{
		  // Same conversion, but produces a MeshWrapper and attaches no buffer.
		  object tmp = multipatchToGeometry(new MeshWrapperGeometryFactory(est), multipatch);
		  return (com.esri.prt.clients.ce.MeshWrapper)tmp;
		}

	   /// <summary>
	   /// Slot indices into the 16-entry propVals array; P_cullBackFaces (15) is the last slot.
	   /// </summary>
	   public const int P_materialType = 0;
	   public const int P_red = 1;
	   public const int P_green = 2;
	   public const int P_blue = 3;
	   public const int P_edgeRed = 4;
	   public const int P_edgeGreen = 5;
	   public const int P_edgeBlue = 6;
	   public const int P_bpp = 7; //bits per pixel of image
	   public const int P_width = 8;
	   public const int P_height = 9;
	   public const int P_alphaOffset = 10;
	   public const int P_tcType = 11;
	   public const int P_transparency = 12;
	   public const int P_shininess = 13;
	   public const int P_materialIndex = 14;
	   public const int P_cullBackFaces = 15;

		/// <summary>
		/// Registers a material without a source buffer and returns its id as a decimal string.
		/// </summary>
		public static string createMultipatchMaterial(int propList, int[] propVals, java.nio.ByteBuffer colorMap)
		{
			com.esri.tool.MultipatchMaterial m = new com.esri.tool.MultipatchMaterial(null, propList, propVals, colorMap);
			return java.lang.Long.toString(m.getId());
		}

		/// <summary>
		/// Formats the values separated by spaces inside braces; {1, 2} becomes "{ 1 2 }".
		/// </summary>
		private static string toString(float[] fa)
		{
			java.lang.StringBuilder sb = new java.lang.StringBuilder();
			sb.append("{ ");
			foreach (float f in fa)
			{
				sb.append(f).append(' ');
			}
			sb.append("}");
			return sb.toString();
		}

		private static string toString(int[] ia)
		{
			java.lang.StringBuilder sb = new java.lang.StringBuilder();
			sb.append("{ ");
			foreach (int i in ia)
			{
				sb.append(i).append(' ');
			}
			sb.append("}");
			return sb.toString();
		}

		private static string toString(java.util.Collection c)
		{
			java.lang.StringBuilder sb = new java.lang.StringBuilder();
			sb.append("{ ");
			java.util.Iterator it = c.iterator();
			while (it.hasNext())
			{
				object o = it.next();
				sb.append(o).append(' ');
			}
			sb.append("}");
			return sb.toString();
		}

		/// <summary>
		/// Marks each multipart ring as outer or inner; rings skipped for too few edges keep a null
		/// entry.
		/// </summary>
		internal sealed class PartState : java.lang.Enum
		{
			public static readonly PartState OUTER_RING = new PartState("OUTER_RING", 0);
			public static readonly PartState INNER_RING = new PartState("INNER_RING", 1);

			private PartState(string str, int i) : base(str, i)
			{
			}
		}

		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static com.procedural.cemodel.IShape multipartToShape(Editor3DState est, com.esri.tool.ShapeBufferWrapper multipart)
		{
		  // Each part ring closes by repeating its first point, which is not stored: every part
		  // gives up one point, so the arrays hold points.Length / 2 - parts.Length vertices.
		  MultiPartShapeBufferJ pb = new MultiPartShapeBufferJ(multipart.getBuffer());
		  double[] points = pb.getPoints();
		  int[] parts = pb.getParts();
		  IShapeBuffer.ShapeType shapeType = pb.getShapeType();

		  double[] zs = (shapeType != null && MultiPartShapeBufferJ.hasZs(shapeType)) ? pb.getZs() : null;

		  int outerRingPoints = points.Length / 2 - parts.Length;
		  float[] vertices = new float[outerRingPoints * 3];
		  int[] faceIndices = new int[outerRingPoints];
		  int[] facesCounts = new int[parts.Length];

		  int countVert = 0;
		  int length = parts.Length;
		  PartState[] isOuterRing = new PartState[parts.Length];

		  int numInnerParts = 0;

		  for (int part = 0; part < length; part++)
		  {
				int start = parts[part];
				int end = part + 1 >= parts.Length ? points.Length / 2 : parts[part + 1];
				// One less than the part's point count, because the closing point is dropped.
				int curCount = end - start - 1;

				// A skipped part keeps a face count of 0 and a null state, and its slots in
				// vertices and faceIndices stay zero.
				if (curCount < 3)
				{
					est.warning("removed shape with too few (" + curCount + ") edges");
					continue;
				}
				facesCounts[part] = curCount;

				float[] transformPoints = toRender(multipart, java.util.Arrays.copyOfRange(points, 2 * start, 2 * end - 1), zs != null ? java.util.Arrays.copyOfRange(zs, start, end) : null, false);

				// Position in the compacted arrays, since every earlier part dropped one point;
				// for parts {0,5} and 10 points, part 1 starts at index 4.
				int index = start - part;
				for (int i = 0; i < transformPoints.Length; i++)
				{
				 vertices[index * 3 + i] = transformPoints[i];
				}

				// A positive area3D result marks a hole, whose indices are kept in order. Outer
				// rings are reversed: for 4 points the loop yields index+1, index+0, index+3,
				// index+2.
				bool isHole = org.renleza.math.GeometryUtilities.area3D(transformPoints, transformPoints.Length) > 0;
				if (isHole)
				{
					//setup vertices in correct sequence
					for (int i = 0; i < curCount; i++)
					{
					  faceIndices[index + i] = index + i;
					}
					numInnerParts++;
					isOuterRing[part] = PartState.INNER_RING;
				}
				else
				{
					//setup vertices in reversed sequence
					for (int i = 0,j = 1; i < curCount; i++)
					{
					  faceIndices[index + i] = index + j;
					  j = (j - 1 + curCount) % curCount;
					}
					// Only outer-ring vertices are counted, so a polygon made only of holes or
					// skipped parts returns null.
					countVert += curCount;
					isOuterRing[part] = PartState.OUTER_RING;
				}
		  }
		  if (countVert > 0)
		  {
			  int[] holes = null;

			  // The holes array is built only when inner rings exist; otherwise newShape gets
			  // null.
			  if (numInnerParts > 0)
			  {
				  int outerParts = parts.Length - numInnerParts;
					switch (outerParts)
					{
						 // With one outer ring, every inner ring belongs to it, giving {outer,
						 // inner..., -1}.
						 case 1:
						  holes = new int[1 + numInnerParts + 1];
						  int index = 0;
						  holes[index++] = 0;
						  for (int i = 0; i < parts.Length; i++)
						  {
							 if (isOuterRing[i] == PartState.INNER_RING)
							 {
								holes[index++] = i;
							 }
							 else
							 {
								holes[0] = i;
							 }
						  }
						  holes[1 + numInnerParts] = -1;
						  break;
						 default:
						  // Each outer ring takes every remaining inner ring whose vertices all
						  // lie inside it, producing groups such as {outer, hole, hole, -1, outer,
						  // hole, -1}.
						  int[] innerArray = new int[numInnerParts];
						  int j = 0;
						  for (int i = 0; i < parts.Length; i++)
						  {
							 if (isOuterRing[i] == PartState.INNER_RING)
							 {
								innerArray[j++] = i;
							 }
						  }

						  int[] result = new int[outerParts * 2 + numInnerParts];
						  int resultIdx = 0;
						  int innerHolesSearch = numInnerParts;

						  for (int i = 0; i < parts.Length; i++)
						  {
							if (isOuterRing[i] != PartState.OUTER_RING)
							 {
							  continue;
							 }

							 int innerHolesAdded = 0;
							 org.renleza.math.Matrix4x4 o2w = null;
							 org.renleza.math.OverlapUtilities.Polygon2D polygon2D = null;

							 int h = 0;
							 while (h < innerHolesSearch)
							 {
								int j2 = innerArray[h];

								bool isIn = false;
								// outerParts is decremented after each outer ring, so the last
								// outer ring takes all remaining holes without testing.
								if (outerParts == 1)
								{
									isIn = true;
								}
								else
								{
									// The outer ring's plane transform and 2D polygon are built
									// once per outer ring, and only when a hole actually has to be
									// tested.
									if (o2w == null)
									{
										//setup outer polygon in plane of outer part
										java.util.ArrayList dist = new java.util.ArrayList();

										// Reads the outer ring through faceIndices in its reversed
										// order, starting at its compacted offset.
										int start = parts[i] - i;
										int end = facesCounts[i];

										for (int coord = 0; coord < end; coord++)
										{
											int j3 = faceIndices[start + coord];
											dist.add(new V3(vertices[j3 * 3 + 0], vertices[j3 * 3 + 1], vertices[j3 * 3 + 2]));
										}
										V3 normal = org.renleza.math.GeometryUtilities.calculateNormal(dist);

										o2w = BasisUtilities.createPlaneTransformationD(new Vector3D(normal), new Vector3D((V3)dist.get(0)));

										polygon2D = org.renleza.math.OverlapUtilities.convert3Dto2DPolygon(dist, o2w);
									}

									isIn = true;
									int start2 = parts[j2] - j2;
									int end2 = facesCounts[j2];

									for (int coord = 0; coord < end2; coord++)
									{
										int j3 = faceIndices[start2 + coord];
										V3 v = new V3(vertices[j3 * 3 + 0], vertices[j3 * 3 + 1], vertices[j3 * 3 + 2]);
										// A hole is rejected as soon as one of its vertices falls
										// outside the outer polygon.
										if (!org.renleza.math.OverlapUtilities.pointPolygon3D(polygon2D, o2w, v, float.MaxValue))
										{
											isIn = false;
											break;
										}
									}
								}

								if (isIn)
								{
									//if we haven't already added this outer part to result, add it now
									if (innerHolesAdded == 0)
									{
										innerHolesAdded = 1;

										result[resultIdx++] = i;
									}
									result[resultIdx++] = j2;
									innerHolesSearch--;
									//recreate innerArray without the added hole to increase checking speed
									if (h < innerHolesSearch)
									{
										// A matched hole is removed by moving the last unsearched
										// hole into slot h, so h is not advanced and the moved
										// hole is tested next.
										innerArray[h] = innerArray[innerHolesSearch];
									}
								}
								else
								{
									//try next hole
									h++;
								}
							 }
							 if (innerHolesAdded != 0)
							 {
								result[resultIdx++] = -1;
							 }
							 outerParts--;
										 // Stops scanning outer rings once every hole has been
										 // assigned.
										 if (innerHolesSearch == 0)
										 {
											break;
										 }
						  }
						  // Trimmed because outer rings without holes reserve two slots in result
						  // but write none.
						  holes = resultIdx != result.Length ? java.util.Arrays.copyOf(result, resultIdx) : result;
						  break;
					}
			  }

			  string name = "FeatureID=" + multipart.getId();
			  return setShapeBuffer(est.newShape(name, vertices, faceIndices, facesCounts, holes), multipart);
		  }
		  else
		  {
			  return null;
		  }
		}

//---------------------------------------
// toMultipatch                 -         
//---------------------------------------

		/// <returns> </returns>
		/// <exception cref="GeodatabaseException"> </exception>
		public static com.esri.tool.ShapeBufferWrapper toMultipatch(IGeometryAcceess shape, com.esri.tool.ShapeBufferWrapper result)
		{
		  return toMultipatch(shape, result, false);
		}

		/// <param name="mm"> </param>
		/// <returns> </returns>
		public static bool hasAlpha(com.esri.tool.MultipatchMaterial mm)
		{
			// The bpp value is cast to sbyte before the comparison, in the same way
			// createMultipatchMaterial stores it.
			return ((sbyte)mm.getTextureBpp()) == 4;
		}

		/// <param name="mm"> </param>
		/// <returns> </returns>
		public static bool hasColorMap(com.esri.tool.MultipatchMaterial mm)
		{
			// Property type 2 is the color map, as the switch in createMultipatchMaterial treats
			// it.
			return mm.hasProperty(2);
		}

		public static void purge()
		{
			com.esri.tool.MultipatchMaterial.purge();
		}

		/// <summary>
		/// Routes geometry creation and messages to the editor state; debug messages go to info.
		/// The explicit interface methods forward to the typed overloads, so multipatchToGeometry's
		/// object result can be cast to IShape.
		/// </summary>
		internal sealed class ShapeGeometryFactory : java.lang.Object, IGeometryFactory
		{
			internal Editor3DState editorState;

			internal ShapeGeometryFactory(Editor3DState eds)
			{
				editorState = eds;
			}

			public com.procedural.cemodel.IShape newGeometry(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
			{
				return editorState.newShape(name, vertices, indices, counts, holes);
			}

			public com.procedural.cemodel.IShape newGeometry(string name, float[][] vertexAttr, int[][] indices, int[][] counts, IC3DMaterial[] materials)
			{
				return editorState.newShape(name, vertexAttr, indices, counts, materials);
			}

			public void debug(string msg)
			{
				editorState.info(msg);
			}

			public void warning(string msg)
			{
				editorState.warning(msg);
			}

			object IGeometryFactory.newGeometry(string str, float[] farr, int[] iarr1, int[] iarr2, int[] iarr3)
			{
				return newGeometry(str, farr, iarr1, iarr2, iarr3);
			}

			object IGeometryFactory.newGeometry(string str, float[][] farr, int[][] iarr1, int[][] iarr2, IC3DMaterial[] icdmarr)
			{
				return newGeometry(str, farr, iarr1, iarr2, icdmarr);
			}
		}

		/// <summary>
		/// Builds MeshWrapper objects directly and uses the editor state only for messages.
		/// </summary>
		internal sealed class MeshWrapperGeometryFactory : java.lang.Object, IGeometryFactory
		{
			internal Editor3DState editorState;

			internal MeshWrapperGeometryFactory(Editor3DState eds)
			{
				editorState = eds;
			}

			public com.esri.prt.clients.ce.MeshWrapper newGeometry(string name, float[] vertices, int[] indices, int[] counts, int[] holes)
			{
				// The position-only form passes null for every attribute it has no data for.
				return new com.esri.prt.clients.ce.MeshWrapper(name, vertices, indices, (float[])null, (int[])null, counts, holes, (string[])null, (int[])null);
			}

			public com.esri.prt.clients.ce.MeshWrapper newGeometry(string name, float[][] vertexAttr, int[][] indices, int[][] counts, IC3DMaterial[] materials)
			{
				return new com.esri.prt.clients.ce.MeshWrapper(name, vertexAttr, indices, counts, materials);
			}

			public void debug(string msg)
			{
				editorState.info(msg);
			}

			public void warning(string msg)
			{
				editorState.warning(msg);
			}

			object IGeometryFactory.newGeometry(string str, float[] farr, int[] iarr1, int[] iarr2, int[] iarr3)
			{
				return newGeometry(str, farr, iarr1, iarr2, iarr3);
			}

			object IGeometryFactory.newGeometry(string str, float[][] farr, int[][] iarr1, int[][] iarr2, IC3DMaterial[] icdmarr)
			{
				return newGeometry(str, farr, iarr1, iarr2, icdmarr);
			}
		}

	}

}
