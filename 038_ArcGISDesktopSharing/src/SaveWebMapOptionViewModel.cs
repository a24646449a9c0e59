using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// The dialog that asks how to save a web map (scene, link chart) that another application saved last: over the item
  /// (offered only when saving over it is allowed) or as a new item. OK closes it with the chosen option.
  /// </summary>
  internal class SaveWebMapOptionViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private SaveWebMapOptions _saveOption;
    private RelayCommand _okCommand;

    public SaveWebMapOptionViewModel(bool canSave, bool isWebScene, bool isWebLinkChart)
    {
      CanSave = canSave;
      _saveOption = canSave ? SaveWebMapOptions.SaveWebMapOptions_Save : SaveWebMapOptions.SaveWebMapOptions_New;
      Title = isWebLinkChart ? Properties.Resources.SaveWebLinkChartCaption : isWebScene ? Properties.Resources.SaveWebSceneCaption : Properties.Resources.SaveWebMapCaption;
    }

    public string Title { get; }

    public string Message => SharingPaneViewRes.SaveWebMapWarningMsg;

    public string SaveText => SharingPaneViewRes.SaveWebMap;

    public string NewText => SharingPaneViewRes.NewContent;

    public string CancelText => SharingPaneViewRes.Cancel;

    /// <summary>Whether saving over the item is offered.</summary>
    public bool CanSave { get; }

    public SaveWebMapOptions SaveOption
    {
      get => _saveOption;
      set
      {
        SetProperty(ref _saveOption, value, () => SaveOption);
        NotifyPropertyChanged(() => IsSaveSelected);
        NotifyPropertyChanged(() => IsNewSelected);
      }
    }

    public bool IsSaveSelected
    {
      get => SaveOption == SaveWebMapOptions.SaveWebMapOptions_Save;
      set { if (value) SaveOption = SaveWebMapOptions.SaveWebMapOptions_Save; }
    }

    public bool IsNewSelected
    {
      get => SaveOption == SaveWebMapOptions.SaveWebMapOptions_New;
      set { if (value) SaveOption = SaveWebMapOptions.SaveWebMapOptions_New; }
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public RelayCommand OKCommand => _okCommand ??= new RelayCommand(() => DialogResult = true, true);
  }
}
