/*
 * Holds the material that tools will apply: a solid color, a color map, a procedural PRTParams
 * material, or none. It also holds the UV mapper settings and a UVWriter bound to the editor
 * state. Each setter replaces this state and then asks the active MaterialTool, if there is one,
 * to redraw. The apply methods gather target objects into a collection and pass them to the static
 * applyMaterial. That method either writes a single material string to all of them, or, for a
 * purely procedural material, groups faces by the material id they already have and writes each
 * group while keeping its UVs.
 */
using System;
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	public class ToolMaterial : global::java.lang.Object
	{
		protected internal global::com.esri.texture.preparation.texturing.UVWriter uvWriter;

		private Editor3DState est;

		protected internal global::com.esri.tool.@internal.MaterialKey currentMaterial;

		protected internal global::com.esri.tool.UVMapperParams @params;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void applyMaterialToSelection(bool commit)
		{
			// Targets whatever the editor state currently reports as selected.
			applyMaterial(uvWriter, @params, currentMaterial, est.getSelection(), commit);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void applyMaterialToObject(object o, bool commit)
		{
			// An array is applied as a list of its elements; any other object is wrapped as a
			// one-element set.
			if (global::java.lang.Object.instancehelper_getClass(o).isArray())
			{
				applyMaterial(uvWriter, @params, currentMaterial, global::java.util.Arrays.asList((object[])o), commit);
			}
			else
			{
				applyMaterial(uvWriter, @params, currentMaterial, global::java.util.Collections.singleton(o), commit);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setColorMaterial(float red, float green, float blue, float alpha)
		{
			currentMaterial = new global::com.esri.tool.@internal.MaterialKey(red, green, blue, alpha);
			updateScene();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setColorMapMaterial(int width, int height, byte[] colorMap, byte[] alpha)
		{
			// The channel count is 4 when an alpha map is given and 3 when alpha is null.
			currentMaterial = new global::com.esri.tool.@internal.MaterialKey(width, height, (byte)((alpha != null) ? 4u : 3u), colorMap, alpha);
			updateScene();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setUVMapperParams(global::com.esri.tool.UVMapperParams @params)
		{
			this.@params = @params;
			updateScene();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setProceduralMaterial(global::com.esri.tool.PRTParams @params)
		{
			currentMaterial = new global::com.esri.tool.@internal.MaterialKey(@params);
			updateScene();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void resetMaterial()
		{
			currentMaterial = null;
			updateScene();
		}

		/// <summary>
		/// applyMaterial(IC3DIntersectableObject) checks this before writing.
		/// </summary>
		public virtual bool hasMaterial()
		{
			return currentMaterial != null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ToolMaterial(Editor3DState est)
			: base()
		{
			@params = new global::com.esri.tool.UVMapperParams();
			this.est = est;
			// est must be assigned before setColorMaterial runs, because updateScene reads the
			// active tool from it.
			uvWriter = new global::com.esri.texture.preparation.texturing.UVWriter(est);
			// Every new instance starts with opaque white as its material.
			setColorMaterial(1f, 1f, 1f, 1f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void applyMaterial(global::org.renleza.lib3d2.IC3DIntersectableObject @object)
		{
			if (@object != null && hasMaterial())
			{
				applyMaterial(uvWriter, @params, currentMaterial, global::java.util.Collections.singleton(@object), commit: true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void updateScene()
		{
			// If the active tool is anything other than a MaterialTool, setting the material
			// changes state without a redraw.
			if (est.getActiveTool() is MaterialTool)
			{
				((MaterialTool)est.getActiveTool()).updateScene();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static global::java.util.Collection getFaces(global::java.util.Collection objects)
		{
			global::java.util.ArrayList arrayList = new global::java.util.ArrayList();
			global::java.util.Iterator iterator = objects.iterator();
			while (iterator.hasNext())
			{
				object @object = iterator.next();
				// Faces are taken as they are, and each shape is expanded into all of its faces.
				// Objects of any other type are dropped.
				if (@object is global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
				{
					((global::java.util.List)arrayList).add((global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)@object);
					continue;
				}
				if (@object is global::com.procedural.cemodel.IShape)
				{
					global::com.procedural.cemodel.IShape iShape = (global::com.procedural.cemodel.IShape)@object;
					for (int i = 0; i < iShape.getFaceCount(); i++)
					{
						((global::java.util.List)arrayList).add(iShape.getFace(i));
					}
				}
			}
			return arrayList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void applyMaterial(global::com.esri.texture.preparation.texturing.UVWriter uvWriter, global::com.esri.tool.UVMapperParams @params, global::com.esri.tool.@internal.MaterialKey material, global::java.util.Collection objects, bool commit)
		{
			// A color, a color map, or the lack of PRT params all lead to one material string,
			// built with a null id, for every object, with UVs recomputed.
			if (!material.hasPRTParams() || material.hasColor() || material.hasColorMap())
			{
				applyMaterial(uvWriter, @params, global::com.esri.tool.MultipatchMaterial.getMaterial(material, (string)null), objects, commit, keepUVs: false);
				return;
			}
			string text = null;
			global::org.renleza.collections.IdentityHashSet identityHashSet = new global::org.renleza.collections.IdentityHashSet();
			for (global::java.util.Iterator iterator = getFaces(objects).iterator(); iterator.hasNext(); )
			{
				global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)iterator.next();
				global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer container = face.getContainer();
				// A negative index means the face has no stored material, so its id stays null.
				int materialIndex = global::org.renleza.lib3d2.buffers.C3DMaterialUtilities.getMaterialIndex(container.getFaces()[1], face.getIndex());
				global::com.esri.tool.MultipatchMaterial multipatchMaterial = ((materialIndex >= 0) ? global::com.esri.tool.MultipatchMaterial.getMaterial(container.getMaterials()[materialIndex]) : null);
				string text2 = null;
				if (multipatchMaterial != null)
				{
					// The id is the XMaterialId when the stored material carries PRT params,
					// otherwise it is its MaterialId.
					text2 = ((multipatchMaterial.getPRTParams() == null) ? multipatchMaterial.getMaterialId() : multipatchMaterial.getXMaterialId());
				}
				if (text == null)
				{
					// The first face fixes the id for the group. Later faces with the same id are
					// added to the identity set.
					text = text2;
					((global::java.util.Set)identityHashSet).add(face);
				}
				else if (text != null && !text.Equals(text2))
				{
					applyMaterial(uvWriter, @params, global::com.esri.tool.MultipatchMaterial.getMaterial(material, text), identityHashSet, commit, keepUVs: true);
					((global::java.util.Set)identityHashSet).clear();
				}
				else
				{
					((global::java.util.Set)identityHashSet).add(face);
				}
			}
			// The faces still collected are written with the group's id, keeping their existing
			// UVs.
			if (!((global::java.util.Set)identityHashSet).isEmpty())
			{
				applyMaterial(uvWriter, @params, global::com.esri.tool.MultipatchMaterial.getMaterial(material, text), identityHashSet, commit, keepUVs: true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void applyMaterial(global::com.esri.texture.preparation.texturing.UVWriter uvWriter, global::com.esri.tool.UVMapperParams @params, string material, global::java.util.Collection objects, bool commit, bool keepUVs)
		{
			uvWriter.init(objects);
			// The per-call params are built from the shared ones, the material string, the
			// inverted commit flag and keepUVs.
			global::com.esri.tool.UVMapperParams uVMapperParams = new global::com.esri.tool.UVMapperParams(@params, material, !commit, keepUVs);
			uvWriter.setGeorefBounds(uVMapperParams.worldBounds);
			// Coplanar faces are grouped only when UVs are being recomputed and groupCoplanarFaces
			// is set.
			uvWriter.assignSelection(uVMapperParams, !keepUVs && @params.groupCoplanarFaces);
		}
	}
}
