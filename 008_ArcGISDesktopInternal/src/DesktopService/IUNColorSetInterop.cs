/*
 * Get/set COM record tying a color set name to a color code name, a label and hex codes, all
 * passed as BSTR strings.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("A46A68F3-2D34-45AE-B126-9CC1CF79BB1A")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNColorSetInterop
	{
		string GetColorSetName();
		void SetColorSetName(string colorSetName);

		string GetColorCodeName();
		void SetColorCodeName(string colorCodeName);

		string GetColorCodeLabel();
		void SetColorCodeLabel(string colorCodeLabel);

		string GetHexCodes();
		void SetHexCodes(string hexCodes);
	}
}
