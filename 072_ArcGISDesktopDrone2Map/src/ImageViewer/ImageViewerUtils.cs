/*
 * Keeps one image viewer window and closes it whenever project images are added or removed or
 * flight data is recreated. The single instance subscribes to those three events when it is first
 * created and unsubscribes in its finalizer. Showing a project image creates the window with a
 * fresh view model, or restores and focuses the existing one, and then selects the image in it. A
 * static lock guards the window field, which the window's Closed handler also clears so that the
 * next show builds a new window.
 */
using System;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Drone2Map.ImageViewer
{
  internal class ImageViewerUtils
  {
    #region private members

    /// <summary>
    /// Created on first access to Instance, and that creation also subscribes the event listeners.
    /// </summary>
    private static Lazy<ImageViewerUtils> _instance = new Lazy<ImageViewerUtils>(() =>
    { return new ImageViewerUtils(); });

    private static readonly object ImageViewerWindowLock = new object();
    private System.Windows.Window _imageViewerWindow;

    #endregion private members

    #region Public properties

    internal static ImageViewerUtils Instance
    {
      get
      {
        return _instance.Value;
      }
    }

    #endregion Public properties

    #region CTOR

    private ImageViewerUtils()
    {
      InitListeners();
    }

    ~ImageViewerUtils()
    {
      ClearListeners();
    }

    #endregion CTOR

    #region Private methods

    private void InitListeners()
    {
      D2MProjectImagesRemovedEvent.Subscribe(HandleProjectImagesRemoved, false);
      D2MProjectImagesAddedEvent.Subscribe(HandleProjectImagesAdded, false);
      FlightDataRecreatedEvent.Subscribe(HandleFlightDataRecreated, false);
    }

    private void ClearListeners()
    {
      D2MProjectImagesRemovedEvent.Unsubscribe(HandleProjectImagesRemoved);
      D2MProjectImagesAddedEvent.Unsubscribe(HandleProjectImagesAdded);
      FlightDataRecreatedEvent.Unsubscribe(HandleFlightDataRecreated);
    }

    /// <summary>
    /// Each handler marshals the close onto the UI thread, because a WPF window must be closed from
    /// the thread that owns it.
    /// </summary>
    private void HandleFlightDataRecreated(IDroneProject project)
    {
      Drone2MapModule.RunOnUIThread(CloseImageViewerWindow);
    }

    private void HandleProjectImagesAdded(D2MProjectImagesAddedEventArgs evt)
    {
      Drone2MapModule.RunOnUIThread(CloseImageViewerWindow);
    }

    private void HandleProjectImagesRemoved(D2MProjectImagesRemovedEventArgs evt)
    {
      Drone2MapModule.RunOnUIThread(CloseImageViewerWindow);
    }

    #endregion Private methods

    #region Internal Methods

    /// <summary>
    /// The view model is read from the window's DataContext after the window is shown. If the
    /// window or the view model is missing, the selection is skipped.
    /// </summary>
    internal void ShowImageViewerWindow(ProjectImageInfo projectImage)
    {
      lock (ImageViewerWindowLock)
      {
        Drone2MapModule.RunOnUIThread(() =>
        {
          ShowImageViewerWindowInternal();
          (_imageViewerWindow?.DataContext as ImageViewerViewModel)?.SetSelectedImage(projectImage);
        });
      }
    }

    private void CloseImageViewerWindow()
    {
      lock (ImageViewerWindowLock)
      {
        _imageViewerWindow?.Close();
        _imageViewerWindow = null;
      }
    }

    private void ShowImageViewerWindowInternal()
    {
      lock (ImageViewerWindowLock)
      {
        if (_imageViewerWindow == null)
        {
          var vm = new ImageViewerViewModel();

          _imageViewerWindow = DialogManager.Show(vm, null);
          // Clearing the field on close lets the next call create a new window instead of reusing
          // a closed one, which WPF cannot show again.
          _imageViewerWindow.Closed += (sender, args) =>
          {
            _imageViewerWindow = null;
          };

          return;
        }

        // A minimized window is restored before Show and Focus bring it forward.
        if (_imageViewerWindow.WindowState == System.Windows.WindowState.Minimized)
        {
          _imageViewerWindow.WindowState = System.Windows.WindowState.Normal;
        }
        _imageViewerWindow.Show();
        _imageViewerWindow.Focus();
      }
    }

    #endregion Internal Methods
  }
}
