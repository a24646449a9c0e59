/*
 * Backs the trace network topology property page for a single selected layer. InitializeAsync
 * checks the layer selection, asks the shared TraceNetworkPropertiesModel to build its topology
 * rows and takes a reference on it. It then raises a change for NetworkTopologyProperties so the
 * page reads the newly assigned collection. Uninitialize gives the reference back through Reset.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  internal class TraceNetworkTopologyViewModel : LayerPropertyPage
  {
    #region Member variables
    private ArcGIS.Desktop.Mapping.Layer _layer;
    #endregion
    #region UI support
    /// <summary>
    /// Reads through the shared instance on every access, so it reflects the collection the model
    /// assigned most recently.
    /// </summary>
    public ObservableCollection<NameValuePairViewModel> NetworkTopologyProperties
    {
      get { return TraceNetworkPropertiesModel.Instance.NetworkTopologyProperties; }
    }
    #endregion UI support
    #region Overrides
    /// <summary>
    /// Any failure is logged and swallowed, including a missing layer manager, more than one layer,
    /// no layers or a null first layer. The property change and IsEnabled = true still run
    /// afterwards, so the page is enabled even when it shows no rows.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        // Obtain initial values
        await base.InitializeAsync();

        // Check for some good layers to use
        if (LayerPropertiesManager == null || (!IsSingleLayer))
          throw new Exception("TraceNetworkTopologyViewModel - Initialize failed");

        // Check for some good layer to show collection of Properties of that layer
        if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
          throw new Exception("TraceNetworkTopologyViewModel - Initialize failed");

        _layer = LayerPropertiesManager.Layers[0];
        if (_layer == null)
          throw new Exception("NetworkPropertiesVieTraceNetworkTopologyViewModelwModel - Initialize failed");

        try
        {
          await TraceNetworkPropertiesModel.Instance.InitializeNetworkTopologyPropertiesAsync(_layer);
          // The reference is taken only after the initializer returns without throwing.
          TraceNetworkPropertiesModel.AddRef();
        }
        catch (Exception propExc)
        {
          Trace.WriteLine("--------> TraceNetworkTopologyViewModel : Initialize failed, exception while retrieving topology properties: \n" + propExc?.ToString());
          // Rethrows so the outer catch logs the message as well.
          throw;
        }
      }
      catch (Exception exc)
      {
        Trace.WriteLine("--------> TraceNetworkTopologyViewModel : Initialize failed, exception while retrieving topology properties: \n");
        Trace.WriteLine("--- TraceNetworkTopologyViewModel : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- TraceNetworkTopologyViewModel : end ---");
      }
      // Needed because the model assigns a new collection when it initializes, and without this
      // the binding would keep showing the old one.
      NotifyPropertyChanged("NetworkTopologyProperties");

      // Enable lower UI
      IsEnabled = true;
    }

    /// <summary>
    /// Returns this page's reference, so the shared model is dropped once no page holds it.
    /// </summary>
    protected override void Uninitialize()
    {
      // Return reference
      TraceNetworkPropertiesModel.Reset();

      // Continue
      base.Uninitialize();
    }
    #endregion Overrides
  }
}
