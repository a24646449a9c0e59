/*
 * COM view of feature-level masking settings: connection XML and names for a relationship class
 * and a mask feature class, the mask workspace string, and a used flag with getter and setter.
 * Strings come back as BSTRs, which the marshaller converts to managed strings, and GetUsed comes
 * back as a VARIANT_BOOL.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("9AEBC3D0-1141-4D74-B622-A90516630117")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IFeatureLevelMaskingInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRelationshipClassConnectionXML();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetMaskFeatureClassConnectionXML();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetUsed();

		void SetUsed(bool used);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRelationshipClassName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetMaskFeatureClassName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetMaskWorkspaceString();
	}
}
