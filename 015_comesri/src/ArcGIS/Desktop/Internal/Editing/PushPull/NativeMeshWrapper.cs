/*
 * Holds one mesh in a field layout that P/Invoke can marshal to and from native code, with strings
 * as BSTRs and arrays as COM SAFEARRAYs. PRTToolbox builds an instance from a managed mesh, passes
 * it by reference to the native generator, and reads result nodes back into this same struct,
 * following next from node to node. The IMeshWrapper members only read or replace geometry fields;
 * the report arrays, removedFaces and valid are reached directly as fields.
 */
using com.esri.prt.clients.ce;
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
	/// <summary>
	///  Provides an implementation of a mesh wrapper that can be marshalled using pinvoke to JNI
	///  using a fixed memory layout
	/// </summary>
	internal struct NativeMeshWrapper : IMeshWrapper
	{
		/// <summary>
		/// Pointer to the next result node in the native list; generate reads it before freeing the
		/// current node, and it stays zero in instances built by createMeshWrapper.
		/// </summary>
		public IntPtr next;
		// The managed struture field must be public since it is be writen by the native PRT AddIn
		[MarshalAs(UnmanagedType.BStr)]
		public string name;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)] 
		public float[] vertices;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] indices;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)]
		public float[] texCoords;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] tcIndices;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] counts;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] textures;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] texturesStartFaces;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] holes;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		public int[] removedFaces;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] bReportsKeys;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I1)]
		public byte[] bReportsVals;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] dReportsKeys;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
		public double[] dReportsVals;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] sReportsKeys;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		public string[] sReportsVals;
		/// <summary>
		/// With default marshalling a bool field in a struct is passed as a four-byte Win32 BOOL,
		/// so it takes four bytes in the marshalled layout.
		/// </summary>
		public bool valid;

		string IMeshWrapper.getName()
		{
			return name;
		}

		int[] IMeshWrapper.getCounts()
		{
			return counts;
		}
		
		/// <summary>
		/// Taken from the length of counts, one entry per face; throws NullReferenceException when
		/// counts is null.
		/// </summary>
		int IMeshWrapper.getFaceCount()
		{
			return counts.Length;
		}
		
		int[] IMeshWrapper.getHoles()
		{
			return holes;
		}
		
		int[] IMeshWrapper.getVIndices()
		{
			return indices;
		}
		
		int[] IMeshWrapper.getTcIndices()
		{
			return tcIndices;
		}
		
		float[] IMeshWrapper.getTexCoords()
		{
			return texCoords;
		}
		
		string[] IMeshWrapper.getTextures()
		{
			return textures;
		}
		
		int[] IMeshWrapper.getTexturesStartFaces()
		{
			return texturesStartFaces;
		}
		
		float[] IMeshWrapper.getVertices()
		{
			return vertices;
		}

		/// <summary>
		/// Because the type is a struct, these setters change the boxed copy behind an IMeshWrapper
		/// reference, and unboxing it afterwards yields a copy holding the new array, which is
		/// stored by reference, not duplicated.
		/// </summary>
		void IMeshWrapper.setCounts(int[] iarr)
		{
			counts = iarr;
		}

		void IMeshWrapper.setVIndices(int[] iarr)
		{
			indices = iarr;
		}

		void IMeshWrapper.setTcIndices(int[] iarr)
		{
			tcIndices = iarr;
		}

		void IMeshWrapper.setTexCoords(float[] farr)
		{
			texCoords = farr;
		}

		void IMeshWrapper.setTexturesStartFaces(int[] iarr)
		{
			texturesStartFaces = iarr;
		}

		void IMeshWrapper.setVertices(float[] farr)
		{
			vertices = farr;
		}
	}
}
