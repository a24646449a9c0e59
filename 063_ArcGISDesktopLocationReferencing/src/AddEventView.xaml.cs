namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Interaction logic for AddEventView.xaml
  /// </summary>
  internal partial class AddEventView : BaseRouteEditView<AddEventViewModel>
  {
    public AddEventView(AddEventType addEventType)
    {
      InitializeComponent();
      ViewModel.AddEventType = addEventType;
      ViewModel.Init();
    }

    /// <summary>The layers chosen in the list are the ones the event is added to.</summary>
    private void EventLayers_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      ViewModel.SelectedEventLayers.Clear();
      foreach (LrsLayerInfo info in lstEventLayers.SelectedItems)
        ViewModel.SelectedEventLayers.Add(info);
    }
  }
}
