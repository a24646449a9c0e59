/*
 * Declares COM interfaces that describe raster function history items and raster function
 * arguments, plus a progress callback. An IRasterFunctionArgumentsInfo holds a class ID string and
 * a native property set. Each IRasterFunctionArgumentInfo carries names, description, flags, a
 * default value, a domain and a data type, the last two as separate interfaces with their own
 * setter and getter pairs. CS0108 is disabled because IRFxHistoryItemInterop and
 * IRasterFunctionArgumentDomain declare GetType(), which hides object.GetType().
 */
#pragma warning disable 0108
using System;
using System.ComponentModel;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Offers getters only, returning BSTRs, enums, 64-bit times and a native property set for one
	/// history item.
	/// </summary>
	[Guid("F9D0C1CB-C63B-40C5-A7A2-1815005765A6")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRFxHistoryItemInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDescription();

		esriHistoryItemType GetType();

		esriHistoryItemStatus GetStatus();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRFTPath();

		/// <summary>
		/// Both times cross as 64-bit integers (I8), so they are not truncated to 32 bits.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I8)]
		long GetStartTime();

		[return: MarshalAs(UnmanagedType.I8)]
		long GetEndTime();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRemoteJobID();

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetPortalInfo();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidationMessages();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRemoteJobStateInfo();
	}

	[Guid("DF9DD7DF-5B5F-46BB-A0C1-86ACF3923DED")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionArgumentDataType
	{
		void SetTypeID([In, MarshalAs(UnmanagedType.BStr)] string typeid);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTypeID();

		/// <summary>
		/// Setters here take VARIANT_BOOL while getters return a one-byte I1, so the two directions
		/// of the same flag use different native widths.
		/// </summary>
		void SetAcceptsScalar([In, MarshalAs(UnmanagedType.VariantBool)] bool yes);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetAcceptsScalar();

		void SetAttributes([In, MarshalAs(UnmanagedType.BStr)] string attributes);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAttributes();
	}

	[Guid("DE821F0A-A702-405C-AF12-237726D67E6F")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionArgumentDomain
	{
		void SetType([In, MarshalAs(UnmanagedType.BStr)] string type);

		/// <summary>
		/// Returns the domain type as a BSTR string, unlike the enum-typed GetType on the history
		/// item.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetType();

		void SetItems([In, MarshalAs(UnmanagedType.Interface)] INativePropertySet items);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetItems();
	}

	[Guid("ACEA774B-E05C-4D4B-ABA5-F673E89256A0")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionArgumentInfo
	{

		void SetName([In, MarshalAs(UnmanagedType.BStr)] string name);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		void SetDescription([In, MarshalAs(UnmanagedType.BStr)] string desc);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDescription();

		void SetDisplayName([In, MarshalAs(UnmanagedType.BStr)] string name);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayName();

		void SetIsRequired([In, MarshalAs(UnmanagedType.VariantBool)] bool yes);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsRequired();

		void SetCategoryRefID([In, MarshalAs(UnmanagedType.BStr)] string category);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCategoryRefID();

		void SetIsHidden([In, MarshalAs(UnmanagedType.VariantBool)] bool yes);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsHidden();

		/// <summary>
		/// UnmanagedType.Struct on object marshals the value as a COM VARIANT, so a number, string
		/// or other VARIANT-compatible value can be stored and read back through GetDefaultValue.
		/// </summary>
		void SetDefaultValue([In, MarshalAs(UnmanagedType.Struct)] object value);

		[return: MarshalAs(UnmanagedType.Struct)]
		object GetDefaultValue();

		/// <summary>
		/// Domain and data type are attached as separate COM objects, each filled through its own
		/// setters.
		/// </summary>
		void SetDomain([In, MarshalAs(UnmanagedType.Interface)] IRasterFunctionArgumentDomain domain);

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentDomain GetDomain();

		void SetDataType([In, MarshalAs(UnmanagedType.Interface)] IRasterFunctionArgumentDataType type);

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentDataType GetDataType();
	}


	[Guid("EF7A6514-620F-42DA-9B71-94389809A1D0")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionArgumentsInfo
	{

		void SetCLSID([In, MarshalAs(UnmanagedType.BStr)] string clsid);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCLSID();

		/// <summary>
		/// All argument infos are passed together as one native property set rather than as an
		/// array.
		/// </summary>
		void SetArgumentInfos([In, MarshalAs(UnmanagedType.Interface)] INativePropertySet infos);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetArgumentInfos();
	}

	/// <summary>
	/// Unlike the other interfaces here, this one is public; it carries two input-only
	/// notifications, a text message and a 32-bit position.
	/// </summary>
	[Guid("83D29FD9-21E0-4A7B-93E2-C5F130D8AF76")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IProgressSync
	{
		void OnProgressMessage([In, MarshalAs(UnmanagedType.BStr)] string txt);

		void OnProgressPos([In, MarshalAs(UnmanagedType.I4)] int pos);
	}
}
