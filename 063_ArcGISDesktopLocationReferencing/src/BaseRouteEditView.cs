using System;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The base of the route and event edit views that the tool dock pane shows. The view makes its
  /// view model before its markup is loaded (the views set it up in their constructors) and binds
  /// to it; the dock pane that shows the view becomes the view model's parent.
  /// </summary>
  internal abstract class BaseRouteEditView<TViewModel> : UserControl where TViewModel : BaseRouteEditViewModel
  {
    protected BaseRouteEditView()
    {
      ViewModel = (TViewModel)Activator.CreateInstance(typeof(TViewModel), true);
      DataContext = ViewModel;
    }

    public TViewModel ViewModel { get; }

    /// <summary>The tool dock pane that shows the view.</summary>
    public LRDockPaneViewModel ParentViewModel
    {
      get => ViewModel.Parent;
      set => ViewModel.Parent = value;
    }

    /// <summary>A double click on an empty date picker puts today's date in it.</summary>
    protected void EnsureDefaultDate(DateTimePicker picker)
    {
      if (picker != null && !picker.Date.HasValue)
        picker.Date = DateTime.Today;
    }

    /// <summary>
    /// Labels the route boxes and binds them to the route names or to the route ids: ids where
    /// they are typed in by hand (isIdManual true or not known), names where the network makes the
    /// ids. With a to-route (a network of lines) the labels read From and To.
    /// </summary>
    protected void DisplayRouteNamesOrIds(bool hasToRoute, bool? isIdManual, Label lblRouteName, Label lblToRouteName, Label txtRouteName, Label txtToRouteName)
    {
      bool showIds = isIdManual ?? true;
      if (hasToRoute)
      {
        lblRouteName.Content = showIds ? EditRouteViewRes.FromRouteId : EditRouteViewRes.FromRouteName;
        lblToRouteName.Content = showIds ? EditRouteViewRes.ToRouteId : EditRouteViewRes.ToRouteName;
      }
      else
      {
        lblRouteName.Content = showIds ? EditRouteViewRes.RouteId : EditRouteViewRes.RouteName;
      }

      txtRouteName.SetBinding(ContentProperty, new Binding(showIds ? "RouteId" : "RouteName"));
      txtToRouteName.SetBinding(ContentProperty, new Binding(showIds ? "ToRouteId" : "ToRouteName"));
    }
  }
}
