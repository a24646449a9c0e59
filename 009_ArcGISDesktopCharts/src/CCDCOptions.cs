using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Settings for a CCDC change detection. TemporalBands holds one entry per band of the layer,
    /// each with a flag (Value1) that marks it as a temporal mask band and the band's name (Value2);
    /// the data pages write the marked bands' positions into the series' CCDC arguments.
    /// </summary>
    internal class CCDCOptions : ViewModelBase
    {
        private int _updatingFrequency = 1;
        private double _chiSquaredThreshold = 0.99;
        private int _minObservations = 6;

        public CCDCOptions(IEnumerable<object> temporalBands)
        {
            TemporalBands = new ObservableCollection<dynamic>(temporalBands);
        }

        public ObservableCollection<dynamic> TemporalBands { get; }

        public int UpdatingFrequency
        {
            get => _updatingFrequency;
            set
            {
                SetProperty(ref _updatingFrequency, value, () => this.UpdatingFrequency);
            }
        }

        public double ChiSquaredThreshold
        {
            get => _chiSquaredThreshold;
            set
            {
                SetProperty(ref _chiSquaredThreshold, value, () => this.ChiSquaredThreshold);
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
    }
}
