/*
 * COM interface based on IUnknown with two callbacks: one reports selected counts and one signals
 * that the table source was updated.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Editing
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[GuidAttribute("66064F9F-9E4D-4649-B3F5-FF8971F83CB3"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITableQueryCallback
	{
		void OnSelectionChanged(int selectedCount, int selectedRowCount);

		void OnSourceUpdated();
	}
}
