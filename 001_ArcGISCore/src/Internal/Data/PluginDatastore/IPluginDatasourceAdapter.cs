/*
 * Plug-in datasource contract: CanOpen tests a path, Open and Close bracket use, GetTableNames
 * lists tables, OpenTable returns table adapters, and two methods return text descriptions.
 */
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IPluginDatasourceAdapter
  {
    void Open(string datasourcePath);
    void Close();
    string GetDatasetDescription(int datasetType);
    string GetDatasourceDescription(bool inPluralForm);
    bool IsQueryLanguageSupported();
    IPluginTableAdapter OpenTable(string name);
    string[] GetTableNames();
    bool CanOpen(string datasourcePath);
  }
}
