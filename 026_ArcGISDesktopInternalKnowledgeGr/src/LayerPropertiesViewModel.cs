using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;
using kg = esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class LayerPropertiesViewModel : ViewModelBase
  {
    private CIMDataConnection _dataConnection;
    private string _jsonValue;

    /// <summary>
    /// The layer property viewer model which retrieves data from the knowledge graph provider's proxy.
    /// </summary>
    /// <param name="dataConnection">The layer's data connection.</param>
    /// <param name="key">The database property being fetched.</param>
    public LayerPropertiesViewModel(CIMDataConnection dataConnection, string key)
    {
      _dataConnection = dataConnection;
      Key = key;
    }

    /// <summary>
    /// Returns the underlying knwowledge graph (layer) connection property.
    /// </summary>
    public string Key { get; private set; }

    /// <summary>
    /// Called to (asynchronously) initialize the pvm
    /// </summary>
    public async Task InitializeAsync()
    {
      // With no connection or no key there is nothing to fetch, and JSONValue stays null.
      if (_dataConnection == null || string.IsNullOrEmpty(Key))
        return;
      // GetClientData is called inside initialize, so the fetch runs on the QueuedTask thread and
      // not on the UI thread.
      await QueuedTask.Run(() => initialize());
    }

    /// <summary>
    /// The layer property value rendered as text.
    /// </summary>
    public string JSONValue
    {
      get
      {
        return _jsonValue;
      }
      set
      {
        SetProperty(ref _jsonValue, value);
      }
    }

    /// <summary>
    /// (Async) Called to initialize the pvm.
    /// </summary>
    private void initialize()
    {
      try
      {
        //Go to the provider's proxy to fetch the data.
        var results = KnowledgeGraphModule.KnowledgeGraphService.GetClientData(_dataConnection.ToXml(), new[] { Key });

        if (results == null)
          return;

        //check to see if any results
        if (results.ResultsCount != 1)
          return;

        //Check the property value
       
        dynamic result = results[0].Value;
        if (null == result)
          return;

        // SetProperty raises the change notification so the bound view shows the formatted text.
        JSONValue = Utilities.FormatJson(result);
      }
      catch (Exception exc)
      {
        // Any failure from the provider or from formatting is reported in a dialog and not
        // rethrown, so InitializeAsync completes normally.
        MessageBox.Show(exc.Message, Resources.Error, System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
      }
    }
  }
}
