/*
 * Declares a COM interface with a single slot that returns every property of an asset type through
 * out parameters: code, name, terminal configuration ID, connectivity policy settings, association
 * settings, container view scale, categories and a split flag. Parameter order is part of the
 * native signature.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Proxy/Stub IOP interface for IAssetType.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("7A77BC08-BAB2-426D-98AF-5778BAFB3919")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IAssetTypeIOP
	{
		void AssetType_GetAssetTypeInfo(IntPtr assetTypeHandle,
			out Int32 code,
			out String name,
			out Int32 terminalConfigurationID,
			out Boolean isLinearConnectivityPolicySupported,
			out ArcGIS.Core.Data.UtilityNetwork.ConnectivityPolicy connectivityPolicy,
			out ArcGIS.Core.Data.UtilityNetwork.AssociationRoleType associationRoleType,
			out ArcGIS.Core.Data.UtilityNetwork.AssociationDeleteType associationDeleteSemantics,
			out Double containerViewScale,
			out String[] arrayOfCategories,
			out Boolean splitContent);
	}
}
