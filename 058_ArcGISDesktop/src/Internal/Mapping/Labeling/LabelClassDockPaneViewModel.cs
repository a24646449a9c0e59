using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The label class pane: the label class the labeling controls work on (it follows the label class selection of the active
  /// view's contents) and the page of its properties that shows, kept from one label class to the next.
  /// </summary>
  internal class LabelClassDockPaneViewModel : DockPane
  {
    private const string DockPaneID = "esri_mapping_LabelClassDockPaneViewModel";
    private LabelClassViewModel _selectedLabelClassVM;

    /// <summary>The pane (made the first time it is asked for), null when the configuration holds none.</summary>
    internal static LabelClassDockPaneViewModel GetLabelClassDockPane() =>
      FrameworkApplication.DockPaneManager.Find(DockPaneID) as LabelClassDockPaneViewModel;

    protected override Task InitializeAsync()
    {
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
      Refresh();
      return Task.CompletedTask;
    }

    /// <summary>Shows the pane (activating it) on the label class the labeling controls work on.</summary>
    internal Task ShowDockingPane()
    {
      Refresh();
      Activate();
      return Task.CompletedTask;
    }

    /// <summary>The label class the pane shows with its page; null when the contents give none.</summary>
    public LabelClassViewModel SelectedLabelClassVM
    {
      get => _selectedLabelClassVM;
      private set => SetProperty(ref _selectedLabelClassVM, value, () => SelectedLabelClassVM);
    }

    private void OnTOCSelectionChanged(MapViewEventArgs args) => Refresh();

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args) => Refresh();

    private void Refresh()
    {
      var labelClass = LabelingUtil.MapTOC_MostRecentlySelectedLabelClass;
      if (labelClass == null)
      {
        SelectedLabelClassVM = null;
        return;
      }
      var current = SelectedLabelClassVM;
      if (current != null && current.LabelClass.Name == labelClass.Name && current.LabelClass.FeatureLayer == labelClass.FeatureLayer)
        return;
      SelectedLabelClassVM = new LabelClassViewModel(labelClass)
      {
        SelectedPage = current?.SelectedPage ?? LabelClassDockPanePage.ClassOptionsPage,
        ClassOptionsPage = current?.ClassOptionsPage ?? LabelClassDockPaneTextOptionsPage.ExpressionPage
      };
    }
  }

  /// <summary>A label class in the label class pane: which page of its properties, and which sub-page of its class options, shows.</summary>
  internal class LabelClassViewModel : PropertyChangedBase
  {
    private LabelClassDockPanePage _selectedPage = LabelClassDockPanePage.ClassOptionsPage;
    private LabelClassDockPaneTextOptionsPage _classOptionsPage = LabelClassDockPaneTextOptionsPage.ExpressionPage;

    internal LabelClassViewModel(LabelClass labelClass) => LabelClass = labelClass;

    public LabelClass LabelClass { get; }

    public LabelClassDockPanePage SelectedPage
    {
      get => _selectedPage;
      set => SetProperty(ref _selectedPage, value);
    }

    public LabelClassDockPaneTextOptionsPage ClassOptionsPage
    {
      get => _classOptionsPage;
      set => SetProperty(ref _classOptionsPage, value);
    }
  }
}
