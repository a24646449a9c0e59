/*
 * Lists a template's resources by index, giving the name and path of each, and maps a name back to
 * an index that both getters accept.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("599448AB-99C8-4A60-AAA8-55312DAF6F0A"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IReportTemplateResources
	{
		long Count { get; }

		string GetResourceName(long index);
		string GetResourcePath(long index);

		long FindResourceByName(string resourceName);
	}
}
