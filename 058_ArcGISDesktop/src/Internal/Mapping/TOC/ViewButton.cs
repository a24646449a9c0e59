using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// Abstract ViewButton base class to change the TOC view.
  /// </summary>
  public abstract class ViewButton : Button
  {
    /// <summary>
    /// Create the TOCView that will make up the TOC. Create proper TOC for map
    /// </summary>
    /// <param name="map">The selected map</param>
    /// <returns>created TOCView</returns>
    protected abstract TOCView CreateView(Map map);
    /// <summary>
    /// Is that view the correct type of view.
    /// </summary>
    /// <param name="view">Base view to test.</param>
    /// <returns>true if <paramref name="view"/> was the correct type of view. Otherwise false.</returns>
    protected abstract bool IsCorrectView(TOCView view);

    /// <summary>
    /// Called when ViewButton is clicked on. This method will apply the correct TOC.
    /// </summary>
    protected override async void OnClick()
    {
      if (MappingModule.ActiveMapViewInternal != null)
      {
        // Only reads the current view when a map view model is present.
        if (MappingModule.ActiveTOC.Internal.TOC is TOCControlViewModel activeTOCViewModel && activeTOCViewModel.TOCMapViewModel != null)
        {
          TOCView originalView = activeTOCViewModel.TOCMapViewModel.TOCView;
        }
      }
      if (MappingModule.ActiveMapViewInternal == null)
        return;
      // Apply the view
      var view = CreateView(MappingModule.ActiveMapViewInternal.Map);
      await MappingModule.ActiveTOC.ApplyView(view);
    }

    /// <summary>
    /// Called when ViewButton should update.
    /// </summary>
    protected override void OnUpdate()
    {
      // With no TOC view model, no view button can be checked.
      if (!(MappingModule.ActiveTOC.Internal.TOC is TOCControlViewModel viewModel)|| viewModel.TOCMapViewModel == null)
      { // no control or no viewmodel
        IsChecked = false;
        return;
      }

      // Check the button if the current view for the active TOC matches our view.
      IsChecked = IsCorrectView(viewModel.TOCMapViewModel.TOCView);
      // Called only when a view model exists; the early return skips the base update.
      base.OnUpdate();
    }
  }
}
