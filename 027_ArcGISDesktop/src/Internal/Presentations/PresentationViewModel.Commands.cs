/*
 * Binds presentation pane UI actions to behaviour through lazily created RelayCommands: leaving
 * map navigation, play and pause, media scrubbing, mute, full screen and stepping between pages.
 * Each command's enablement comes from a Can* property. Play and Pause share IsPaused, PageTimer,
 * the transition flags and the media state, and both end by raising change notifications so bound
 * controls re-query. Drawing-completed and element events feed a thumbnail pipeline:
 * OnDrawCompleted stamps the draw and starts a 500 ms timer, DrawingCompletedCheck debounces on
 * the UI thread, and UpdateThumbnail captures the viewer on a QueuedTask and crops out the page
 * area. Page stepping skips hidden pages, and stepping past the last visible page stops
 * presenting.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Presentations.Events;
using ServiceContracts;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ILayout = ArcGIS.Desktop.Internal.Layouts.ILayout;
using RECT = ArcGIS.Desktop.Internal.Mapping.Win32.RECT;
using Win32Helper = ArcGIS.Desktop.Internal.Mapping.Win32.Win32Helper;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationViewModel : Mapping.ViewerPaneViewModel, Desktop.Presentations.IPresentationPane, ArcGIS.Desktop.Core.IContentsProvider, Mapping.IPresentationViewFeedback, Mapping.IPresentationViewDelegate, ILayoutViewInternal, INotifyPropertyChanged
  {
    /// <summary>
    /// Redraws a layer after its floor definition changes, but only when all of these hold: the
    /// layer is connected, its map is the one shown on the active map page, and the floor filter is
    /// enabled with a site or facility selected. In every other case it returns without doing
    /// anything.
    /// </summary>
    protected override void OnLayerFloorDefinitionChanged(LayerFloorDefinitionChangedEventArgs args)
    {

      if (args.Layer == null || args.Layer.Map == null || args.Layer.ConnectionStatus != ConnectionStatus.Connected)
        return;

      var map = args.Layer.Map;
      var page = ActivePage as Desktop.Presentations.MapPresentationPage;
      // A map with an empty URI never matches a page, so unsaved or unidentified maps are ignored
      // rather than compared.
      if (string.IsNullOrEmpty(map.URI) || page?.MapView == null || (map.URI != page.MapURI))
        return;
      var mapView = page.MapView;

      if (_floorFilterVM != null && _floorFilterVM.IsEnabled)
      {
        if (_floorFilterVM.SelectedSite != null || _floorFilterVM.SelectedFacility != null)
        {
          int id = args.Layer.ID;
          // Invalidating by layer ID redraws only the affected layer, not the whole view.
          mapView.InvalidateLayer(id);
        }
      }

    }

    #region IPresentationPane Members

    /// <summary>
    /// These explicit interface members forward to the pane's own PresentationView, _cimView and
    /// Caption, so callers using the interface read and write the same state.
    /// </summary>
    Desktop.Presentations.PresentationView Desktop.Presentations.IPresentationPane.PresentationView
    {
      get { return PresentationView; }
    }

    CIMView Desktop.Presentations.IPresentationPane.ViewState
    {
      get { return _cimView; }
    }

    string Desktop.Presentations.IPresentationPane.Caption
    {
      get
      {
        return Caption;
      }
      set
      {
        Caption = value;
      }
    }

    #endregion

    #region Navigation

    public ICommand ExitMapNavigationCmd
    {
      get
      {
        // Built once on first access and cached, so every binding shares one command instance
        // whose enablement follows CanExitMapNavigation.
        if (_exitMapNavigationCmd == null)
        {
          Action<object> execute = (save) => this.ExitMapNavigation(save);
          Func<bool> canExecute = () => this.CanExitMapNavigation;
          _exitMapNavigationCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _exitMapNavigationCmd;
      }
    }

    /// <summary>
    /// Used by the tool - to return back to the map navigation mode. 
    /// If user is in Nav Mode we'll exit the map and back to the Presentations Navigation Tool. 
    /// If we are in Presenting Mode, then go to PRESENTING MODE and set Mouse Nav Disable 
    /// </summary>
    /// <param name="save">command parameter. default value is true. This indicates save the current view to page before existing the map nav mode </param>
    public async void ExitMapNavigation(object save)
    {
      // Save defaults to true. A string counts only if it equals "true" in any letter case, an int
      // counts if it is positive, and a bool is used as is. Null or any other type keeps true. For
      // example "False" gives false, 0 gives false and 3 gives true.
      var saveView = true;
      var parms = save as string; // Filter command parameter is always a string.
      if (parms != null)
        saveView = (parms.ToLower() == @"true");
      else if (save is Int32)
        saveView = ((int)save > 0);
      else if (save is Boolean)
        saveView = (bool)save;
      // Awaited so the page navigation mode is fully restored, with saveView deciding whether the
      // current view is saved to the page, before the active tool changes.
      await InternalSetPageNavigationMode(true, saveView, true, false, true);
      ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_presentations_pageNavigaionTool"; // will switch back to PageNavigationTool
    }

    public bool CanExitMapNavigation
    {
      // True only on a map page while the pane is in map navigation rather than page navigation
      // mode.
      get { return IsMapPage && !IsPageNavigationMode; }
    }

    public ICommand NewMapPageFromCurrentExtentCmd
    {
      get
      {
        if (_newMapPageFromCurrentExtentCmd == null)
        {
          Action execute = () => this.NewMapPageFromCurrentExtent();
          // Shares the map-navigation gate, so a new page from the current extent is offered only
          // while navigating inside a map page.
          Func<bool> canExecute = () => this.CanExitMapNavigation;
          _newMapPageFromCurrentExtentCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _newMapPageFromCurrentExtentCmd;
      }
    }

    #endregion

    #region Play Commands

    public ICommand PlayCmd
    {
      get
      {
        if (_playCmd == null)
        {
          Action execute = () => this.Play(reset: false);
          Func<bool> canExecute = () => this.CanPlay;
          _playCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _playCmd;
      }
    }

    /// <summary>
    /// Clears the paused flag and restarts the page timer when needed, then tells the page view
    /// model to play and starts, resumes or resets the page's video. When honorAutoPlay is true,
    /// media is started or resumed only if the video page has AutoPlay set. Ends by raising change
    /// notifications for all four playback properties.
    /// </summary>
    private void Play(bool reset, bool honorAutoPlay = false)
    {
      IsPaused = false;
      // Resuming while still presenting keeps PageTimeElapsed, so timed advancement continues from
      // where it stopped. A reset or a start outside presenting begins again from zero.
      if (reset || !IsPresenting)
      {
        PageTimeElapsed = TimeSpan.Zero;
        PageTimer?.Dispose();
        PageTimer = null;
      }

      PresentationPageViewModel pageVM = ActivePageItem;
      if (pageVM?.Page?.Definition == null)
        return;

      if (IsPresenting)
      {
        var isAutoAdvancement = pageVM.Page.Definition.IsAutomaticAdvancement || IsPreview;

        if (!IsTransitionComplete || isAutoAdvancement)
        {
          // A due time of 0 makes OnPageTimeElapsed fire at once and then every PageTimerInterval.
          // The timer is needed while a transition is still running or when the page advances by
          // itself, including in preview.
          PageTimer = new System.Threading.Timer(OnPageTimeElapsed, null, 0, PageTimerInterval);
        }

        pageVM.PlayPage();
      }

      VideoPageViewModel videoPageVM = pageVM as VideoPageViewModel;
      if (videoPageVM != null)
      {
        if (!IsPresenting)
        {
          // Outside presenting, the same media left paused is resumed. Any other media is played
          // from the start.
          if (ActiveMediaURI == videoPageVM.MediaURI && MediaState == Mapping.MediaPlayerState.Paused)
            ResumeMedia(videoPageVM);
          else
            PlayMedia(videoPageVM);
        }
        else
        {
          // While presenting, media is touched only after the page transition finishes. Another
          // page's active media is reset, paused media on this page is resumed, and otherwise it
          // is played unless previewing.
          if (IsTransitionComplete)
          {
            //Play previous page media if any
            if (ActiveMediaURI != videoPageVM.MediaURI)
            {
              ResetMedia(videoPageVM);
            }
            else if (ActiveMediaURI == videoPageVM.MediaURI && MediaState == Mapping.MediaPlayerState.Paused)
            {
              if (!honorAutoPlay || videoPageVM.AutoPlay)
                ResumeMedia(videoPageVM);
            }
            else if (!IsPreview)
            {
              if (!honorAutoPlay || videoPageVM.AutoPlay)
                PlayMedia(videoPageVM);
            }
          }
        }
      }

      NotifyPropertyChanged("CanPause");
      NotifyPropertyChanged("CanPlay");
      NotifyPropertyChanged("CanTogglePlayPause");
      NotifyPropertyChanged("CanScrubMedia");
    }


    public bool CanPlay
    {
      // Play needs full screen without the tiled page view and a page definition. A paused state
      // can always resume, but an unfinished transition blocks play. A video page outside
      // presenting can play unless its media is already playing. A manual page only plays a
      // non-playing video. An auto-advancing or video page that is presenting needs its timer
      // paused.
      get
      {
        //We donot support Play/Pause unless in full screen mode.
        if (!IsFullScreen || ShowTiledPageView)
          return false;

        PresentationPageViewModel pageVM = ActivePageItem;
        var page = pageVM?.Page?.Definition;
        if (page == null)
        {
          return false;
        }

        // Dont allow play if we havent finished transition
        if (IsPaused)
          return true;
        else if (TransitionFraction < 1 && !(IsTransitionComplete))
          return false;

        bool isAutoAdvancement = page.IsAutomaticAdvancement;
        VideoPageViewModel videoPageVM = pageVM as VideoPageViewModel;

        if (videoPageVM != null && !IsPresenting)
        {
          if (ActiveMediaURI != videoPageVM.MediaURI || MediaState != Mapping.MediaPlayerState.Playing)
            return true;
        }

        if ((!isAutoAdvancement) || !IsPresenting)
        {
          if (videoPageVM == null)
            return false;
          else if (MediaState != Mapping.MediaPlayerState.Playing)
            return true;
        }

        return IsPresenting && pageVM?.IsPresenting == true && pageVM.IsTimerPaused && (videoPageVM != null || isAutoAdvancement);
      }
    }

    #endregion

    #region Media Commands

    public bool CanScrubMedia
    {
      // Scrubbing depends only on whether the active page is a video page, and gives false when
      // there is no active page.
      get { return ActivePage?.IsVideoPage ?? false; }
    }

    /// <summary>
    /// The Paused default means ending a scrub that never recorded a start does not resume
    /// playback.
    /// </summary>
    private Mapping.MediaPlayerState MediaStateBeforeScrubbing { get; set; } = Mapping.MediaPlayerState.Paused;

    /// <summary>
    /// Starting a scrub records the media state and pauses media that is playing. Ending it resumes
    /// only if the media was playing before and is paused now. For example, playing, then drag
    /// start (paused), then drag end (resumed).
    /// </summary>
    public bool IsScrubbingMedia
    {
      get { return _isScrubbingMedia; }
      set
      {
        SetProperty(ref _isScrubbingMedia, value, "IsScrubbingMedia");
        if (!value)
        {
          //End of scrubbing
          if (MediaStateBeforeScrubbing == Mapping.MediaPlayerState.Playing)
          {
            var vm = ActivePageItem as VideoPageViewModel;
            if (MediaState == Mapping.MediaPlayerState.Paused && vm != null)
              ResumeMedia(ActivePageItem as VideoPageViewModel);
          }
        }
        else
        {
          //Start of scrubbing
          MediaStateBeforeScrubbing = MediaState;
          if (MediaState == Mapping.MediaPlayerState.Playing)
            PauseMedia(ActivePageItem as VideoPageViewModel);
        }
      }
    }

    /// <summary>
    /// The position is a percentage of the duration, as MediaPositionLabel shows by dividing it by
    /// 100. Each set seeks the active video whenever scrubbing is allowed, so dragging a slider
    /// moves playback live.
    /// </summary>
    public double MediaPosition
    {
      get { return _mediaPosition; }
      set
      {
        _mediaPosition = value;
        NotifyPropertyChanged("MediaPosition");
        NotifyPropertyChanged("MediaPositionLabel");

        if (CanScrubMedia)
          SetMediaState(ActivePageItem as VideoPageViewModel, true, false, false, _mediaPosition);
      }
    }

    public string MediaPositionLabel
    {
      get
      {
        //In absense of a positive duration (red lo res file or unsupported codec like Prores) we return empty string
        VideoPageViewModel vm = ActivePageItem as VideoPageViewModel;
        // For example, a position of 25 asks for the label at fraction 0.25 of the duration.
        return vm?.GetTimeLabel(_mediaPosition / 100.0) ?? string.Empty;
      }
    }

    public string TotalDurationLabel
    {
      get
      {
        VideoPageViewModel vm = ActivePageItem as VideoPageViewModel;
        // A fraction of 1 is the end of the media, so the label shows the full duration.
        return vm?.GetTimeLabel(1) ?? string.Empty;
      }
    }


    #endregion

    #region Pause Commands

    /// <summary>
    /// Set by Pause and cleared by Play. While true, CanPlay returns true and CanPause returns
    /// false, so the toggle always resumes.
    /// </summary>
    private bool IsPaused { get; set; } = false;

    public ICommand PauseCmd
    {
      get
      {
        if (_pauseCmd == null)
        {
          Action execute = () => this.Pause();
          Func<bool> canExecute = () => this.CanPause;
          _pauseCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _pauseCmd;
      }
    }

    /// <summary>
    /// Stops the page timer and pauses the page, then snaps any running transition to its final
    /// frame. It then stops or pauses media and marks the pane paused. It does nothing outside full
    /// screen or when CanPause is false.
    /// </summary>
    private void Pause()
    {
      if (!IsFullScreen || !CanPause)
        return;

      PresentationPageViewModel pageVM = ActivePageItem;

      if (PageTimer != null)
      {
        PageTimer.Dispose();
        PageTimer = null;
      }

      if (pageVM != null)
      {
        pageVM.PausePage();
      }

      // dx and dy only satisfy the ref parameters of OnTransitionFrame. Fraction 1.0 with the
      // complete flag draws the end state of the transition.
      double dx = 0, dy = 0;
      TransitionFraction = 1.0;
      IsTransitionComplete = true;
      MapView.PresentationViewer.OnTransitionFrame(TransitionFraction, true, false, ref dx, ref dy);

      var videoPageVM = pageVM as VideoPageViewModel;
      if (videoPageVM == null && !string.IsNullOrEmpty(ActiveMediaURI))
      {
        //We are on a page without video so make sure previous page has its video stopped. Pass null to stop active page media
        CloseMedia(null);
      }
      else if (videoPageVM != null)
      {
        PauseMedia(pageVM as VideoPageViewModel);
      }

      IsPaused = true;

      NotifyPropertyChanged("CanPause");
      NotifyPropertyChanged("CanPlay");
      NotifyPropertyChanged("CanTogglePlayPause");
      NotifyPropertyChanged("CanScrubMedia");
    }

    /// <summary>
    /// Pause needs a presenting page definition, no pause already in effect and no tiled view. A
    /// video page whose media is not the active media can pause only if the page auto-advances. A
    /// manual page can pause only its playing video. An auto-advancing page can pause while its
    /// page timer runs and the page's own timer is not paused.
    /// </summary>
    public bool CanPause
    {
      get
      {
        PresentationPageViewModel pageVM = ActivePageItem;
        var page = pageVM?.Page?.Definition;
        if (page == null || IsPaused || !IsPresenting || ShowTiledPageView)
          return false;

        bool isAutoAdvancement = page.IsAutomaticAdvancement;

        VideoPageViewModel videoPageVM = pageVM as VideoPageViewModel;
        if (videoPageVM != null)
        {
          if (!IsPresenting && videoPageVM.MediaURI == ActiveMediaURI && MediaState == Mapping.MediaPlayerState.Playing)
            return true;
          else if (videoPageVM.MediaURI != ActiveMediaURI && !isAutoAdvancement)
            return false;
        }

        if (!isAutoAdvancement || !IsPresenting)
        {
          //If we are not autoadvancing and on a page that is not video we cannot pause unable to resume everything such as 3D anim, media etc. 
          if (videoPageVM == null)
            return false;
          else
            return MediaState == Mapping.MediaPlayerState.Playing;
        }

        return (PageTimer != null && IsPresenting && pageVM?.IsPresenting == true && !pageVM.IsTimerPaused);
      }
    }

    #endregion

    #region Toggle PlayPause

    public ICommand TogglePlayPauseCmd
    {
      get
      {
        if (_togglePlayPauseCmd == null)
        {
          Action execute = () => this.TogglePlayPause();
          // Enabled when either action is possible, matching CanTogglePlayPause.
          Func<bool> canExecute = () => this.CanPlay || this.CanPause;
          _togglePlayPauseCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _togglePlayPauseCmd;
      }
    }

    /// <summary>
    /// CanPlay is checked first, so when both are true the toggle plays.
    /// </summary>
    private void TogglePlayPause()
    {
      if (CanPlay)
        // Ensure it doesn't honor the auto play flat since this is a user action.
        Play(false, false);
      else if (CanPause)
        Pause();
    }

    public bool CanTogglePlayPause
    {
      get { return CanPlay || CanPause; }
    }

    #endregion

    #region Mute Commands

    public ICommand ToggleMuteCmd
    {
      get
      {
        if (_toggleMuteCmd == null)
        {
          Action execute = () => this.ToggleMute();
          Func<bool> canExecute = () => this.CanToggleMute;
          _toggleMuteCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _toggleMuteCmd;
      }
    }

    private bool CanToggleMute
    {
      get
      {
        // Mute is available only while presenting a video page.
        return IsPresenting && ActivePageItem is VideoPageViewModel;
      }
    }

    public string MuteTooltip
    {
      get
      {
        // Looks up the toggle-mute shortcut in the full-screen navigation shortcut list. A missing
        // list or entry yields null, and the tooltip is then shown without a shortcut.
        var shortCutString = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.GetShortcutList(Constants.COMMAND_FULLSCREEN_NAVIGATION_REF)?.
              Where(item => item.CommandRefID == Constants.COMMAND_TOGGLE_MUTE).FirstOrDefault()?.DisplayString;
        string value = IsMuted ? PresentationRes.Unmute : PresentationRes.Mute;
        if (string.IsNullOrEmpty(shortCutString))
        {
          //We return the tooltip without the description.
          return value;
        }
        else
          return string.Format("{0} ({1})", value, shortCutString);//e.g Unmute (Ctrl+F7)
      }
    }

    private void ToggleMute()
    {
      if (!CanToggleMute)
        return;

      // The flag is flipped first so the viewer gets the new state and MuteTooltip reflects it.
      IsMuted = !IsMuted;

      MapView.PresentationViewer.MuteMedia(IsMuted);
    }

    #endregion

    #region Full Screen Commands

    public ICommand FulPageExtentCmd
    {
      get
      {
        if (_fulPageExtentCmd == null)
        {
          Action execute = () => this.ZoomToFullPageExtentAsync();
          Func<bool> canExecute = () => this.IsInitialized;
          _fulPageExtentCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _fulPageExtentCmd;
      }
    }

    public ICommand ToggleFullScreenCmd
    {
      get
      {
        if (_toggleFullScreenCmd == null)
        {
          Action execute = () => this.ToggleFullScreen();
          // Enabled with a view controller and either an active page that is not being edited
          // inline, or an ongoing presentation, so full screen can always be left again.
          Func<bool> canExecute = () => (this.ViewController != null && ((this.HasActivePage && !this.IsInlineEditing) || this.IsPresenting));
          _toggleFullScreenCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _toggleFullScreenCmd;
      }
    }

    private void ToggleFullScreen()
    {
      
      // Runs without awaiting. A preview is cancelled before presenting starts, and otherwise the
      // call starts or stops presenting depending on the current state.
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(async () =>
      {
        if (IsPreview)
        {
          await CancelPreview(true);
          await StartPresenting(false);
        }
        else if (!IsPresenting)
          await StartPresenting(false);
        else
        {
          await StopPresenting();
        }
      });
    }

    public ICommand ExitFullScreenCmd
    {
      get
      {
        if (_exitFullScreenCmd == null)
        {
          Action execute = () => this.ExitFullScreen();
          // Unlike the toggle, exit is enabled only while presenting an active page.
          Func<bool> canExecute = () => (this.ViewController != null && this.HasActivePage && this.IsPresenting);
          _exitFullScreenCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _exitFullScreenCmd;
      }
    }


    /// <summary>
    /// Esc Hook - Exit full screen view 
    /// </summary>
    private void ExitFullScreen()
    {
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(async () => await StopPresenting());
    }

    #endregion

    #region Page Navigation

    #region Page Thumbnail Update
    /// <summary>
    /// Most recent qualifying draw, still waiting to be turned into a thumbnail. It is cleared when
    /// a thumbnail update takes it.
    /// </summary>
    private DrawingCompletedStamp LastDrawingCompleted { get; set; } = null;

    /// <summary>
    /// Time of the last update to the thumbnail icon.
    /// </summary>
    private DateTime? ThumbnailLastUpdated { get; set; } = null;

    /// <summary>
    /// Used to check if thumbnail should be updated after drawing complete. Only used while in navigation mode. 
    /// </summary>
    private System.Threading.Timer DrawingCompletedTimer { get; set; } = null;
    #endregion

    #region Thumbnail and UI Updates On Drawing Completed

    /// <summary>
    /// Counts draws while a page is open and runs the thumbnail logic on the UI thread. It
    /// publishes DrawingComplete to listeners in every case, whatever the page state.
    /// </summary>
    private void View_DrawingCompleted(object sender, EventArgs e)
    {
      if (IsPageOpened)
        MapView.DrawCount++;

      Utilities.StartOnUIThread(OnDrawCompleted);

      //Publish drawing complete event
      PresentationViewEvent.Publish(new PresentationViewEventArgs()
      {
        PresentationView = this.PresentationView,
        Hint = PresentationViewEventHint.DrawingComplete
      });
    }

    private void OnDrawCompleted()
    {
      // Thumbnails are refreshed only for the displayed page when it is also the active page, in
      // page navigation mode, not presenting, with nothing selected and no bulk thumbnail update
      // running.
      if (DisplayedPageItem == null || DisplayedPageItem != ActivePageItem ||
          IsPresenting || !IsPageNavigationMode ||
          HasSelectedElements || _isUpdatingAllThumbnails)
        return;

      DrawingCompletedStamp current = new DrawingCompletedStamp();
      current.Time = DateTime.Now;
      current.Source = DisplayedPageItem;

      LastDrawingCompleted = current;
      ThumbnailLastUpdated = DateTime.Now;
      // One timer is shared by all draws. It ticks at once and then every 500 ms until
      // DrawingCompletedCheck disposes it.
      if (DrawingCompletedTimer == null)
        DrawingCompletedTimer = new System.Threading.Timer(DrawingCompletedCheck, null, 0, 500);
    }

    protected async void OnElementEvent(ElementEventArgs args)
    {
      // Events for other element containers are ignored. An edit during preview cancels the
      // preview and is then treated like a finished draw.
      if (args.Container != ActivePage?.ElementContainer)
        return;

      if (IsPreview)
      {
        await CancelPreview(true);
      }

      OnDrawCompleted();
    }

    /// <summary>
    /// Determines if a thumbnail be updated.
    /// </summary>
    private void DrawingCompletedCheck(object state)
    {
      // The timer calls back on a pool thread, so the work moves to the UI thread. By then the
      // timer may already be disposed, so null is checked first.
      Utilities.StartOnUIThread(() =>
      {
        DrawingCompletedStamp taskStamp = null;

        if (DrawingCompletedTimer == null)
          return;

        // The timer stops if the pane is disposed, the view is not initialized, elements are
        // selected, navigation mode has ended, nothing is pending, or the pending draw is 3
        // seconds old or more.
        if (_disposed || (MapView as Mapping.View)?.IsInitialized != true ||
            HasSelectedElements || !IsPageNavigationMode ||
            LastDrawingCompleted == null || (DateTime.Now - LastDrawingCompleted.Time).TotalSeconds >= 3)
        {
          DrawingCompletedTimer.Dispose();
          DrawingCompletedTimer = null;
          return;
        }

        //Do not update thumbnail if mouse is captured. Use this check as a proxy to see whether mouse is being used to interact with the MapView.
        if (((System.Windows.UIElement)((Mapping.View)MapView).ViewerHost).IsMouseCaptured)
        {
          ThumbnailLastUpdated = DateTime.Now;
          return;
        }

        if (!ThumbnailLastUpdated.HasValue)
        {
          ThumbnailLastUpdated = DateTime.Now;
          return;
        }

        // Each draw resets ThumbnailLastUpdated, so a capture happens only after 500 ms without
        // new draws. For example, a draw at 0 s followed by ticks at 0 s and 0.5 s captures at the
        // 0.5 s tick.
        if ((DateTime.Now - ThumbnailLastUpdated.Value).TotalMilliseconds >= 500)
        {
          taskStamp = LastDrawingCompleted;
          ThumbnailLastUpdated = DateTime.Now;
          // Clearing the stamp makes the next tick stop the timer unless another draw happens
          // first.
          LastDrawingCompleted = null;

          if (taskStamp != null)
          {
            ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => UpdateThumbnail(taskStamp));
          }
        }
      });
    }

    /// <summary>
    /// Captures the viewer and crops the page rectangle into the page's thumbnail. It bails out at
    /// any sign that the capture would not match the current view: wrong page, aspect mismatch,
    /// page outside the view, too small, camera moved, or bad buffer size. forceUpdated skips the
    /// checks on active page and navigation mode.
    /// </summary>
    private async Task UpdateThumbnail(DrawingCompletedStamp timeStamp, bool forceUpdated = false)
    {
      if (MapView == null || DisplayedPageItem == null || IsPresenting ||
          timeStamp.Source == null || !DisplayedPageItem.IsVisible || DisplayedPageItem.IsBrokenDataSource)
        return;

      if (!forceUpdated)
      {
        if (DisplayedPageItem != ActivePageItem || timeStamp.Source != DisplayedPageItem || !IsPageNavigationMode)
          return;
      }

      // don't do a capture thumbnail if the video hasn't started playing on the map here. 
      VideoPageViewModel vm = timeStamp.Source as VideoPageViewModel;
      // A video page whose media has not yet been drawn is skipped, so the thumbnail does not show
      // an empty frame.
      if (!string.IsNullOrEmpty(vm?.MediaURI) && DrawnMediaURI != vm.MediaURI)
        return;

      Mapping.CameraInfo curCamera = ((Mapping.MapViewInternal)MapView).Camera;

      // The camera eye is the view centre. For example, eye X 100 with viewport width 40 gives
      // minX 80.
      double minX = curCamera.EyeXYZ.X - curCamera.ViewportWidth * 0.5;
      double minY = curCamera.EyeXYZ.Y - curCamera.ViewportHeight * 0.5;
      Rect curViewExtent = new Rect(minX, minY, curCamera.ViewportWidth, curCamera.ViewportHeight);

      PresentationPageViewModel pageVM = timeStamp.Source;
      // Set up the variables we will need inside the QueuedTask.
      IPresentationService ps = PresentationsModule.PresentationService;
      int viewerID = MapView.ViewerID;

      double pixelWidth = 1.0;
      double pixelHeight = 1.0;

      RECT rect;
      // The pixel size comes from the viewer window rectangle on screen.
      Win32Helper.GetWindowRect(_view.GetWindowHandle(IntPtr.Zero), out rect);
      pixelWidth = rect.Right - rect.Left;
      pixelHeight = rect.Bottom - rect.Top;

      // Scale relative to 96 DPI, so 144 DPI gives 1.5.
      var scale = PresentationUtils.GetDPI() / 96.0;

      double curRatio = curViewExtent.Width / curViewExtent.Height;
      double mapRatio = pixelWidth / pixelHeight;
      // Aspect ratios more than 5% apart mean the window and camera disagree. For example, 1.6
      // against 1.5 gives about 1.067, and the update is skipped.
      if (Math.Max(curRatio, mapRatio) / Math.Min(curRatio, mapRatio) > 1.05)
        return;

      //Make sure page extent is inside view extent
      Rect pageExtent = PresentationUtils.CalculateZoomExtent(this.Presentation.CoordinateSystem, AspectRatio.Ratio);
      // The whole page extent must lie inside the view, or the crop would leave the image.
      if (pageExtent.Left < curViewExtent.Left ||
          pageExtent.Right > curViewExtent.Right ||
          pageExtent.Top < curViewExtent.Top ||
          pageExtent.Bottom > curViewExtent.Bottom)
      {
        return;
      }

      double widthFraction = pageExtent.Width / curViewExtent.Width;
      double heightFraction = pageExtent.Height / curViewExtent.Height;
      double pagePixelWidth = widthFraction * pixelWidth;
      double pagePixelHeight = heightFraction * pixelHeight;
      // The page must span at least 128 pixels times the DPI scale. At a scale of 1.5 that is 192
      // pixels.
      if (pagePixelWidth < (128 * scale))
        return;

      byte[] imageBytes = null;
      int imageWidth = 0;
      int imageHeight = 0;
      Mapping.CameraInfo captureCamera = ((Mapping.MapViewInternal)MapView).Camera;
      bool captureSuccessful = false;

      // Capture and CIM camera parsing run on the QueuedTask. Any exception or empty camera leaves
      // captureSuccessful false, and the update ends quietly.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          var camera = "";
          imageBytes = ps.CaptureView(viewerID, ref imageWidth, ref imageHeight, ref camera);
          if (string.IsNullOrWhiteSpace(camera))
            return;

          CIMViewCamera cimCamera = null;
          cimCamera = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(camera) as CIMViewCamera;
          if (cimCamera == null)
            return;

          captureCamera = new Mapping.CameraInfo(cimCamera);
          captureSuccessful = true;
        }
        catch (Exception)
        {
        }
      });

      if (!captureSuccessful)
        return;

      // Check current camera against the captured camera - if any of the key properties differ 
      // note we check X and Y but not Z (so zoom +pan is OK)
      if (Math.Max(curCamera.Scale, captureCamera.Scale) / Math.Min(curCamera.Scale, captureCamera.Scale) > 1.01)
        return;

      double eps = 0.01;
      if (Math.Abs(captureCamera.EyeXYZ.X - curCamera.EyeXYZ.X) > eps ||
          Math.Abs(captureCamera.EyeXYZ.Y - curCamera.EyeXYZ.Y) > eps)
        return;

      // check the viewport
      if (Math.Abs(captureCamera.ViewportWidth - curCamera.ViewportWidth) > eps ||
          Math.Abs(captureCamera.ViewportHeight - curCamera.ViewportHeight) > eps)
        return;

      // Bgra32 uses 4 bytes per pixel, so an 800 by 600 image needs at least 1,920,000 bytes.
      if (imageWidth < 1 || imageHeight < 1 || imageBytes == null || imageBytes.Length < (imageWidth * imageHeight * 4))
        return;

      // The image must be within 5 pixels of the window size measured before the capture.
      if (Math.Abs(imageWidth - pixelWidth) > 5 || Math.Abs(imageHeight - pixelHeight) > 5)
        return;

      // now overwrite the pixelWidth&Height with the image values
      pixelWidth = (double)imageWidth;
      pixelHeight = (double)imageHeight;

      pagePixelWidth = widthFraction * pixelWidth;
      pagePixelHeight = heightFraction * pixelHeight;
      // Rechecked against the real image width, this time without the DPI scale.
      if (pagePixelWidth < 128)
        return;

      // Map Y grows upward while bitmap rows run downward, so y is measured from the view's upper
      // edge. For example, a view Y range of 0 to 100 with the page top at 80 and 500 pixels gives
      // y = 20 / 100 × 500 = 100.
      double x = (pageExtent.Left - curViewExtent.Left) / curViewExtent.Width * pixelWidth;
      double y = (curViewExtent.Bottom - pageExtent.Bottom) / curViewExtent.Height * pixelHeight;

      await Utilities.StartOnUIThread(() =>
      {
        PixelFormat pf = PixelFormats.Bgra32;
        int stride = imageWidth * 4;

        try
        {
          // Convert.ToInt32 rounds to the nearest integer. A crop that falls outside the bitmap
          // throws, and the catch below skips the update.
          CroppedBitmap croppedBitmap  = new System.Windows.Media.Imaging.CroppedBitmap(
            BitmapSource.Create(imageWidth, imageHeight, 96, 96, pf, null, imageBytes, stride),
                               new Int32Rect(Convert.ToInt32(x), Convert.ToInt32(y), Convert.ToInt32(pagePixelWidth), Convert.ToInt32(pagePixelHeight)));

          pageVM.UpdateThumbnail(croppedBitmap);
        }
        catch (Exception)
        {
          // Don't show the fully loaded thumbnail bitmap since it could be a broken video link.
        }

      });
    }

    #endregion

    public ICommand PresentPreviousPageCmd
    {
      get
      {
        if (_presentPreviousPageCmd == null)
        {
          Action execute = () => this.PresentPreviousPage();
          Func<bool> canExecute = () => this.CanShowPreviousPage;
          _presentPreviousPageCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _presentPreviousPageCmd;
      }
    }

    /// <summary>
    /// Enables the command, while PresentPreviousPage applies its own check that presenting is
    /// under way.
    /// </summary>
    private bool CanShowPreviousPage
    {
      get { return HasPages && SelectedPageIndex >= 1 && !ShowTiledPageView; }
    }

    private void PresentPreviousPage()
    {
      if (!CanPresentPreviousPage)
        return;

      // Walks back to the nearest visible page. If every earlier page is hidden, nothing happens.
      int pageIndex = SelectedPageIndex - 1;

      while (pageIndex > -1)
      {
        if (PageItems[pageIndex].Page.IsVisible)
          break;
        pageIndex--;
      }

      if (pageIndex < 0)
        return;

      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => PresentPageInternal(pageIndex));
    }

    public bool CanPresentPreviousPage
    {
      get { return IsPresenting && SelectedPageIndex >= 1; }
    }

    public ICommand PresentNextPageCmd
    {
      get
      {
        if (_presentNextPageCmd == null)
        {
          Action execute = () => this.PresentNextPage();
          Func<bool> canExecute = () => this.CanPresentNextPage;
          _presentNextPageCmd = new RelayCommand(execute, canExecute, updateCommandStatus: true);
        }
        return _presentNextPageCmd;
      }
    }

    private void PresentNextPage()
    {
      if (!CanPresentNextPage)
        return;

      // Walks forward past hidden pages. Running off the end stops presenting instead of wrapping
      // around.
      int pageIndex = SelectedPageIndex + 1;

      while (pageIndex < PageItems.Count)
      {
        if (PageItems[pageIndex].Page.IsVisible)
          break;
        pageIndex++;
      }

      // no visible page left - end the presentation
      if (pageIndex > PageItems.Count - 1)
      {
        ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => StopPresenting());
        return;
      }

      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => PresentPageInternal(pageIndex));
    }

    public bool CanPresentNextPage
    {
      get { return IsPresenting && !ShowTiledPageView; }
    }
    #endregion
    #region ILayoutViewInternal

    ILayout ILayoutViewInternal.Layout
    {
      // The presentation itself is the layout this view exposes to the internal layout interface.
      get { return this.Presentation; }
    }

    private ILayoutViewInternal LayoutViewInternal
    {
      get { return this; }
    }
    #endregion
  }
}
