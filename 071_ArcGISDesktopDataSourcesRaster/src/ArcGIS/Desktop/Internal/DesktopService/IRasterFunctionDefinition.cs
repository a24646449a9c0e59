/*
 * Declares the imported COM interface for a raster function's descriptive record: its URI, class
 * identifier, name, description, category reference, argument metadata, license flag and error
 * message, each exposed as a setter and getter pair. As with the other IUnknown-based interfaces
 * here, member order fixes the vtable slots and must match the native object.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("BE1FF272-5BF7-4C73-AD19-4C8503814CB7")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionDefinition
	{
		void SetURI([MarshalAs(UnmanagedType.BStr)] string uri);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetURI();

		void SetCLSID([MarshalAs(UnmanagedType.BStr)] string clsid);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCLSID();

		void SetName([MarshalAs(UnmanagedType.BStr)] string type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		void SetDescription([MarshalAs(UnmanagedType.BStr)] string type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDescription();

		void SetCategoryRefID([MarshalAs(UnmanagedType.BStr)] string category);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCategoryRefID();

		/// <summary>
		/// This setter accepts the same IRasterFunctionArgumentsInfo type that
		/// IRasterFunctionEditorService.CreateRasterFunctionArgumentsInfo returns.
		/// </summary>
		void SetArgumentsInfo([MarshalAs(UnmanagedType.Interface)] IRasterFunctionArgumentsInfo argsInfo);

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentsInfo GetArgumentsInfo();

		/// <summary>
		/// The setter's bool parameter marshals by default as a two-byte VARIANT_BOOL, while
		/// GetHasLicense is declared to return a one-byte value.
		/// </summary>
		void SetHasLicense(bool yes);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetHasLicense();

		void SetErrorMessage([MarshalAs(UnmanagedType.BStr)] string message);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetErrorMessage();
	};
}
