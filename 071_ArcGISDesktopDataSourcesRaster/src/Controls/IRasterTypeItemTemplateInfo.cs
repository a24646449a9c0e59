using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    /// <summary>
    /// Reads and writes a raster function template file for a raster type.
    /// </summary>
    public interface IRasterTypeItemTemplateInfo
    {
        /// <summary>
        /// Raster Function Type name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// File path to *.rft.xml file.
        /// </summary>
        string RFTPath { get; }

        /// <summary>
        /// Public: Save the current changes to the RFT file.
        /// </summary>
        Task UpdateExistingItemTemplateAsync();

        /// <summary>
        /// Public: Saves the parameters to a new RFT file.
        /// </summary>
        Task SaveNewItemTemplateAsync(INativePropertySet rftProps, Func<string, Task> SaveRFTFunc, Action<IRasterTypeItemTemplateInfo> OnTemplateSaved, bool isSaveAs);
    }
}
