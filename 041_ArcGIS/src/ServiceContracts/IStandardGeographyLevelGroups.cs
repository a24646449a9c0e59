/*
 * Lists LevelsGroupInfo values through an index getter and a GetCount method, which takes the
 * place of a Count property.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("5557A530-36D5-490E-BE42-D70A75BCE0A5"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStandardGeographyLevelGroups
	{
		long GetCount();
		LevelsGroupInfo GetLevelsGroup(long idx);
	}
}
