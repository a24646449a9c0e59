/*
 * Gives the level names of a result and, for a named level, that level's units as an
 * IGeographyUnits list.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("EB3DA712-715D-4FC3-A2D0-72A3BD9A058B"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStandardGeographyLevels
	{
		string[] GeographyLevels { get; }
		IGeographyUnits GetGeographyLevelUnits(string level);
	}
}
