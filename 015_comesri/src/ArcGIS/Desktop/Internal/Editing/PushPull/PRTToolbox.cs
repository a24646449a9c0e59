/*
 * Runs the native multipatch editor on one mesh and turns the native result list into managed
 * PRTResult objects. createMeshWrapper first copies a managed mesh into a NativeMeshWrapper;
 * generate then hands it to the native library with three parallel key/value attribute sets and
 * walks the returned linked list, marshalling each node, wrapping it with its report arrays and
 * freeing it. The constructor stores the RPK path as an escaped URI for getEditorRPKURL.
 */
using com.esri.prt.clients.ce;
using com.esri.tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
	/// <summary>
	///  Provides  an implementation for the  PRTToolbox 
	///  using a native DLL
	/// This class is called from JNI
	/// </summary>
	internal class PRTToolbox : ICEToolbox
	{
		private string editorRPK;

		public PRTToolbox(string editorRPKPath)
		{
			// Uri throws UriFormatException for a relative path; for an absolute file path
			// AbsoluteUri yields a file: URI with characters such as spaces percent-escaped.
			editorRPK = new Uri(editorRPKPath).AbsoluteUri; //get the URI that will have the correct escapes
		}

		[DllImport ("MappingCoreLib.dll", CharSet=CharSet.Unicode, SetLastError=true, ExactSpelling=false)]
		static extern nint PRTUtil_MultipatchEditorGenerate([In] ref NativeMeshWrapper input, 
			[In, MarshalAs(UnmanagedType.LPWStr)] string rpkURL,
			[In, MarshalAs(UnmanagedType.LPWStr)] string ruleFile,
			[In, MarshalAs(UnmanagedType.LPWStr)] string startRule,
			[In, MarshalAs(UnmanagedType.LPArray,ArraySubType = UnmanagedType.LPWStr)] string[] bAttrKeys, 
			[In, MarshalAs(UnmanagedType.LPArray)] bool[] bAttrVals, int bAttrCount, 
			[In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] dAttrKeys, 
			[In, MarshalAs(UnmanagedType.LPArray)] double[] dAttrVals, int dAttrCount, 
			[In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] sAttrKeys, 
			[In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] string[] sAttrVals, int sAttrCount);

		[DllImport("MappingCoreLib.dll", CharSet=CharSet.Unicode, SetLastError=true, ExactSpelling=false)]
		static extern void PRTUtil_MultipatchEditorDispose([In] nint mesh);
		
		/// <summary>
		/// Copies face indices into the caller's managed array up to and including the first
		/// negative value, the end marker; e.g. native values 3, 7, -1 into a five-slot array give
		/// 3, 7, -1, 0, 0. With a null array nothing is copied and the struct is returned as given.
		/// </summary>
		private NativeMeshWrapper fromNative(NativeMeshWrapper nativeMeshWrapper, ref int[] removedFaces)
		{
			// Fill the removedFaces[] array, which is managed memory instead of the native memory in nativeMeshWrapper.removedFaces
			if (removedFaces != null)
			{
				for (int i = 0; i < removedFaces.Length; i++)
				{
					removedFaces[i] = nativeMeshWrapper.removedFaces[i];
					if (removedFaces[i] < 0)
					{
						break;
					}
				}
			}
			return nativeMeshWrapper;
		}

		override public string getEditorRPKURL()
		{
			return editorRPK;
		}

		override public PRTResult[] generate(IMeshWrapper input, string rpkUrl, string ruleFile, string startRule, string[] bAttrKeys, bool[] bAttrVals, string[] dAttrKeys, double[] dAttrVals, string[] sAttrKeys, string[] sAttrVals)
		{
			int[] removedFaces     = null;
			// Unboxing cast: input must be a boxed NativeMeshWrapper such as createMeshWrapper
			// returns, otherwise InvalidCastException.
			NativeMeshWrapper ninput = (NativeMeshWrapper)input;
			// Each count comes from the key array's Length, so each value array must be at least
			// as long as its keys, and a null key array throws NullReferenceException.
			IntPtr tmp = PRTUtil_MultipatchEditorGenerate(ref ninput, rpkUrl, ruleFile, startRule, 
				bAttrKeys, bAttrVals, bAttrKeys.Length,
				dAttrKeys, dAttrVals, dAttrKeys.Length,
				sAttrKeys, sAttrVals, sAttrKeys.Length);
			List <PRTResult> ret = new List<PRTResult>();
			while (tmp != IntPtr.Zero)
			{
				NativeMeshWrapper r = (NativeMeshWrapper)Marshal.PtrToStructure(tmp,typeof(NativeMeshWrapper));
				ret.Add(PRTResult.create(fromNative(r, ref removedFaces),r.bReportsKeys,r.bReportsVals,r.dReportsKeys,r.dReportsVals,r.sReportsKeys,r.sReportsVals));
				// next must be read before the dispose call frees the node; PtrToStructure has
				// already copied the node's strings and arrays into managed memory, so r stays
				// usable.
				IntPtr next = r.next;
				PRTUtil_MultipatchEditorDispose(tmp);
				tmp = next;
			}
			return ret.ToArray();
		}

		override public IMeshWrapper createMeshWrapper(MeshWrapper mesh)
		{
			// removedFaces gets one slot more than the face count, leaving room for every face
			// plus the negative end marker; next, valid and the report arrays keep their defaults.
			return new NativeMeshWrapper 
			{
				name = mesh.getName(),
				vertices = mesh.getVertices(), 
				indices = mesh.getVIndices(),
				texCoords = mesh.getTexCoords(), 
				tcIndices = mesh.getTcIndices(),
				counts = mesh.getCounts(), 
				holes = mesh.getHoles(),
				textures = mesh.getTextures(), 
				texturesStartFaces = mesh.getTexturesStartFaces(),
				removedFaces = new int[mesh.getFaceCount()+1]
			};
		}
	}
}
