/*
 * Exposes report templates and their resource lists by index, and maps a template ID back to an
 * index for use with those getters.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("100096C0-3699-4726-9D01-5D5FA7C57AB2"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IReportTemplateCollection
	{
		long Count { get; }

		ReportTemplate GetReportTemplate(long index);

		IReportTemplateResources GetReportTemplateResources(long index);

		long GetReportTemplateIndexById(string id);
	}
}
