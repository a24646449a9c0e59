/*
 * Declares COM interfaces for hierarchies. IHierarchies lists them by index and offers a default
 * one, and each IHierarchy gives its description, its dataset, level and language lists, and a
 * data flag.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("9F22FE9D-0BE7-47BC-97AF-2A7B76CCF0F1"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IHierarchies
	{
		long Count { get; }

		IHierarchy GetHierarchy(long index);

		IHierarchy GetDefaultHierarchy();
	}

	[ComImport, Guid("66ED3F57-441F-492C-B8FE-6FABF51C6D5C"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IHierarchy
	{
		Hierarchy Description { get; }
		string[] Datasets { get; }
		string[] GeographyLevels { get; }
		string[] VariablesInfo { get; }
		string[] SemanticCapabilityLanguages { get; }
		bool HasMOEData { get; }
	}
}
