/*
 * Backs an options page for MGRS grid labels: which of the four grid sides get labels, plus the
 * label font, color and size. ReinitializeAsync copies the shared
 * DefenseModule.ClearingGridsOptions into this page's fields and raises change notifications so
 * bound controls refresh. The setters only edit the page's own copies and mark it modified.
 * CommitAsync snapshots the shared options, writes the page values back, and broadcasts the
 * snapshot through MapToolMediator as the state before the change.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options
{
  internal class MGRSGridPageViewModel : Page
  {

    /// <summary>
    /// Declared as an auto-property despite its field-style name; ReinitializeAsync replaces this
    /// initial empty instance with the one held in the shared options.
    /// </summary>
    SideLabelsVisibility _goMGRSGridSidesLabelsVisibility { get; set; } = new SideLabelsVisibility();

    /// <summary>
    /// Per-side flags edited on the page. CommitAsync writes them onto the visibility object after
    /// assigning that object, so these four values override any flags the object already carried.
    /// </summary>
    private bool _goReferenceTop;
    private bool _goReferenceBottom;
    private bool _goReferenceLeft;
    private bool _goReferenceRight;

    /// <summary>
    /// Kept as a CIMColor here, while the options store it as a hex string. HexToCIMColor converts
    /// it on load and CIMColorToARGBHex converts it back on commit.
    /// </summary>
    private CIMColor _mgrsLabelFontColor;
    private int _mgrsLabelFontSize;

    /// <summary>
    /// Taken from a freshly built CustomFontControl. When no font name is stored, ReinitializeAsync
    /// leaves this view model as that control set it up.
    /// </summary>
    private Internal.Mapping.CommonControls.FontViewModel _mgrsLabelFontVM = new CustomFontControl().FontVM;

    /// <summary>
    /// Constructor
    /// </summary>
    public MGRSGridPageViewModel()
    {
      //Reset options
      this.ReinitializeAsync();
      // ReinitializeAsync has no awaits before its final base call, so the fields are filled by
      // the time it returns even though its task is not awaited. The page is then marked modified
      // before any edit.
      base.IsModified = true;
    }

    public SideLabelsVisibility GOMGRSGridSidesLabelsVisibility
    {
      get => _goMGRSGridSidesLabelsVisibility;
      set
      {
        _goMGRSGridSidesLabelsVisibility = value;
        // Set on every assignment, even when the new value equals the old one. The
        // SetProperty-based setters below flag only a real change.
        base.IsModified = true;
        NotifyPropertyChanged(() => GOMGRSGridSidesLabelsVisibility);
      }
    }

    public bool GOReferenceTop
    {
      get => _goReferenceTop;
      set
      {
        _goReferenceTop = value;
        base.IsModified = true;
        NotifyPropertyChanged(() => GOReferenceTop);
      }
    }

    public bool GOReferenceBottom
    {
      get => _goReferenceBottom;
      set
      {
        _goReferenceBottom = value;
        base.IsModified = true;
        NotifyPropertyChanged(() => GOReferenceBottom);
      }
    }

    public bool GOReferenceLeft
    {
      get => _goReferenceLeft;
      set
      {
        _goReferenceLeft = value;
        base.IsModified = true;
        NotifyPropertyChanged(() => GOReferenceLeft);
      }
    }

    public bool GOReferenceRight
    {
      get => _goReferenceRight;
      set
      {
        _goReferenceRight = value;
        base.IsModified = true;
        NotifyPropertyChanged(() => GOReferenceRight);
      }
    }


    public Internal.Mapping.CommonControls.FontViewModel MGRSLabelFontVM
    {
      get => _mgrsLabelFontVM;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _mgrsLabelFontVM, value, () => MGRSLabelFontVM))
          this.IsModified = true;
        // Raised again after SetProperty, so listeners are notified even when the value did not
        // change.
        NotifyPropertyChanged("MGRSLabelFontVM");
      }
    }

    public CIMColor MGRSLabelFontColor
    {
      get => _mgrsLabelFontColor;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _mgrsLabelFontColor, value, () => MGRSLabelFontColor))
          this.IsModified = true;
        NotifyPropertyChanged("MGRSLabelFontColor");
      }
    }

    public int MGRSLabelFontSize
    {
      get => _mgrsLabelFontSize;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _mgrsLabelFontSize, value, () => MGRSLabelFontSize))
          this.IsModified = true;
        NotifyPropertyChanged("MGRSLabelFontSize");
      }
    }

    /// <summary>
    /// This is called when the user click Ok button
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task CommitAsync()
    {
      // Snapshot taken before any write, so subscribers to OnClearingGridsOptionsChanged receive
      // the options as they were before this commit.
      var ClearingGridsOptionsModelCloned = DefenseModule.ClearingGridsOptions.Clone();

      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility = GOMGRSGridSidesLabelsVisibility;

      DefenseModule.ClearingGridsOptions.MGRSLabelColor = FontControlHelper.CIMColorToARGBHex(MGRSLabelFontColor);
      DefenseModule.ClearingGridsOptions.MGRSLabelSize = MGRSLabelFontSize;

      // The null-conditional chain stores null for name, type and style when there is no font view
      // model or no selected font.
      DefenseModule.ClearingGridsOptions.MGRSLabelFontName = MGRSLabelFontVM?.SelectedFont?.Text;
      DefenseModule.ClearingGridsOptions.MGRSLabelFontType = MGRSLabelFontVM?.SelectedFont?.FontType.ToString();
      DefenseModule.ClearingGridsOptions.MGRSLabelFontStyleName = MGRSLabelFontVM?.FontStyle;

      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Top = GOReferenceTop;
      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Bottom = GOReferenceBottom;
      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Left = GOReferenceLeft;
      DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Right = GOReferenceRight;

      MapToolMediator.Notify("OnClearingGridsOptionsChanged", ClearingGridsOptionsModelCloned);
      // Flags the current project, when one is open, as having unsaved changes.
      Project.Current?.SetDirty(true);
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Called when this page needs to reinitialize its controls
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task ReinitializeAsync()
    {
      // Loading writes to backing fields rather than setters, so it does not set IsModified; the
      // notifications at the end then refresh the bindings.
      _goMGRSGridSidesLabelsVisibility = DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility;

      _mgrsLabelFontColor = FontControlHelper.HexToCIMColor(DefenseModule.ClearingGridsOptions.MGRSLabelColor);
      _mgrsLabelFontSize = DefenseModule.ClearingGridsOptions.MGRSLabelSize;

      _goReferenceTop = DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Top;
      _goReferenceBottom = DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Bottom;
      _goReferenceLeft = DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Left;
      _goReferenceRight = DefenseModule.ClearingGridsOptions.GOMGRSGridSidesLabelsVisibility.Right;

      // The font view model is re-initialized only when a font name is stored; an empty name
      // leaves its current font in place.
      if (!string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.MGRSLabelFontName))
      {
        _mgrsLabelFontVM?.Initialize(
           DefenseModule.ClearingGridsOptions.MGRSLabelFontName,
           DefenseModule.ClearingGridsOptions.MGRSLabelFontStyleName,
           FontControlHelper.GetFontType(DefenseModule.ClearingGridsOptions.MGRSLabelFontType),
           []
           );
      }

      NotifyPropertyChanged(() => GOMGRSGridSidesLabelsVisibility);
      NotifyPropertyChanged(() => MGRSLabelFontColor);
      NotifyPropertyChanged(() => MGRSLabelFontSize);
      NotifyPropertyChanged(() => MGRSLabelFontVM);
      NotifyPropertyChanged(() => GOReferenceTop);
      NotifyPropertyChanged(() => GOReferenceBottom);
      NotifyPropertyChanged(() => GOReferenceLeft);
      NotifyPropertyChanged(() => GOReferenceRight);

      return base.ReinitializeAsync();
    }

  }
}
