/*
 * Records a replacement of shape geometry by meshes so that it can be applied and reverted. The
 * main constructor takes a shape-to-mesh map, keeps it in lj, and snapshots each shape's current
 * geometry into oldData with deep-copied arrays; the other constructor wraps a single shape and
 * mesh in such a map. doInternal converts every mesh to geometry data and sets it on its shape,
 * reusing the shape's current materials through MatReuseResolver. undoInternal puts the snapshots
 * back.
 */
using System;
using com.esri.prt.clients.ce;
using com.procedural.cemodel;
using Editor3DState = com.esri.tool.@internal.Editor3DState;
using IKVM.Attributes;
using IKVM.Runtime;
using java.util;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using IdentityHashMap = java.util.IdentityHashMap;
using IdentityHashSet = org.renleza.collections.IdentityHashSet;


namespace com.procedural.ceshape {
	
	
	[Modifiers(Modifiers.Final | Modifiers.Super, true)]
	internal sealed class ReplaceShapeGeometryState : IShapeOperationState {
		
		/// <summary>
		/// Geometry of each shape as captured at construction, before any mesh is applied;
		/// undoInternal restores from it.
		/// </summary>
		[Signature("Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lorg/renleza/lib3d2/buffers/C3DGeometryData<Lorg/renleza/lib3d2/buffers/IC3DMaterial;>;>;")]
		internal Map oldData;
		
		/// <summary>
		/// Shape-to-mesh map that doInternal applies; its size alone decides isEmpty.
		/// </summary>
		[Signature("Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lcom/esri/prt/clients/ce/MeshWrapper;>;")]
		internal Map lj;
		
		[Modifiers(Modifiers.Private | Modifiers.Final)]
		private Editor3DState est;
		
		[LineNumberTable(123)]
		public bool isEmpty() {
			return lj.size() == 0;
		}
		
		[Signature("()Ljava/util/Set<Lcom/procedural/cemodel/IShape;>;")]
		[LineNumberTable(new byte[]
		{
			159, 136, 98, 103,
			115, 115
		})]
		public Set getGeometries() {
			// Union of the keys of both maps, so a shape present in both appears once.
			IdentityHashSet identityHashSet = new IdentityHashSet();
			identityHashSet.addAll(oldData.keySet());
			identityHashSet.addAll(lj.keySet());
			return identityHashSet;
		}
		
		[LineNumberTable(new byte[]
		{
			159, 134, 130, 115
		})]
		public ReplaceShapeGeometryState(Editor3DState est, IShape shape, MeshWrapper mesh, string name)
			: this(est, geomToMesh(shape, mesh), name) {
		}
		
		[Signature("(Lcom/procedural/cemodel/IShape;Lcom/esri/prt/clients/ce/MeshWrapper;)Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lcom/esri/prt/clients/ce/MeshWrapper;>;")]
		[LineNumberTable(new byte[]
		{
			159, 133, 130, 103,
			106
		})]
		private static Map geomToMesh(IShape shape, MeshWrapper mesh) {
			// IdentityHashMap keys on the shape reference rather than on equals.
			Map map = new IdentityHashMap();
			map.put(shape, mesh);
			return map;
		}
		
		[Signature("(Lcom/esri/tool/internal/Editor3DState;Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lcom/esri/prt/clients/ce/MeshWrapper;>;Ljava/lang/String;)V")]
		[LineNumberTable(new byte[]
		{
			159, 132, 162, 105,
			136, 108, 136, 127,
			2, 104, 103, 111,
			99
		})]
		public ReplaceShapeGeometryState(Editor3DState est, Map geomToMesh, string name) {
			this.est = est;
			oldData = new HashMap();
			lj = geomToMesh;
			for (Iterator iterator = geomToMesh.keySet().iterator(); iterator.hasNext(); ) {
				IShape shape = (IShape)iterator.next();
				// The snapshot is taken here, before doInternal ever runs, so it holds the
				// geometry the shape had when this state was created.
				C3DGeometryData c3DGeometryData = new C3DGeometryData(shape);
				// deepCopyArrays is called so that the snapshot gets arrays of its own rather than
				// the shape's.
				c3DGeometryData.deepCopyArrays();
				oldData.put(shape, c3DGeometryData);
			}
		}
		
