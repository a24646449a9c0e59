using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Editing.Views
{
  /// <summary>The view model of the clip features page (ClipFeaturesView), which tells it whether its value box is blank.</summary>
  internal class ClipFeaturesViewModel : PropertyChangedBase
  {
    private bool _isStringEmpty;

    /// <summary>Whether the page's value box is empty or only spaces.</summary>
    public bool IsStringEmpty
    {
      get => _isStringEmpty;
      set => SetProperty(ref _isStringEmpty, value);
    }
  }
}
