/*
 * Scene root for the editing UI. It creates a transform node and a render node, adds the render
 * node to the scene and owns the shared UI transform. Refresh clears the selection flag and the
 * intersection mask, picks either the bound objects or the selected objects, and for a non-empty
 * set recomputes origin, basis and radius. It then resets translation, rotation and scale. A node
 * id of 0 makes the node methods do nothing.
 */
extern alias comlib;

using System;
namespace com.esri.lib3d.ui3d;
using System.Collections.Generic;

using IdentityHashSet = com.esri.collections.IdentityHashSet<IC3DIntersectableObject>;
using Vector3Df = comlib::com.esri.math.Vector3Df;
using ICoordinateSystemMode = com.esri.lib3d.trans.IC3DBasisProvider.CoordinateSystemMode;
using C3DUI3DTransform = com.esri.lib3d.trans.C3DUI3DTransform;
using ISelectable = com.esri.tool.ISelectable;
using Editor3DState = com.esri.tool.Editor3DState;

/// <summary>
/// Visual Root of UI content.
/// </summary>
internal sealed class UI3DRoot : IDisposable
{
    private readonly C3DUI3DTransform sharedTransform;
    private float radius;
    private readonly Editor3DState est;
    private readonly int render;
    private bool hasSelection;
    private readonly int transform;
    private readonly IdentityHashSet intersectionMask = new();

    internal UI3DRoot(Editor3DState _est)
    {
        this.est = _est;
        sharedTransform = new C3DUI3DTransform(est);
        this.transform = est.CreateNode([]);
        this.render = est.CreateNode(transform);
        est.AddSceneNode(render);
    }

    internal C3DUI3DTransform SharedTransform => sharedTransform;

    /// <summary>
    /// The radius comes from the last coordinate system update. A locked basis with a locked origin
    /// fixes it at 1.
    /// </summary>
    internal bool HasNonZeroExtent => radius > 0.0f;

    internal void AddRenderNode(int node)
    {
        if (this.render != 0)
        {
            est.AddChild(render, node);
        }
    }

    /// <summary>
    /// Line nodes go directly into the scene, not under the render node, although they are still
    /// gated on the render node existing.
    /// </summary>
    internal void AddLineRenderNode(int node)
    {
        if (this.render != 0)
        {
            est.AddSceneNode(node);
        }
    }

    internal void RemoveRenderNode(int node)
    {
        if (render != 0)
        {
            est.RemoveChild(render, node);
        }
    }

    internal void RemoveLineRenderNode(int node)
    {
        if (render != 0)
        {
            est.RemoveSceneNode(node);
        }
    }

    private void Refresh(MutableObjectsState state, C3DUI3DTransform uiTransform, ICollection<ISelectable> selection, ICoordinateSystemMode coordSysMode)
    {
        if (selection != null && selection.Count > 0)
        {
            UpdateCoordSystem(state, uiTransform, coordSysMode);
            // After the new basis and origin are set, translation and rotation restart at zero and
            // scale at one.
            uiTransform.Translate(new Vector3Df(), new Vector3Df());
            uiTransform.R = new Vector3Df();
            uiTransform.S = new Vector3Df(1.0f, 1.0f, 1.0f);
            hasSelection = true;
        }
    }

    internal void Refresh(MutableObjectsState state, C3DUI3DTransform uiTransform, bool ignoreSelection, ICoordinateSystemMode coordSysMode)
    {
        // The flag is cleared first, so an early return or an empty selection leaves it false.
        hasSelection = false;
        if (transform == 0)
        {
            return;
        }
        intersectionMask.Clear();
        // ignoreSelection dereferences state without a null check. The other branch yields null
        // when state is null.
        ICollection<ISelectable> selection = ignoreSelection ? state.BoundObjects : (state == null ? null : est.SelectedMutableObjects);
        if (ignoreSelection)
        {
            est.RunWithLocalObjects(selection, () =>
            {
                Refresh(state, uiTransform, selection, coordSysMode);
            });
        }
        else
        {
            Refresh(state, uiTransform, selection, coordSysMode);
        }
    }

    private void UpdateCoordSystem(MutableObjectsState state, C3DUI3DTransform uiTransform, ICoordinateSystemMode coordSysMode)
    {
        Vector3Df centroidOrigin = new();
        var tmp = est.LockedCoordSystemBasis;
        try
        {
            object selected = est.SelectionSet.Count != 0 ? est.Selection[0] : est.Selection;
            // With a locked basis, the origin is the locked origin if one is set. Otherwise it is
            // the centroid of the state's current vertices, which also sets the radius.
            if (tmp != null)
            {
                radius = 1.0f;
                if (est.LockedCoordSystemOrigin == null)
                {
                    var current = state.CurrentVertices;
                    _ = com.esri.math.GeometryUtilities.Centroid3D(current, 0, current.Length, centroidOrigin.c);
                    radius = com.esri.math.GeometryUtilities.BoundingSphereRadius3D(current, 0, current.Length, centroidOrigin.c);
                }
                else
                {
                    // The Origin setter copies the components, so the locked vector is not shared.
                    centroidOrigin = est.LockedCoordSystemOrigin;
                }
                uiTransform.Basis = tmp;
                uiTransform.Origin = centroidOrigin;
            }
            else if (coordSysMode == ICoordinateSystemMode.WORLD || selected == null || selected is not IC3DMutableObject cbufo)
            {
                var current = state.CurrentVertices;
                _ = com.esri.math.GeometryUtilities.Centroid3D(current, 0, current.Length, centroidOrigin.c);
                radius = com.esri.math.GeometryUtilities.BoundingSphereRadius3D(current, 0, current.Length, centroidOrigin.c);
                uiTransform.Basis = est.GridEnabled ? est.GridBasis : com.esri.math.BasisUtilities.CARTESIAN_BASIS;
                uiTransform.Origin = centroidOrigin;
            }
            else
            {
                IC3DMutableObject bufo = cbufo;
                // Three floats are used per vertex.
                var vert = new float[bufo.VertexCount * 3];
                bufo.CopyVertices(vert, 0);
                _ = com.esri.math.GeometryUtilities.Centroid3D(vert, 0, vert.Length, centroidOrigin.c);
                radius = com.esri.math.GeometryUtilities.BoundingSphereRadius3D(vert, 0, vert.Length, centroidOrigin.c);
                // Only the selected object's own basis for the chosen mode is used here.
                uiTransform.Basis = bufo.GetBasisTransformation(coordSysMode);
                uiTransform.Origin = centroidOrigin;
            }
        }
        catch (Exception)
        {
            // Any exception in the try block ends here with only a warning. Fields already
            // assigned, such as the radius, keep their new values.
            Editor3DState.Warning("Noninvertible basis provided.");
        }
    }

    internal bool HasSelection => hasSelection;

    internal bool IsSelfIntersecting(IC3DObject o)
    {
        // Membership is by identity, not by Equals.
        return intersectionMask.ContainsObject(o);
    }

    public void Dispose()
    {
        // Removes the render node that the constructor added to the scene.
        est.RemoveSceneNode(render);
    }
}
