/*
 * Holds the state for a dialog that edits XY and Z accuracy values, each starting at -1. The
 * caller passes ReservedAccuracyValues as value-to-label pairs. ApplyToAll picks between the
 * Selected and All labels in ApplyToOptions. Every setter goes through SetProperty, so bound
 * controls see changes. OnOK and OnCancel only set DialogResult, which a view can bind to.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using LocalizableResources = ArcGIS.Desktop.DataSourcesRaster.LocalResources.OrthoMappingResources;
using RasterLocalizableResources = ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal class GCPAccuracyViewModel : ViewModelBase
    {
        private bool _applyToAll = false;
        private bool? _dialogResult = null;
        /// <summary>
        /// Both accuracies stay at -1 until the view or the caller sets them.
        /// </summary>
        private double _xyAccuracy = -1;
        private double _zAccuracy = -1;

        public string OkButtonTitle { get; private set; } = LocalizableResources.OK;

        public GCPAccuracyViewModel(IReadOnlyDictionary<double, string> reservedAccuracyValues) {
            ReservedAccuracyValues = reservedAccuracyValues;
            // Keys are the possible ApplyToAll values: false shows the Selected label and true
            // shows All, so a control bound here can write the chosen key back to ApplyToAll.
            ApplyToOptions = new Dictionary<bool, string> { { false, RasterLocalizableResources.Selected }, { true, RasterLocalizableResources.All } };
        }

        public IReadOnlyDictionary<bool, string> ApplyToOptions { get; private set; }

        public IReadOnlyDictionary<double, string> ReservedAccuracyValues { get; private set; }

        public double XyAccuracy {
            get { return _xyAccuracy; }
            set { SetProperty(ref _xyAccuracy, value, () => XyAccuracy); }
        }

        public double ZAccuracy {
            get { return _zAccuracy; }
            set { SetProperty(ref _zAccuracy, value, () => ZAccuracy); }
        }

        public bool ApplyToAll {
            get { return _applyToAll; }
            set { SetProperty(ref _applyToAll, value, () => ApplyToAll); }
        }

        public bool? DialogResult {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        /// <summary>
        /// Fixed at true, so the OK button is never disabled by what the user enters.
        /// </summary>
        public bool EnableOK { get { return true; } }

        public void OnOK() {
            DialogResult = true;
            DataSourcesRasterUtils.FlushFocusedElement(null, true);
        }

        public void OnCancel() {
            DialogResult = false;
        }
    }
}
