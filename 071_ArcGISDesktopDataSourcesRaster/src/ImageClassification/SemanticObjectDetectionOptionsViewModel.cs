/*
 * Holds a dialog's state: two thresholds and a remove-anomalies flag, all seeded from the
 * constructor arguments. Each threshold setter also raises a change notice for EnableOK, so a
 * bound OK control re-evaluates whenever either value changes. DialogResult stays null until OnOK
 * sets it to true.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal class SemanticObjectDetectionOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Null means no choice has been recorded yet; within this class, only OnOK assigns it.
        /// </summary>
        private bool? _dialogResult = null;
        private bool _removeAnomalies;
        private string _title = string.Empty;
        /// <summary>
        /// These 0.2 defaults are always overwritten by the constructor arguments.
        /// </summary>
        private double _boxThreshold = 0.2;
        private double _textThreshold = 0.2;

        public SemanticObjectDetectionOptionsViewModel(double boxThreshold, double textThreshold, bool removeAnomalies)
        {
            Title = LocalResources.RasterResources.Options;
            BoxThreshold = boxThreshold;
            TextThreshold = textThreshold;
            RemoveAnomalies = removeAnomalies;
        }
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, () => Title); }
        }
        public bool? DialogResult
        {
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
            get { return _dialogResult; }
        }
        public double BoxThreshold
        {
            get { return _boxThreshold; }
            set
            {
                SetProperty(ref _boxThreshold, value, () => BoxThreshold);
                // EnableOK is computed and has no backing field, so its notification has to be
                // raised by hand here.
                NotifyPropertyChanged(() => EnableOK);
            }
        }
        public double TextThreshold
        {
            get { return _textThreshold; }
            set
            {
                SetProperty(ref _textThreshold, value, () => TextThreshold);
                NotifyPropertyChanged(() => EnableOK);
            }
        }

        public bool RemoveAnomalies
        {
            get { return _removeAnomalies; }
            set { SetProperty(ref _removeAnomalies, value, () => RemoveAnomalies); }
        }

        public bool EnableOK
        {
            get
            {
                // Only NaN in either threshold makes this false; any other double, including
                // negative or infinite values, enables OK.
                return !Double.IsNaN(BoxThreshold) && !Double.IsNaN(TextThreshold);
            }
        }
        public void OnOK()
        {
            this.DialogResult = true;
        }
    }
}
