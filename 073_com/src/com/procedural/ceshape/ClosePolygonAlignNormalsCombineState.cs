/*
 * Wraps one undoable operation on a shape. It flips faces whose normal has a negative dot product
 * with the negated view vector, optionally combines the shape with a target, and marks the shape
 * as a closed polygon. The constructor chooses the faces and builds the reverse-normal and combine
 * sub-states. doInternal runs them in that order, and undoInternal reverses them and restores the
 * closed flag captured at construction. The getters report the combined shape when combining
 * produced one, otherwise the original.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using com.procedural.ceshape;
using com.procedural.cemodel;
using com.esri.tool.@internal;


namespace com.procedural.ceshape
{
	internal class ClosePolygonAlignNormalsCombineState : IShapeOperationState
	{
		[Signature("Ljava/util/Collection<Ljava/lang/Object;>;")]
		internal java.util.Collection facesToFlip;

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private IShape geometry;

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private ReverseNormalState reverseNormalsState;

		private CombineFacesState combineFacesState;

		/// <summary>
		/// Closed-polygon flag from before the operation, restored by undoInternal.
		/// </summary>
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private bool wasClosed;

		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private Editor3DState est;

		[LineNumberTable(new byte[]
		   {
			   159, 132, 129, 71, 233, 48, 236, 81, 104, 104, 
			   141, 103, 127, 4, 106, 105, 103, 127, 1, 107, 
			   106, 239, 57, 236, 75, 115, 136, 104, 104, 106, 
			   107, 152
		   })]
		public ClosePolygonAlignNormalsCombineState(Editor3DState est, IShape geometry, Vector3Df negatedViewVector, IShape targetGeometry, bool combine, bool intersectEdges)
		{
			int combineFlag = combine ? 1 : 0;
			int intersectEdgesFlag = intersectEdges ? 1 : 0;
			facesToFlip = new ArrayList();
			this.est = est;
			this.geometry = geometry;
			this.wasClosed = geometry.getIsClosedPolygon();
			// Each face's normal is read at three floats per face index; for example, face index 2
			// reads entries 6, 7 and 8. A null view vector leaves the list empty.
			if (negatedViewVector != null)
			{
				C3DBufferGeometry.Face[] faces = geometry.getComponents().getFaces();
				int faceCount = faces.Length;
				for (int faceNumber = 0; faceNumber < faceCount; faceNumber++)
				{
					C3DBufferGeometry.Face face = faces[faceNumber];
					int faceIndex = face.getIndex();
					float[] normals = geometry.getNormals();
					int normalOffset = faceIndex * 3;
					Vector3Df normal = new Vector3Df(normals[normalOffset], normals[(normalOffset + 1)], normals[(normalOffset + 2)]);
					float dot = negatedViewVector.dot(normal);
					if (dot < 0f)
						this.facesToFlip.add(face);
				}
			}
			// Created even for an empty list, so doInternal and undoInternal call it without a
			// check.
			this.reverseNormalsState = new ReverseNormalState(est, this.facesToFlip);
			this.combineFacesState = null;
			if ((targetGeometry != null) && (combineFlag != 0))
			{
				ArrayList shapes = new ArrayList();
				shapes.add(geometry);
				shapes.add(targetGeometry);
				// Both shapes go to the combine state; the shape itself is passed as the fourth
				// argument only when intersectEdges is set.
				this.combineFacesState = new CombineFacesState(est, shapes, geometry, intersectEdgesFlag != 0 ? geometry : null, (IShape)null);
			}
		}
		[LineNumberTable(new byte[]
		   {
			   159, 133, 66, 118, 109
		   })]
		public virtual IShape getNewGeometry()
		{
			if ((this.combineFacesState != null) && (this.combineFacesState.newShape != null))
				return this.combineFacesState.newShape;
			return this.geometry;
		}
		[LineNumberTable(new byte[]
		   {
			   159, 119, 130, 105, 113
		   })]
		public virtual int getNewFaceIndex(IShape g, int oldIdx)
		{
			// Without combining, face indices stay as they were.
			if (this.combineFacesState != null)
				return this.combineFacesState.getNewFaceIndex(g, oldIdx);
			return oldIdx;
		}

		[Signature("()Ljava/util/Set<Lorg/renleza/lib3d2/IC3DObject;>;"), LineNumberTable(new byte[]
		   {
			   159, 135, 98, 118, 148
		   })]
		public virtual java.util.Set getNewShapes()
		{
			if ((this.combineFacesState != null) && (this.combineFacesState.newShape != null))
				return Collections.singleton(this.combineFacesState.newShape);
			return Collections.singleton(this.geometry);
		}

		[LineNumberTable(new byte[]
		   {
			   159, 124, 66, 109, 110, 108, 105, 109, 141
		   })]
		protected internal override IShapeOperationState doInternal()
		{
			// Normals are flipped before combining, so combining sees the flipped faces; the
			// geometry is refreshed here only when no face was flipped.
			this.reverseNormalsState.dodo();
			if (this.facesToFlip.size() == 0)
				this.geometry.refresh();
			if (this.combineFacesState != null)
				this.combineFacesState.dodo();
			this.geometry.setIsClosedPolygon(true);
			return this;
		}

		[LineNumberTable(new byte[]
		   {
			   159, 121, 66, 114, 105, 114, 114, 110, 108
		   })]
		protected internal override IShapeOperationState undoInternal()
		{
			// Undoes in the reverse order of doInternal: closed flag, then combine, then normals.
			this.geometry.setIsClosedPolygon(this.wasClosed);
			if (this.combineFacesState != null)
				this.est.undo(this.combineFacesState);
			this.est.undo(this.reverseNormalsState);
			if (this.facesToFlip.size() == 0)
				this.geometry.refresh();
			return this;
		}
	}
}
