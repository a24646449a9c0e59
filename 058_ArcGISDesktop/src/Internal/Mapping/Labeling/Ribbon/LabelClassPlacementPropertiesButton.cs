using System;
using System.Diagnostics;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// Opens the label class pane and switches the selected class's view to the placement options
  /// page.
  /// </summary>
  internal class LabelClassPlacementPropertiesButton : Button
  {
    #region Constructor

    /// <summary />
    public LabelClassPlacementPropertiesButton() : base ()
		{
		}

    ~LabelClassPlacementPropertiesButton()
    {
    }
    #endregion Constructor

    /// <summary>
    /// This is fired when the custom button is clicked - show or hide a dockpane here.
    /// </summary>
    protected override async void OnClick()
    {
      base.OnClick();
      //Get the view model for the dock pane
      LabelClassDockPaneViewModel labelClassDockPane = LabelClassDockPaneViewModel.GetLabelClassDockPane();
      // If there is no pane view model, the click does nothing.
      if (labelClassDockPane is null)
        return;

      // Errors from showing the pane or setting the page go to trace output only. Rethrowing from
      // an async void method would raise them on the UI context.
      try
      {
        //Activates an existing pane or creates a new pane and activates it. The static instance of the view model
        //is created in the DockpaneViewModelBase class as a callback from a singleton ArcGIS.Desktop.Core.FrameworkApplication
        await labelClassDockPane.ShowDockingPane();

        //If it was inactive, then it will be activated.  If it was already active it gets activated.
        if (labelClassDockPane.SelectedLabelClassVM is not null)
          labelClassDockPane.SelectedLabelClassVM.SelectedPage = LabelClassDockPanePage.PlacementOptionsPage;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- LabelClassPlacementPropertiesButton : begin ---");
        Trace.WriteLine(ex);
        Trace.WriteLine("--- LabelClassPlacementPropertiesButton : end ---");
      }
    }
  }
}
