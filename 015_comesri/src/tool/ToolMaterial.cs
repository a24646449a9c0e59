/*
 * Holds the editor's current material, which is a solid colour, a colour map, PRT parameters, or
 * none after ResetMaterial, together with UV mapping parameters, and applies it to faces and
 * shapes. Every setter refreshes the scene when the active tool is a MaterialTool. Plain materials
 * are applied to all objects in one pass. A PRT-only material is applied in runs of consecutive
 * faces that share their existing material, keeping their UVs. A committed PRT application selects
 * the objects and queues the material modifier tool.
 */
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.prt;
using com.esri.shape;
using com.esri.texture;
using System;
using System.Collections.Generic;
using System.Drawing;
using static com.esri.texture.UVMapperParams;

namespace com.esri.tool
{
    using ColorAccess = com.esri.lib3d.buffers.C3DMaterial.ColorAccess;

    /// <summary>
    /// All material-related logic for the Editor3D.
    /// </summary>
    internal sealed class ToolMaterial
    {
        private MaterialKey currentMaterial;
        private readonly UVWriter uvWriter;
        private readonly Editor3DState est;

        internal ToolMaterial(Editor3DState est)
        {
            this.est = est;
            uvWriter = new UVWriter(est);
            // Starts with white, so HasMaterial is true until ResetMaterial is called.
            SetColorMaterial(Color.White);
        }

        internal void SetColorMaterial(Color color)
        {
            currentMaterial = new MaterialKey(color);
            UpdateScene();
        }

        internal void SetColorMapMaterial(int width, int height, byte[] colorMap, byte[] alpha)
        {
            // A null alpha array selects RGB access, and any alpha array selects RGBA.
            ColorAccess colors = alpha == null ? ColorAccess.RGB : ColorAccess.RGBA;
            currentMaterial = new MaterialKey(width, height, (byte)colors, colorMap, alpha);
            UpdateScene();
        }

        internal UVMapperParams UVMapperParams
        {
            set
            {
                uvParams = value;
                UpdateScene();
            }
        }

        private UVMapperParams uvParams = new UVMapperParams();

        internal PRTParams PRTParams
        {
            get => currentMaterial.PRTParams;
            set
            {
                MaterialKey newMaterial = new MaterialKey(value);
                // Equal parameters leave the current material and the scene untouched.
                if (!newMaterial.Equals(currentMaterial))
                {
                    currentMaterial = newMaterial;
                    UpdateScene();
                }
            }
        }

        internal void ResetMaterial()
        {
            currentMaterial = null;
            UpdateScene();
        }

        internal bool HasMaterial => currentMaterial != null;

        public bool HasCGAMaterial => currentMaterial != null && currentMaterial.HasPRTParams;

        internal void ApplyMaterial(ISelectable obj)
        {
            if (obj != null && HasMaterial)
            {
                // A single object is wrapped in a one-element set and always committed.
                ApplyMaterial(uvWriter, uvParams, currentMaterial, new IdentityHashSet<ISelectable>() { obj }, CommitType.COMMIT);
            }
        }

