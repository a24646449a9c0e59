/*
 * Ribbon spinner that shows and sets the transparency of the layers selected in the active table
 * of contents through a TransparencySliderViewModel. The constructor subscribes to the
 * selected-layers collection, when one exists, and to MapMemberPropertiesChangedEvent. Dispose
 * removes both subscriptions. The first OnUpdate loads the value from the view model. All
 * code-driven updates go through InitValue, which sets _ignoreApply so OnValueChanged does not
 * write the value back to the layers.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  internal class TransparencySpinner : ArcGIS.Desktop.Framework.Contracts.Spinner, IDisposable
  {
    private bool _disposed;
    private TransparencySliderViewModel _vm = new TransparencySliderViewModel();
    private bool initialized;

    // OnValueChanged can call MapView.Selection_SelectionChanged, which iterates MapView.SelectedLayers.  That call can fail if 
    // MapView.SelectedLayers has just changed in response to a map selection change (causing a concurrent modification exception).
    // The following is a temp fix for a deep, underlying fragility in the map selection code.
    protected bool _ignoreApply;

    /// <summary>
    /// Captures the exact collection that was subscribed, so Dispose detaches from it even if the
    /// active table of contents has changed since.
    /// </summary>
    private Action _unhookSelectedLayers;

    public TransparencySpinner()
    {
      // Without an active table of contents and selected layers, only the map member event is
      // subscribed and UpdateState is not called here.
      if (MappingModule.ActiveTOC != null && MappingModule.ActiveTOC.SelectedLayers != null)
      {
        UpdateState();
        var selectedLayers = MappingModule.ActiveTOC.SelectedLayers;
        selectedLayers.CollectionChanged += SelectedLayersChanged;
        _unhookSelectedLayers = () => selectedLayers.CollectionChanged -= SelectedLayersChanged;
      }
      MapMemberPropertiesChangedEvent.Subscribe(LayerChanged);
    }

    private void Initialize()
    {
      _vm.RefreshTransparency();
      InitValue(_vm.LayerTransparency);
    }

    #region IDisposable
    public void Dispose()
    {
      // Repeated Dispose calls do nothing after the first.
      if (_disposed == true)
        return;
      _disposed = true;

      if (_unhookSelectedLayers != null)
      {
        _unhookSelectedLayers();
        _unhookSelectedLayers = null;
      }
      MapMemberPropertiesChangedEvent.Unsubscribe(LayerChanged);
    }

    #endregion IDisposable

    #region Overrides

    protected override void OnUpdate()
    {
      // Initialization runs once, on the first update, and is not repeated on later updates.
      if (!initialized)
      {
        Initialize();
        initialized = true;
      }
    }

    protected override void OnValueChanged(double? value)
    {
      if (value == null) return;

      // Values set through InitValue arrive while _ignoreApply is true and are not pushed to the
      // layers.
      if (_ignoreApply || (value == null))
        return;

      _vm.LayerTransparency = Convert.ToDouble(value);

      base.OnValueChanged(value);
    }

    #endregion Overrides

    #region Event Handlers

    private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Selection changes are ignored while there is no active map view.
      if (MappingModule.ActiveMapViewInternal == null)
        return;
      InitValue(_vm.QueryTransparency());
      UpdateState();
    }
    private void LayerChanged(global::ArcGIS.Desktop.Mapping.Events.MapMemberPropertiesChangedEventArgs args)
    {
      // Property change events are ignored while _vm.Interacting is true.
      if (_vm.Interacting == true)
        return;
      // Only changes whose hints include Transparency refresh the value. Events with null hints
      // are ignored.
      if (args.EventHints != null && args.EventHints.Contains(MapMemberEventHint.Transparency))
      {
        InitValue(_vm.QueryTransparency());
      }
    }
    #endregion

    #region Private Methods
    private void UpdateState()
    {
      // With no table of contents or no selected-layer collection, the control is disabled.
      if (MappingModule.ActiveTOC == null || MappingModule.ActiveTOC.SelectedLayers == null)
      {
        Enabled = false;
        return;
      }

      // Disable the control for WMS sublayer or Scene Service Integrated Mesh
      Enabled = (MappingModule.ActiveTOC.SelectedLayers.OfType<WMSSubLayer>().Any() == false && MappingModule.ActiveTOC.SelectedLayers.OfType<IntegratedMeshSceneLayer>().Any() == false);
    }

    /// <summary>
    /// Wraps the Value assignment in the _ignoreApply flag so that a refresh coming from the model
    /// is shown but not applied back to the layers.
    /// </summary>
    internal void InitValue(double? value)
    {
      _ignoreApply = true;
      Value = value;
      _ignoreApply = false;
    }
    #endregion
  }
}
