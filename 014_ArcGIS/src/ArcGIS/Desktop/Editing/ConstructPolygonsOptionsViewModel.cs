/*
 * Holds the polygon-construction options: cluster tolerance and use-existing-features, both stored
 * on the parent ConstructPolygonsViewModel, with tolerance kept there in meters and shown here in
 * the map's default display linear unit. Initialize has to run first: it reads the display unit,
 * builds a template dropdown limited to polygon templates, then computes the tolerance from the
 * selected template's layer. Layer add/remove and layer-property events refresh the dropdown and
 * recompute the tolerance, and template changes also reach the caller's callback. Dispose drops
 * the event subscriptions and the parent handler, and the finalizer reports an error when Dispose
 * was skipped.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class ConstructPolygonsOptionsViewModel : ViewModelBase
  {
    /// <summary>
    /// Tokens from the constructor's subscriptions; Dispose unsubscribes them and sets them back to
    /// null.
    /// </summary>
    private SubscriptionToken _layerAddRemoveToken = null;
    private SubscriptionToken _layerModifiedToken = null;

    private bool _disposed = false;
    private bool _isValidNumber = false;
    /// <summary>
    /// Raw text the user typed, which may not parse; IsValidNumber records whether the last value
    /// parsed.
    /// </summary>
    private string _clusterToleranceText = "";

    /// <summary>
    /// Unit code given to LinearUnit.CreateLinearUnit on every tolerance conversion; it is 0 until
    /// SetMapSpatialReference runs.
    /// </summary>
    private int _inputPECode = 0;
    public int InputPECode { get => _inputPECode; set => SetProperty(ref _inputPECode, value); }

    private string _unitName;
    public string UnitName { get => _unitName; set => SetProperty(ref _unitName, value); }

    public ConstructPolygonsOptionsViewModel(ConstructPolygonsViewModel parent, Action<EditingTemplateViewModel> selectedTemplateChanged)
    {
      Parent = parent;
      // Removed again in Dispose, so the parent does not keep calling into a disposed instance.
      Parent.PropertyChanged += Parent_PropertyChanged;

      // Subscribe to the Layer add and remove events to update the available templates.
      if (_layerAddRemoveToken == null)
        _layerAddRemoveToken = ArcGISMapMembersCollectionChangedEvents.Subscribe(OnLayerAddRemove);

      if (_layerModifiedToken == null)
        _layerModifiedToken = ArcGISLayerPropertiesChangedEvents.Subscribe(OnLayerModified);

      SelectedTemplateChanged = selectedTemplateChanged;
    }

    private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The parent's property names match these wrappers, so raising the same name lets bound
      // views reread the converted value.
      if (e.PropertyName == nameof(ClusterTolerance))
      {
        NotifyPropertyChanged(() => ClusterTolerance);
      }
      else if (e.PropertyName == nameof(UseExistingFeatures))
      {
        NotifyPropertyChanged(() => UseExistingFeatures);
      }
    }

    /// <summary>
    /// The order matters: the unit code must be set before tolerances are converted, and the
    /// template must exist before UpdateClusterTolerance reads its layer.
    /// </summary>
    public async Task Initialize(string layerURI, string initialTemplateName)
    {
      SetMapSpatialReference();
      await SetupTemplatePicker(layerURI, initialTemplateName);
      await UpdateClusterTolerance();
    }

    /// <summary>
    /// With no template layer this finishes at once and leaves the tolerance as it was. Otherwise
    /// it sets both the parent minimum and the current tolerance to the layer's minimum, so every
    /// template change or layer event replaces a value the user typed.
    /// </summary>
    private Task UpdateClusterTolerance()
    {
      var layer = EditingTemplate?.Layer;
      if (layer == null)
        return Task.CompletedTask;

      return EditUtil.ConditionalStartNew(async () =>
        {
          // The layer-unit distance is converted to unit 9001; the result is later passed to
          // ConvertFromMeters.
          var clusterTolerance = EditUtil.ConvertDistanceFromLayerUnit(await EditingModule.QueryService.GetMinClusterTolerance(layer), layer.GetSpatialReference(), 9001);

          Parent.MinClusterTolerance = clusterTolerance;

          var inputPe = LinearUnit.CreateLinearUnit(this.InputPECode);
          ClusterTolerance = inputPe.ConvertFromMeters(clusterTolerance);

          // Below 0.001 uses 8 decimals, otherwise 4; e.g. 0.0005 gives "0.00050000" and 0.5 gives
          // "0.5000" in en-US. Writing the field skips the setter's parse.
          _clusterToleranceText = ClusterTolerance.ToString((ClusterTolerance < 0.001) ? "N8" : "N4", CultureInfo.CurrentCulture);
          IsValidNumber = true;

          NotifyPropertyChanged(() => ClusterTolerance);
          NotifyPropertyChanged(() => ClusterToleranceText);
        }
      );
    }


    /// <summary>
    /// A fallback for instances that were never disposed: it logs an error and then does the
    /// cleanup.
    /// </summary>
    ~ConstructPolygonsOptionsViewModel()
    {
      if (_disposed)
        return;

      EditUtil.MessageError("Undisposed ConstructPolygonsOptionsViewModel");
      this.Dispose();
    }

    /// <summary>
    /// Called with the newly chosen template after the tolerance refresh has started.
    /// </summary>
    private Action<EditingTemplateViewModel> SelectedTemplateChanged { get; }

    /// <summary>
    /// Repeat calls do nothing because of _disposed; SuppressFinalize keeps the finalizer's error
    /// from firing.
    /// </summary>
    public void Dispose()
    {
      if (_disposed)
        return;

      if (_layerAddRemoveToken != null)
        ArcGISMapMembersCollectionChangedEvents.Unsubscribe(_layerAddRemoveToken);
      _layerAddRemoveToken = null;

      if (_layerModifiedToken != null)
        ArcGISLayerPropertiesChangedEvents.Unsubscribe(_layerModifiedToken);
      _layerModifiedToken = null;

      Parent.PropertyChanged -= Parent_PropertyChanged;

      // Null when SetupTemplatePicker never ran.
      TemplateDropdown?.Dispose();
      TemplateDropdown = null;

      _disposed = true;
      GC.SuppressFinalize(this);
    }

    public ConstructPolygonsViewModel Parent { get; }

    public TemplateDropdownViewModel TemplateDropdown { get; private set; } = null;

    public EditingTemplate EditingTemplate => TemplateDropdown?.EditingTemplate;

    public bool IsValidNumber
    {
      get => _isValidNumber;
      set => SetProperty(ref _isValidNumber, value);
    }

    /// <summary>
    /// Converts on each get and set; e.g. with feet as the display unit, a parent value of 1 m
    /// reads as about 3.28.
    /// </summary>
    public double ClusterTolerance
    {
      get
      {
        var inputPe = LinearUnit.CreateLinearUnit(this.InputPECode);

        return inputPe.ConvertFromMeters(Parent.ClusterTolerance);
      }
      set
      {
        var inputPe = LinearUnit.CreateLinearUnit(this.InputPECode);
        Parent.ClusterTolerance = inputPe.ConvertToMeters(value);
      }
    }

    public string ClusterToleranceText
    {
      get => _clusterToleranceText;
      set
      {
        _clusterToleranceText = value;
        // AllowDecimalPoint alone rejects a sign, surrounding spaces and group separators, so "-1"
        // or " 2" fails. On failure the text is kept but the parent value stays the same.
        if (double.TryParse(_clusterToleranceText, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out var validTolerance))
        {
          ClusterTolerance = validTolerance;
          IsValidNumber = true;
        }
        else
        {
          IsValidNumber = false;
        }
      }
    }

    public bool UseExistingFeatures
    {
      get => Parent.UseExistingFeatures;
      set => Parent.UseExistingFeatures = value;
    }

    /// <summary>
    /// Filter for the dropdown: a template passes only if it has a layer, is not annotation or
    /// dimension, is not a preset, and has polygon shape.
    /// </summary>
    private bool ValidTemplateType(EditingTemplate template)
    {
      if (template == null)
        return false;

      // Check for Valid Layer
      if (template.Layer == null)
        return false;

      // Do not allow project templates on annotation or dimension layers.
      if (template.Layer.IsAnnotationOrDimension())
        return false;

      // Do not allow preset tools to be selected as the result from a custom action.
      if (template.IsPresetTemplate)
        return false;

      // Check for Polygon layer
      if (template.GetShapeType() != GeometryType.Polygon)
        return false;

      return true;
    }

    /// <summary>
    /// Repeat calls reuse the existing dropdown but replace its callback.
    /// </summary>
    public async Task SetupTemplatePicker(string layerURI, string initialTemplateName)
    {
      if (TemplateDropdown == null)
        TemplateDropdown = new TemplateDropdownViewModel();

      await TemplateDropdown.SetupTemplatePicker(Parent.Map, ValidTemplateType);
      TemplateDropdown.TemplateChangedCallback = (etvm) =>
      {
        // The preview refresh is not awaited, so SelectedTemplateChanged runs before the new
        // tolerance is in place.
        EditUtil.NonAwaitCall(UpdatePreview());

        SelectedTemplateChanged(etvm);
      };

      TemplateDropdown.SetTemplate(layerURI, initialTemplateName);
      NotifyPropertyChanged(() => TemplateDropdown);
    }

    private Task UpdatePreview()
    {
      return UpdateClusterTolerance();
    }

    private void OnLayerAddRemove(ArcGIS.Desktop.Editing.Templates.ArcGISMapMembersCollectionEventArgs obj)
    {
      EditUtil.NonAwaitCall(() =>
        {
          // Events that lack args, original args or a map are ignored.
          if ((obj == null) || (obj.OriginalEventArgs == null) || (obj.Map == null))
            return Task.CompletedTask;

          TemplateDropdown?.Refresh();
          return UpdatePreview();
        }
      );
    }

    private void OnLayerModified(ArcGISLayerPropertiesChangedEventArgs obj)
    {
      // Unlike OnLayerAddRemove, this runs without checking its argument.
      EditUtil.NonAwaitCall(() =>
        {
          TemplateDropdown?.Refresh();
          return UpdatePreview();
        }
      );
    }

    private void SetMapSpatialReference()
    {
      // When unit info is missing, the unit name is empty and the code is 0.
      var displayUnitInfo = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;

      // This writes the field directly, so no UnitName change notification is raised, whereas
      // InputPECode raises one.
      _unitName = displayUnitInfo?.AbbreviationName ?? "";
      InputPECode = displayUnitInfo?.PECode ?? 0;
    }
  }
}
