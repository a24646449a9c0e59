/*
 * Code-behind for the replace-event view: the constructor registers itself on the view model and
 * creates a default EventModel, dated today with measure units of -1, only when none exists, so an
 * existing model is kept. The first Loaded event runs InitAll and then adds the Coordinates and
 * LocationOffset input methods.
 */
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class ReplaceEventView : BaseRouteEditView<ReplaceEventViewModel>
  {
    private bool isInitialized = false;

    public ReplaceEventView()
    {
      ViewModel.ReplaceEventView = this;

      if (ViewModel.EventModel == null) 
      {
        ViewModel.EventModel = new EventModel();
        ViewModel.EventModel.FromDate = DateTime.Today;
        ViewModel.EventModel.MeasureUnit = -1;
        ViewModel.EventModel.ToMeasureUnit = -1;
      }
      
      InitializeComponent();
    }

    private void mainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
    {
      mainGrid.ResizeChildControls(mainGrid.ColumnDefinitions[0].ActualWidth, 7);
    }

    private void ReplaceEventView_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      if (!this.isInitialized)
      {
        ViewModel.InitAll();
        this.isInitialized = true;

        // These additions sit inside the guard, so a second Loaded does not add the two methods
        // again.
        ViewModel.InputMethods.Add(EventEditingMethodsRes.Coordinates);
        ViewModel.InputMethods.Add(EventEditingMethodsRes.LocationOffset);
      }
    }
  }
}
