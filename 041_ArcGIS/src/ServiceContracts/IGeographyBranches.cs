/*
 * Declares a public COM interface for one geography branch, whose level-scoped calls take a level
 * and a geography ID to count units and to fetch them by 64-bit index, plus an internal list of
 * branches.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("632C936D-80D5-4E3C-8244-F240E24E2EBD"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeographyBranch
	{
		string ID { get; }
		string Name { get; }
		string SourceLayer { get; }
		string[] Levels { get; }
		/// <summary>
		/// Int64 is the same type as long in the other interfaces.
		/// </summary>
		Int64 GetGeographyUnitsLevelCount(string level, string geographyID);
		GeographyUnit GetGeographyLevelUnitByIndex(string level, string geographyID, Int64 index);
		string GetLevelID(string level);
	}

	[ComImport, Guid("19068392-2428-4455-B750-1C0F598C8297"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGeographyBranches
	{
		long Count { get; }
		IGeographyBranch GetGeographyBranch(long index);
	}
}
