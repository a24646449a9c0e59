/*
 * Holds the bindable state of one display effect entry in the ribbon gallery: name, description,
 * icon, group, and enabled and selected flags, each raising change notification through
 * SetProperty. The constructor fills the name, group and icon from DisplayEffectsFactory lookups
 * keyed by the effect name. An unknown name therefore gets an empty group and the generic blend
 * icon. Description is never set here.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
  public class DisplayEffectGalleryItemViewModel : ViewModelBase
  {
    private string _description;
    private string _name;
    public string Name
    {
      get { return _name; }
      set
      {
        SetProperty(ref _name, value, nameof(Name));
      }
    }
    public string Description
    {
      get { return _description; }
      set
      {
        SetProperty(ref _description, value, nameof(Description));
      }
    }
    private ImageSource _image;
    public ImageSource Image
    {
      get { return _image; }
      set
      {
        SetProperty(ref _image, value, nameof(Image));
      }
    }
    private string _group;
    public string Group
    {
      get { return _group; }
      set
      {
        SetProperty(ref _group, value, nameof(Group));
      }
    }
    /// <summary>
    /// Items start enabled and stay so until something assigns false.
    /// </summary>
    private bool _isEnabled = true;
    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        SetProperty(ref _isEnabled, value, nameof(IsEnabled));
      }
    }

    private bool _isSelected;
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        SetProperty(ref _isSelected, value, nameof(IsSelected));
      }
    }
    /// <summary>
    /// The factory lookups ignore case, so effectName need not match the casing of the resource
    /// strings.
    /// </summary>
    public DisplayEffectGalleryItemViewModel(string effectName)
    {
      Name = effectName;
      Group = FeatureLayers.Ribbon.DisplayEffectsFactory.GetDisplayEffectCategory(effectName);
      Image = FeatureLayers.Ribbon.DisplayEffectsFactory.GetIconForDisplayEffect(effectName);
    }
  }

}
