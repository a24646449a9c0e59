/*
 * Declares template persistence for mosaic functions. A new template is saved from a native
 * property set through a caller-supplied async delegate that takes a string, and the saved view
 * model is reported back; an existing template can also be updated.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    public interface IMosaicFunctionTemplates
    {
        Task SaveNewTemplateAsync(INativePropertySet allProps, Func<string, Task> SaveXMLFunc, Action<MosaicFunctionTemplateViewModel> OnTemplateSaved, bool isSaveAs);
        Task UpdateTemplateAsync(object templateInfo);
    }
}
