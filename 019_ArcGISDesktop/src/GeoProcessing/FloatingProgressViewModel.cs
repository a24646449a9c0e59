/*
 * A view model for a floating progress window that persists a close-on-completion preference in
 * application settings and keeps a reference to its loaded view.
 */
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class FloatingProgressViewModel : ToolProgressViewModel
  {
    private FloatingProgressView _progressView;

    /// <summary>
    /// Falls back to true when the settings store has no GpProgressCloseOnCompletion entry.
    /// </summary>
    private bool _closeOnCompletion = Desktop.Internal.GeoProcessing.Properties.Settings.Default.Properties["GpProgressCloseOnCompletion"] != null ? Desktop.Internal.GeoProcessing.Properties.Settings.Default.GpProgressCloseOnCompletion : true;

    public bool CloseOnCompletion
    {
      get
      {
        return _closeOnCompletion;
      }
      set
      {
        // Settings are written and saved only on an actual change, and SetProperty still runs
        // afterwards.
        if (value != _closeOnCompletion)
        {
          Desktop.Internal.GeoProcessing.Properties.Settings.Default.GpProgressCloseOnCompletion = value;
          Desktop.Internal.GeoProcessing.Properties.Settings.Default.Save();
        }

        SetProperty(ref _closeOnCompletion, value, () => CloseOnCompletion);
      }
    }

    public ICommand ProgressLoadedCmd
    {
      get
      {
        return new RelayCommand(o =>
        {
          var window = o as Window;
          // A Window that is not a FloatingProgressView sets _progressView to null.
          if (window != null)
          {
            _progressView = window as FloatingProgressView;
          }
        }, () => true, false, false);
      }
    }
  }
}
