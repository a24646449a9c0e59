/*
 * Declares the managed view of a native COM object that holds one raster function: its
 * identifiers, name and description, output pixel type, multidimensional rules, template
 * properties, named argument values, and XML export. The interface is imported and IUnknown-based,
 * so the runtime calls each method by its vtable slot in declaration order. Adding, removing or
 * reordering members shifts every later slot and sends calls to the wrong native method. The
 * signatures do not preserve HRESULTs, so a failing native call surfaces as an exception rather
 * than as a return value.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Wraps a raster function and its properties
	/// </summary>
	[Guid("DCD21EC7-C9D3-4D55-A8A6-4EE8E4B1A5AB")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionContainer
	{
		/// <summary>
		/// The ID is marshaled as a 64-bit integer, the same type IRasterFunctionEditor uses for
		/// the ids it passes to GetFunctionContainer and its other per-container methods.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I8)]
		long GetID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFunctionCLSID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetArgumentsCLSID();

		//Function Stuff
		void SetFunctionName([MarshalAs(UnmanagedType.BStr)] string name);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFunctionName();

		void SetFunctionDescription([MarshalAs(UnmanagedType.BStr)] string desc);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFunctionDescription();

		void SetFunctionOutputPixelType(rstPixelType pixelType);

		/// <summary>
		/// The pixel type crosses the boundary as a 32-bit integer, so the native enum and this
		/// managed enum must both stay that size.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		rstPixelType GetFunctionOutputPixelType();

        void SetMultidimensionalRules(
          bool matchVars,
          bool unionDims);

        /// <summary>
        /// The return value is a one-byte boolean. The two unannotated out flags use the default
        /// boolean marshaling for COM interface parameters, which is a two-byte VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool GetMultidimensionalRules(
          out bool matchVars,
          out bool unionDims);

		void SetTemplateProperties([MarshalAs(UnmanagedType.Interface)] INativePropertySet pTemplateProperties);

        [return: MarshalAs(UnmanagedType.Interface)]
        INativePropertySet GetTemplateProperties();
        
		/// <summary>
		/// The value travels as a VARIANT, so the object passed must convert to a VARIANT type or
		/// the call fails during marshaling.
		/// </summary>
		void SetArgumentValue(
          [MarshalAs(UnmanagedType.BStr)] string name,
          [MarshalAs(UnmanagedType.Struct)] object value);

		[return: MarshalAs(UnmanagedType.Struct)]
		object GetArgumentValue([MarshalAs(UnmanagedType.BStr)] string name);

		//Set argument back to default value
		void ClearArgumentValue([MarshalAs(UnmanagedType.BStr)] string name);

        void RemoveArgumentValue([MarshalAs(UnmanagedType.BStr)] string name);

        void RemoveArgument([MarshalAs(UnmanagedType.BStr)] string name);

		/// <summary>
		/// Names go in as a SAFEARRAY of BSTR and values come back as a SAFEARRAY of VARIANT.
		/// UpdateVariables below takes both array shapes in a single call.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		object[] GetVariables([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] names);

		void UpdateVariables(
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] names,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] object[] variables);

		void SetTemplateArgumentNames([MarshalAs(UnmanagedType.BStr)] string names);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTemplateArgumentNames();

        void SwitchVariablesToValues([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] names);

        void CreateSnapshot();
        
        /// <summary>
        /// Both the names passed in and the result are SAFEARRAYs of BSTR. inclFunctionProps is
        /// unannotated and so crosses as a VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] GetNamesOfModifiedArguments(
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] names,
          bool inclFunctionProps);

		[return: MarshalAs(UnmanagedType.BStr)]
		string ToXML();

		void SaveAsXML([MarshalAs(UnmanagedType.BStr)] string filePath);
	};
}
