/*
 * Tool that applies the editor's current material to faces the cursor is over. On each move it
 * previews the material on the hovered face by applying it without committing. ClearHoverFace
 * reverts that preview with est.Undo(true) whenever the hovered face changes, the hover ends, or
 * another action starts. End reverts the preview, then applies the material for real to the face
 * last hovered. Drags, cancels and deletes go to the fallback tool when one is set.
 */
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.ogl.gl;
using com.esri.shape;
using com.esri.lib3d.buffers;
using com.esri.collections;
using Geom=com.esri.geom;

namespace com.esri.tool.impl;

/// <summary>
/// The Apply Material tool.
/// </summary>
internal sealed class MaterialTool : AbstractTool
{
    /// <summary>
    /// The shape and face index under the cursor whose preview is currently applied; hoverShape is
    /// null when nothing is previewed.
    /// </summary>
    private ToolShape? hoverShape;
    private int hoverFace;

    internal MaterialTool(Editor3DState est) : base(est)
    {
    }

    internal override void Activate(ToolOptions options)
    {
        if (!active)
        {
            active = true;
            // Activation replaces the model selection with an empty set, so only the hovered face
            // is affected.
            est.SetModelSelection(new HashSet<ISelectable>(), SelectionMode.REPLACE);
            est.Cursor = ToolCursor.APPLY_MATERIAL;
            est.ToolCursorInfo(this, ToolState.ACTIVATED);
        }
    }

    internal override bool Deactivate(ToolOptions options)
    {
        bool result = active;
        if (active)
        {
            ClearHoverFace();
            active = false;
            est.ToolCursorInfo(this, ToolState.DEACTIVATED);
        }
        return result;
    }

    internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
            est.CursorPos(cx,cy);
            Move(cx, cy, x, y, z, modifiers);
            // Begin accepts the press only when something is hovered and a material is available.
            return est.HoverObj != null && est.material.HasMaterial;
    }

    internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        est.CursorPos(cx,cy);
        ClearHoverFace();
        fallback?.Drag(cx, cy, x, y, z, modifiers, clickCount);
    }

    internal override void Cancel(int modifiers)
    {
        ClearHoverFace();
        fallback?.Cancel(modifiers);
    }

    internal override void Delete(int mx, int my, float x, float y, float z, int modifiers)
    {
        ClearHoverFace();
        if (fallback != null)
        {
            fallback.Delete(mx, my, x, y, z, modifiers);
        }
        else if (est.HoverObj != null)
        {
            est.DeleteObjects(CollectionUtilities.SingletonList(est.HoverObj));
        }
    }

    internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
    {
        est.CursorPos(cx, cy);
        if (fallback != null)
        {
            fallback.End(cx, cy, x, y, z, modifiers, clickCount);
        } else if (hoverShape != null && est.material.HasMaterial)
        {
            // The face is read before ClearHoverFace because that call nulls hoverShape.
            C3DBufferGeometry.Face face = hoverShape.GetFace(hoverFace);
            ClearHoverFace();
            est.material.ApplyMaterialToObject(face, true);
        }
    }
    
    private void ClearHoverFace()
    {
        if (hoverShape != null)
        {
            est.Undo(true);
        }
        hoverShape = null;
    }

    internal override void Move(int cx, int cy, float x, float y, float z, int modifiers)
    {
        est.CursorPos(cx,cy);
        
        fallbackTool?.Move(cx, cy, x, y, z, modifiers);
        
        if (ShapeOperationsUtils.Resolve(est.HoverObj) is C3DBufferGeometry.Face face)
        {
            ToolShape shape = (ToolShape) face.Container;
            // The preview is redone only when the hovered shape or face index changes, so repeated
            // moves over one face add no new previews.
            if (!ReferenceEquals(shape, hoverShape) || face.Index != hoverFace)
            {
                ClearHoverFace();
                hoverShape = shape;
                hoverFace = face.Index;
                est.material.ApplyMaterialToObject(face, false);
            }
        } else
        {
            ClearHoverFace();
        }
    }

    /// <summary>
    /// Reapplies the current material as a preview to every selected object and to the hovered
    /// face. The old hover preview is undone first, so it is not stacked. The face is added to a
    /// separate set, which leaves est.Selection unchanged.
    /// </summary>
    internal void UpdateScene()
    {
        ISet<ISelectable> selection = new IdentityHashSet<ISelectable>(est.Selection);
        if (hoverShape != null)
        {
            est.Undo(true);
            selection.Add(hoverShape.GetFace(hoverFace));
        }

        foreach (ISelectable selectable in selection)
        {
            est.material.ApplyMaterialToObject(selectable, false);
        }
    }

    internal override string Name => "Material";
}
