/*
 * Declares a COM interface for an attachment reached through its native handle. It has getters for
 * the attachment's numeric and global IDs and for those of its parent, plus get and set pairs for
 * name, content type and data. Members are called by declaration order, so new slots belong at the
 * end.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Proxy/Stub IOP interface for IAttachment.
	/// </summary>
	[ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A3210008-BAB2-426D-98AF-5778BAFB3919")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IAttachmentIOP
	{
	  Int64 Attachment_GetAttachmentID(IntPtr attachmentHandle);
	  String Attachment_GetGlobalID(IntPtr attachmentHandle);
	  Int64 Attachment_GetParentID(IntPtr attachmentHandle);
	  String Attachment_GetParentGlobalID(IntPtr attachmentHandle);
	  String Attachment_GetName(IntPtr attachmentHandle);
	  void Attachment_SetName(IntPtr attachmentHandle, String name);
	  String Attachment_GetContentType(IntPtr attachmentHandle);
	  void Attachment_SetContentType(IntPtr attachmentHandle, String type);
	  Int32 Attachment_GetSize(IntPtr attachmentHandle);
	  Byte[] Attachment_GetData(IntPtr attachmentHandle);
	  void Attachment_SetData(IntPtr attachmentHandle, Byte[] pArrayOfData);
	}
}
