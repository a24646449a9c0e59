/*
 * Declares a COM interface that opens a plug-in datastore from an identifier and a path, then
 * reads table names and the identifier back from a workspace handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("A7A556B0-D04E-4760-A606-AF3E0D73AA09")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IPluginDatastoreIOP
	{
		IntPtr PluginDatastore_Open(string pluginIdentifier, string datasourcePath);
		string[] PluginDatastore_GetTableNames(IntPtr pluginWorkspaceHandle);
		string PluginDatastore_GetPluginIdentifier(IntPtr pluginWorkspaceHandle);
	}
}
