/*
 * Declares a COM key/value store. Count and GetKeyValue allow positional enumeration, while
 * GetValue, ContainsKey, AddKeyValue, SetValue and RemoveKey work by key. Values cross as VARIANT.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("66DB9D18-E144-412E-9101-7464816ED47E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface INativePropertySet
	{
		int Count();
		/// <summary>
		/// The key comes back as BSTR and the value as a VARIANT converted to object.
		/// </summary>
		void GetKeyValue(int p, [MarshalAs(UnmanagedType.BStr)]out string key, out object value);
        object GetValue(string Key);
		bool ContainsKey(string key); 
        void AddKeyValue(string key, object value);
        void SetValue(string key, object value);
        void RemoveKey(string key);
	}
}
