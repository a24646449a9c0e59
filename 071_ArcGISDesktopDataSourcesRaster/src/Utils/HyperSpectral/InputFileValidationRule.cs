/*
 * Validates the hyperspectral input path in a WPF binding, reading the view model through the
 * ViewModel binding's BindingProxy source rather than relying only on the value passed in. Besides
 * returning the result, Validate sets the view model's EnableOK flag: it is cleared first, then
 * set from per-band checks when MinBands is non-empty, or set true when the path names an existing
 * file or folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using LocalResources = ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.HyperSpectral
{
    internal class InputFileValidationRule : ValidationRule
    {
        public Binding ViewModel
        {
            get;
            set;
        }

        public static readonly DependencyProperty ViewModelProperty
            = DependencyProperty.Register(nameof(ViewModel), typeof(Binding), typeof(InputFileValidationRule));
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var vm = (ViewModel.Source as BindingProxy).Data as AddHyperspectralDataViewModel;
            // Cleared up front so every early return below leaves OK disabled unless a later
            // branch turns it back on.
            vm.EnableOK = false;
            // Mineral and mineral-uncertainty products pass without a band list; other products
            // need one.
            if (!vm.IsMineralProduct && !vm.IsMineralUncertaintyProduct && vm.Bands == null)
            {
                return new ValidationResult(false, LocalResources.RasterResources.InvalidInput);
            }

            try
            {
                if (string.IsNullOrEmpty(vm.InputImageFile))
                {
                    return ValidationResult.ValidResult;
                }

                if (vm.MinBands.Count > 0)
                {
                    // The band rule gets the same binding, so it resolves the same view model.
                    var bandValidationRule = new BandValidationRule { ViewModel = ViewModel };
                    bool enableOk = true;
                    // Entries are read dynamically, so an entry without MinBand or MaxBand throws
                    // at run time and the catch below reports its message. Empty bounds are
                    // skipped rather than failed.
                    foreach (dynamic val in vm.Bands)
                    {
                        if (!string.IsNullOrEmpty(val.MinBand.ToString())
                            && bandValidationRule.Validate(val.MinBand, cultureInfo) != ValidationResult.ValidResult)
                        {
                            enableOk = false;
                        }

                        if (!string.IsNullOrEmpty(val.MaxBand.ToString())
                            && bandValidationRule.Validate(val.MaxBand, cultureInfo) != ValidationResult.ValidResult)
                        {
                            enableOk = false;
                        }
                    }

                    vm.EnableOK = enableOk;

                    // A path passes if it is either a file or a folder.
                    return new FileInfo(vm.InputImageFile).Exists || new
                        DirectoryInfo(vm.InputImageFile).Exists ? ValidationResult.ValidResult : new ValidationResult(false, LocalResources.RasterResources.ErrorFileDoesNotExist);
                }

                // The checks below use vm.InputImageFile; value only decides whether an empty
                // entry passes early.
                if (string.IsNullOrEmpty(value.ToString()))
                {
                    return ValidationResult.ValidResult;
                }

                if (File.Exists(vm.InputImageFile) || Directory.Exists(vm.InputImageFile))
                {
                    vm.EnableOK = true;
                    return ValidationResult.ValidResult;
                }

                return new ValidationResult(false, LocalResources.RasterResources.ErrorFileDoesNotExist);
            }
            catch (Exception ex)
            {
                return new
                ValidationResult(false, ex.Message);
            }
        }
    }
}
