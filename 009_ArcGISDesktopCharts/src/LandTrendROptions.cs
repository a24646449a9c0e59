/*
 * Holds a set of tuning values for a LandTrendR run as bindable properties, each starting from the
 * default in its backing field. Every setter stores through the base class's SetProperty, so bound
 * views see each change as it happens. Nothing here reads these values or checks them against each
 * other.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
    internal class LandTrendROptions : ViewModelBase
    {
        /// <summary>
        /// Kept as plain text with no parsing or checking here. The interpolated literal has no
        /// placeholders, so the default is just "06-30".
        /// </summary>
        private string _snappingDate = $"06-30";
        private int _maximumSegments = 5;
        private int _vertexOvershootThreshold = 2;
        private int _minObservations = 6;
        private double _spikeThreshold = 0.9;
        private double _recoveryThreshold = 0.25;
        private double _bestModelProportion = 1.25;
        private double _pValueThreshold = 0.01;
        private bool _preventOneYearRecovery = true;
        private bool _recoveryHasIncreasingTrend = true;


        #region properties

        public string SnappingDate
        {
            get => _snappingDate;
            set
            {

                // SetProperty stores the value and raises a change notification that names the
                // property taken from the lambda. The setters do no range checks, so zero,
                // negative or out-of-order values are stored as given.
                SetProperty(ref _snappingDate, value, () => this.SnappingDate);
            }
        }

        public int MaxSegments
        {
            get => _maximumSegments;
            set
            {
                // The lambda names MaxSegments rather than the field's wording, so bindings and
                // listeners must use MaxSegments.
                SetProperty(ref _maximumSegments, value, () => this.MaxSegments);
            }
        }
        public int VertexOvershootThreshold
        {
            get => _vertexOvershootThreshold;
            set
            {
                SetProperty(ref _vertexOvershootThreshold, value, () => this.VertexOvershootThreshold);
            }
        }
        public double SpikeThreshold
        {
            get => _spikeThreshold;
            set
            {
                SetProperty(ref _spikeThreshold, value, () => this.SpikeThreshold);
            }
        }

        public double RecoveryThreshold
        {
            get => _recoveryThreshold;
            set
            {
                SetProperty(ref _recoveryThreshold, value, () => this.RecoveryThreshold);
            }
        }
        /// <summary>
        /// Both flags start as true. A view that shows them unchecked has to set them to false.
        /// </summary>
        public bool PreventOneYearRecovery
        {
            get => _preventOneYearRecovery;
            set
            {
                SetProperty(ref _preventOneYearRecovery, value, () => this.PreventOneYearRecovery);
            }
        }
        public bool RecoveryHasIncreasingTrend
        {
            get => _recoveryHasIncreasingTrend;
            set
            {
                SetProperty(ref _recoveryHasIncreasingTrend, value, () => this.RecoveryHasIncreasingTrend);
            }
        }

        public int MinObservations
        {
            get => _minObservations;
            set
            {
                SetProperty(ref _minObservations, value, () => this.MinObservations);
            }
        }
        public double BestModelProportion
        {
            get => _bestModelProportion;
            set
            {
                SetProperty(ref _bestModelProportion, value, () => this.BestModelProportion);
            }
        }

        public double PValueThreshold
        {
            get => _pValueThreshold;
            set
            {
                SetProperty(ref _pValueThreshold, value, () => this.PValueThreshold);
            }
        }


        #endregion
    }
}
