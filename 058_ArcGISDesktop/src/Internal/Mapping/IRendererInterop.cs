/*
 * Declares an internal COM interface that exposes a renderer payload with its variable, identifier
 * and target, and the repository, map and layer it belongs to. It also has get and set pairs for
 * the layer template, symbol layer drawing, masking, feature sort order and group layer payloads.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("015299AC-DC71-40C9-8808-DCA3AD68F246")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface IRendererInterop
	{

		ICIMPayload GetRendererPayload();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetVariable();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetIdentifier();

		RendererTarget GetRendererTarget();

		int GetRepositoryID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetMapURI();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();

		ICIMPayload GetLayerTemplatePayload();

		ICIMPayload GetSymbolLayerDrawingPayload();

		ICIMPayload GetSymbolLayerMaskingPayload();

		ICIMPayload GetFeatureSortOrderPayload();

		ICIMPayload GetGroupLayerPayload();

		/// <summary>
		/// Each setter pairs with the getter of the same name above, and both move payloads as
		/// ICIMPayload objects.
		/// </summary>
		void SetLayerTemplatePayload(ICIMPayload payload);

		void SetSymbolLayerDrawingPayload(ICIMPayload payload);

		void SetSymbolLayerMaskingPayload(ICIMPayload payload);

		void SetFeatureSortOrderPayload(ICIMPayload payload);

		void SetGroupLayerPayload(ICIMPayload payload);
	}
}
