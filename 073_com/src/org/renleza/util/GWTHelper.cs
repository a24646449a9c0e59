/*
 * Answers whether one class is assignable from another by looking it up in a fixed table, instead
 * of calling Class.isAssignableFrom at run time. The static initializer turns the
 * IS_ASSIGNABLE_FROM rows into the assignabelFrom map. Each row's first class becomes a key, and
 * the rest of that row becomes an identity set stored under it. isAssignableFrom only reads that
 * map, so its answers are limited to the pairs the table lists. The main method prints rows in the
 * same layout, working them out with real Class.isAssignableFrom checks over a fixed list of
 * twenty classes. A caller-identity object is created lazily on request.
 */
using System.Runtime.CompilerServices;

namespace org.renleza.util
{
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal partial class GWTHelper : global::java.lang.Object
	{
		
		/// <summary>
		/// Rows of classes: element 0 is the target class and elements 1 onward are the classes
		/// treated as assignable to it, with the target itself included. The static initializer
		/// relies on this layout, so every row needs at least one element or cs[0] throws.
		/// </summary>
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final)]
		private static global::java.lang.Class[][] IS_ASSIGNABLE_FROM;
		
		/// <summary>
		/// Built once from IS_ASSIGNABLE_FROM and maps a target class to the set of classes
		/// assignable to it. Both the map and its sets compare by reference, so lookups must use
		/// the very Class objects named in the table.
		/// </summary>
		[global::IKVM.Attributes.Signature("Ljava/util/Map<Ljava/lang/Class;Ljava/util/Set<Ljava/lang/Class;>;>;")]
		internal static global::java.util.Map assignabelFrom;
		
		internal static nint callerHandle;
		
		/// <summary>
		/// Held lazily by getCallerId and null until the first call.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		private static global::ikvm.@internal.CallerID callerId;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public static void initCallerId()
		{
		}
		
		/// <summary>
		/// Returns true only when thisCls has a row and cls appears in it. For example, row 14
		/// makes (IC3DCompositeObject, C3DBufferGeometry.Edge) true but (IC3DCompositeObject,
		/// C3DBufferGeometry.Vertex) false. A thisCls with no row, such as java.lang.String or
		/// null, gives false rather than throwing. Pairs the table does not list are reported as
		/// not assignable, even where Class.isAssignableFrom would say otherwise.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.Signature("(Ljava/lang/Class<*>;Ljava/lang/Class<*>;)Z")]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 124, 130, 114
			})]
		public static bool isAssignableFrom(global::java.lang.Class thisCls, global::java.lang.Class cls)
		{
			// Yields null for any class that is not a row key.
			global::java.util.Set a = ((global::java.util.Set)(global::org.renleza.util.GWTHelper.assignabelFrom.get(thisCls)));
			// The null check has to come first, because calling contains on a missing set would
			// throw.
			return ((!(((global::java.util.Set)a) != null && a.contains(cls)) ? 0 : 1) != 0);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(40)]
		public GWTHelper() : 
				base()
		{
			
		}
		
		/// <summary>
		/// Turns the object into text through TextUtilities.toString and passes that result back
		/// into console, so the overload matching the text's type does the output.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(78)]
		public static void console(object o)
		{
			global::org.renleza.util.GWTHelper.console(global::org.renleza.util.TextUtilities.toString(o));
		}
		
		/// <summary>
		/// For each of the twenty classes below, prints a line "{Key.class,A.class,B.class,...},"
		/// naming every listed class that Key.isAssignableFrom accepts; args is ignored. Each class
		/// is assignable from itself, so each line repeats its key among the listed classes. That
		/// matches table rows such as {IShape, IShape, ToolShape}, which name the key twice.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 122, 162, 255, 160, 85, 87, 103, 119, 124, 
				112, 106, 104, 145, 108, 255, 3, 57, 44, 236, 
				76, 127, 9, 127, 32, 127, 12, 127, 24, 112, 
				102
			})]
		public static void main(string[] args)
		{
			// The candidate list: only assignability among these twenty classes is tested, so a
			// class missing here never gets a row or appears in one.
			global::java.lang.Class[] classLiterals = new global::java.lang.Class[20];
			((global::java.lang.Class[])(object)classLiterals)[0] = (typeof(global::com.esri.prt.clients.ce.IMeshWrapper));
			((global::java.lang.Class[])(object)classLiterals)[1] = (typeof(global::com.esri.prt.clients.ce.MeshWrapper));
			((global::java.lang.Class[])(object)classLiterals)[2] = (typeof(global::org.renleza.lib3d2.IC3DIntersectableObject));
			((global::java.lang.Class[])(object)classLiterals)[3] = (typeof(global::com.esri.tool.@internal.SceneNode));
			((global::java.lang.Class[])(object)classLiterals)[4] = (typeof(global::org.renleza.lib3d2.buffers.IC3DBufferObject));
			((global::java.lang.Class[])(object)classLiterals)[5] = (typeof(global::org.renleza.lib3d2.IC3DMutableObject));
			((global::java.lang.Class[])(object)classLiterals)[6] = (typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component));
			((global::java.lang.Class[])(object)classLiterals)[7] = (typeof(global::com.procedural.cemodel.IShape));
			((global::java.lang.Class[])(object)classLiterals)[8] = (typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge));
			((global::java.lang.Class[])(object)classLiterals)[9] = (typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face));
			((global::java.lang.Class[])(object)classLiterals)[10] = (typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex));
			((global::java.lang.Class[])(object)classLiterals)[11] = (typeof(global::com.esri.tool.IEdge));
			((global::java.lang.Class[])(object)classLiterals)[12] = (typeof(global::com.esri.tool.IVertex));
			((global::java.lang.Class[])(object)classLiterals)[13] = (typeof(global::com.esri.tool.IFace));
			((global::java.lang.Class[])(object)classLiterals)[14] = (typeof(global::com.esri.tool.Shape));
			((global::java.lang.Class[])(object)classLiterals)[15] = (typeof(global::com.procedural.ceshape.ToolShape));
			((global::java.lang.Class[])(object)classLiterals)[16] = (typeof(global::org.renleza.lib3d2.IC3DComponentObject));
			((global::java.lang.Class[])(object)classLiterals)[17] = (typeof(global::org.renleza.lib3d2.IC3DCompositeObject));
			((global::java.lang.Class[])(object)classLiterals)[18] = (typeof(global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer));
			((global::java.lang.Class[])(object)classLiterals)[19] = (typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData));
			
			global::java.lang.Class[] classes = (global::java.lang.Class[])(object)classLiterals;
			// Keyed by Class identity, the same way assignabelFrom is built.
			global::java.util.IdentityHashMap map = new global::java.util.IdentityHashMap();
			// Every ordered pair is tested, a class against itself included, which makes 20 × 20 =
			// 400 checks.
			foreach (global::java.lang.Class cls1 in classes)
			{
				foreach (global::java.lang.Class cls2 in classes)
				{
					// The set is created on the first pass for cls1, so every class gets an entry;
					// the self-pair then always adds at least the key itself.
					global::java.util.Set set = ((global::java.util.Set)(((global::java.util.Map)map).get(cls1)));
					if (((global::java.util.Set)set) == null)
					{
						set = ((global::java.util.Set)new global::org.renleza.collections.IdentityHashSet());
						((global::java.util.Map)map).put(cls1, set);
					}
					// The real reflection check adds cls2 when a cls2 value can be stored in a
					// cls1 variable.
					if (cls1.isAssignableFrom(cls2))
					{
						global::java.util.Set set1 = (global::java.util.Set)(set);
						global::java.lang.Class @object = ((global::java.lang.Class)(cls2));
						((global::java.util.Set)set1).add(@object);
					}
				}
			}
			// IdentityHashMap iteration order is unspecified, so the printed rows need not follow
			// the order of classLiterals.
			global::java.util.Iterator iterator = ((global::java.util.Map)map).entrySet().iterator();
			while (iterator.hasNext())
			{
				global::java.util.Map.Entry entry = (global::java.util.Map.Entry)iterator.next();
				global::java.io.PrintStream outt = (global::java.lang.System.@out);
				// Only the simple name is printed, so nested classes appear as Vertex rather than
				// C3DBufferGeometry.Vertex.
				string text = new global::java.lang.StringBuilder().append("{").append(((global::java.lang.Class)entry.getKey()).getSimpleName()).append(".class").toString();
				outt.print(text);
				// Each assignable class follows with a leading comma, so a key whose set is {A, B}
				// prints "{Key.class,A.class,B.class".
				global::java.util.Iterator iterator1 = ((global::java.util.Set)(entry.getValue())).iterator();
				while (iterator1.hasNext())
				{
					global::java.lang.Class value = ((global::java.lang.Class)iterator1.next());
					global::java.io.PrintStream outt1 = (global::java.lang.System.@out);
					string text1 = new global::java.lang.StringBuilder().append(",").append(((global::java.lang.Class)value).getSimpleName()).append(".class").toString();
					outt1.print(text1);
				}
				// Closes the row and ends it with a trailing comma.
				global::java.lang.System.@out.println("},");
			}
		}
		
		/// <summary>
		/// Fills IS_ASSIGNABLE_FROM with twenty rows, then builds assignabelFrom from them. This
		/// runs once, before any static member is used, so isAssignableFrom always sees the
		/// complete map.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(new byte[]
			{
				159, 132, 98, 255, 163, 48, 86, 139, 116, 104, 
				106, 45, 137, 241, 60, 231, 70
			})]
		static GWTHelper()
		{
			// Each row lists the target first, then each class assignable to it; for example, row
			// 8 says MeshWrapper and IMeshWrapper itself are assignable to IMeshWrapper.
			global::java.lang.Class[][] table = new global::java.lang.Class[20][];
			{
				((global::java.lang.Class[][])(object)table)[0] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.IC3DBufferObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.IC3DBufferObject)), 
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::com.procedural.ceshape.ToolShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[1] = new global::java.lang.Class[]
				{
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::com.procedural.ceshape.ToolShape))
				};
				((global::java.lang.Class[][])(object)table)[2] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex))
				};
				((global::java.lang.Class[][])(object)table)[3] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.tool.IFace)), 
					(typeof(global::com.esri.tool.IFace)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[4] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.IC3DComponentObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::org.renleza.lib3d2.IC3DComponentObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[5] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.tool.IEdge)), 
					(typeof(global::com.esri.tool.IEdge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge))
				};
				((global::java.lang.Class[][])(object)table)[6] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData))
				};
				((global::java.lang.Class[][])(object)table)[7] = new global::java.lang.Class[]
				{
					(typeof(global::com.procedural.ceshape.ToolShape)), 
					(typeof(global::com.procedural.ceshape.ToolShape))
				};
				((global::java.lang.Class[][])(object)table)[8] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.prt.clients.ce.IMeshWrapper)), 
					(typeof(global::com.esri.prt.clients.ce.MeshWrapper)), 
					(typeof(global::com.esri.prt.clients.ce.IMeshWrapper))
				};
				((global::java.lang.Class[][])(object)table)[9] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge))
				};
				((global::java.lang.Class[][])(object)table)[10] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[11] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.prt.clients.ce.MeshWrapper)), 
					(typeof(global::com.esri.prt.clients.ce.MeshWrapper))
				};
				((global::java.lang.Class[][])(object)table)[12] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.IC3DIntersectableObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.IC3DBufferObject)), 
					(typeof(global::org.renleza.lib3d2.IC3DIntersectableObject)), 
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::org.renleza.lib3d2.IC3DMutableObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::org.renleza.lib3d2.IC3DComponentObject)), 
					(typeof(global::org.renleza.lib3d2.IC3DCompositeObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData)), 
					(typeof(global::com.esri.tool.@internal.SceneNode)), 
					(typeof(global::com.procedural.ceshape.ToolShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[13] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.IC3DMutableObject)), 
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::org.renleza.lib3d2.IC3DMutableObject)), 
					(typeof(global::org.renleza.lib3d2.IC3DComponentObject)), 
					(typeof(global::org.renleza.lib3d2.IC3DCompositeObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData)), 
					(typeof(global::com.procedural.ceshape.ToolShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[14] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.IC3DCompositeObject)), 
					(typeof(global::org.renleza.lib3d2.IC3DCompositeObject)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[15] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer)), 
					(typeof(global::com.procedural.cemodel.IShape)), 
					(typeof(global::org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DGeometryData)), 
					(typeof(global::com.procedural.ceshape.ToolShape))
				};
				((global::java.lang.Class[][])(object)table)[16] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.tool.@internal.SceneNode)), 
					(typeof(global::com.esri.tool.@internal.SceneNode))
				};
				((global::java.lang.Class[][])(object)table)[17] = new global::java.lang.Class[]
				{
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face))
				};
				((global::java.lang.Class[][])(object)table)[18] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.tool.IVertex)), 
					(typeof(global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)), 
					(typeof(global::com.esri.tool.IVertex))
				};
				((global::java.lang.Class[][])(object)table)[19] = new global::java.lang.Class[]
				{
					(typeof(global::com.esri.tool.Shape)), 
					(typeof(global::com.procedural.ceshape.ToolShape)), 
					(typeof(global::com.esri.tool.Shape))
				};
			}
			// Must be stored before the loop below, which reads the rows back through this field.
			global::org.renleza.util.GWTHelper.IS_ASSIGNABLE_FROM = table;
			global::org.renleza.util.GWTHelper.assignabelFrom = ((global::java.util.Map)(new global::java.util.IdentityHashMap()));
			global::java.lang.Class[][] rows = global::org.renleza.util.GWTHelper.IS_ASSIGNABLE_FROM;
			int rowCount = rows.Length;
			for (int row = 0; row < rowCount; row++)
			{
				global::java.lang.Class[] cs = rows[row];
				global::java.util.Set a = ((global::java.util.Set)(new global::org.renleza.collections.IdentityHashSet()));
				// Starts at 1, so the key at index 0 enters the set only because every row here
				// repeats it later. A one-element row would give an empty set, and the key would
				// then not count as assignable from itself.
				for (int i = 1; i < ((global::java.lang.Class[])cs).Length; i++)
				{
					var cls = cs[i];
					((global::java.util.Set)a).add((object)cls);
				}
				// A row whose key repeats an earlier row's key would replace that earlier set
				// instead of merging with it.
				global::org.renleza.util.GWTHelper.assignabelFrom.put(cs[0], (object)a);
			}
		}
		
		/// <summary>
		/// Creates a CallerIdImpl on the first call and returns that same instance afterwards.
		/// </summary>
		internal static ikvm.@internal.CallerID getCallerId()
		{
			if ((object)org.renleza.util.GWTHelper.callerId == null)
				org.renleza.util.GWTHelper.callerId = new GWTHelper.CallerIdImpl();
			return org.renleza.util.GWTHelper.callerId;
		}
		
		private sealed class CallerIdImpl : global::ikvm.@internal.CallerID
		{
			internal CallerIdImpl()
			{
			}
		}
	}
}
