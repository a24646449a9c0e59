/*
 * Options page for the omitted letters and for the label styling of letters. The constructor
 * builds the styling view model with SetModifiedFlag as its callback and then loads both from the
 * shared clearing-grid options. Omit letters are upper-cased and validated on every set. Commit
 * copies the text, font, colors and sizes back into the options before notifying listeners with
 * the previous options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Common.ViewModel;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options;

internal class LetterOptionPageViewModel : Page
{
    private string _NLOOmitLetters;
    [SuppressMessage("Critical Code Smell", "S2933:Fields that are only assigned in the constructor should be \"readonly\"", Justification = "Contradicting warning")]
    private LabelStylingPropertiesViewModel _labelStylingProperties;
    public LetterOptionPageViewModel()
    {
        // Must exist before ReinitializeAsync runs, because it calls Initialize on this object.
        _labelStylingProperties = new(SetModifiedFlag);

        ReinitializeAsync();
    }

    public string NLOOmitLetters
    {
        get
        {
            return _NLOOmitLetters;
        }

        set
        {
            // Any change marks the page modified, including the load from ReinitializeAsync when
            // the stored text differs from the current field.
            if (SetProperty(ref _NLOOmitLetters, value, () => NLOOmitLetters))
            {
                IsModified = true;
            }

            //Check if letter is valid
            try
            {
                // Upper-casing happens after SetProperty, so the stored text can differ from what
                // was entered; "io" becomes "IO". A null value fails here and takes the invalid
                // path.
                _NLOOmitLetters = _NLOOmitLetters.ToUpper();
                _ = NumbersLettersHelper.GetOmitCharFromString(_NLOOmitLetters);
                IsValid = true;
            }
            catch
            {
                IsValid = false;
                // IsValid is cleared and the setter throws with the resource message, skipping the
                // notification below; the value already stored stays in the field.
                throw new Exception(Resources.ErrorInvalidOmitLetters);
            }

            NotifyPropertyChanged("NLOOmitLetters");
        }
    }

    public LabelStylingPropertiesViewModel LabelStylingProperties
    {
        get { return _labelStylingProperties; }
        set
        {
            _labelStylingProperties = value;
            NotifyPropertyChanged("LabelStylingProperties");
        }
    }

    protected override Task CommitAsync()
    {
        ClearingGridsOptionsModel OldOptions = DefenseModule.ClearingGridsOptions.Clone();

        DefenseModule.ClearingGridsOptions.NLOOmitLetters = NLOOmitLetters;
        // Text values use null propagation, so a missing styling model, font view model or font
        // stores null.
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontName = LabelStylingProperties?.LabelFontVM?.SelectedFont?.Text;
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontType = LabelStylingProperties?.LabelFontVM?.SelectedFont?.FontType.ToString();
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontStyleName = LabelStylingProperties?.LabelFontVM?.FontStyle;
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelFontColor);
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelBackgroundColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelBackgroundColor);
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelHaloFontColor);
        DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloOutlineColor = FontControlHelper.CIMColorToARGBHex(LabelStylingProperties?.LabelHaloOutlineColor);
        // The sizes are copied only when the styling model exists; otherwise the options keep
        // their previous sizes.
        if (LabelStylingProperties != null)
        {
            DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelSize = LabelStylingProperties.LabelFontSize;
            DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloSize = LabelStylingProperties.LabelHaloFontSize;
            DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloOutlineWidth = LabelStylingProperties.LabelHaloOutlineWidth;
        }
        MapToolMediator.Notify("OnClearingGridsOptionsChanged", OldOptions);

        //Set dirty flag
        Project.Current?.SetDirty(true);

        return Task.FromResult(0);
    }

    protected override Task ReinitializeAsync()
    {
        NLOOmitLetters = DefenseModule.ClearingGridsOptions.NLOOmitLetters;
        // Hands every stored letter-styling value to the styling model in one call.
        LabelStylingProperties.Initialize(DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontName, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontStyleName, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelFontType, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelColor, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelSize, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelBackgroundColor, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloColor, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloSize, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloOutlineColor, DefenseModule.ClearingGridsOptions.LetterStylingOptions.LabelHaloOutlineWidth);
        NotifyPropertyChanged("LabelStylingProperties");

        return base.ReinitializeAsync();
    }
    internal void SetModifiedFlag()
    {
        IsModified = true;
    }
}
