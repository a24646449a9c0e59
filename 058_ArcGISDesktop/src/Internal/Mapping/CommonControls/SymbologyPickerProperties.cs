using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// What a symbology picker offers and does: it fills the picker's items and selects the current
  /// one, and applies an item chosen.
  /// </summary>
  public abstract class SymbologyPickerProperties
  {
    public virtual bool ShowTitle => true;

    /// <summary>Whether what the picker was opened for is still there.</summary>
    public abstract bool IsContextValid();

    public abstract void Initialize(RendererColorizerPickerViewModel vm);

    public abstract void Apply(RendererGalleryItem selectedItem);
  }

  /// <summary>A symbology picker: the items its properties give, and the item chosen, which they apply.</summary>
  public class RendererColorizerPickerViewModel : PropertyChangedBase
  {
    private readonly SymbologyPickerProperties _properties;
    private RendererGalleryItem _selectedItem;
    private bool _initializing;

    public RendererColorizerPickerViewModel(SymbologyPickerProperties properties)
    {
      _properties = properties;
      _initializing = true;
      try
      {
        properties?.Initialize(this);
      }
      finally
      {
        _initializing = false;
      }
    }

    public List<RendererGalleryItem> AllItems { get; } = new List<RendererGalleryItem>();

    public RendererGalleryItem SelectedItem
    {
      get => _selectedItem;
      set
      {
        if (SetProperty(ref _selectedItem, value) && !_initializing && value != null && _properties?.IsContextValid() == true)
          _properties.Apply(value);
      }
    }
  }
}
