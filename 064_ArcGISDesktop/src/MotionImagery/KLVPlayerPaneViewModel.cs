using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>
  /// The pane of a KLV player. Its control waits for the view state (WaitForViewState) before it
  /// initializes the player; the pane opens only with the image analyst licence, else its
  /// initialization is cancelled. The player tells it when the model is loaded (OnModelLoaded).
  /// </summary>
  internal class KLVPlayerPaneViewModel : Pane, IKLVPlayerPane
  {
    internal const string HasKLVState = "esri_motionimagery_hasKLVState";
    internal const string IsLiveState = "esri_motionimagery_isLiveState";

    private readonly TaskCompletionSource<bool> _viewState = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private bool _isReconnecting;
    private bool _isMetadataDisplayEnabled;
    private bool _isModelLoaded;

    internal KLVPlayerPaneViewModel(KLVPlayerInternal player)
    {
      Player = player;
      player.PlayerPane = this;
    }

    public PlayerInternal Player { get; }

    public bool IsInitializationCancelled { get; private set; }

    public bool IsModelLoaded
    {
      get => _isModelLoaded;
      private set => SetProperty(ref _isModelLoaded, value);
    }

    public bool IsReconnecting
    {
      get => _isReconnecting;
      set => SetProperty(ref _isReconnecting, value);
    }

    public bool IsMetadataDisplayEnabled
    {
      get => _isMetadataDisplayEnabled;
      private set => SetProperty(ref _isMetadataDisplayEnabled, value);
    }

    /// <summary>
    /// Completes once the pane is initialized; a missing licence cancels it.
    /// </summary>
    public Task WaitForViewState() => _viewState.Task;

    protected override async Task InitializeAsync()
    {
      // ValidateLicense is true when the licence is missing.
      if (await MotionImageryModule.ValidateLicenseAsync())
      {
        IsInitializationCancelled = true;
        _viewState.TrySetResult(false);
        Close();
        return;
      }
      _viewState.TrySetResult(true);
    }

    protected override async Task UninitializeAsync()
    {
      await Player.UninitializePlayer();
    }

    internal void OnModelLoaded()
    {
      IsModelLoaded = true;
      UpdateDAMLState();
    }

    public void EnableMetadataDisplay(bool enable) => IsMetadataDisplayEnabled = enable;

    /// <summary>
    /// The pane's states follow what the player's source holds.
    /// </summary>
    public void UpdateDAMLState()
    {
      if (Player.HasKLV) State.Activate(HasKLVState); else State.Deactivate(HasKLVState);
      if (Player.IsLive) State.Activate(IsLiveState); else State.Deactivate(IsLiveState);
    }

    public void CloseWithMessage(string message, string caption)
    {
      DialogManager.ShowMessageBox(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
      Close();
    }

    /// <summary>
    /// No credentials are kept here: the source is opened as the video gives it.
    /// </summary>
    public bool TryAddUserInfo(StandaloneVideo video, ref string source) => !string.IsNullOrEmpty(source);
  }
}
