/*
 * Holds the sample size used by a feature layer's symbology pages and sends a changed value to
 * every open page that uses it. Initialize resets the state and reads the starting size from the
 * provider's feature renderer view model when that view model implements IQuerySampleSize.
 * UpdateAsync then sends the size to each open page implementing ISampleSizeUpdated, but only
 * after a user edit since Initialize. The _firstActivation and _modified flags together keep the
 * value loaded during Initialize from counting as an edit.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class SampleSizePropertiesViewModel : ViewModelBase
  {
    #region Private Members

    private IInternalFeatureRendererInfo _featureRendererInfo;
    private bool _modified = false;
    private RendererTarget _rendererTarget;
    /// <summary>
    /// Default size, restored by Initialize before the renderer's value is read.
    /// </summary>
    private int _sampleSize = 10000;
    private int _previousSampleSize = 10000;
    private bool _firstActivation = true;
    private string _parentViewModelID = string.Empty;

    #endregion

    public SampleSizePropertiesViewModel(IInternalFeatureRendererInfo featureRendererInfo, string parentViewModelID, RendererTarget target)
    {
      _featureRendererInfo = featureRendererInfo;
      _parentViewModelID = parentViewModelID;
      _rendererTarget = target;
    }

    ~SampleSizePropertiesViewModel()
    {
    }

    /// <summary>
    /// The Sample size
    /// </summary>
    public int SampleSize
    {
      get { return _sampleSize; }
      set
      {
        var originalValue = _sampleSize;
        // SetProperty returns true only for a different value. Changes made while _firstActivation
        // is true, as during Initialize, are not marked as modified.
        if (SetProperty(ref _sampleSize, value, () => SampleSize))
        {
          _previousSampleSize = originalValue;
          if (!_firstActivation)
            _modified = true;
        }
      }
    }
    /// <summary>
    /// Get the currently active renderer and pull out the sample size from it.
    /// </summary>
    public void Initialize()
    {
      if (_featureRendererInfo == null)
        throw new Exception("SampleSizeProperties : InitializeAsync - SelectedLayer does not implement IInternalFeatureRendererInfo");

      _modified = false;
      _firstActivation = true;
      // Writing the fields directly skips the setter, so this reset neither raises change
      // notification nor marks the value as modified.
      _sampleSize = 10000;
      _previousSampleSize = 10000;

      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      if (provider != null)
      {
        var sampleSizeSupported = provider.GetFeatureRendererViewModel() as IQuerySampleSize;
        if (sampleSizeSupported != null)
          SampleSize = sampleSizeSupported.QuerySampleSize();
      }
      _modified = false;
      _firstActivation = false;
    }

    /// <summary>
    /// Perform update if the value has changed
    /// </summary>
    public async Task UpdateAsync(object sender)
    {
      try
      {
        //if we have not initialized, or is disposed, do nothing...
        if (_firstActivation || sender == null || !_modified)
          return;
        _modified = false;

        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, false, null, true, null);

        var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        if (provider == null)
          return;

        var sampleSizeVMs = provider.GetAllOpenPagesThatUseSampleSize();
        List<Task> sizeTasks = new List<Task>();
        foreach (var vm in sampleSizeVMs)
        {
          if (vm is ISampleSizeUpdated sizeChangeUpdated)
          {
            // The pages update concurrently, and WhenAll is awaited. If any page fails, the
            // exception lands in the catch block below.
            sizeTasks.Add(sizeChangeUpdated.SampleSizeChanged(SampleSize, _parentViewModelID));
          }
        }
        if (sizeTasks.Count > 0)
          await Task.WhenAll(sizeTasks);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology advanced dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(e.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology advanced dock pane : end ---");
        // Failures are logged to the trace output and shown through the provider's error message
        // for the layer.
        SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true);
      }
    }

    /// <summary>
    /// Null when the renderer info object is not a Layer. That null is then passed to the provider
    /// lookup and flag calls.
    /// </summary>
    private Layer SelectedLayer
    {
      get { return _featureRendererInfo as Layer; }
    }
  }
}
