/*
 * Backs a property page that shows trace network topology properties for one selected catalog
 * item. InitializeAsync runs the base setup and then checks, in order, that properties can be
 * shown, that a data connection exists and that exactly one item is selected. It then asks the
 * shared TraceNetworkModel singleton to load the topology properties and sets ShowView from the
 * outcome. NetworkTopologyProperties exposes that model's collection to the view, and Uninitialize
 * resets the model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
  class TraceNetworkTopologyViewModel : ProjectItemPropertyPage
  {
    private ArcGIS.Desktop.Core.Item _projectItem = null;

    #region Public/Private properties

    /// <summary>
    /// This reads straight from the shared singleton, so it shows whatever the model last loaded
    /// rather than a copy held by this page.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> NetworkTopologyProperties
    {
      get
      {
        return TraceNetworkModel.Instance.NetworkTopologyProperties;
      }
    }

    #endregion

    #region Overrides

    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        // Each guard below returns early, which also skips setting IsEnabled at the end of the
        // method.
        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(Properties.Resources.Error_CannotConnectToDatabase, true, false);
          return;
        }

        if (this.ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, select one item only");
          return;
        }

        if (this.ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, nothing is selected");
          return;
        }

        _projectItem = this.ProjectItemManager.ProjectItems[0];
        if (_projectItem is null)
        {
          Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, selected item is null");
          return;
        }

        // Initialize all the tracenetwork-tracenetwork model properties
        var result = false;
        try
        {
          // A false result means the item's data type is not supported, which is handled below.
          result = await TraceNetworkModel.Instance.InitializeNetworkTopologyPropertiesAsync(ProjectItem.ItemInfoValue);

          // AddRef runs only if the load call did not throw.
          TraceNetworkModel.AddRef();
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, exception while retrieving topology properties: \n" + ex);
          // Rethrowing hands the exception to the outer catch, which hides the view and shows the
          // generic retrieval error.
          throw;
        }

        // Invalid selection
        if (!result)
        {
          ShowView = false;
          PushErrorMessage(Resources.Error_UnsupportedDataType, true, false);
          return;
        }

        // An empty property name tells bindings that every property changed, so
        // NetworkTopologyProperties is read again.
        NotifyPropertyChanged(new PropertyChangedEventArgs(""));

        ShowView = true;
      }
      catch (Exception ex)
      {
        ShowView = false;
        PushErrorMessage(Resources.Exception_RetrievingProperties, true, false);
        // exceptions are being swallowed by the calling framework methods so we will trace them                
        Trace.WriteLine("--------> TraceNetworkViewModel : Initialize failed, exception while retrieving topology properties: \n");
        Trace.WriteLine(@"--- TraceNetworkViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine(@"--- TraceNetworkViewModel : end ---");
      }

      // This is reached when the try block runs to its end or an exception is caught; the early
      // returns above skip it.
      IsEnabled = true;
    }

    protected override void Uninitialize()
    {
      // The shared model is cleared before the base teardown runs.
      TraceNetworkModel.Reset();
      base.Uninitialize();
    }

    #endregion
  }
}
