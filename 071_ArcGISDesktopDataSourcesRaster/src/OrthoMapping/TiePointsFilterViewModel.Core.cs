using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  // The tie point filter's settings and its image and tie point clauses, written from the calls of the manager and of GetResFilter.
  internal partial class TiePointsFilterViewModel : ViewModelBase
  {
    public TiePointsFilterViewModel()
    {
      dynamic slider = new ObservableDynamicObject();
      slider.Settings = new ObservableDynamicObject();
      slider.Settings.MinValue = 0.0;
      slider.Settings.MaxValue = 0.0;
      dynamic settings = new ObservableDynamicObject();
      settings.IsByImages = false;
      settings.IsUseExtent = false;
      settings.IsUseSelection = false;
      settings.IsUseOverlap = false;
      settings.IsUseResidual = false;
      settings.IsUseType = false;
      settings.SelectedType = -1;
      settings.ImageIDs = string.Empty;
      settings.HasTPSelection = false;
      settings.HasOverlapSelection = false;
      settings.ResidualMinMaxSliderVM = slider;
      Settings = settings;
    }

    /// <summary>The images' clause: the image ids the settings list (null: all images).</summary>
    public string GetImageFilter()
    {
      string ids = Settings.ImageIDs;
      return string.IsNullOrWhiteSpace(ids) ? null : $"IMAGEID IN ({ids})";
    }

    /// <summary>The tie points' clause: the images the settings list and the status they choose when no residual
    /// filter carries it (null: all points).</summary>
    public string GetTiePointFilter()
    {
      var clauses = new List<string>();
      if (GetImageFilter() is string images)
        clauses.Add(images);
      if (Settings.IsUseType && Settings.SelectedType != -1 && !Settings.IsUseResidual)
        clauses.Add($"STATUS = {Settings.SelectedType}");
      return clauses.Count == 0 ? null : string.Join(" AND ", clauses);
    }
  }
}