		[LineNumberTable(new byte[]
		{
			159, 119, 162, 159,
			10, 109, 147, 191,
			3, 3, 99, 142,
			102
		})]
		protected internal override IShapeOperationState doInternal() {
			for (Iterator iterator = lj.keySet().iterator(); iterator.hasNext(); ) {
				IShape shape = (IShape)iterator.next();
				// A new resolver is built for each shape from the materials the shape holds right
				// now, so the converted mesh can reuse those material objects wherever texture
				// paths match.
				MatReuseResolver matReuseResolver = new MatReuseResolver(shape.getMaterials());
				MeshWrapper mesh = (MeshWrapper)lj.get(shape);
				try {
					shape.@set(MeshWrapper.getGeometryData(mesh, matReuseResolver));
				} catch (Exception caught) {
					// A failure on one shape goes to est.warning and the loop continues with the
					// next shape, so shapes already handled keep their new geometry.
					Exception ex = ByteCodeHelper.MapException<Exception>(caught, ByteCodeHelper.MapFlags.None);
					est.warning(ex);
				}
			}
			return this;
		}
		
		[LineNumberTable(new byte[]
		{
			159, 115, 130, 127,
			7, 115, 104, 103,
			99
		})]
		protected internal override IShapeOperationState undoInternal() {
			for (Iterator iterator = oldData.keySet().iterator(); iterator.hasNext(); ) {
				IShape shape = (IShape)iterator.next();
				C3DGeometryData c3DGeometryData = (C3DGeometryData)oldData.get(shape);
				shape.@set(c3DGeometryData);
				// Called after set, in the same order as the constructor, so the stored snapshot
				// again has arrays of its own and a later undo can still use it.
				c3DGeometryData.deepCopyArrays();
			}
			return this;
		}
		
		[Signature("(Ljava/util/Map<Lcom/procedural/cemodel/IShape;Lcom/esri/prt/clients/ce/MeshWrapper;>;)V")]
		[LineNumberTable(new byte[]
		{
			159, 113, 162, 104
		})]
		public void setNewData(Map geomToMesh) {
			// Only the map that doInternal applies is replaced; oldData keeps the snapshots taken
			// at construction, so undo restores only those shapes.
			lj = geomToMesh;
		}

		[Modifiers(Modifiers.Super, true)]
		[InnerClass(null, Modifiers.Public | Modifiers.Static)]
		[Signature("Ljava/lang/Object;Lcom/esri/prt/clients/ce/IMaterialFactory<Lorg/renleza/lib3d2/buffers/IC3DMaterial;>;")]
		internal class MatReuseResolver : java.lang.Object, IMaterialFactory {
			
			/// <summary>
			/// Materials of the shape being converted, the pool that create draws its matches from.
			/// </summary>
			internal IC3DMaterial[] oldMats;

			[LineNumberTable(new byte[]
			{
			159, 127, 98, 105,
			104
			})]
			public MatReuseResolver(IC3DMaterial[] _oldMats) {
				oldMats = _oldMats;
			}
			
			[LineNumberTable(new byte[]
			{
			159, 126, 162, 103, 137, 107, 112, 127,
			11, 104, 108, 232, 60, 234, 71, 102,
			239, 55, 234, 82
			})]
			public virtual IC3DMaterial[] create(string[] textures) {
				BitSet bitSet = new BitSet();
				IC3DMaterial[] array = new IC3DMaterial[textures.Length];
				for (int i = 0; i < textures.Length; i++) {
					// Each texture path is compared with every old material's path, and two nulls
					// count as equal; when several materials match, the last one is kept. Example:
					// textures {"a.png", null} against old paths {"a.png", "b.png"} gives {old
					// material 0, a new simple material}.
					for (int j = 0; j < oldMats.Length; j++) {
						if ((textures[i] != null && textures[i].Equals(oldMats[j].getWSTexturePath())) || (textures[i] == null && oldMats[j].getWSTexturePath() == null)) {
							array[i] = oldMats[j];
							bitSet.set(j);
						}
					}
					// No old material matched, so a fresh simple material fills the slot, which
					// means the returned array has no null entries.
					if (array[i] == null) {
						array[i] = new C3DMaterialUtilities.C3DSimpleMaterial((string)null);
					}
				}
				return array;
			}
		}
	}
}
