/*
 * Holds the display state for one territory value cell in a data-table row. That state covers the
 * raw value and its formatted text, the capacity, balancing and ideal lines for a bar chart,
 * violation flags and messages, and forecasts of the value after assigning or unassigning. Most
 * members are bindable properties that raise a change notification through SetProperty only when
 * the value changes. The forecast getters call Row.UpdateDataTableSourceForecast on every read,
 * and the formatted forecast strings are read and written under Row.InvalidateLock.
 * InvalidateForecast, ResetForecastData and NotifyPropertyChangedValueInlineCommands push
 * refreshed state to bindings.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal class TerritoryValue : PropertyChangedBase
    {
        
        #region Private/Public Fields 

        private object _value;
        /// <summary>
        /// The violation texts start as empty strings rather than null, so bound text shows nothing
        /// before the first assignment.
        /// </summary>
        private string _formattedViolation = "";
        private string _formattedAssignViolation = "";
        private string _formattedUnAssignViolation = "";
        private double _minCapacityLine;
        private bool _MinCapacityLineVisible;
        private double _balancingLine;
        private bool _BalancingLineVisible;
        private bool _IdealLineVisible;
        private double _maxCapacityLine;
        private bool _MaxCapacityLineVisible;
        private bool _hasViolations;
        private bool _hasAssignViolations;
        private bool _hasUnAssignViolations;
        private bool _hasBalance;
        private bool _hasIdeal;
        private bool _hasMin;
        private bool _hasMax;
        private bool _hasConstraints;
        private double _barChartWidth;
        private double _barChartAssignFcstWidth;
        /// <summary>
        /// Both forecast numbers start as NaN, which is the same state ResetForecastData restores.
        /// </summary>
        private double _forecastAssignValue = Double.NaN;
        private double _barChartAssignFcstLeftPos;
        private bool _BarChartAssignFcstVisible;
        private double _barChartUnAssignFcstWidth;
        private double _forecastUnassignValue = Double.NaN;
        private double _barChartUnAssignFcstLeftPos;
        private bool _barChartUnAssignFcstVisible;
        private bool _showChart;
        private string _formattedValue;
        private string _formattedForecastAssign;
        private string _formattedForecastUnAssign;
        private bool _showAssignBtn;
        private bool _showUnassignFromTerritoryBtn;

        #endregion

        /// <summary>
        /// The row must not be null: the forecasts, the button visibility and both commands all
        /// read through it.
        /// </summary>
        public TerritoryValue(DataTableSourceRow row)
        {
            Row = row;
        }

        /// <summary>
        /// ShowAssignButton and ShowUnassignFromTerritoryButton combine their stored flags with row
        /// selection and command state, which can change without touching this object. Raising both
        /// names here makes bindings evaluate them again.
        /// </summary>
        public void NotifyPropertyChangedValueInlineCommands()
        {
            NotifyPropertyChanged("ShowAssignButton");
            NotifyPropertyChanged("ShowUnassignFromTerritoryButton");
        }

        /// <summary>
        /// Writes the placeholder straight into the backing fields and always notifies, skipping
        /// the setters' equality check and lock. Both forecast texts therefore switch to the
        /// placeholder and are announced even when they already held it.
        /// </summary>
        public void InvalidateForecast()
        {
            // ensure that the UI shows the "Calculating..." text immediately after invalidating forecast
            string calculatingPlaceholder = ModifyTerritoriesViewRes.CalculatingPlaceholder;
            _formattedForecastAssign = calculatingPlaceholder;
            _formattedForecastUnAssign = calculatingPlaceholder;
            NotifyPropertyChanged("FormattedForecastAssign");
            NotifyPropertyChanged("FormattedForecastUnAssign");
        }

        #region Interface

        public DataTableSourceRow Row { get; set; }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(ref _value, value);
            }
        }

        /// <summary>
        /// Holds the value for the min-capacity line. Its visibility lives in
        /// MinCapacityLineVisible, so a value can be kept while the line is hidden; the balancing
        /// and max lines follow the same pairing.
        /// </summary>
        public double MinCapacityLine
        {
            get
            {
                return _minCapacityLine;
            }
            set
            {
                SetProperty(ref _minCapacityLine, value);
            }
        }

        public bool MinCapacityLineVisible
        {
            get
            {
                return _MinCapacityLineVisible;
            }
            set
            {
                SetProperty(ref _MinCapacityLineVisible, value);
            }
        }

        public double BalancingLine
        {
            get
            {
                return _balancingLine;
            }
            set
            {
                SetProperty(ref _balancingLine, value);
            }
        }

        public bool BalancingLineVisible
        {
            get
            {
                return _BalancingLineVisible;
            }
            set
            {
                SetProperty(ref _BalancingLineVisible, value);
            }
        }

        /// <summary>
        /// Plain auto-property: assigning it raises no change notification, unlike the line
        /// properties around it.
        /// </summary>
        public string FormattedBalancedValue { get; set; }

        public bool IdealLineVisible
        {
            get
            {
                return _IdealLineVisible;
            }
            set
            {
                SetProperty(ref _IdealLineVisible, value);
            }
        }

        public double MaxCapacityLine
        {
            get
            {
                return _maxCapacityLine;
            }
            set
            {
                SetProperty(ref _maxCapacityLine, value);
            }
        }

        public bool MaxCapacityLineVisible
        {
            get
            {
                return _MaxCapacityLineVisible;
            }
            set
            {
                SetProperty(ref _MaxCapacityLineVisible, value);
            }
        }

        /// <summary>
        /// Like FormattedBalancedValue, these constraint texts and the violation flags below are
        /// auto-properties that raise no change notification when assigned.
        /// </summary>
        public string FormattedMinConstraintValue { get; set; }
        public string FormattedMaxConstraintValue { get; set; }

        public bool IsMinViolated { get; set; }

        public bool IsMaxViolated { get; set; }

        public bool IsAssignMinViolated { get; set; }

        public bool IsAssignMaxViolated { get; set; }

        public bool IsUnAssignMinViolated { get; set; }

        public bool IsUnAssignMaxViolated { get; set; }

        public string FormattedViolation
        {
            get
            {
                return _formattedViolation;
            }
            set
            {
                SetProperty(ref _formattedViolation, value);
            }
        }

        public string FormattedAssignViolation
        {
            get
            {
                return _formattedAssignViolation;
            }
            set
            {
                SetProperty(ref _formattedAssignViolation, value);
            }
        }

        public string FormattedUnAssignViolation
        {
            get
            {
                return _formattedUnAssignViolation;
            }
            set
            {
                SetProperty(ref _formattedUnAssignViolation, value);
            }
        }

        public bool HasViolations
        {
            get
            {
                return _hasViolations;
            }
            set
            {
                SetProperty(ref _hasViolations, value);
            }
        }

        public bool HasAssignViolations
        {
            get
            {
                return _hasAssignViolations;
            }
            set
            {
                SetProperty(ref _hasAssignViolations, value);
            }
        }

        public bool HasUnAssignViolations
        {
            get
            {
                return _hasUnAssignViolations;
            }
            set
            {
                SetProperty(ref _hasUnAssignViolations, value);
            }
        }

        public bool HasBalance
        {
            get
            {
                return _hasBalance;
            }
            set
            {
                SetProperty(ref _hasBalance, value);
            }
        }

        public bool HasIdeal
        {
            get
            {
                return _hasIdeal;
            }
            set
            {
                SetProperty(ref _hasIdeal, value);
            }
        }

        /// <summary>
        /// Worked out on every read from HasBalance and HasIdeal, and true when either target
        /// applies.
        /// </summary>
        public bool HasTarget => HasBalance || HasIdeal;

        public bool HasMin
        {
            get
            {
                return _hasMin;
            }
            set
            {
                SetProperty(ref _hasMin, value);
            }
        }

        public bool HasMax
        {
            get
            {
                return _hasMax;
            }
            set
            {
                SetProperty(ref _hasMax, value);
            }
        }

        public bool HasConstraints
        {
            get
            {
                return _hasConstraints;
            }
            set
            {
                SetProperty(ref _hasConstraints, value);
            }
        }

        /// <summary>
        /// The bar geometry values are stored exactly as assigned and notify only on change; this
        /// class does no scaling or clamping.
        /// </summary>
        public double BarChartWidth
        {
            get
            {
                return _barChartWidth;
            }
            set
            {
                SetProperty(ref _barChartWidth, value);
            }
        }

        public double BarChartAssignFcstWidth
        {
            get
            {
                return _barChartAssignFcstWidth;
            }
            set
            {
                SetProperty(ref _barChartAssignFcstWidth, value);
            }
        }

        public double BarChartAssignFcstLeftPos
        {
            get
            {
                return _barChartAssignFcstLeftPos;
            }
            set
            {
                SetProperty(ref _barChartAssignFcstLeftPos, value);
            }
        }

        public bool BarChartAssignFcstVisible
        {
            get
            {
                return _BarChartAssignFcstVisible;
            }
            set
            {
                SetProperty(ref _BarChartAssignFcstVisible, value);
            }
        }

        public double BarChartUnAssignFcstWidth
        {
            get
            {
                return _barChartUnAssignFcstWidth;
            }
            set
            {
                SetProperty(ref _barChartUnAssignFcstWidth, value);
            }
        }

        public double BarChartUnAssignFcstLeftPos
        {
            get
            {
                return _barChartUnAssignFcstLeftPos;
            }
            set
            {
                SetProperty(ref _barChartUnAssignFcstLeftPos, value);
            }
        }

        public bool BarChartUnAssignFcstVisible
        {
            get
            {
                return _barChartUnAssignFcstVisible;
            }
            set
            {
                SetProperty(ref _barChartUnAssignFcstVisible, value);
            }
        }

        public bool ShowChart
        {
            get
            {
                return _showChart;
            }
            set
            {
                SetProperty(ref _showChart, value);
            }
        }

        /// <summary>
        /// The forecast numbers go back to NaN without any notification. The formatted texts are
        /// cleared through their locked setters and notify only if they were not already empty.
        /// </summary>
        public void ResetForecastData()
        {
            ForecastAssign = double.NaN;
            ForecastUnAssign = double.NaN;
            FormattedForecastAssign = "";
            FormattedForecastUnAssign = "";
        }

        public string FormattedValue
        {
            get
            {
                return _formattedValue;
            }
            set
            {
                SetProperty(ref _formattedValue, value);
            }
        }

        /// <summary>
        /// Every read asks the row to refresh its forecasts first, so reading this can start
        /// forecast work. The setter stores the number without notification.
        /// </summary>
        public double ForecastAssign
        {
            get
            {
                Row.UpdateDataTableSourceForecast();
                return _forecastAssignValue;
            }
            set
            {
                _forecastAssignValue = value;
            }
        }

        public string FormattedForecastAssign
        {
            get
            {
                // The same Row.InvalidateLock guards the setter, so a read and a write on
                // different threads cannot interleave. Because lock is reentrant, a write made on
                // the reading thread while the lock is held does not block.
                lock (Row.InvalidateLock)
                {
                    Row.UpdateDataTableSourceForecast();
                    return _formattedForecastAssign;
                }
            }
            set
            {
                lock (Row.InvalidateLock)
                {
                    SetProperty(ref _formattedForecastAssign, value);
                }
            }
        }

        /// <summary>
        /// Same pattern as FormattedForecastAssign, applied to the unassign forecast.
        /// </summary>
        public string FormattedForecastUnAssign
        {
            get
            {
                lock (Row.InvalidateLock)
                {
                    Row.UpdateDataTableSourceForecast();
                    return _formattedForecastUnAssign;
                }
            }
            set
            {
                lock (Row.InvalidateLock)
                {
                    SetProperty(ref _formattedForecastUnAssign, value);
                }
            }
        }


        /// <summary>
        /// Unlike the formatted forecasts, the numeric forecasts refresh without taking
        /// Row.InvalidateLock.
        /// </summary>
        public double ForecastUnAssign
        {
            get
            {
                Row.UpdateDataTableSourceForecast();
                return _forecastUnassignValue;
            }
            set
            {
                _forecastUnassignValue = value;
            }
        }


        /// <summary>
        /// Mirrors FormattedValue and is worked out on read, with no notification of its own.
        /// </summary>
        public string TipText => FormattedValue;

        public bool ShowAssignButton
        {
            // The stored flag alone is not enough: the button shows only when the row is selected
            // and the view model's assign command can execute with this value as its parameter.
            // Example: _showAssignBtn true with the row unselected gives false.
            get => _showAssignBtn && Row.IsRowSelected && AssignToTerritoryCommand.CanExecute(this);
            set => SetProperty(ref _showAssignBtn, value);
        }

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public ICommand AssignToTerritoryCommand => Row.ViewModel.AssignToTerritoryCommand;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public ICommand UnassignFromTerritoryCommand => Row.ViewModel.UnassignFromTerritoryCommand;

        public bool ShowUnassignFromTerritoryButton
        {
            // Same three-part test as ShowAssignButton, using the unassign command.
            get => _showUnassignFromTerritoryBtn && Row.IsRowSelected && UnassignFromTerritoryCommand.CanExecute(this);
            set => SetProperty(ref _showUnassignFromTerritoryBtn, value);
        }

        #endregion
    }
}
