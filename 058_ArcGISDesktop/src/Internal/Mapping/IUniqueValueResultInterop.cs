/*
 * Declares a COM interface for a unique value result: its groups, a flag for having more than 100
 * values, current and updated payloads for the renderer, Sld and group layer, and a current symbol
 * layer masking payload.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("824B341F-EEE0-4D14-B8F1-25949EA546B1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IUniqueValueResultInterop
	{
		IUniqueValueGroupInterop[] GetGroups();

		/// <summary>
		/// Groups are set as a SAFEARRAY of IUnknown pointers.
		/// </summary>
		void SetGroups([In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IUniqueValueGroupInterop[] groups);

		bool GetHasMoreThan100Values();

		void SetHasMoreThan100Values([In][MarshalAs(UnmanagedType.VariantBool)] bool hasMoreThan100Values);

		ICIMPayload GetCurrentRendererPayload();

		ICIMPayload GetUpdatedRendererPayload();

		ICIMPayload GetCurrentSldPayload();

		ICIMPayload GetUpdatedSldPayload();

		ICIMPayload GetCurrentGroupLayerPayload();

		ICIMPayload GetUpdatedGroupLayerPayload();

		ICIMPayload GetCurrentSymbolLayerMaskingPayload();
	}

}
