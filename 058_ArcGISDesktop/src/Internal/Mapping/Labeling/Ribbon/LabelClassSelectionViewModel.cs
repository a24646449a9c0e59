/*
 * Holds the state bound by the label class combo box: the names of the layer's label classes, the
 * chosen name, a keytip, two commands, and whether label classes can be created from symbology.
 * That flag is recomputed when the view model is built, when the table of contents selection
 * changes, and when a map member's properties change. When the flag is false, a change is also
 * raised for the tooltip, which gives the reason based on the layer's renderer. Dispose removes
 * the two event subscriptions.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  // Util here is the labeling one (the upper parts that see this namespace have 010's Util too).
  using Util = LabelingUtil;

  public class LabelClassSelectionViewModel : ViewModelBase, IDisposable
  {
    private string _selectedLabelClassName = null;
    private ObservableCollection<string> _labelClassNames = new ObservableCollection<string>();
    private string _keytip;
    private ICommand _createLabelClassCmd;
    private RelayCommand _createLabelClassesFromSymbologyCmd;
    private bool _canImportFromSymbology;

    public LabelClassSelectionViewModel()
    {
      // Started without awaiting, so CanImportFromSymbology stays false until the first check
      // finishes.
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(CanImportFromSymbologyChanged);

      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged);
    }

    private async void OnTOCSelectionChanged(MapViewEventArgs obj)
    {
      await CanImportFromSymbologyChanged();
    }

    private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      await CanImportFromSymbologyChanged();
    }

    public void Dispose()
    {
      MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
      TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChanged);
    }

    public string SelectedLabelClassName
    {
      get
      {
        return _selectedLabelClassName;
      }
      set
      {
        // Null or empty names are dropped, so once a name is chosen the selection can only move to
        // another name and can never be cleared.
        if (string.IsNullOrEmpty(value))
          return;
        // The combo box host listens for this change notification to select the matching label
        // class in the table of contents.
        SetProperty(ref _selectedLabelClassName, value, () => SelectedLabelClassName);
      }
    }

    public ObservableCollection<string> LabelClassNames
    {
      get { return _labelClassNames; }
      set
      {
        SetProperty(ref _labelClassNames, value, () => LabelClassNames);
      }
    }

    public string Keytip
    {
      get { return _keytip; }
      set
      {
        SetProperty(ref _keytip, value, () => Keytip);
      }
    }

    public bool CanImportFromSymbology
    {
      get { return _canImportFromSymbology; }
      private set
      {
        SetProperty(ref _canImportFromSymbology, value, () => CanImportFromSymbology);
      }
    }

    /// <summary>
    /// Computed on each read: empty when there is no most recently selected label class or layer;
    /// the renderer-type message for any renderer other than unique value, graduated colors or
    /// graduated symbols; otherwise the expression message.
    /// </summary>
    public string CreateFromSymbologyTooltip
    {
      get
      {
        var mrsLC = MappingModule.ActiveTOC.MostRecentlySelectedLabelClass;
        if (mrsLC is not null)
        {
          IInternalFeatureRendererInfo fLayer = mrsLC.FeatureLayer;
          if (fLayer is null)
            return "";

          var renderer = fLayer.GetRendererType(RendererTarget.Default);
          if (renderer is not FeatureRendererType.UniqueValueRenderer
              and not FeatureRendererType.GraduatedColorsRenderer
              and not FeatureRendererType.GraduatedSymbolsRenderer)
            return LocalResources.CreateLabelClassesFromSymbologyViewRes.DisabledTooltip_RendererType;

          return LocalResources.CreateLabelClassesFromSymbologyViewRes.DisabledTooltip_Expression;
        }

        return "";
      }
    }
    private async Task CanImportFromSymbologyChanged()
    {
      // If the selected layer is not a feature layer, or nothing is selected, import is disabled
      // without any check.
      if (MappingModule.ActiveTOC.MostRecentlySelectedLayer is FeatureLayer fLayer)
      {
        CanImportFromSymbology = await Util.CanImportFromSymbologyAsync(fLayer);
      }
      else
      {
        CanImportFromSymbology = false;
      }

      // The tooltip only matters while import is disabled, so it is refreshed only then.
      if (!CanImportFromSymbology)
        NotifyPropertyChanged(nameof(CreateFromSymbologyTooltip));
    }

    public ICommand CreateLabelClassCmd
    {
      get { return _createLabelClassCmd; }
      set { SetProperty(ref _createLabelClassCmd, value, () => CreateLabelClassCmd); }
    }
    public RelayCommand CreateLabelClassesFromSymbologyCmd
    {
      get { return _createLabelClassesFromSymbologyCmd; }
      set { SetProperty(ref _createLabelClassesFromSymbologyCmd, value, () => CreateLabelClassesFromSymbologyCmd); }
    }
  }
}
