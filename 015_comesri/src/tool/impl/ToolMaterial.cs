/*
 * Holds the material to apply, as a MaterialKey built from a color, a color map or procedural
 * parameters, together with UV mapping parameters, and writes it onto faces through a UVWriter.
 * Each setter replaces that state and then refreshes the active MaterialTool, if there is one. A
 * material with a color or color map, or without procedural parameters, is written to all targets
 * in one pass with new UVs; a procedural-only material is combined with each face's existing
 * material, one pass per run of faces sharing it. Committing a procedural material selects the
 * targets and makes the material modifier tool the next tool.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.texture;
using com.esri.util;

namespace com.esri.tool.impl
{

	using UVWriter = com.esri.texture.UVWriter;
	using PRTParams = com.esri.prt.PRTParams;

	internal sealed class ToolMaterial
	{
		private MaterialKey currentMaterial;
		private UVMapperParams uvParams = new UVMapperParams();
		private readonly UVWriter uvWriter;
		private readonly Editor3DState est;
		internal ToolMaterial(Editor3DState est)
		{
			this.est = est;
			uvWriter = new UVWriter(est);
			// The default is opaque white, and est is assigned before this call because
			// UpdateScene reads the active tool from it.
			SetColorMaterial(1, 1, 1, 1);
		}
		internal void SetColorMaterial(float red, float green, float blue, float alpha)
		{
			currentMaterial = new MaterialKey(red, green, blue, alpha);
			UpdateScene();
		}
		internal void SetColorMaterial(string colorStr)
		{
			// Two hex digits are read at offsets 1, 3 and 5 after a leading character, so
			// "#FF8000" gives 1, about 0.502 and 0; alpha is always 1, and a string shorter than
			// seven characters makes Substring throw.
			var red = (float) Convert.ToInt32(colorStr.Substring(1, 1 + 1), 16) / 255;
			var green = (float) Convert.ToInt32(colorStr.Substring(3, 2), 16) / 255;
			var blue = (float) Convert.ToInt32(colorStr.Substring(5, 2), 16) / 255;
			currentMaterial = new MaterialKey(red, green, blue, 1);
			UpdateScene();
		}
		internal void SetColorMapMaterial(int width, int height, byte[] colorMap, byte[] alpha)
		{
			// The channel count is 3 without an alpha map and 4 with one.
			currentMaterial = new MaterialKey(width, height, alpha == null ? (byte) 3 : (byte) 4, colorMap, 
				alpha);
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
		internal PRTParams ProceduralMaterial
		{
			set
			{
				currentMaterial = new MaterialKey(value);
				// The parameters are also sent to the editor state before the scene refresh.
				est.UpdatePRTAttributes(value);
				UpdateScene();
			}
		}
		internal void ResetMaterial()
		{
			currentMaterial = null;
			UpdateScene();
		}
		internal bool HasMaterial
		{
			get
			{
				return currentMaterial != null;
			}
		}
        internal void ApplyMaterial(ISelectable obj)
		{
			// Does nothing after ResetMaterial or for a null object; otherwise the material is
			// committed to that one object.
			if (obj != null && HasMaterial)
			{
				ApplyMaterial(uvWriter, uvParams, currentMaterial, CollectionUtilities.Singleton(obj), CommitType.COMMIT);
			}
		}
		private void ApplyMaterial(UVWriter uvWriter, UVMapperParams uvParams, MaterialKey material, ISet<ISelectable> objects, CommitType commit)
		{
			if (material == null)
			{
				return;
			}
			// Any color or color map takes this single-pass path, even when procedural parameters
			// are also present.
			if (!material.HasPRTParams || material.HasColor || material.HasColorMap)
			{
				ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, (C3DMaterial) null), objects, commit, false);
			}
			else
			{
				C3DMaterial prevMaterial = null;
				ISet<ISelectable> objectsForPrevMaterial = new IdentityHashSet<ISelectable>();
				// Consecutive faces with the same existing material are batched, and a change of
				// material flushes the batch: faces A and B on M1, C on M2 and D on M1 give three
				// passes, [A,B], [C] and [D].
				foreach (C3DBufferGeometry.Face face in GetFaces(objects))
				{
					IC3DGeometryContainer container = face.Container;
					int materialIndex = C3DMaterial.GetMaterialIndex(container.Faces[1], face.Index);
					// A face with a negative material index falls back to the default material id.
					MultipatchMaterial currentMaterial = materialIndex >= 0 ? MultipatchMaterial.GetMaterial(container.Materials[materialIndex]) : null;
					C3DMaterial currentMaterialId = MultipatchMaterial.DefaultMaterial.MaterialId;
					if (currentMaterial != null)
					{
						// Procedural materials are compared by GetXMaterialId and all others by
						// MaterialId.
						currentMaterialId = currentMaterial.PRTParams == null ? currentMaterial.MaterialId : currentMaterial.GetXMaterialId;
					}
					if (prevMaterial == null)
					{
						prevMaterial = currentMaterialId;
						objectsForPrevMaterial.Add(face);
					}
					else if (prevMaterial != null && !prevMaterial.Equals(currentMaterialId))
					{
						ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, prevMaterial), objectsForPrevMaterial, commit, true);
						objectsForPrevMaterial.Clear();
						prevMaterial = currentMaterialId;
						objectsForPrevMaterial.Add(face);
					}
					else
					{
						objectsForPrevMaterial.Add(face);
					}
				}
				if (objectsForPrevMaterial.Count != 0)
				{
					ApplyMaterial(uvWriter, uvParams, MultipatchMaterial.GetMaterial(material, prevMaterial), objectsForPrevMaterial, commit, true);
				}
			}
		}
		/// <summary>
		/// Faces pass through unchanged, a ToolShape expands to all of its faces, and any other
		/// selectable is dropped.
		/// </summary>
		private static ICollection<C3DBufferGeometry.Face> GetFaces(ICollection<ISelectable> objects)
		{
			IList<C3DBufferGeometry.Face> faces = new List<C3DBufferGeometry.Face>();
            foreach (ISelectable obj in objects)
            {
                if (obj is C3DBufferGeometry.Face face)
                {
                    faces.Add(face);
                }
                else if (obj is com.esri.shape.ToolShape toolShape)
                {
                    for (int i = 0; i < toolShape.FaceCount; i++)
                    {
                        faces.Add(toolShape.GetFace(i));
                    }
                }
            }
			return faces;
		}
		private void ApplyMaterial(UVWriter uvWriter, UVMapperParams uvParams, C3DMaterial material, ISet<ISelectable> objects, CommitType commit, bool keepUVs)
		{
			uvWriter.Init(objects);
			uvParams.Setup(material, commit, keepUVs);
			uvWriter.SetGeorefBounds = uvParams.WorldBounds;
			// Coplanar faces are grouped only when new UVs are written and the parameters ask for
			// grouping.
			uvWriter.AssignSelection(uvParams, !keepUVs && uvParams.groupCoplanarFaces);
			// Only a committed procedural material hands over to the material modifier tool; LIVE
			// applications stay in this tool.
			if (commit == CommitType.COMMIT && currentMaterial.HasPRTParams)
			{
				// SELECT SHAPE AND CHANGE TO MATERIAL MODIFIER TOOL.
				est.SetSelection(objects, null);
				est.NextTool = est.MaterialModifierTool;
			}
		}
		private void UpdateScene()
		{
			if (est.ActiveTool is MaterialTool) {
				((MaterialTool)est.ActiveTool).UpdateScene();
			}
		}
		internal void ApplyMaterialToSelection(bool commit)
		{
			ApplyMaterial(uvWriter, uvParams, currentMaterial, est.Selection, commit ? CommitType.COMMIT : CommitType.LIVE);
		}
		internal void ApplyMaterialToObject(object o, bool commit)
		{
			ApplyMaterialToObject(o, commit ? CommitType.COMMIT : CommitType.LIVE);
		}
		internal void ApplyMaterialToObject(object o, CommitType commit)
		{
			// An array must be an ISelectable array or the cast throws, and a null object throws
			// at GetType.
			if (o.GetType().IsArray)
			{
				ApplyMaterial(uvWriter, uvParams, currentMaterial, ArrayUtilities.AsSet((ISelectable[]) o), commit);
			}
			else
			{
				ApplyMaterial(uvWriter, uvParams, currentMaterial, CollectionUtilities.Singleton((ISelectable) o), commit);
			}
		}
	}
}