        private void ApplyMaterial(UVWriter uvWriter, UVMapperParams uvParams, MaterialKey material, IdentityHashSet<ISelectable> objects, CommitType commit)
        {
            if (material == null || objects.IsEmpty)
            {
                return;
            }
            // Any colour or colour map, or the absence of PRT parameters, takes the single-pass
            // path with UVs regenerated; only a PRT-only material is split into runs.
            if (!material.HasPRTParams || material.HasColor || material.HasColorMap)
            {
                ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, (C3DMaterial)null), objects, commit, false);
                return;
            }
            C3DMaterial lastMaterialId = null;
            IdentityHashSet<ISelectable> chunk = new IdentityHashSet<ISelectable>();
            // Consecutive faces with the same existing material id form a run, which is flushed
            // when the id changes: ids A, A, B, A give three calls, {1, 2} with A, {3} with B and
            // {4} with A. Faces without a material index count as the default material, and a PRT
            // material contributes its XMaterialId instead of its MaterialId.
            foreach (C3DBufferGeometry.Face f in GetFaces(objects))
            {
                IC3DGeometryContainer container = f.Container;
                int ind = C3DMaterial.GetMaterialIndex(container.Faces[1], f.Index);
                MultipatchMaterial material2 = ind >= 0 ? MultipatchMaterial.GetMaterial(container.Materials[ind]) : null;
                C3DMaterial currentMaterialId = MultipatchMaterial.DefaultMaterial.MaterialId;
                if (material2 != null)
                {
                    currentMaterialId = material2.PRTParams == null ? material2.MaterialId : material2.XMaterialId;
                }
                if (lastMaterialId == null)
                {
                    lastMaterialId = currentMaterialId;
                    chunk.Add(f);
                }
                else if (lastMaterialId != null && !lastMaterialId.Equals(currentMaterialId))
                {
                    ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, lastMaterialId), chunk, commit, true);
                    chunk.Clear();
                    lastMaterialId = currentMaterialId;
                    chunk.Add(f);
                }
                else
                {
                    chunk.Add(f);
                }
            }
            // Flushes the last run, which the loop itself never sends.
            if (chunk.Count != 0)
            {
                ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, lastMaterialId), chunk, commit, true);
            }
        }

        /// <summary>
        /// Faces are taken as they are, each ToolShape contributes all its faces in index order,
        /// and other ISelectable objects are skipped.
        /// </summary>
        private static List<C3DBufferGeometry.Face> GetFaces(ICollection<ISelectable> objects)
        {
            List<C3DBufferGeometry.Face> faces = new List<C3DBufferGeometry.Face>();
            foreach (ISelectable obj in objects)
            {
                if (obj is C3DBufferGeometry.Face face)
                {
                    faces.Add(face);
                }
                else if (obj is ToolShape shape)
                {
                    for (int j = 0; j < shape.FaceCount; j++)
                    {
                        faces.Add(shape.GetFace(j));
                    }
                }
            }
            return faces;
        }

        private void ApplyMaterial(UVWriter uvWriter, UVMapperParams uvParams, C3DMaterial material, IdentityHashSet<ISelectable> objects, CommitType commit, bool keepUVs)
        {
            if (objects.IsEmpty)
            {
                return;
            }
            uvWriter.Init(objects);
            uvParams.Setup(material, commit, keepUVs);
            uvWriter.SetGeorefBounds = uvParams.WorldBounds;
            // Coplanar faces are grouped only when UVs are regenerated and the parameters ask for
            // grouping.
            uvWriter.AssignSelection(uvParams, !keepUVs && uvParams.groupCoplanarFaces);
            // This test reads the editor's current material, not the material argument. The
            // modifier tool's selection is saved before the applied objects become the selection,
            // and the tool is queued only if it isn't already active.
            if (commit == CommitType.COMMIT && currentMaterial.HasPRTParams && IsEnabled(est.MaterialModifierTool))
            {
                // If we have PRT rules we apply the material then run the modifier tool so the modified objects can be re-edited.
                if (est.MaterialModifierTool is CGARuleTool mt)
                {
                    mt.SaveSelection(est.Selection);
                }
                est.SetSelection(objects, null);
                if (est.ActiveTool != est.MaterialModifierTool)
                {
                    est.NextTool = est.MaterialModifierTool;
                }
            }
        }

        /// <summary>
        /// Anything that isn't a CGARuleTool, null included, counts as enabled; a CGARuleTool
        /// counts only when its Enabled is true.
        /// </summary>
        private static bool IsEnabled(AbstractTool tool) => tool is not CGARuleTool crt || crt.Enabled;

        private void UpdateScene()
        {
            if (est.ActiveTool is MaterialTool mt)
            {
                mt.UpdateScene();
            }
        }

        internal void ApplyMaterialToSelection(bool commit)
        {
            // A true argument commits, and false applies the material as TRANSIENT.
            ApplyMaterial(uvWriter, uvParams, currentMaterial, est.SelectionSet, commit ? CommitType.COMMIT : CommitType.TRANSIENT);
        }

        internal void ApplyMaterialToObjects(IdentityHashSet<ISelectable> os, bool commit)
        {
            ApplyMaterialToObjects(os, commit ? CommitType.COMMIT : CommitType.TRANSIENT);
        }

        internal void ApplyMaterialToObjects(IdentityHashSet<ISelectable> os, CommitType commit)
        {
            ApplyMaterial(uvWriter, uvParams, currentMaterial, os, commit);
        }
    }
}
