using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The user's selection options, read from the engine's map query options service. Without an
  /// engine the options keep the values a new installation starts with.
  /// </summary>
  public sealed class SelectionSettings : IDisposable
  {
    /// <summary>The click tolerance, in pixels, a new installation starts with.</summary>
    public const int DefaultInteractivePixelTolerance = 3;

    private IMapQueryOptionsService _service;

    private SelectionSettings(IMapQueryOptionsService service)
    {
      _service = service;
    }

    /// <summary>The selection options of the current user.</summary>
    public static SelectionSettings CreateFromUserProfile()
    {
      return new SelectionSettings(ServiceManager.Find<IMapQueryOptionsService>());
    }

    /// <summary>How features are selected: by intersecting, containing or being within the shape.</summary>
    public SelectionMethod SelectionMethod => _service?.SelectionMethod ?? SelectionMethod.Intersects;

    /// <summary>How a new selection combines with the one there is.</summary>
    public SelectionCombinationMethod CombinationMethod => _service?.CombinationMethod ?? SelectionCombinationMethod.New;

    /// <summary>Whether an interactive selection uses <see cref="InteractivePixelTolerance"/>.</summary>
    public bool EnableClickTolerance => _service?.EnableClickTolerance ?? false;

    /// <summary>The click tolerance of an interactive selection, in pixels.</summary>
    public int InteractivePixelTolerance => _service?.InteractivePixelTolerance ?? DefaultInteractivePixelTolerance;

    /// <summary>The color selected features are shown in (#RRGGBB).</summary>
    public string DefaultSelectionColor => _service?.DefaultSelectionColor ?? "#00FFFF";

    /// <summary>Lets go of the options service; the settings read their defaults from then on.</summary>
    public void Dispose()
    {
      _service = null;
    }
  }
}
