/*
 * Lets the user choose the number format used for class labels in a layer's symbology, and passes
 * each change to the symbology view model that owns the renderer or colorizer. InitializeAsync
 * first finds that view model through the layer's symbology content provider. For vector layers it
 * looks for class breaks, unclassed choropleth or binning; for raster layers, a colorizer; for
 * voxel layers, a stretch symbolizer. It then copies the layer's current format into a new picker
 * and assigns it to NumberFormatPickerProps, whose setter attaches the change handlers. From then
 * on, any edit to the picker or to its format object goes through UpdateNumberFormat, which sets
 * the provider flags before the update and clears them afterwards.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Voxel;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class FormatLabelPropertiesViewModel : ViewModelBase
  {
    #region Variables
    //Render Target...
    private Layer _selectedLayer;
    /// <summary>
    /// Passed to GetRendererAsync to choose which of the layer's renderers supplies the starting
    /// number format.
    /// </summary>
    private RendererTarget _rendererTarget;
    /// <summary>
    /// Forwarded with every NumberFormatChanged call. The constructor overwrites this empty
    /// default, with null when no ID is given.
    /// </summary>
    private string _parentViewModelID = string.Empty;
    /// <summary>
    /// Filled by InitializeAsync or SetClassBreaksRendererViewModel. UpdateNumberFormat checks this
    /// field and the four below in declaration order and notifies only the first non-null one.
    /// </summary>
    private SymbolizerViewModelBase _classBreaksRendererViewModel;
    private SymbolizerViewModelBase _unclassedChoroplethRendererViewModel;
    private SymbolizerViewModelBase _binningUnclassedRendererViewModel;
    private ColorizerViewModelBase _colorizerViewModel;
    private VoxelStretchSymbolizerViewModel _voxelStretchSymbolizerViewModel;
    private NumberFormatPickerProperties _numberFormatPickerProps;
    /// <summary>
    /// The format object that CurrentNumberFormat_PropertyChanged is currently attached to, so the
    /// handler can be detached when the picker swaps in a different format.
    /// </summary>
    private CIMNumberFormat _hookedNumberFormat;
    /// <summary>
    /// Stays true except for vector class breaks renderers, where InitializeAsync copies
    /// AlwaysUpdateClassLabels into it.
    /// </summary>
    private bool _labelFormattingAvailable = true;
    #endregion

    public Layer SelectedLayer
    {
      get { return _selectedLayer; }
      set
      {
        SetProperty(ref _selectedLayer, value, () => SelectedLayer); //nullable
      }
    }

    public NumberFormatPickerProperties NumberFormatPickerProps
    {
      get { return _numberFormatPickerProps; }
      set
      {
        // Detaches from the outgoing picker and its format first, so edits to a discarded picker
        // cannot reach UpdateNumberFormat.
        if (NumberFormatPickerProps != null)
        {
          NumberFormatPickerProps.PropertyChanged -= NumberFormatPickerProps_PropertyChanged;
          if (NumberFormatPickerProps.CurrentNumberFormat != null)
            NumberFormatPickerProps.CurrentNumberFormat.PropertyChanged -= CurrentNumberFormat_PropertyChanged;
        }
        // SetProperty returns true only when the value actually changes, so assigning the same
        // picker again does not subscribe twice.
        if (SetProperty(ref _numberFormatPickerProps, value, () => NumberFormatPickerProps))
        {
          NumberFormatPickerProps.PropertyChanged += NumberFormatPickerProps_PropertyChanged;
          if (NumberFormatPickerProps.CurrentNumberFormat != null)
            NumberFormatPickerProps.CurrentNumberFormat.PropertyChanged += CurrentNumberFormat_PropertyChanged;
          _hookedNumberFormat = NumberFormatPickerProps.CurrentNumberFormat;
        }
      }
    }

    public bool LabelFormattingAvailable
    {
      get { return _labelFormattingAvailable; }
      set
      {
        SetProperty(ref _labelFormattingAvailable, value, () => LabelFormattingAvailable); 
      }
    }

    /// <summary>
    /// Handles edits to individual properties of the current format object and pushes the edited
    /// format to the symbology view model.
    /// </summary>
    private void CurrentNumberFormat_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var cimNumberFormat = sender as CIMNumberFormat;
      if (cimNumberFormat == null)
        return;

      if (e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // For fraction formats, a change to "Option" (compared case-insensitively) is not pushed.
      // Every other named property change is.
      if (cimNumberFormat is CIMFractionFormat)
      {
        if (string.Compare(e.PropertyName, "Option", true) == 0)
          return;
      }

      UpdateNumberFormat(cimNumberFormat);      
    }

    /// <summary>
    /// Handles the picker replacing its whole format object. Any property name other than
    /// CurrentNumberFormat is ignored.
    /// </summary>
    private void NumberFormatPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var npp = sender as NumberFormatPickerProperties;
      if (npp == null)
        return;

      if (e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      if (e.PropertyName == "CurrentNumberFormat")
      {
        // Detaching from the previously hooked format keeps edits to the replaced object from
        // still triggering updates.
        if (_hookedNumberFormat != null)
          _hookedNumberFormat.PropertyChanged -= CurrentNumberFormat_PropertyChanged;
        NumberFormatPickerProps.CurrentNumberFormat = npp.CurrentNumberFormat;
        if (NumberFormatPickerProps.CurrentNumberFormat != null)
          NumberFormatPickerProps.CurrentNumberFormat.PropertyChanged += CurrentNumberFormat_PropertyChanged;
        _hookedNumberFormat = NumberFormatPickerProps.CurrentNumberFormat;
        // Pushes the newly chosen format right away, since no property-level change will arrive
        // for it.
        UpdateNumberFormat(npp.CurrentNumberFormat);
      }
    }

    /// <summary>
    /// Only stores its arguments. InitializeAsync must be awaited before the picker exists.
    /// </summary>
    public FormatLabelPropertiesViewModel(Layer layer, string parentViewModelID = null, RendererTarget target = RendererTarget.Default)
    {
      //Selected layer
      SelectedLayer = layer;
      _parentViewModelID = parentViewModelID;
      _rendererTarget = target;
    }

    /// <summary>
    /// For feature-renderer layers, InitializeAsync reassigns this field unconditionally, so a
    /// value set here before initialization is replaced.
    /// </summary>
    internal void SetClassBreaksRendererViewModel(SymbolizerViewModelBase classBreaksRendererVM)
    {
      _classBreaksRendererViewModel = classBreaksRendererVM;
    }

    public async Task InitializeAsync()
    {
      // Precondition: a layer must be set, because both the provider lookup and the branch choice
      // depend on its type.
      if (SelectedLayer == null)
        throw new Exception("FormatLabels : Initialize - layer is null");

      // Raster/Vector/Voxel layer
      // Get symbology provider to get the open page's renderer/colorizer view model
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // Set only in the vector branch. When true, the picker offers exactly the nine formats added
      // below.
      bool hasSymbology = false;
      if (provider != null)
      {
        //Vector
        if (SelectedLayer is IInternalFeatureRendererInfo)
        {
          hasSymbology = true;
          // The page view model opened before this one is preferred, with the provider's
          // SymbolizerBase as the fallback. The same pattern is used for raster and voxel layers.
          var openPageViewModel = provider.GetPreviousPageViewModel();
          var symbolizerBase = provider.SymbolizerBase;
          _classBreaksRendererViewModel = openPageViewModel as ClassbreaksSymbolizerViewModel;
          if (_classBreaksRendererViewModel == null)
          {
            //Check if the symbolizer base is classbreaks
            if (symbolizerBase != null)
              _classBreaksRendererViewModel = symbolizerBase as ClassbreaksSymbolizerViewModel;
          }
          if (_classBreaksRendererViewModel == null)
          {
            _unclassedChoroplethRendererViewModel = openPageViewModel as UnclassedChoroplethSymbolizerViewModel;
            if (_unclassedChoroplethRendererViewModel == null)
            {
              //Check if the symbolizer base is unclassedchoropleth
              if (symbolizerBase != null)
                _unclassedChoroplethRendererViewModel = symbolizerBase as UnclassedChoroplethSymbolizerViewModel;
            }
          }
          // This test runs even when class breaks was found, because the choropleth field is then
          // still null. Both class breaks and binning fields can be filled, and UpdateNumberFormat
          // then uses class breaks.
          if (_unclassedChoroplethRendererViewModel == null)
          {
            _binningUnclassedRendererViewModel = openPageViewModel as BinningUnclassedRendererViewModel;
            if (_binningUnclassedRendererViewModel == null)
            {
              if (symbolizerBase != null)
                _binningUnclassedRendererViewModel = symbolizerBase as BinningUnclassedRendererViewModel;
            }
          }
        }
        //Raster
        else if (SelectedLayer is BasicRasterLayer)
        {
          _colorizerViewModel = provider.GetPreviousPageViewModel() as ColorizerViewModelBase;
          if (_colorizerViewModel == null)
          {
            //Check if the symbolizer base is a colorizerbase
            if (provider.SymbolizerBase != null)
              _colorizerViewModel = provider.SymbolizerBase as ColorizerViewModelBase;
          }
        }
        else if (SelectedLayer is VoxelLayer)
        {
          // No null check on SymbolizerBase is needed here, because "as" on null gives null.
          _voxelStretchSymbolizerViewModel = provider.GetPreviousPageViewModel() as VoxelStretchSymbolizerViewModel;
          if (_voxelStretchSymbolizerViewModel == null)
          {
            //Check if the symbolizer base is a VoxelStretchSymbolizerViewModel
            _voxelStretchSymbolizerViewModel = provider.SymbolizerBase as VoxelStretchSymbolizerViewModel;
          }
        }
      }

      //build up the default symbol props
      var numberFormatProps = new NumberFormatPickerProperties(false);
      // Only vector layers get the restricted list. Raster and voxel layers keep the picker's
      // default list.
      if (hasSymbology)
      {
        //remove Degree, Distance, General
        numberFormatProps.SupportedNumberFormats.Clear();
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Angle);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Currency);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Custom);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Direction);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Fraction);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Numeric);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Percentage);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Rate);
        numberFormatProps.SupportedNumberFormats.Add(SupportedNumberFormat.Scientific);
      }

      // Reset before reading the layer. Only the vector branch below can turn it off.
      LabelFormattingAvailable = true;
      //pull renderer/colorizer from the layer and initialise the number format.
      //Vector
      if (SelectedLayer is IInternalFeatureRendererInfo)
      {
        // For vector layers the renderer must be a CIMClassBreaksRenderer; any other renderer
        // type, including unclassed choropleth, ends initialization with an exception.
        var cimRenderer = await (SelectedLayer as IInternalFeatureRendererInfo).GetRendererAsync(_rendererTarget);
        if (cimRenderer == null)
          throw new Exception("FormatLabels : Initialize - Symbolizer is null");
        var classBreaksSymbolizer = cimRenderer as CIMClassBreaksRenderer;
        if (classBreaksSymbolizer == null)
          throw new Exception("FormatLabels : Initialize - Unsupported symbolizer is null");
        //Number format from the classbreaks
        string serNumFormat = null;
        // Serializing and then deserializing gives the picker its own format object, so picker
        // edits reach the renderer only through UpdateNumberFormat. If the renderer has no format,
        // the picker keeps its default.
        if (classBreaksSymbolizer.NumberFormat != null)
          serNumFormat = await Util.SerializeCIMObjectAsync(classBreaksSymbolizer.NumberFormat);
        if (!string.IsNullOrEmpty(serNumFormat))
          numberFormatProps.CurrentNumberFormat = await Util.DeserializeCIMObjectAsync<CIMNumberFormat>(serNumFormat);
        //sample the number formatting
        numberFormatProps.NumericSample = classBreaksSymbolizer.Breaks[classBreaksSymbolizer.Breaks.Length - 1].UpperBound;
        // NumericSample was just set to the last break's upper bound: for breaks ending at 10, 50
        // and 250 it is 250. A formatted preview string is only queried when a format exists.
        if (numberFormatProps.CurrentNumberFormat != null)
          numberFormatProps.StringSample = await MappingModule.Internal.QueryStringFromNumberFormat(numberFormatProps.CurrentNumberFormat,
              numberFormatProps.NumericSample, Progressor.None);
        // Class label formatting is offered only when the renderer keeps its class labels updated
        // automatically.
        LabelFormattingAvailable = classBreaksSymbolizer.AlwaysUpdateClassLabels;
      }
      //Raster
      else if (SelectedLayer is IInternalBasicRasterLayer)
      {
        // Raster colorizers that are not classify colorizers do not throw. The picker then gets
        // neither a format nor a sample.
        var cimColorizer = await (SelectedLayer as IInternalBasicRasterLayer).GetColorizerAsync(false);
        if (cimColorizer == null)
          throw new Exception("FormatLabels : Initialize - Colorizer is null");
        //Check the colorizer... if its classbreaks, we can convert it to number formatting...
        var classBreaksColorizer = cimColorizer as CIMRasterClassifyColorizer;
        if (classBreaksColorizer != null)
        {
          //Number format from the classbreaks
          string serNumFormat = null;
          if (classBreaksColorizer.NumberFormat != null)
            serNumFormat = await Util.SerializeCIMObjectAsync(classBreaksColorizer.NumberFormat);
          if (!string.IsNullOrEmpty(serNumFormat))
            numberFormatProps.CurrentNumberFormat = await Util.DeserializeCIMObjectAsync<CIMNumberFormat>(serNumFormat);
          //sample the number formatting
          numberFormatProps.NumericSample = classBreaksColorizer.ClassBreaks[classBreaksColorizer.ClassBreaks.Length - 1].UpperBound;
          if (numberFormatProps.CurrentNumberFormat != null)
            numberFormatProps.StringSample = await MappingModule.Internal.QueryStringFromNumberFormat(numberFormatProps.CurrentNumberFormat,
                numberFormatProps.NumericSample, Progressor.None);
        }
      }

      //Voxel
      else if (SelectedLayer is VoxelLayer)
      {
        //Get the variable profile
        VoxelVariableProfile variableProfile = null;
        // For voxel layers the profile comes from the provider's feature renderer view model.
        // Without a provider, or with a view model of another type, initialization throws.
        if (provider!=null && provider.GetFeatureRendererViewModel() is VoxelStretchSymbolizerViewModel vsVM)
        {
            variableProfile = vsVM.VariableProfile;
        }
        if (variableProfile == null)
          throw new Exception("FormatLabels : Initialize - VariableProfile is null");

        //Get the renderer
        var cimRenderer = variableProfile.Renderer;
        if (cimRenderer == null)
          throw new Exception("FormatLabels : Initialize - Symbolizer is null");

        var voxelStretchRenderer = cimRenderer as CIMVoxelStretchRenderer;
        if (voxelStretchRenderer == null)
          throw new Exception("FormatLabels : Initialize - Unsupported symbolizer is null");
        //Number format from the stretch symbolizer
        string serNumFormat = null;
        if (voxelStretchRenderer.NumberFormat != null)
          serNumFormat = await Util.SerializeCIMObjectAsync(voxelStretchRenderer.NumberFormat);
        if (!string.IsNullOrEmpty(serNumFormat))
          numberFormatProps.CurrentNumberFormat = await Util.DeserializeCIMObjectAsync<CIMNumberFormat>(serNumFormat);
        //sample the number formatting
        numberFormatProps.NumericSample = voxelStretchRenderer.DataFilterMax;
        // For voxel layers the sample value is the renderer's data filter maximum, not a class
        // bound.
        if (numberFormatProps.CurrentNumberFormat != null)
          numberFormatProps.StringSample = await MappingModule.Internal.QueryStringFromNumberFormat(numberFormatProps.CurrentNumberFormat,
            numberFormatProps.NumericSample, Progressor.None);
      }

      // The picker is assigned last, so the setter attaches handlers only after it is fully
      // populated. Filling it above therefore never triggers UpdateNumberFormat.
      NumberFormatPickerProps = numberFormatProps;
    }

    /// <summary>
    /// Update number format for the renderer or colorizer
    /// </summary>
    /// <param name="updatedNumberFormat">Updated number formatting</param>
    private async void UpdateNumberFormat(CIMNumberFormat updatedNumberFormat)
    {
      // Stays false unless an exception is caught. The final flag call passes it on to the
      // provider.
      var errorMessage = false; //Do not break user experience of no vector or no raster with an error popup.
      // The method is async void and is called from event handlers, so every failure must be
      // caught here rather than surfacing to a caller.
      try
      {
        if (SelectedLayer is IInternalFeatureRendererInfo) //Vector
        {
          // A vector layer without a class breaks, choropleth or binning view model has nothing
          // that can take the format.
          if (_classBreaksRendererViewModel == null && _unclassedChoroplethRendererViewModel == null && _binningUnclassedRendererViewModel == null)
          {
            // The return is inside try, so the finally block still clears the provider flags on
            // this early exit.
            await Task.FromResult(0);
            return;
          }
        }
        // Raster layers need a colorizer that supports number formatting; otherwise the method
        // returns early, still passing through finally.
        if (SelectedLayer is BasicRasterLayer) //Raster
        {
          //Check if the renderer/colorizer supports number formatting. ClassBreaks Renderer,UCC or Stretch colorizer.
          //For a colorizer, if its not classbreaks , this method returns false.  
          if (_colorizerViewModel == null || !ColorizerViewModelBase.SupportsNumberFormatting(_colorizerViewModel))
          {
            await Task.FromResult(0);
            return;
          }
        }
        // Flags are raised before the view model is updated and lowered in finally, so the
        // provider state is always restored.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

        // Exactly one view model is notified, in this priority order: class breaks, unclassed
        // choropleth, binning, colorizer, voxel stretch.
        if (_classBreaksRendererViewModel != null)
          await (_classBreaksRendererViewModel as ClassbreaksSymbolizerViewModel).NumberFormatChanged(updatedNumberFormat, _parentViewModelID);
        else if (_unclassedChoroplethRendererViewModel != null)
          await (_unclassedChoroplethRendererViewModel as UnclassedChoroplethSymbolizerViewModel).NumberFormatChanged(updatedNumberFormat, _parentViewModelID);
        else if (_binningUnclassedRendererViewModel != null)
          await (_binningUnclassedRendererViewModel as BinningUnclassedRendererViewModel).NumberFormatChanged(updatedNumberFormat, _parentViewModelID);
        else if (_colorizerViewModel != null)
          await ColorizerViewModelBase.UpdateNumberFormatAsync(_colorizerViewModel, updatedNumberFormat);
        else if (_voxelStretchSymbolizerViewModel != null)
          await _voxelStretchSymbolizerViewModel.NumberFormatChanged(updatedNumberFormat, _parentViewModelID);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology advanced dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(e.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology advanced dock pane : end ---");
        // The exception is written to the trace output and reported to the provider through the
        // final flag call.
        errorMessage = true;
      }
      finally
      {
        // Runs on every exit path: normal completion, early return or caught exception.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }
  }
}
