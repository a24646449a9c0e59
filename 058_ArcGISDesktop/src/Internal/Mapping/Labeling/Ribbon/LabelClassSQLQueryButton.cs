using System;
using System.Diagnostics;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// Opens the label class pane on the class options page, with its SQL sub-page selected.
  /// </summary>
  internal class LabelClassSQLQueryButton : Button
  {
    #region Constructor

    /// <summary />
    public LabelClassSQLQueryButton() : base()
    {
    }

    ~LabelClassSQLQueryButton()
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

      // Errors from showing the pane or setting the pages go to trace output only. Rethrowing from
      // an async void method would raise them on the UI context.
      try
      {
        //Activates an existing pane or creates a new pane and activates it. The static instance of the view model
        //is created in the DockpaneViewModelBase class as a callback from a singleton ArcGIS.Desktop.Core.FrameworkApplication
        await labelClassDockPane.ShowDockingPane();

        //If it was inactive, then it will be activated.  If it was already active it gets activated.
        if (labelClassDockPane.SelectedLabelClassVM is not null)
        {
          // The class options page is selected before its SQL sub-page.
          labelClassDockPane.SelectedLabelClassVM.SelectedPage = LabelClassDockPanePage.ClassOptionsPage;
          labelClassDockPane.SelectedLabelClassVM.ClassOptionsPage = LabelClassDockPaneTextOptionsPage.SQLPage;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- LabelClassSQLQueryButton : begin ---");
        Trace.WriteLine(ex);
        Trace.WriteLine("--- LabelClassSQLQueryButton : end ---");
      }
    }
  }
}
