/*
 * Backs an options page for grid number labels: whether a custom number format is used, the format
 * text, and a nested LabelStylingPropertiesViewModel that holds the font, color, halo and
 * background settings. ReinitializeAsync loads all of these from
 * DefenseModule.ClearingGridsOptions and its NumberStylingOptions. CommitAsync snapshots the
 * options, writes the page values back and broadcasts the snapshot through MapToolMediator. The
 * nested view model reports its own edits through the SetModifiedFlag callback.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Common.ViewModel;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;
using System.Windows;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options
{
  internal class NumberOptionsPageViewModel : Page
  {
    private bool _NLOIsUseCustomFormat;
    private string _NLOInputFormat;

    private LabelStylingPropertiesViewModel _labelStylingProperties;
    /// <summary>
    /// Constructor
    /// </summary>
    public NumberOptionsPageViewModel()
    {
      // Must be created before ReinitializeAsync runs, because that method calls Initialize on it
      // without a null check. SetModifiedFlag lets edits made inside it mark this page modified.
      _labelStylingProperties = new LabelStylingPropertiesViewModel(SetModifiedFlag, null);
      this.ReinitializeAsync();
    }

    public bool NLOIsUseCustomFormat
    {
      get => _NLOIsUseCustomFormat;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _NLOIsUseCustomFormat, value, () => NLOIsUseCustomFormat))
          this.IsModified = true;
        NotifyPropertyChanged("NLOIsUseCustomFormat");
      }
    }

    public string NLOInputFormat
    {
      get => _NLOInputFormat;
      set
      {
        // Signal the modification when any of the properties changes.
        if (SetProperty(ref _NLOInputFormat, value, () => NLOInputFormat))
          this.IsModified = true;
        // Validation runs after the value is already stored and IsModified is set. On failure
        // IsValid is cleared, the exception carries the resource message, and the change
        // notification below is skipped.
        if (!IsValidCustomFormat(_NLOInputFormat))
        {
          this.IsValid = false;
          throw new System.Exception(Resources.ErrorInvalidCustomFormat);
        }
        this.IsValid = true;
        NotifyPropertyChanged("NLOInputFormat");
      }
    }

    public LabelStylingPropertiesViewModel LabelStylingProperties
    {
      get => _labelStylingProperties;
      set
      {
        _labelStylingProperties = value;
        NotifyPropertyChanged("LabelStylingProperties");
      }
    }

    /// <summary>
    /// This is called when the user click Ok button
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task CommitAsync()
    {
      var ClearingGridsOptionsModelCloned = DefenseModule.ClearingGridsOptions.Clone();

      DefenseModule.ClearingGridsOptions.NLOIsUseCustomFormat = NLOIsUseCustomFormat;
      DefenseModule.ClearingGridsOptions.NLOInputFormat = NLOInputFormat;

      // The font fields fall back to null when the styling view model or its selected font is
      // missing.
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontName = LabelStylingProperties?.LabelFontVM?.SelectedFont?.Text;
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontType = LabelStylingProperties?.LabelFontVM?.SelectedFont?.FontType.ToString();
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontStyleName = LabelStylingProperties?.LabelFontVM?.FontStyle;
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelFontColor);
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelBackgroundColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelBackgroundColor);
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelHaloFontColor);
      DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloOutlineColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelHaloOutlineColor);
      // The numeric sizes are copied only when the styling view model exists; otherwise the stored
      // sizes are left unchanged.
      if (LabelStylingProperties != null)
      {
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelSize = LabelStylingProperties.LabelFontSize;
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloSize = LabelStylingProperties.LabelHaloFontSize;
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloOutlineWidth = LabelStylingProperties.LabelHaloOutlineWidth;
      }

      MapToolMediator.Notify("OnClearingGridsOptionsChanged", ClearingGridsOptionsModelCloned);
      Project.Current?.SetDirty(true);
      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Called when this page needs to reinitialize its controls
    /// </summary>
    /// <returns></returns>
    protected override System.Threading.Tasks.Task ReinitializeAsync()
    {
      // Backing fields are written directly, so loading neither marks the page modified nor runs
      // the format validation.
      _NLOIsUseCustomFormat = DefenseModule.ClearingGridsOptions.NLOIsUseCustomFormat;
      _NLOInputFormat = DefenseModule.ClearingGridsOptions.NLOInputFormat;

      // Colors and font type are passed in their stored string form.
      LabelStylingProperties.Initialize(DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontName,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontStyleName,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelFontType,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelColor,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelSize,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelBackgroundColor,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloColor,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloSize,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloOutlineColor,
        DefenseModule.ClearingGridsOptions.NumberStylingOptions.LabelHaloOutlineWidth);

      NotifyPropertyChanged(() => NLOIsUseCustomFormat);
      NotifyPropertyChanged(() => NLOInputFormat);
      NotifyPropertyChanged(() => LabelStylingProperties);

      return base.ReinitializeAsync();
    }

    private static bool IsValidCustomFormat(string nLOInputFormat)
    {
      // Custom default format must have atleast 1 character and atleast 1 '#'
      string regPattern = @"^[^#]*#+[^#]*$";
      // The pattern accepts exactly one unbroken run of '#' with any other characters around it.
      // For example, "Row #" and "##-A" pass, "#-#" fails because it has a second run, and "ABC"
      // fails because it has none. Regex.IsMatch throws ArgumentNullException for null input.
      return Regex.IsMatch(nLOInputFormat, regPattern);
    }
    /// <summary>
    /// Callback invoked by the nested styling view model. It only raises IsModified and does not
    /// touch IsValid.
    /// </summary>
    internal void SetModifiedFlag()
    {
      this.IsModified = true;
    }
  }
}
