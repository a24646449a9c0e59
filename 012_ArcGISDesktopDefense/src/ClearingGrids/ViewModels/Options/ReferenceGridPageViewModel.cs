/*
 * Backs an options page for reference grid labels: per-side label flags, label font, color and
 * size, the starting letter and number, and the letters to omit. Most values stay in page fields
 * until CommitAsync writes them to DefenseModule.ClearingGridsOptions. The start letter and omit
 * letters, however, reach the shared options as soon as they are set, through MapToolMediator
 * messages this page handles itself. The two fields are checked against each other, and each
 * setter sends a message that lets the other field drop its error. CancelAsync restores both from
 * a snapshot taken in ReinitializeAsync.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System.Linq.Expressions;
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options
{
  internal class ReferenceGridPageViewModel : Page
  {
    SideLabelsVisibility _goReferenceGridSidesLabelsVisibility { get; set; } = new SideLabelsVisibility();

    /// <summary>
    /// Per-side flags copied onto the visibility object after CommitAsync assigns it, so they
    /// override that object's own flags.
    /// </summary>
    private bool _goReferenceTop;
    private bool _goReferenceBottom;
    private bool _goReferenceLeft;
    private bool _goReferenceRight;

    private CIMColor _referenceLabelFontColor;
    private int _referenceLabelFontSize;
    /// <summary>
    /// Defaults used until ReinitializeAsync runs; that method also falls back to "A" and "1" when
    /// the stored values are empty.
    /// </summary>
    private string _referenceLabelStartAlpha = "A";
    private string _referenceLabelStartNumber = "1";
    private string _GOOmitLetters;

    private FontViewModel _referenceLabelFontVM = new CustomFontControl().FontVM;

    /// <summary>
    /// Shared-option values captured in ReinitializeAsync, so CancelAsync can undo the start letter
    /// and omit letters that the setters already wrote through.
    /// </summary>
    string startAlphaForCancel, omitLetterForCancel;

    /// <summary>
    /// Constructor
    /// </summary>
    public ReferenceGridPageViewModel()
    {
      //Reset options
      this.ReinitializeAsync();
      // Each registration is matched by an Unregister in Uninitialize. The message names pair the
      // notifications sent by the setters with the handlers at the end of the class.
      MapToolMediator.Register("OnStartAlphaChanged", UpdateError);
      MapToolMediator.Register("OnUpdateStartAlpha", UpdateStartAlpha);
      MapToolMediator.Register("OnOmitLetterChanged", UpdateErrorOL);
      MapToolMediator.Register("OnUpdateOmitLetterModel", UpdateOmitLetterModel);
      base.IsModified = true;
    }

    public SideLabelsVisibility GOReferenceGridSidesLabelsVisibility
    {
      get => _goReferenceGridSidesLabelsVisibility;
      set
      {
        _goReferenceGridSidesLabelsVisibility = value;
        base.IsModified = true;
        NotifyPropertyChanged(() => GOReferenceGridSidesLabelsVisibility);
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

    public FontViewModel ReferenceLabelFontVM
    {
      get => _referenceLabelFontVM;
      set
      {
        // Unlike the other setters, this one does not set IsModified when the font view model is
        // replaced.
        SetProperty(ref _referenceLabelFontVM, value, () => ReferenceLabelFontVM);
        NotifyPropertyChanged("ReferenceLabelFontVM");
      }
    }

    public CIMColor ReferenceLabelFontColor
    {
      get => _referenceLabelFontColor;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _referenceLabelFontColor, value, () => ReferenceLabelFontColor))
          this.IsModified = true;
        NotifyPropertyChanged("ReferenceLabelFontColor");
      }
    }

    public int ReferenceLabelFontSize
    {
      get => _referenceLabelFontSize;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _referenceLabelFontSize, value, () => ReferenceLabelFontSize))
          this.IsModified = true;
        NotifyPropertyChanged("ReferenceLabelFontSize");
      }
    }

    public string ReferenceLabelStartAlpha
    {
      get => _referenceLabelStartAlpha;
      set
      {
        // Stored upper-cased, so "b" is kept as "B" and later compared against the upper-cased
        // omit letters; null stays null.
        _referenceLabelStartAlpha = value?.ToUpper();
        base.IsModified = true;

        // This raises OnUpdateStartAlpha, whose handler writes ReferenceLabelStartAlpha into the
        // shared options straight away.
        MapToolMediator.Notify("OnUpdateStartAlpha", null);

        // The letter checks use the raw value, while the omit check uses the stored upper-cased
        // copy. By the time a value such as "AB" or "3" is rejected, it has already been stored
        // and, through the notification above, written to the shared options.
        if (string.IsNullOrEmpty(value) || value.Length != 1 || !char.IsLetter(value[0]))
        {
          this.IsValid = false;
          throw new System.Exception(Resources.CGInvalidStartNextInput);
        }

        // Example: with omit letters "IO", entering "i" is stored as "I", is found among them and
        // is rejected.
        if (DefenseModule.ClearingGridsOptions.GOOmitLetters.Contains(_referenceLabelStartAlpha))
        {
          this.IsValid = false;
          throw new System.Exception(Resources.CGInvalidStartNextInput);
        }

        this.IsValid = true;
        // Reached only for a valid letter. UpdateErrorOL handles this message and resets the omit
        // letters field's error state, so a conflict fixed from this side shows as fixed there
        // too.
        MapToolMediator.Notify("OnOmitLetterChanged", _referenceLabelStartAlpha);
        NotifyPropertyChanged("ReferenceLabelStartAlpha");
      }
    }

    public string ReferenceLabelStartNumber
    {
      get => _referenceLabelStartNumber;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _referenceLabelStartNumber, value, () => ReferenceLabelStartNumber))
          this.IsModified = true;
        // Any text that int.TryParse accepts passes, such as "-3" or "007", while "1a" fails. As
        // with the start letter, the value is stored before it is checked.
        if (!int.TryParse(_referenceLabelStartNumber, out int labelStartNumber))
        {
          this.IsValid = false;
          throw new System.Exception(Resources.CGInvalidStartNextInput);
        }
        this.IsValid = true;
        NotifyPropertyChanged("ReferenceLabelStartNumber");
      }
    }

    public string GOOmitLetters
    {
      get => _GOOmitLetters;
      set
      {
        // Upper-cased before storing. The notification right after it writes the value to the
        // shared options through UpdateOmitLetterModel, before any check runs.
        _GOOmitLetters = value?.ToUpper();
        base.IsModified = true;
        MapToolMediator.Notify("OnUpdateOmitLetterModel", null);

        // Checks for a conflict with the start letter already in the shared options. For example,
        // with start letter "C", entering "abc" becomes "ABC", which contains "C", so it is
        // rejected.
        if (!string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha) &&
            _GOOmitLetters.Contains(DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha))
        {
          this.IsValid = false;
          throw new System.Exception(Resources.ErrorInvalidOmitLetters);
        }

        try
        {
          // Called only as a validator. Its result is discarded, and any exception it raises
          // becomes the ErrorInvalidOmitLetters message.
          NumbersLettersHelper.GetOmitCharFromString(_GOOmitLetters, false);
          this.IsValid = true;
        }
        catch
        {
          this.IsValid = false;
          throw new System.Exception(Resources.ErrorInvalidOmitLetters);
        }

        // Lets UpdateError reset the start letter's error state once the omit letters are valid.
        MapToolMediator.Notify("OnStartAlphaChanged", _GOOmitLetters);
        NotifyPropertyChanged("GOOmitLetters");
      }
    }

    /// <summary>
    /// This is called when the user click Ok button
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task CommitAsync()
    {
      // Snapshot for OnClearingGridsOptionsChanged. Because their setters write through, it
      // already holds any edits to the start letter and omit letters.
      var ClearingGridsOptionsModelCloned = DefenseModule.ClearingGridsOptions.Clone();

      DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility = GOReferenceGridSidesLabelsVisibility;
      DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha = ReferenceLabelStartAlpha;
      DefenseModule.ClearingGridsOptions.ReferenceLabelColor = FontControlHelper.CIMColorToARGBHex(ReferenceLabelFontColor);
      DefenseModule.ClearingGridsOptions.ReferenceLabelSize = ReferenceLabelFontSize;
      DefenseModule.ClearingGridsOptions.ReferenceLabelStartNumber = ReferenceLabelStartNumber;

      DefenseModule.ClearingGridsOptions.ReferenceLabelFontName = ReferenceLabelFontVM?.SelectedFont?.Text;
      DefenseModule.ClearingGridsOptions.ReferenceLabelFontType = ReferenceLabelFontVM?.SelectedFont?.FontType.ToString();
      DefenseModule.ClearingGridsOptions.ReferenceLabelFontStyleName = ReferenceLabelFontVM?.FontStyle;

      DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Top = GOReferenceTop;
      DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Bottom = GOReferenceBottom;
      DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Left = GOReferenceLeft;
      DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Right = GOReferenceRight;
      DefenseModule.ClearingGridsOptions.GOOmitLetters = GOOmitLetters;

      MapToolMediator.Notify("OnClearingGridsOptionsChanged", ClearingGridsOptionsModelCloned);
      Project.Current?.SetDirty(true);
      return System.Threading.Tasks.Task.FromResult(0);
    }

    protected override System.Threading.Tasks.Task CancelAsync()
    {
      // Undoes the write-through of the two cross-checked fields using the values captured in
      // ReinitializeAsync. The other fields never reached the shared options, so they need no
      // undo.
      DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha = startAlphaForCancel;
      DefenseModule.ClearingGridsOptions.GOOmitLetters = omitLetterForCancel;
      return base.CancelAsync();
    }
    /// <summary>
    /// Called when this page needs to reinitialize its controls
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task ReinitializeAsync()
    {
      // Fields are loaded directly so their setters do not run; the omit letters below are the one
      // exception.
      _goReferenceGridSidesLabelsVisibility = DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility;
      _referenceLabelFontColor = FontControlHelper.HexToCIMColor(DefenseModule.ClearingGridsOptions.ReferenceLabelColor);
      _referenceLabelFontSize = DefenseModule.ClearingGridsOptions.ReferenceLabelSize;

      //Below if condition for When reset all tools setting
      startAlphaForCancel = _referenceLabelStartAlpha = string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha) ? "A" : DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha;

      // An empty stored start number falls back to "1", just as an empty start letter falls back
      // to "A". The cancel snapshot records the defaulted letter, not the empty one.
      _referenceLabelStartNumber = string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.ReferenceLabelStartNumber) ? "1" : DefenseModule.ClearingGridsOptions.ReferenceLabelStartNumber;
      _goReferenceTop = DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Top;
      _goReferenceBottom = DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Bottom;
      _goReferenceLeft = DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Left;
      _goReferenceRight = DefenseModule.ClearingGridsOptions.GOReferenceGridSidesLabelsVisibility.Right;
      // Goes through the GOOmitLetters setter rather than the field. Loading therefore runs its
      // upper-casing, write-through and validation, and can throw if the stored letters conflict
      // with the stored start letter.
      omitLetterForCancel = GOOmitLetters = DefenseModule.ClearingGridsOptions.GOOmitLetters;

      if (!string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.ReferenceLabelFontName))
      {
        _referenceLabelFontVM?.Initialize(
           DefenseModule.ClearingGridsOptions.ReferenceLabelFontName,
           DefenseModule.ClearingGridsOptions.ReferenceLabelFontStyleName,
           FontControlHelper.GetFontType(DefenseModule.ClearingGridsOptions.ReferenceLabelFontType),
           []
           );
      }

      NotifyPropertyChanged(() => GOReferenceGridSidesLabelsVisibility);
      NotifyPropertyChanged(() => ReferenceLabelFontColor);
      NotifyPropertyChanged(() => ReferenceLabelFontSize);
      NotifyPropertyChanged(() => ReferenceLabelStartAlpha);
      NotifyPropertyChanged(() => ReferenceLabelStartNumber);
      NotifyPropertyChanged(() => ReferenceLabelFontVM);
      NotifyPropertyChanged(() => GOReferenceTop);
      NotifyPropertyChanged(() => GOReferenceBottom);
      NotifyPropertyChanged(() => GOReferenceLeft);
      NotifyPropertyChanged(() => GOReferenceRight);
      NotifyPropertyChanged(() => GOOmitLetters);

      return base.ReinitializeAsync();
    }

    protected override void Uninitialize()
    {
      MapToolMediator.Unregister("OnStartAlphaChanged", UpdateError);
      MapToolMediator.Unregister("OnUpdateStartAlpha", UpdateStartAlpha);
      MapToolMediator.Unregister("OnOmitLetterChanged", UpdateErrorOL);
      MapToolMediator.Unregister("OnUpdateOmitLetterModel", UpdateOmitLetterModel);
    }

    /// <summary>
    /// Handler for OnStartAlphaChanged, whose payload is the new omit letters. When the payload
    /// differs from the current start letter, it sets IsValid back to true and raises the start
    /// letter notification again so bound controls read it afresh.
    /// </summary>
    private void UpdateError(object obj)
    {
      if (obj != ReferenceLabelStartAlpha)
      {
        this.IsValid = true;
        NotifyPropertyChanged("ReferenceLabelStartAlpha");
      }
    }

    /// <summary>
    /// Counterpart handler for OnOmitLetterChanged, whose payload is the new start letter. It
    /// resets IsValid and refreshes the omit letters binding.
    /// </summary>
    private void UpdateErrorOL(object obj)
    {
      if (obj != GOOmitLetters)
      {
        this.IsValid = true;
        NotifyPropertyChanged("GOOmitLetters");
      }
    }

    /// <summary>
    /// Write-through for the start letter. It is skipped while ResetPageViewModel is replacing the
    /// options with a new model, so the page's old letter is not written into the fresh options.
    /// </summary>
    private void UpdateStartAlpha(object obj)
    {
      if (!ResetPageViewModel.isResetTriggeredProgrammatically)
      {
        DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha = ReferenceLabelStartAlpha;
      }
    }

    internal void UpdateOmitLetterModel(object obj)
    {
      DefenseModule.ClearingGridsOptions.GOOmitLetters = GOOmitLetters;
    }
  }
}
