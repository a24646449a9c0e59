/*
 * Backs a drop-down control that edits the active link chart's computation budget, repulsion
 * radius and ideal edge length. Opening the drop-down loads the chart's default values, decides
 * which settings the active layout algorithm allows, and copies the chart's current values into
 * the bound properties. The chart encodes modes in signs: a negative repulsion radius means auto
 * mode and a negative ideal edge length means absolute mode. The properties therefore hold
 * magnitudes plus separate mode flags, and the apply command restores the signs when it writes
 * back.
 */
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class LinkChartLayoutSettingsViewModel : CustomControl
    {
        private double _computationBudget;
        private bool _isComputationBudgetEnabled = true;
        /// <summary>
        /// Held as a magnitude; the sign written to the chart comes from
        /// _isRepulsionRadiusInAutoMode.
        /// </summary>
        private double _repulsionRadius;
        private bool _isRepulsionRadiusEnabled = true;
        private bool _isRepulsionRadiusEditingEnabled;
        private bool _isRepulsionRadiusInAutoMode;
        /// <summary>
        /// Held as a magnitude; whether the chart gets it positive or negative follows
        /// _idealEdgeLengthMode.
        /// </summary>
        private double _idealEdgeLength;
        private bool _isIdealEdgeLengthEnabled = true;
        private IdealEdgeLengthMode _idealEdgeLengthMode;
        private bool _isKeepCurrentExtentEnabled = true;
        private bool _keepCurrentExtent = true;

        /// <summary>
        /// Set by CheckControlState to whether the active algorithm allows any setting; both
        /// commands' can-execute checks read it.
        /// </summary>
        private bool _canExecute;
        /// <summary>
        /// Filled by InitializeDefaultValues and zero until a drop-down opens with an active chart;
        /// reset and the ideal-edge-length mode switch read them.
        /// </summary>
        private double _computationBudgetDefaultValue;
        private double _repulsionRadiusDefaultValue;
        private double _idealEdgeLengthMultiplicativeDefaultValue;
        private double _idealEdgeLengthAbsoluteDefaultValue;

        private RelayCommand _applyLayoutSettingsCommand;
        private RelayCommand _resetLayoutSettingsCommand;

        public LinkChartLayoutSettingsViewModel()
        {
            // The subscription re-runs CheckControlState on each layout change, so the enabled
            // flags follow the chart's current algorithm.
            KnowledgeLinkChartLayoutChangedEvent.Subscribe(OnLayoutChanged);
        }

        public double ComputationBudget
        {
            get { return _computationBudget; }
            set
            {
                _computationBudget = value;
                NotifyPropertyChanged(() => ComputationBudget);
            }
        }
        public bool IsComputationBudgetEnabled
        {
            get { return _isComputationBudgetEnabled; }
            set
            {
                _isComputationBudgetEnabled = value;
                NotifyPropertyChanged(() => IsComputationBudgetEnabled);
            }
        }
        public double RepulsionRadius
        {
            get { return _repulsionRadius; }
            set
            {
                _repulsionRadius = value;
                NotifyPropertyChanged(() => RepulsionRadius);
            }
        }
        public bool IsRepulsionRadiusEnabled
        {
            get { return _isRepulsionRadiusEnabled; }
            set
            {
                _isRepulsionRadiusEnabled = value;
                NotifyPropertyChanged(() => IsRepulsionRadiusEnabled);
            }
        }
        public bool IsRepulsionRadiusEditingEnabled
        {
            get { return _isRepulsionRadiusEditingEnabled; }
            set
            {
                _isRepulsionRadiusEditingEnabled = value;
                NotifyPropertyChanged(() => IsRepulsionRadiusEditingEnabled);
            }
        }
        public bool IsRepulsionRadiusInAutoMode
        {
            get { return _isRepulsionRadiusInAutoMode; }
            set
            {
                // A real mode switch replaces the radius with 1, so a value shown in one mode does
                // not carry into the other; setting the same mode keeps the radius.
                if (_isRepulsionRadiusInAutoMode != value)
                {
                    RepulsionRadius = 1;
                }
                _isRepulsionRadiusInAutoMode = value;
                NotifyPropertyChanged(() => IsRepulsionRadiusInAutoMode);

                // Passing true keeps the mode just chosen instead of re-reading it from the
                // chart's sign, and it refreshes IsRepulsionRadiusEditingEnabled.
                CheckControlState(true);
            }
        }
        public double IdealEdgeLength
        {
            get { return _idealEdgeLength; }
            set
            {
                _idealEdgeLength = value;
                NotifyPropertyChanged(() => IdealEdgeLength);
            }
        }
        public bool IsIdealEdgeLengthEnabled
        {
            get { return _isIdealEdgeLengthEnabled; }
            set
            {
                _isIdealEdgeLengthEnabled = value;
                NotifyPropertyChanged(() => IsIdealEdgeLengthEnabled);
            }
        }
        public IdealEdgeLengthMode IdealEdgeLengthMode
        {
            get { return _idealEdgeLengthMode; }
            set
            {
                // A real mode change loads that mode's default into IdealEdgeLength. The absolute
                // default is negated here and apply negates the shown value again, so the chart
                // gets the default back unchanged: a default of -50 shows as 50 and is written as
                // -50.
                if (_idealEdgeLengthMode != value)
                {
                    switch (value)
                    {
                        case IdealEdgeLengthMode.Multiplicative:
                            IdealEdgeLength = _idealEdgeLengthMultiplicativeDefaultValue;
                            break;
                        case IdealEdgeLengthMode.Absolute:
                            IdealEdgeLength = _idealEdgeLengthAbsoluteDefaultValue * -1;
                            break;
                    }
                }

                _idealEdgeLengthMode = value;
                NotifyPropertyChanged(() => IdealEdgeLengthMode);
            }
        }
        public bool IsKeepCurrentExtentEnabled
        {
            get { return _isKeepCurrentExtentEnabled; }
            set
            {
                _isKeepCurrentExtentEnabled = value;
                NotifyPropertyChanged(() => IsKeepCurrentExtentEnabled);
            }
        }
        public bool KeepCurrentExtent
        {
            get { return _keepCurrentExtent; }
            set
            {
                _keepCurrentExtent = value;
                NotifyPropertyChanged(() => KeepCurrentExtent);
            }
        }

        public bool CanExecute
        {
            get { return _canExecute; }
            set
            {
                _canExecute = value;
                NotifyPropertyChanged(() => CanExecute);
            }
        }

        public ICommand ApplyLayoutSettingsCommand
        {
            get
            {
                // Created once on first access. Writes the shown values back with their sign rules
                // restored: auto mode writes -1 as the radius, and absolute mode writes the
                // negated edge length. It then reapplies the layout, keeping the current extent
                // only when that option is both enabled and checked.
                _applyLayoutSettingsCommand ??= new RelayCommand(() =>
                {
                    var linkChart = ActiveLinkChart;
                    if (linkChart != null)
                    {
                        linkChart.ForceDirectedLayoutBudgetTheoreticalSeconds = _computationBudget;
                        linkChart.OrganicLayoutRepulsionRadius = _isRepulsionRadiusInAutoMode ? -1 : _repulsionRadius;
                        linkChart.ForceDirectedLayoutIdealEdgeLength = _idealEdgeLengthMode == IdealEdgeLengthMode.Multiplicative ? _idealEdgeLength : _idealEdgeLength * -1;

                        KnowledgeGraphModule.ReapplyLayoutToLinkChartMap(_isKeepCurrentExtentEnabled && _keepCurrentExtent);
                    }

                }, () =>
                {
                    // Both commands are available only while CheckControlState has found a setting
                    // the algorithm allows.
                    return _canExecute;
                }, true, true);
                return _applyLayoutSettingsCommand;
            }
        }
        public ICommand ResetLayoutSettingsCommand
        {
            get
            {
                _resetLayoutSettingsCommand ??= new RelayCommand(() =>
                {
                    // Reset changes only the bound properties; nothing reaches the chart until
                    // apply runs.
                    ResetLayoutSettingsToDefaultValues();
                }, () =>
                {
                    return _canExecute;
                }, true, true);
                return _resetLayoutSettingsCommand;
            }
        }

        /// <summary>
        /// Order matters here. Defaults must be loaded before a mode switch or reset can use them,
        /// and CheckControlState(false) reads the modes from the chart's signs before
        /// RetrieveLinkChartData copies the magnitudes.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            InitializeDefaultValues();
            CheckControlState(false);
            RetrieveLinkChartData();
        }

        private void OnLayoutChanged(KnowledgeLinkChartLayoutChangedEventArgs obj)
        {
            // False re-reads the modes from the chart, so a mode chosen but not yet applied is
            // replaced by the chart's.
            CheckControlState(false);
        }

        private void InitializeDefaultValues()
        {
            var linkChart = ActiveLinkChart;
            if (linkChart != null)
            {
                _computationBudgetDefaultValue = linkChart.GetOrganicLayoutSettingDefaultValue(OrganicLayoutSettingDefaultValueType.ComputationBudget);
                _repulsionRadiusDefaultValue = linkChart.GetOrganicLayoutSettingDefaultValue(OrganicLayoutSettingDefaultValueType.RepulsionRadius);
                _idealEdgeLengthMultiplicativeDefaultValue = linkChart.GetOrganicLayoutSettingDefaultValue(OrganicLayoutSettingDefaultValueType.IdealEdgeLengthMultiplicative);
                _idealEdgeLengthAbsoluteDefaultValue = linkChart.GetOrganicLayoutSettingDefaultValue(OrganicLayoutSettingDefaultValueType.IdealEdgeLengthAbsolute);
            }
        }

        private void ResetLayoutSettingsToDefaultValues()
        {
            ComputationBudget = _computationBudgetDefaultValue;
            // The backing fields are set directly, which skips the setters' side effects: the
            // auto-mode setter would reset the radius to 1, and the mode setter would load a
            // default. Auto mode follows the default's sign, and the shown radius is its
            // magnitude, so a default of -15 gives auto mode showing 15.
            _isRepulsionRadiusInAutoMode = _repulsionRadiusDefaultValue < 0;
            NotifyPropertyChanged(() => IsRepulsionRadiusInAutoMode);
            RepulsionRadius = _repulsionRadiusDefaultValue >= 0 ? _repulsionRadiusDefaultValue : _repulsionRadiusDefaultValue * -1;
            _idealEdgeLengthMode = IdealEdgeLengthMode.Multiplicative;
            NotifyPropertyChanged(() => IdealEdgeLengthMode);
            IdealEdgeLength = _idealEdgeLengthMultiplicativeDefaultValue;
            // Keep current extent ends up checked only when the option is available.
            KeepCurrentExtent = _isKeepCurrentExtentEnabled;
            // True keeps the modes set above instead of re-reading them from the chart.
            CheckControlState(true);
        }

        private void RetrieveLinkChartData()
        {
            var linkChart = ActiveLinkChart;
            if (linkChart != null)
            {
                ComputationBudget = linkChart.ForceDirectedLayoutBudgetTheoreticalSeconds;
                // Only magnitudes are copied here; the modes were already taken from the signs by
                // CheckControlState.
                RepulsionRadius = linkChart.OrganicLayoutRepulsionRadius >= 0 ? linkChart.OrganicLayoutRepulsionRadius : linkChart.OrganicLayoutRepulsionRadius * -1;
                IdealEdgeLength = linkChart.ForceDirectedLayoutIdealEdgeLength >= 0 ? linkChart.ForceDirectedLayoutIdealEdgeLength : linkChart.ForceDirectedLayoutIdealEdgeLength * -1;
            }
        }

        /// <summary>
        /// hasUserChangedMode is true when the user toggled auto mode or reset the settings. In that case the modes
        /// are kept rather than read from the chart's signs.
        /// </summary>
        private void CheckControlState(bool hasUserChangedMode)
        {
            var linkChart = ActiveLinkChart;
            if (linkChart != null)
            {
                // Budget and repulsion radius apply to the four organic algorithms and the two
                // hierarchical ones, while ideal edge length applies only to Organic_Standard.
                IsComputationBudgetEnabled = linkChart.ActiveLayoutAlgorithm is KnowledgeLinkChartLayoutAlgorithm.Organic_Standard or KnowledgeLinkChartLayoutAlgorithm.Organic_LeafCircle or KnowledgeLinkChartLayoutAlgorithm.Organic_Fusiform or KnowledgeLinkChartLayoutAlgorithm.Organic_Community or KnowledgeLinkChartLayoutAlgorithm.Hierarchical_TopToBottom or KnowledgeLinkChartLayoutAlgorithm.Hierarchical_BottomToTop;
                IsRepulsionRadiusEnabled = linkChart.ActiveLayoutAlgorithm is KnowledgeLinkChartLayoutAlgorithm.Organic_Standard or KnowledgeLinkChartLayoutAlgorithm.Organic_LeafCircle or KnowledgeLinkChartLayoutAlgorithm.Organic_Fusiform or KnowledgeLinkChartLayoutAlgorithm.Organic_Community or KnowledgeLinkChartLayoutAlgorithm.Hierarchical_TopToBottom or KnowledgeLinkChartLayoutAlgorithm.Hierarchical_BottomToTop;
                IsIdealEdgeLengthEnabled = linkChart.ActiveLayoutAlgorithm == KnowledgeLinkChartLayoutAlgorithm.Organic_Standard;
                // Reads the backing fields assigned just above, so it must come after them.
                CanExecute = _isComputationBudgetEnabled || _isRepulsionRadiusEnabled || _isIdealEdgeLengthEnabled;
                // Needs Organic_Standard and a command that can run; when the option is
                // unavailable it is also unchecked.
                IsKeepCurrentExtentEnabled = linkChart.ActiveLayoutAlgorithm == KnowledgeLinkChartLayoutAlgorithm.Organic_Standard && _canExecute;
                if (!_isKeepCurrentExtentEnabled)
                {
                    KeepCurrentExtent = false;
                }

                // Auto mode means a negative radius and absolute mode a negative edge length; zero
                // counts as not auto and as multiplicative.
                if (!hasUserChangedMode)
                {
                    _isRepulsionRadiusInAutoMode = linkChart.OrganicLayoutRepulsionRadius < 0;
                    NotifyPropertyChanged(() => IsRepulsionRadiusInAutoMode);
                    _idealEdgeLengthMode = linkChart.ForceDirectedLayoutIdealEdgeLength >= 0 ? IdealEdgeLengthMode.Multiplicative : IdealEdgeLengthMode.Absolute;
                    NotifyPropertyChanged(() => IdealEdgeLengthMode);
                }
                // Computed last because the auto-mode flag may just have been re-read; the radius
                // box is editable only outside auto mode and when the algorithm uses the radius.
                IsRepulsionRadiusEditingEnabled = !_isRepulsionRadiusInAutoMode && _isRepulsionRadiusEnabled;
            }
        }

        /// <summary>
        /// Looked up from the active knowledge graph layer on every access; each caller here skips
        /// its work when this is null.
        /// </summary>
        private static LinkChart ActiveLinkChart
        {
            get
            {
                return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
            }
        }
    }
}
