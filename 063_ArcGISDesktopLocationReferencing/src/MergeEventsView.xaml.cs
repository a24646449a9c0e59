/*
 * Code-behind for the merge-events view: the constructor gives the view model a new EventModel
 * dated today with both measure units set to -1, then loads the XAML, and the first Loaded event
 * calls ViewModel.Init once, guarded by isInitialized because Loaded can be raised again.
 */
using System;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class MergeEventsView : BaseRouteEditView<MergeEventsViewModel>
  {
    private bool isInitialized = false;

    public MergeEventsView()
    {
      ViewModel.EventModel = new EventModel();
      ViewModel.EventModel.FromDate = DateTime.Today;
      ViewModel.EventModel.MeasureUnit = -1;
      ViewModel.EventModel.ToMeasureUnit = -1;
      InitializeComponent();
    }

    private void mainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
    {
      mainGrid.ResizeChildControls(mainGrid.ColumnDefinitions[0].ActualWidth, 7);
    }

    private void MergeEventsView_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      if (!this.isInitialized)
      {
        ViewModel.Init();
        this.isInitialized = true;
      }
    }
  }
}
