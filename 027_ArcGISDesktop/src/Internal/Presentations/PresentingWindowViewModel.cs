using System.ComponentModel;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The view model of a full screen window of a presentation (the presenting window, or the presenter's own
  /// with IsPresenterView): the presentation pane's view model, its tiled page view and the page picked there.
  /// </summary>
  internal class PresentingWindowViewModel : ViewModelBase
  {
    private RelayCommand _showTiledPageViewCmd;

    public PresentingWindowViewModel(PresentationViewModel presentationViewModel, bool isPresenterView)
    {
      VM = presentationViewModel;
      IsPresenterView = isPresenterView;
      if (VM != null)
        PropertyChangedEventManager.AddHandler(VM, OnPresentationPropertyChanged, string.Empty);
    }

    public PresentationViewModel VM { get; }

    public bool IsPresenterView { get; }

    /// <summary>The pane's tiled page view, shown in the full screen windows.</summary>
    public bool ShowTiledPageView
    {
      get => VM?.ShowTiledPageView ?? false;
      set
      {
        if (VM != null)
          VM.ShowTiledPageView = value;
      }
    }

    /// <summary>Shows the tiled page view, or hides it when it is shown.</summary>
    public ICommand ShowTiledPageViewCmd =>
      _showTiledPageViewCmd ?? (_showTiledPageViewCmd = new RelayCommand(() => ShowTiledPageView = !ShowTiledPageView, () => VM != null, true));

    /// <summary>The page picked in the tiled page view: the tiled view closes and the page is presented.</summary>
    public void SelectPage(PresentationPageViewModel page)
    {
      if (VM == null || page == null)
        return;
      int pageIndex = VM.PageItems.IndexOf(page);
      if (pageIndex < 0)
        return;
      ShowTiledPageView = false;
      Util.NonAwaitCall(() => VM.PresentPage(pageIndex), nameof(SelectPage));
    }

    private void OnPresentationPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(PresentationViewModel.ShowTiledPageView))
        NotifyPropertyChanged(nameof(ShowTiledPageView));
    }
  }
}
