using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// The paste special dialog: the map's selected features are taken into a target feature type, picked
  /// either as a template (its attributes) or as a layer of the parcel fabric; the template's attributes
  /// may override those of the source features.
  /// </summary>
  internal class PasteSpecialViewModel : UserControlDialogViewModel
  {
    private EditingTemplate _selectedFeatureType;
    private Layer _selectedLayer;
    private bool _overrideAttributes;

    /// <summary>The templates of the parcel layer's feature layers that the features may be taken into.</summary>
    public IList<EditingTemplate> FeatureTypes { get; private set; } = new List<EditingTemplate>();

    /// <summary>The parcel layer's feature layers.</summary>
    public IList<Layer> Layers { get; private set; } = new List<Layer>();

    public bool HasFeatureTypes => FeatureTypes.Count > 0;

    /// <summary>The map's selection when the dialog was made.</summary>
    public SelectionSetBuilder AllSelectedFeatures { get; private set; }

    /// <summary>The picked template; picking one clears the picked layer.</summary>
    public EditingTemplate SelectedFeatureType
    {
      get => _selectedFeatureType;
      set
      {
        if (SetProperty(ref _selectedFeatureType, value) && value != null)
          SelectedLayer = null;
        NotifyPropertyChanged(nameof(Inspector));
      }
    }

    /// <summary>The picked layer; picking one clears the picked template.</summary>
    public Layer SelectedLayer
    {
      get => _selectedLayer;
      set
      {
        if (SetProperty(ref _selectedLayer, value) && value != null)
          SelectedFeatureType = null;
      }
    }

    /// <summary>The picked template's attributes.</summary>
    public Inspector Inspector => SelectedFeatureType?.Inspector;

    /// <summary>Whether the template's attributes override those of the source features.</summary>
    public bool OverrideAttributes
    {
      get => _overrideAttributes;
      set => SetProperty(ref _overrideAttributes, value);
    }

    protected internal override bool CanAccept => SelectedFeatureType != null || SelectedLayer != null;

    /// <summary>The dialog for the parcel layer: its feature layers and their templates, and the map's selection.</summary>
    internal static async Task<PasteSpecialViewModel> CreatePasteSpecialViewModel(ParcelLayer parcelLayer)
    {
      var viewModel = new PasteSpecialViewModel();
      if (parcelLayer == null)
        return viewModel;
      viewModel.AllSelectedFeatures = parcelLayer.Map != null ? await SelectionSetBuilder.QuerySelection(parcelLayer.Map) : null;
      await QueuedTask.Run(() =>
      {
        viewModel.Layers = parcelLayer.GetLayersAsFlattenedList().OfType<FeatureLayer>().Cast<Layer>().ToList();
        viewModel.FeatureTypes = viewModel.Layers.SelectMany(layer => layer.GetTemplates()).ToList();
      });
      viewModel.SelectedFeatureType = viewModel.FeatureTypes.FirstOrDefault();
      return viewModel;
    }
  }

  /// <summary>The names of the parcel fabric's fields that the parcel commands read.</summary>
  internal static class ParcelService
  {
    /// <summary>The subtype field of a parcel type's features.</summary>
    internal const string ParcelSubtype = "ParcelSubtype";
  }
}
