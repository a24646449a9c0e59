/*
 * Lets the user paint a material onto a single face by hovering and clicking. Hovering over a face
 * applies the chosen material as a preview, and that preview is reverted with UndoInternal when
 * the hover moves elsewhere, the tool is deactivated, or a drag, cancel or delete starts.
 * Releasing over a face reverts the preview and then applies the material again with the final
 * flag set to true. The hover state lives in hoverShape and hoverFace, and UpdateScene rebuilds
 * the preview after an undo or redo.
 */
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.shape;

namespace com.esri.tool
{
	/// <summary>
	/// <b>MaterialTool</b>
	/// </summary>
	sealed class MaterialTool : AbstractTool
	{
		/// <summary>
		/// Non-null only while a preview is shown; ClearHoverFace tests this field to decide
		/// whether there is a preview to revert.
		/// </summary>
		ToolShape hoverShape; // current hover highlight shape
		/// <summary>
		/// Index of the previewed face within hoverShape; only meaningful while hoverShape is
		/// non-null.
		/// </summary>
		int hoverFace; // current hover highlight face

		internal MaterialTool(Editor3DState est)
			: base(est) { }

		internal override void ToolActivate(C3DCursor cursor)
		{
			if (!active)
			{
				active = true;
				// Activation replaces the model selection with the empty one.
				est.SetModelSelection(Editor3DState.EMPTY_SELECTION, SelectionMode.REPLACE);
				est.Cursor = ToolCursor.APPLY_MATERIAL;
				est.ToolCursorInfo(this, ToolState.ACTIVATED);
			}
		}

		internal override bool ToolDeactivate(C3DCursor cursor)
		{
			bool wasActive = active;
			if (active)
			{
				// Reverts any preview before the tool reports itself deactivated.
				ClearHoverFace();
				active = false;
				est.ToolCursorInfo(this, ToolState.DEACTIVATED);
			}
			return wasActive;
		}

		protected override bool ToolBegin(C3DCursor cursor)
		{
			// Refreshes the hover preview for the press position, so the result reflects what is
			// under the cursor right now.
			ToolMove(cursor);
			// Starts an interaction only when something is hovered and a material is available.
			return est.HoverObj != null && est.material.HasMaterial;
		}

		protected override void ToolDrag(C3DCursor cursor)
		{
			ClearHoverFace();
			fallback?.Drag(cursor);
		}

		internal override void ToolCancel(int modifiers)
		{
			ClearHoverFace();
			fallback?.Cancel(modifiers);
		}

		internal override void Delete(C3DCursor cursor)
		{
			// The preview revert runs before the deletion.
			ClearHoverFace();
			if (fallback != null)
				fallback.Delete(cursor);
			else if (est.HoverObj != null)
				est.DeleteObjects(CollectionUtilities.SingletonList<ISelectable>(est.HoverObj));
		}

		protected override void ToolEnd(C3DCursor cursor)
		{
			if (fallback != null)
				fallback.End(cursor);
			else
			{
				if (hoverShape != null && est.material.HasMaterial)
				{
					// The face is fetched before ClearHoverFace, because ClearHoverFace sets
					// hoverShape to null.
					C3DBufferGeometry.Face face = hoverShape.GetFace(hoverFace);
					ClearHoverFace();
					// Passes true here, unlike the hover preview calls, which pass false.
					est.material.ApplyMaterialToObjects(new IdentityHashSet<ISelectable>() { face }, true);
				}
			}
		}

		void ClearHoverFace()
		{
			if (hoverShape != null)
				est.UndoInternal(null, true);
			hoverShape = null;
		}

		protected override void ToolMove(C3DCursor cursor)
		{
			if (fallbackTool != null)
				fallbackTool.Move(cursor);

			ISelectable node = ShapeOperationsUtils.Resolve(est.HoverObj);
			C3DBufferGeometry.Face face = node as C3DBufferGeometry.Face;

			// check if a new face has been highlighted
			if (face != null)
			{
				ToolShape shape = (ToolShape)face.Container;
				// Re-previews only when the shape or the face index changes, so moving within one
				// face does not undo and reapply each frame.
				if (shape != hoverShape || face.Index != hoverFace)
				{
					ClearHoverFace();
					hoverShape = shape;
					hoverFace = face.Index;
					est.material.ApplyMaterialToObjects(new IdentityHashSet<ISelectable>() { face }, false);
				}
			}
			else
				ClearHoverFace();
		}

		/// <summary>
		/// Updates the scene.  Only called after undo or redo, which resets the hover shape.
		/// </summary>
		internal void UpdateScene()
		{
			// Copies the selection and then adds the hovered face, so the selection and the hover
			// preview are both reapplied in one call.
			IdentityHashSet<ISelectable> shapeFaces = new IdentityHashSet<ISelectable>(est.Selection);
			if (hoverShape != null)
			{
				// Removes the old preview step before the material is applied again.
				est.UndoInternal(null, true);
				shapeFaces.Add(hoverShape.GetFace(hoverFace));
			}
			est.material.ApplyMaterialToObjects(shapeFaces, false);
		}

		internal override string Name
		{
			get
			{
				return "Material";
			}
		}

		internal override com.esri.lib3d.ui3d.UI3DAbstractHandle CurrentHandle
		{
			get { return null; }
		}

	}
}
