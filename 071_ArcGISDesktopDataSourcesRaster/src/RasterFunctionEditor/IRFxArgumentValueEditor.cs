/*
 * Defines the editors of raster function arguments. A shared base exposes visibility, order,
 * category, display name and the host, plus synchronous and async commit and teardown. One derived
 * kind edits a single argument and the other edits several. Both initialize against an
 * IRFxArgumentsEditor host and take new values through UpdateArgumentValue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal interface IRFxArgumentValueEditor
    {
        bool Visible { get; set; }
        int Order { get; }
        ItemCategory Category { get; }
        string DisplayName { get; }

        IRFxArgumentsEditor Host { get; }
        void Commit();
        Task CommitAsync();
        void Uninitialize();
        Task UninitializeAsync();
    }

    /// <summary>
    /// The two InitializeAsync overloads differ only in whether an RFxArgumentEditorInfo is passed.
    /// </summary>
    internal interface IRFxUniValueEditor : IRFxArgumentValueEditor
    {
        Task InitializeAsync(
            IRFxArgumentsEditor host, RFxArgumentInfo argumentInfo);
        Task InitializeAsync(
            IRFxArgumentsEditor host, RFxArgumentEditorInfo argEditorInfo, RFxArgumentInfo argumentInfo);

        void UpdateArgumentValue(object value);
    }
    /// <summary>
    /// Unlike the single-value editor, UpdateArgumentValue here takes the argument name, because
    /// one editor covers several arguments.
    /// </summary>
    internal interface IRFxMultiValueEditor : IRFxArgumentValueEditor
    {
        Task InitializeAsync(
            IRFxArgumentsEditor host, RFxArgumentEditorInfo argEditorInfo, IEnumerable<RFxArgumentInfo> argumentInfos);

        void UpdateArgumentValue(string name, object value);
    }

    internal interface IAdaptiveDgColumn
    {
        CommandInfo HeaderCommandInfo { get; set; }
        object HeaderCommandButtonIcon { get; set; }
    }
}
