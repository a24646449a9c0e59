/*
 * Backs the ground-to-grid split button. IsChecked is a stored field that mirrors the current
 * correction parameters' IsEnabled. It is refreshed at construction and whenever a
 * corrections-changed event reports a new correction object or an IsEnabled change. The button's
 * own IsEnabled is computed from whether the corrections' map exists and is 2D, and it is
 * re-raised on every such event. Setting IsChecked from the UI writes the value to the parameters
 * and starts a commit without awaiting it. The constructor, asserted to run on the UI thread,
 * subscribes to the event, and Dispose unsubscribes once.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class GroundToGridSplitViewModel : CustomControl, IDisposable
  {
    private bool _isChecked;

    internal GroundToGridSplitViewModel()
    {
      EditUtil.Assert(EditUtil.OnUIThread);

      CorrectionsEventToken = CorrectionsChangedEvent.Subscribe(OnCorrectionsEvent, false);

      SetIsCheckedPropertyFromG2G();
    }

    public void Dispose()
    {
      if (Disposed)
        return;

      Disposed = true;

      // The token is cleared after unsubscribing, so a later call cannot unsubscribe the same
      // token again.
      if (CorrectionsEventToken != null)
        CorrectionsChangedEvent.Unsubscribe(CorrectionsEventToken);
      CorrectionsEventToken = null;

      GC.SuppressFinalize(this);
    }

    ~GroundToGridSplitViewModel()
    {
      Dispose();
    }

    private bool Disposed { get; set; }

    private ArcGIS.Core.Events.SubscriptionToken CorrectionsEventToken { get; set; }

    private void OnCorrectionsEvent(CorrectionsChangedEventArgs e)
    {
      // The comparison uses the string "IsEnabled", matching the correction parameters' property
      // of that name, not only this class's property.
      if (e.CorrectionsChangedEventType == CorrectionsChangedEventType.NewCorrectionObject ||
          e.PropertyName == nameof(IsEnabled))
      {
        SetIsCheckedPropertyFromG2G();
      }
      NotifyPropertyChanged(nameof(IsEnabled));
    }

    #region Button stuff - Properties from GroundToGridButton XAML

    public string Label => Caption;

    public string ScreenTipHeader => GroundToGridRes.G2GSplitButtonTipHeader;

    public string ScreenTipDescription => GroundToGridRes.G2GSplitButtonTipDescription;

    public object ImageSourceLarge => LargeImage;

    public object ImageSourceSmall => SmallImage;

    public string ScreenTipDisabledDescription => GroundToGridRes.G2GSplitButtonDisabledTip;

    private static CorrectionParameters CorrectionParameters => EditingModule.Corrections.CurrentCorrectionParameters;

    private static ArcGIS.Desktop.Mapping.Map Map => CorrectionParameters?.Map;

    /// <summary>
    /// Without current correction parameters there is no map, so the button is disabled.
    /// </summary>
    public bool IsEnabled => Map != null && Map.Is2D();

    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        // SetProperty returns true only when the value actually changed, so setting the stored
        // value again does not commit. SetIsCheckedPropertyFromG2G uses the same setter but skips
        // CommitEnabled, so syncing from the parameters never writes back to them.
        if (SetIsCheckedProperty(value))
          CommitEnabled(value);
      }
    }

    private void SetIsCheckedPropertyFromG2G()
    {
      // With no current correction parameters, the button shows as unchecked.
      SetIsCheckedProperty(CorrectionParameters?.IsEnabled??false);
    }

    private bool SetIsCheckedProperty(bool value)
    {
      return SetProperty(ref _isChecked, value, nameof(IsChecked));
    }

    internal static void CommitEnabled(bool value)
    {
      // Returns early when there are no parameters or the value already matches, so no needless
      // commit is started.
      if (CorrectionParameters == null || CorrectionParameters.IsEnabled == value)
        return;

      // set new value
      CorrectionParameters.IsEnabled = value;

      // Commit the value
      EditUtil.NonAwaitCall(CorrectionParameters.Commit(),null, nameof (CommitEnabled));
    }

    #endregion

    #region Ribbon Split View stuff

    public GroundToGridTrayViewModel GroundToGridTrayViewModel => EditingModule.Corrections.GroundToGridTrayViewModel;

    #endregion
  }
}
