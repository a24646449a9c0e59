/*
 * Edits the organic layout options of the current link chart's active layout: computation budget,
 * repulsion radius and its auto mode, ideal edge length and its mode, and keeping the current
 * extent. The constructor loads the layout's stored values while IsInitializing is set. After
 * that, each value setter calls TryAutoApply, and ApplySettings writes the values back and
 * reapplies the layout. CheckState derives which options are enabled from the layout algorithm,
 * and ResetSettings reloads either CIM defaults or the layout's stored values.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class OrganicLayoutSettings : LayoutSettings
    {
        private bool _isGeographicLayout;
        private double _computationBudget;
        private bool _isComputationBudgetEnabled = true;
        private double _repulsionRadius;
        private bool _isRepulsionRadiusEnabled = true;
        private bool _isRepulsionRadiusEditingEnabled;
        private bool _isRepulsionRadiusInAutoMode;
        private double _idealEdgeLength;
        private bool _isIdealEdgeLengthEnabled = true;
        private IdealEdgeLengthMode _idealEdgeLengthMode;

        public OrganicLayoutSettings(LinkChart linkChart, bool isGeographicLayout) : base(linkChart)
        {
            IsInitializing = true;
            _isGeographicLayout = isGeographicLayout;
            ShowKeepCurrentExtent = _isGeographicLayout;
            // CheckState runs before any values are loaded and reads CurrentLinkChart.ActiveLayout
            // without a null check, so the base class must already hold a link chart. The false
            // argument makes it read the stored auto mode for the repulsion radius.
            CheckState(false);
            ResetToFormerValues();
            IsInitializing = false;
        }

        public double ComputationBudget
        {
            get { return _computationBudget; }
            set
            {
                _computationBudget = value;
                NotifyPropertyChanged("ComputationBudget");
                TryAutoApply();
            }
        }

        public bool IsComputationBudgetEnabled
        {
            get { return _isComputationBudgetEnabled; }
            set
            {
                _isComputationBudgetEnabled = value;
                NotifyPropertyChanged("IsComputationBudgetEnabled");
            }
        }

        public double RepulsionRadius
        {
            get { return _repulsionRadius; }
            set
            {
                _repulsionRadius = value;
                NotifyPropertyChanged("RepulsionRadius");
                TryAutoApply();
            }
        }

        public bool IsRepulsionRadiusEnabled
        {
            get { return _isRepulsionRadiusEnabled; }
            set
            {
                _isRepulsionRadiusEnabled = value;
                NotifyPropertyChanged("IsRepulsionRadiusEnabled");
            }
        }

        public bool IsRepulsionRadiusEditingEnabled
        {
            get { return _isRepulsionRadiusEditingEnabled; }
            set
            {
                _isRepulsionRadiusEditingEnabled = value;
                NotifyPropertyChanged("IsRepulsionRadiusEditingEnabled");
            }
        }

        public bool IsRepulsionRadiusInAutoMode
        {
            get { return _isRepulsionRadiusInAutoMode; }
            set
            {
                // On a real change, the radius multiplier is reset to 1 before the new mode is
                // stored, so toggling auto mode with a radius of 2.5 leaves 1. That assignment
                // goes through the property, so TryAutoApply runs once there under the old mode
                // and again at the end.
                if (_isRepulsionRadiusInAutoMode != value)
                {
                    RepulsionRadius = 1d;
                }
                _isRepulsionRadiusInAutoMode = value;
                NotifyPropertyChanged("IsRepulsionRadiusInAutoMode");
                // Passes true so CheckState keeps the mode just set rather than reloading it from
                // the layout, while recomputing whether the radius is editable.
                CheckState(true);
                TryAutoApply();
            }
        }

        public double IdealEdgeLength
        {
            get { return _idealEdgeLength; }
            set
            {
                _idealEdgeLength = value;
                NotifyPropertyChanged("IdealEdgeLength");
                TryAutoApply();
            }
        }

        public bool IsIdealEdgeLengthEnabled
        {
            get { return _isIdealEdgeLengthEnabled; }
            set
            {
                _isIdealEdgeLengthEnabled = value;
                NotifyPropertyChanged("IsIdealEdgeLengthEnabled");
            }
        }

        public IdealEdgeLengthMode IdealEdgeLengthMode
        {
            get { return _idealEdgeLengthMode; }
            set
            {
                // On a real change, the length is loaded from the value stored for the new mode,
                // so each mode keeps its own length. For example, switching from Absolute to
                // Multiplicative shows MultiplicativeIdealEdgeLength. Without a link chart, a new
                // default settings object supplies the value. A mode not listed in the switch
                // leaves the length unchanged.
                if (_idealEdgeLengthMode != value)
                {
                    var settings = CurrentLinkChart?.ActiveLayout.OrganicLayoutSettings ??
                                   new ArcGIS.Core.CIM.CIMKnowledgeLinkChartOrganicLayoutSettings();

                    switch (value)
                    {
                        case IdealEdgeLengthMode.Multiplicative:
                            // Written to the field rather than the IdealEdgeLength property, so
                            // only the single TryAutoApply at the end runs; the notification below
                            // refreshes the shown length.
                            _idealEdgeLength = settings.MultiplicativeIdealEdgeLength;
                            break;
                        case IdealEdgeLengthMode.Absolute:
                            _idealEdgeLength = settings.AbsoluteIdealEdgeLength;
                            break;
                    }
                    NotifyPropertyChanged("IdealEdgeLength");
                }
                _idealEdgeLengthMode = value;
                NotifyPropertyChanged("IdealEdgeLengthMode");
                TryAutoApply();
            }
        }

        private void CheckState(bool hasUserChangedMode)
        {
            // Budget and repulsion radius are enabled for five organic algorithms, while ideal
            // edge length and keep current extent are enabled only for GeographicOrganicStandard.
            // Example: OrganicStandard with auto radius on enables the budget and radius, makes
            // the radius read-only, disables ideal edge length and forces KeepCurrentExtent to
            // false.
            var layoutAlg = CurrentLinkChart.ActiveLayout.Algorithm;
            IsComputationBudgetEnabled = layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.GeographicOrganicStandard ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicLeafCircle ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicStandard ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicCommunity ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicFusiform;
            IsRepulsionRadiusEnabled = layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.GeographicOrganicStandard ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicLeafCircle ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicStandard ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicCommunity ||
                                         layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.OrganicFusiform;
            IsIdealEdgeLengthEnabled = layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.GeographicOrganicStandard;
            IsKeepCurrentExtentEnabled = layoutAlg == ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm.GeographicOrganicStandard;
            if (!IsKeepCurrentExtentEnabled) { KeepCurrentExtent = false; }
            // Only the constructor passes false, which reloads the auto mode from the layout.
            // Every other caller passes true and keeps the in-memory mode, so a mode just loaded
            // from defaults is not overwritten.
            if (!hasUserChangedMode)
            {
                // Assigned through the field so the property setter's reset of the radius to 1
                // does not run.
                _isRepulsionRadiusInAutoMode = CurrentLinkChart.ActiveLayout.OrganicLayoutSettings.AutoComputeRepulsionRadius;
                NotifyPropertyChanged("IsRepulsionRadiusInAutoMode");
            }
            IsRepulsionRadiusEditingEnabled = !_isRepulsionRadiusInAutoMode && _isRepulsionRadiusEnabled;
        }

        public override void ResetSettings(bool useDefaults)
        {
            if (useDefaults)
            {
                ResetToDefaultValues();
            }
            else
            {
                ResetToFormerValues();
            }
        }

        public override void ApplySettings()
        {
            // Does nothing without a link chart or while a layout run is in progress.
            if (CurrentLinkChart != null && !IsLayoutProcessInProgress)
            {
                // Values are assigned onto the settings object read from the active layout. Only
                // the length for the current mode is written, so the stored length of the other
                // mode stays as it was.
                var settings = CurrentLinkChart.ActiveLayout.OrganicLayoutSettings;
                settings.ComputationTimeBudget = _computationBudget;
                settings.RepulsionRadiusMultiplier = _repulsionRadius;
                settings.AutoComputeRepulsionRadius = _isRepulsionRadiusInAutoMode;
                switch (_idealEdgeLengthMode)
                {
                    case IdealEdgeLengthMode.Absolute:
                        settings.IdealEdgeLengthType = ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.AbsoluteValue;
                        settings.AbsoluteIdealEdgeLength = _idealEdgeLength;
                        break;
                    case IdealEdgeLengthMode.Multiplicative:
                        settings.IdealEdgeLengthType = ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.Multiplier;
                        settings.MultiplicativeIdealEdgeLength = _idealEdgeLength;
                        break;
                }

                // The extent flag is written to the layout only when the option is enabled, and
                // the reapply preserves the extent only when the option is both enabled and
                // chosen.
                if (IsKeepCurrentExtentEnabled)
                {
                    CurrentLinkChart.ActiveLayout.PreserveExtent = KeepCurrentExtent;
                }
                ReapplyLayoutToLinkChartMap(IsKeepCurrentExtentEnabled && KeepCurrentExtent);
            }
        }

        private void ResetToDefaultValues()
        {
            var defaultSettings = new ArcGIS.Core.CIM.CIMKnowledgeLinkChartOrganicLayoutSettings();
            // Turned off before the defaults are loaded, so the TryAutoApply calls made by the
            // property setters in ApplySettingValues run with auto-apply off.
            AutoApplySettings = false;
            ApplySettingValues(defaultSettings);
            // The default for keeping the extent is taken from a freshly created layout object.
            KeepCurrentExtent = new ArcGIS.Core.CIM.CIMKnowledgeLinkChartLayout().PreserveExtent;
            CheckState(true);
        }

        private void ResetToFormerValues()
        {
            if (CurrentLinkChart != null)
            {
                var settings = CurrentLinkChart.ActiveLayout.OrganicLayoutSettings;
                ApplySettingValues(settings);
                KeepCurrentExtent = CurrentLinkChart.ActiveLayout.PreserveExtent;
                // Restored only after the values are loaded, so the setters' TryAutoApply calls
                // run under whatever auto-apply state was in effect before.
                AutoApplySettings = CurrentLinkChart.ActiveLayout.AutoApply;
                CheckState(true);
            }
        }

        private void ApplySettingValues(ArcGIS.Core.CIM.CIMKnowledgeLinkChartOrganicLayoutSettings settings)
        {
            ComputationBudget = settings.ComputationTimeBudget;
            // Set through the field so the property's reset of the radius to 1 and its CheckState
            // call do not run. The radius is assigned afterwards, so the stored multiplier is what
            // remains.
            _isRepulsionRadiusInAutoMode = settings.AutoComputeRepulsionRadius;
            NotifyPropertyChanged("IsRepulsionRadiusInAutoMode");
            RepulsionRadius = settings.RepulsionRadiusMultiplier;
            switch (settings.IdealEdgeLengthType)
            {
                case ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.AbsoluteValue:
                    // The mode is also set through the field, because the IdealEdgeLengthMode
                    // setter would load the length from the link chart's layout rather than from
                    // the passed settings, which matters when the passed settings are defaults.
                    _idealEdgeLengthMode = IdealEdgeLengthMode.Absolute;
                    break;
                case ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.Multiplier:
                    _idealEdgeLengthMode = IdealEdgeLengthMode.Multiplicative;
                    break;
            }
            NotifyPropertyChanged("IdealEdgeLengthMode");
            // A length type not listed here leaves both the mode and the length as they were.
            switch (settings.IdealEdgeLengthType)
            {
                case ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.AbsoluteValue:
                    IdealEdgeLength = settings.AbsoluteIdealEdgeLength;
                    break;
                case ArcGIS.Core.CIM.LinkChartLayoutIdealEdgeLengthType.Multiplier:
                    IdealEdgeLength = settings.MultiplicativeIdealEdgeLength;
                    break;
            }
        }
    }
}
