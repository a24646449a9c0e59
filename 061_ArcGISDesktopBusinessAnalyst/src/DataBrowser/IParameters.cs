/*
 * Inputs for a data browser: source settings, selection mode, preselected items, item type, an
 * unsigned variable limit, nullable load and block flags, and search and model flags. It also
 * supplies the browser model asynchronously and builds an out-of-limit message.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser
{
  internal interface IParameters
  {
    IDataSourceSettings DataSourceSettings { get; }
    SelectionMode SelectionMode { get; }
    IResultItem[] SelectedItems { get; }
    ItemType ItemType { get; }
    uint MaxVariables { get; }
    bool? LoadFromVariableList { get; }
    bool? LoadFromSDCX { get; }
    string VariableListName { get; }
    Task<IDataBrowserModel> GetDataBrowserModel();
    MessageParameters CreateOutOfLimitMessage();
    bool? BlockMoEReL { get; }
    string DataSourceInfo { get; }
    bool IsSemanticSearchSupported { get; }
    bool HasModelsInstalled { get; }
  }
}
