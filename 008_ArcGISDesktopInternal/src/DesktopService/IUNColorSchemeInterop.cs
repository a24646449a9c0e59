/*
 * Get/set COM record for a color scheme: name, ID, color set, delimiters, levels, group level and
 * name, labels and capacity. Every value is a string except the group level, which is a 64-bit
 * long, so levels and capacity come back as text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("A9D9555E-E327-4D18-961F-91F8FC23D97C")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNColorSchemeInterop
	{
		string GetColorSchemeName();
		void SetColorSchemeName(string colorSchemeName);

		string GetID();
		void SetID(string id);

		string GetColorSetName();
		void SetColorSetName(string colorSetName);

		string GetGroupDelimiter();
		void SetGroupDelimiter(string groupDelimiter);

		string GetLevels();
		void SetLevels(string levels);

		long GetGroupLevel();
		void SetGroupLevel(long groupLevel);

		string GetGroupName();
		void SetGroupName(string groupName);

		string GetLabels();
		void SetLabels(string labels);

		string GetCapacity();
		void SetCapacity(string capacity);

		string GetDelimiter();
		void SetDelimiter(string delimiter);
	}
}
