/*
 * Backs the current Z split button. Its checked, enabled, icon and screen-tip properties are all
 * read live from the editor's CurrentZ, and it holds a fixed popup list of a constant item and a
 * surface item. The constructor asserts it is on the UI thread, builds the items and subscribes to
 * CurrentZ.PropertyChanged; Dispose removes that subscription. A change to State, HasSurfaces or
 * IsEnabledEnvironment is routed through a lazily built name-to-handler dictionary to UpdateState,
 * which refreshes the items and re-raises every bound property. Static label and icon helpers are
 * shared with the item classes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class CurrentZSplitViewModel : CustomControl, IDisposable
  {
    /// <summary>
    /// Makes Dispose run once, so an explicit call followed by the finalizer does not unsubscribe
    /// twice.
    /// </summary>
    private bool _disposed;

    private EditUtil.PropertyChangedEventsDictionary _propertyLookup;

    internal CurrentZSplitViewModel()
    {
      EditUtil.Assert(EditUtil.OnUIThread);

      PopulateItems();

      CurrentZ.PropertyChanged += OnCurrentZPropertyChanged;
    }

    public void Dispose()
    {
      if (_disposed)
        return;

      _disposed = true;

      CurrentZ.PropertyChanged -= OnCurrentZPropertyChanged;
      GC.SuppressFinalize(this);
    }

    ~CurrentZSplitViewModel()
    {
      Dispose();
    }

    /// <summary>
    /// The dictionary is built on first use, which is the first CurrentZ property change.
    /// </summary>
    private EditUtil.PropertyChangedEventsDictionary PropertyLookup => _propertyLookup ?? (_propertyLookup = ConstructPropertyMatches());

    private EditUtil.PropertyChangedEventsDictionary ConstructPropertyMatches()
    {
      // All three names map to UpdateState, which re-raises every derived property, so it makes no
      // difference which one changed.
      return new EditUtil.PropertyChangedEventsDictionary()
      {
        [nameof(CurrentZ.State)] = UpdateState,
        [nameof(CurrentZ.HasSurfaces)] = UpdateState,
        [nameof(CurrentZ.IsEnabledEnvironment)] = UpdateState
      };
    }

    private void OnCurrentZPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      PropertyLookup.Publish(e.PropertyName);
    }

    private void UpdateState()
    {
      RefreshItems();
      // These properties are computed and have no setters that raise notifications, so each one
      // must be announced explicitly for bindings to re-read it.
      NotifyPropertyChanged(nameof(IsChecked));
      NotifyPropertyChanged(nameof(IsEnabled));
      NotifyPropertyChanged(nameof(ImageSourceLarge));
      NotifyPropertyChanged(nameof(ImageSourceSmall));
      NotifyPropertyChanged(nameof(ScreenTipHeader));
      NotifyPropertyChanged(nameof(ScreenTipDescription));
    }

    private static string GetTooltipHeader()
    {
      switch (CurrentZ.State)
      {
        case CurrentZState.None:
          return EditToolsRes.CurrentZNoneTooltipHeader;

        case CurrentZState.Constant:
          return EditToolsRes.CurrentZConstantTooltipHeader;

        case CurrentZState.Surface:
          return EditToolsRes.CurrentZSurfaceTooltipHeader;
      }
      throw new ArgumentOutOfRangeException();
    }

    private static string GetScreenTipDescription()
    {
      switch (CurrentZ.State)
      {
        case CurrentZState.None:
          return EditToolsRes.CurrentZNoneTooltipBody;

        case CurrentZState.Constant:
          return EditToolsRes.CurrentZConstantTooltipBody;

        case CurrentZState.Surface:
          return EditToolsRes.CurrentZSurfaceTooltipBody;
      }
      throw new ArgumentOutOfRangeException(nameof(CurrentZ.State));
    }

    #region Static Getters Methods and Properties

    /// <summary>
    /// There is no text for None. The popup only holds Constant and Surface items, so None is never
    /// requested through them.
    /// </summary>
    internal static string GetSplitItemText(CurrentZState state)
    {
      switch (state)
      {
        case CurrentZState.Constant:
          return GetConstantZLabel();

        case CurrentZState.Surface:
          return GetSurfaceZLabel();
      }
      throw new ArgumentOutOfRangeException(nameof(state));
    }

    internal static string GetConstantZLabel()
    {
      return EditToolsRes.CurrentZConstantLabel;
    }

    internal static string GetSurfaceZLabel()
    {
      return EditToolsRes.CurrentZSurfaceLabel;
    }

    internal static string GetManageZLabel()
    {
      return EditToolsRes.CurrentZManageLabel;
    }

    #region Button stuff - Get methods and properties from the Octagon Split Button XAML

    /// <summary>
    /// The button shows as checked for any State other than None.
    /// </summary>
    public bool IsChecked => CurrentZ.State != CurrentZState.None;

    public bool IsEnabled => CurrentZ.IsEnabledEnvironment;

    public ObservableCollection<SplitButtonItem> SplitViewItems { get; private set; }

    /// <summary>
    /// Both icons come from CurrentCaptureModeState rather than State, and only Constant and
    /// Surface map to an icon.
    /// </summary>
    public ImageSource ImageSourceLarge => GetLargeButtonIcon(CurrentZ.CurrentCaptureModeState);

    public ImageSource ImageSourceSmall => GetSmallButtonIcon(CurrentZ.CurrentCaptureModeState);

    public string ScreenTipHeader => GetTooltipHeader();

    public string ScreenTipDescription => GetScreenTipDescription();

    /// <summary>
    /// The label is the same whatever the state; the state is shown by the icon and the screen tip.
    /// </summary>
    public string Label => EditToolsRes.CurrentZNoneLabel;

    /// <summary>
    /// These icons are created once when the type initializes and are shared by every view model
    /// and item. Get16 and Get32 differ only in the requested size, 16 or 32.
    /// </summary>
    private static readonly SmartImageSource SmallConstantZIcon = Get16("EditingConstantZ");

    private static readonly SmartImageSource SmallSurfaceZIcon = Get16("EditingSurfaceZ");

    private static readonly SmartImageSource SmallManagePropertiesIcon = Get16("GenericProperties");

    private static SmartImageSource Get16(string name)
    {
      return new SmartImageSource(name, 16);
    }

    private static readonly SmartImageSource LargeConstantZIcon = Get32("EditingConstantZ");

    private static readonly SmartImageSource LargeSurfaceZIcon = Get32("EditingSurfaceZ");

    private static SmartImageSource Get32(string name)
    {
      return new SmartImageSource(name, 32);
    }

    internal static ImageSource GetSmallButtonIcon(CurrentZState buttonState)
    {
      switch (buttonState)
      {
        case CurrentZState.Constant:
          return SmallConstantZIcon.Image;

        case CurrentZState.Surface:
          return SmallSurfaceZIcon.Image;
      }
      throw new ArgumentOutOfRangeException(nameof(buttonState));
    }

    internal ImageSource GetLargeButtonIcon(CurrentZState buttonState)
    {
      switch (buttonState)
      {
        case CurrentZState.Constant:
          return LargeConstantZIcon.Image;

        case CurrentZState.Surface:
          return LargeSurfaceZIcon.Image;
      }
      throw new ArgumentOutOfRangeException(nameof(buttonState));
    }

    internal static ImageSource GetSmallManagePropertiesIcon()
    {
      return SmallManagePropertiesIcon.Image;
    }

    #endregion

    #endregion

    /// <summary>
    /// Every property reads this afresh, so values follow the editor's current CurrentZ instead of
    /// a cached instance.
    /// </summary>
    private static CurrentZ CurrentZ => EditingModule.Editor.CurrentZ;

    internal void RefreshItems()
    {
      // Raises IsEnabled and IsSelected on each item returned by SkipDefault, so the popup entries
      // re-read CurrentZ.
      foreach (var item in SplitViewItems.SkipDefault())
        item.Refresh();
    }

    private void PopulateItems()
    {
      // The list order sets the popup order: constant, then surface. It is assigned only from the
      // constructor, before any binding reads it, so no change notification is raised.
      SplitViewItems = new ObservableCollection<SplitButtonItem>()
      {
        new ConstantZItem(),
        new SurfaceZItem()
      };
    }

    /// <summary>
    /// Returns the task rather than awaiting it, so the view can pass it to NonAwaitCall.
    /// </summary>
    internal Task ToggleCurrentZ()
    {
      return CurrentZ.ToggleState();
    }
  }
}
