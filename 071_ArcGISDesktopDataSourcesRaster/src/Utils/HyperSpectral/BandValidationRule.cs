/*
 * Validates hyperspectral band input in WPF and, on every outcome, sets the view model's EnableOK
 * flag to match the result. The view model is reached through the ViewModel binding's proxy
 * source. The value is either a BindingExpression, whose data item supplies MinBand and MaxBand,
 * or a plain value used as band text. How the value is checked depends on BandSelectionMethod: 0
 * accepts anything, 1 compares numbers, 2 looks up integer band numbers, and 3 matches text
 * against MinBands.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.DesignView;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.HyperSpectral
{
  internal class BandValidationRule : ValidationRule
  {
    

    /// <summary>
    /// Validate needs Source to be a BindingProxy whose Data is an AddHyperspectralDataViewModel;
    /// otherwise it throws before the try block.
    /// </summary>
    public Binding ViewModel { get; set; }

    public static readonly DependencyProperty ViewModelProperty =
          DependencyProperty.Register("ViewModel", typeof(Binding), typeof(BandValidationRule));

    public override ValidationResult Validate(
        object value, CultureInfo cultureInfo)
    {
      
      var vM = (ViewModel.Source as BindingProxy).Data as AddHyperspectralDataViewModel;
      string minBand = string.Empty, maxBand = string.Empty, bandText = string.Empty;
      if (value is BindingExpression)
      {
        // The data item is read through dynamic, so any item type that exposes MinBand and MaxBand
        // works.
        minBand = ((dynamic)(value as BindingExpression)).DataItem.MinBand;
        maxBand = ((dynamic)(value as BindingExpression)).DataItem.MaxBand;
      }
      else
        bandText = value.ToString();
      try
      {
        double numericMin;
        int intMin, intMax;
        switch (vM.BandSelectionMethod)
        {
          case 0:
            vM.EnableOK = true;
            return ValidationResult.ValidResult;
          case 1: //Wavelength
            // If either end entry is not numeric text, the parse throws and the catch marks the
            // input invalid.
            var firstWaveLength = double.Parse(vM.MinBands.FirstOrDefault().ToString());
            var lastWaveLength = double.Parse(vM.MaxBands.LastOrDefault().ToString());
            double numericMax;
            if (double.TryParse(minBand.ToString(), out numericMin))
            {
              if (double.TryParse(maxBand.ToString(), out numericMax))
              {
                // In this case only a numeric pair with min above max fails; for example, 700 and
                // 400 falls through to the invalid result, while text that is not a number is
                // accepted.
                if (numericMin <= numericMax)
                {
                  vM.EnableOK = true;
                  return ValidationResult.ValidResult;
                }
              }
              else
              {
                vM.EnableOK = true;//no value for the high band
                return ValidationResult.ValidResult;
              }
            }
            else if (double.TryParse(bandText.ToString(), out numericMin))
            {
              vM.EnableOK = true;
              return ValidationResult.ValidResult;
            }
            else
            {
              vM.EnableOK = true;
              return ValidationResult.ValidResult;
            }
            
            break;
          case 2:
            if (int.TryParse(minBand.ToString(), out intMin))
            {
              if (int.TryParse(maxBand.ToString(), out intMax))
              {
                // Each list item's text is parsed as an int, so a non-integer item throws into the
                // catch. For example, min 3 passes only if some MinBands item parses to 3.
                if (vM.MinBands.Select(it => int.Parse(it.ToString())).Contains(intMin)
                      && vM.MaxBands.Select(it => int.Parse(it.ToString())).Contains(intMax))
                {
                  vM.EnableOK = true;
                  return ValidationResult.ValidResult;
                }
              }
              else
              {
                if (vM.MinBands.Select(it => int.Parse(it.ToString())).Contains(intMin))
                {
                  vM.EnableOK = true;//no value for the high band
                  return ValidationResult.ValidResult;
                }
              }
            }
            else if (int.TryParse(bandText.ToString(), out intMin))
            {
              if (vM.MinBands.Select(it => int.Parse(it.ToString())).Contains(intMin))
              {
                vM.EnableOK = true;
                return ValidationResult.ValidResult;
              }
            }
            else
            {
              vM.EnableOK = true;
              return ValidationResult.ValidResult;
            }
            break;
          case 3:
            if (!string.IsNullOrEmpty(bandText))
            {
              // Matching is exact and case-sensitive on each item's ToString text.
              if (vM.MinBands.Select(it => it.ToString() ).Contains(bandText))
              {
                vM.EnableOK = true;
                return ValidationResult.ValidResult;
              }
            }
            else
            {
              var valid = vM.MinBands.Select(it => it.ToString()).Contains(minBand);
              // An empty or missing MinBand is allowed.
              if (valid || string.IsNullOrEmpty(minBand))
              {
                vM.EnableOK = true;
                return ValidationResult.ValidResult;
              }
            }
            break;
        }
        // Reached when a case breaks without accepting, or when BandSelectionMethod has no
        // matching case.
        vM.EnableOK = false;
        return new ValidationResult(false, RasterResources.InvalidBand);
      }
      catch (Exception ex)
      {
        vM.EnableOK = false;
        // The exception's message becomes the error text shown to the user.
        return new ValidationResult(false, ex.Message);
      }
    }
  }
}
