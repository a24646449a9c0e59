using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>The environments' lists.</summary>
internal partial class EnvironmentsViewModel
{
  /// <summary>An environment's control in a list, with the name it is searched by and its place (score) in the sorted list.</summary>
  internal class filteredItem : PropertyChangedBase
  {
    int _score;
    internal readonly string _name_search;

    public filteredItem(IValueControl ctrl)
    {
      this.ctrl = ctrl;
      _name_search = ((ctrl as ValueControlBase)?.Name ?? ctrl.paramName).ToLower();
    }

    public IValueControl ctrl { get; }

    public int score
    {
      get => _score;
      set => SetProperty(ref _score, value);
    }
  }
}
