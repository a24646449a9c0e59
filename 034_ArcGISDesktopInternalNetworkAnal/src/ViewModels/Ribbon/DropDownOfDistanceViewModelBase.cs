using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NAStringExtensions;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// Represents a base class for declaring style of view model for broding a drop-down of distance group on a NA command of ribbon / tool on toolbar.
    /// Inheritances of this base class:
    ///   - can access the inherited members for datbinding to the contained components of the 'DropDownOfDistance' control;
    ///   - can compose a graphic representation of the contained components of the 'DropDownOfDistance' control;
    /// </summary>
    public abstract class DropDownOfDistanceViewModelBase
        : CustomControl, IDisposable, IDataErrorInfo
    {
        #region private
        private bool _disposed = false; // whether this is disposed

        private bool _isMagnitudeNullable = false; // whether the distance value allows to be nullable; default is false.
        private double? _magnitude = null; // distance magnitude; asigned from either the 'solver properties' of NA layer or 'solver property' of NA context.
        private ObservableCollection<esriUnits> _candidateUnits; // candidate distance units from which this control allows user to choose one; asigned from either the 'solver properties' of NA layer or 'solver property' of NA context.
        private ICollectionView _candidateUnitsItemsView;
        private bool _isInitialized = false; // whether this is initialized and registered into events. NOTE: Initialize() is re-run from OnUpdate() and OnDropDownOpened().

        protected abstract double CompareTolerance { get; }
        #endregion

        /// <summary>
        /// Construct and initialize the base class of 'DropDownOfDistance' control.
        /// </summary>
        /// <param name="propertyType"></param>
        internal DropDownOfDistanceViewModelBase(NAPropertyType propertyType)
        { // root > ... > design > DistanceCommands
            // initialize control to be insensitive.
            this.Enabled = false;
            // assign the source data
            this.PropertyType = propertyType;
        }

        #region Override: IDisposable
        /// <summary>
        /// Finalizes an instance of the class.
        /// </summary>
        ~DropDownOfDistanceViewModelBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources used by this view model.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);
        }

        /// <summary>
        /// Disposes the managed and unmanaged resources that are used by the this class.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // This is set before any cleanup, so a repeated Dispose, or the finalizer after
                // Dispose, does nothing.
                _disposed = true;

                // The context handler is unsubscribed only if Initialize subscribed it.
                if (IsInitialized)
                {
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
                    IsInitialized = false;
                }

                if (disposing)
                {
                    // release the managed resource
                    GC.SuppressFinalize(this);
                }
            }
        }

        #region Event handling: jump-up events that should be jump up to root of UI parts
        /// <summary>
        /// Initialize registration of page for handling the specific events.
        /// </summary>
        /// <remarks>
        /// Call this API in order to cover the live cycle of the registered object.
        /// </remarks>
        internal void Initialize()
        {
            // This guard keeps the context handler from being subscribed more than once, since
            // OnUpdate and OnDropDownOpened both call in here.
            if (IsInitialized) { return; }

            IsInitialized = true;

            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

            // carried out by assigning any control.
            RefreshEnabled(true);
        }

        /// <summary>
        /// Gets the type of network analysis property targeted for this command command.
        /// </summary>
        internal NAPropertyType PropertyType { get; }
        #endregion
        #endregion

        #region Public Properties: for UI
        #region MagnitudeText, Magnitude
        /// <summary>
        /// Gets or sets whether the distance value allows to be nullable.
        /// </summary>
        public bool IsMagnitudeNullable
        {
            get { return this._isMagnitudeNullable; }
            set { SetProperty(ref _isMagnitudeNullable, value, () => this.IsMagnitudeNullable); }
        }

        /// <summary>
        /// Gets or sets the magnitude value of distance in application time or UI time.
        /// </summary>
        public double? Magnitude
        {
            get { return _magnitude; }
            set
            {
                SetProperty(ref _magnitude, value, () => this.Magnitude);
                // The text is rebuilt from the value in the current culture, so setting Magnitude
                // replaces any unapplied typed text. Null gives an empty string.
                EditMagnitudeText = ConvertNumberToString(value, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets or sets current EditMagnitude.
        /// </summary>
        public string EditMagnitudeText
        {
            get { return _editMagnitudeText; }
            set { SetProperty(ref _editMagnitudeText, value, () => this.EditMagnitudeText); }
        }
        private string _editMagnitudeText = string.Empty;
        #endregion

        #region Units
        /// <summary>
        /// Gets or sets the distance unit in application time or UI time.
        /// </summary>
        public esriUnits Units
        {
            get { return _units; }
            set
            {
                SetProperty(ref _units, value, () => this.Units);
                // Setting the loaded unit also resets the edited unit to it, discarding any
                // unapplied unit choice.
                EditUnits = value;
            }
        }
        private esriUnits _units = esriUnits.esriMeters;

        /// <summary>
        /// Gets current edited distance unit
        /// </summary>
        public esriUnits EditUnits
        {
            get { return _editUnits; }
            set
            {
                SetProperty(ref _editUnits, value, () => this.EditUnits);
                MetersPerEditUnit = QueryMetersPerUnit(value);
                // MetersPerEditUnit is updated first, so re-validating the text uses bounds in the
                // newly chosen unit. For example, with MinimumSupportedMeters of 1, switching from
                // meters to kilometers moves the lower bound from 1 to 0.001 and can turn a valid
                // entry invalid.
                this.NotifyPropertyChanged(() => this.EditMagnitudeText); // EditMagnitudeText content must be validated considering the presense of distance value for the edited distance unit through its verifier.
            }
        }
        private esriUnits _editUnits = esriUnits.esriMeters;
        internal double? MetersPerEditUnit { get; set; }
        #endregion

        #region CandidateUnits
        /// <summary>
        /// Gets or sets the supported values of distance unit list.
        /// </summary>
        public ObservableCollection<esriUnits> CandidateUnits
        {
            get { return _candidateUnits; }
            set { SetProperty(ref _candidateUnits, value, () => this.CandidateUnits); }
        }

        /// <summary>
        /// Gets or sets the supported values of distance unit list.
        /// </summary>
        public ICollectionView CandidateUnitsItemsView
        {
            get => _candidateUnitsItemsView;
            set => SetProperty(ref _candidateUnitsItemsView, value, () => this.CandidateUnitsItemsView);
        }
        #endregion
        #endregion

        #region IDataErrorInfo Members
        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/system.componentmodel.idataerrorinfo.aspx
        /// </remarks>
        public string Error
        {
            // No object-level error is reported. Validation is per property through the indexer
            // below.
            get { return null; }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/system.componentmodel.idataerrorinfo.aspx
        /// </remarks>
        public string this[string propertyName]
        {
            get
            {
                // compose the string expression for comparison in order to avoid typo 
                switch (propertyName)
                {
                    // Only the edited text is validated. Every other property reports no error
                    // through the empty string.
                    case nameof(EditMagnitudeText):
                        (bool result, double? nullable, string conversionErrorMsg) = TryQueryNullableMagnitude();
                        if (!result) { return conversionErrorMsg; }
                        break;

                    default:
                        break;
                }

                return string.Empty;
            }
        }
        #endregion

        #region Object Properties: defined for topping up the UI data interface in order to address the additional requirement identified through the App-AppX-Test cycle.
        /// <summary>
        /// Gets the default minimum supported magnitude based on the minimum supported meters.
        /// Returns null if the conversion fails for lack of current meters per arc unit.
        /// </summary>
        public double? MinimumSupportedMagnitude
        {
            get
            {
                double? result = null;
                if (MinimumSupportedMeters.HasValue)
                {
                    // With no meters-per-unit value, such as for an unknown or angular unit, both
                    // bounds are null and the range check is skipped.
                    if (MetersPerEditUnit.HasValue)
                    {
                        if (MetersPerEditUnit.Value > 0)
                        {
                            // For example, MinimumSupportedMeters of 1000 with kilometers as the
                            // edit unit (1000 meters per unit) gives a bound of 1.
                            result = MinimumSupportedMeters.Value / MetersPerEditUnit.Value;
                        }
                    }
                }
                return result;
            }//get
        }

        /// <summary>
        /// Gets the default maximum supported magnitude based on the max supported meters.
        /// Returns null if the conversion fails for lack of current meters per arc unit.
        /// </summary>
        public double? MaximumSupportedMagnitude
        {
            get
            {
                double? result = null;
                if (MaximumSupportedMeters.HasValue)
                {
                    if (MetersPerEditUnit.HasValue)
                    {
                        if (MetersPerEditUnit.Value > 0)
                        {
                            result = MaximumSupportedMeters.Value / MetersPerEditUnit.Value;
                        }
                    }
                }
                return result;
            }//get
        }

        public double? DefaultMinimumSupportedMeters { get; set; }
        public double? DefaultMaximumSupportedMeters { get; set; }

        public double? MinimumSupportedMeters { get; set; }
        public double? MaximumSupportedMeters { get; set; }
        #endregion

        #region Event handler for registered 
        /// <summary>
        /// Requests update status from host to let this command strip decide when to update and when not to strictly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!FrameworkApplication.TestMode)
            {   // route into the proper context in advance of anything to prevent an unhandled exception occured on background thread.
                // A change raised off the UI thread is re-run synchronously on the application
                // dispatcher before any UI-bound property is touched. In test mode it runs on the
                // calling thread.
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
                    return;
                }
            }

            bool mustRefresh = false;
            switch (e.PropertyName)
            {
                // Only these two context properties affect whether a distance can be shown. Every
                // other change is ignored.
                case nameof(AnalysisContext.ActiveNDXSchemaProperties):
                case nameof(AnalysisContext.NAServiceAreaProperties):
                    mustRefresh = true;
                    break;
                default:
                    break;
            }
            if (mustRefresh)
            {
                // A notification is forced so that bindings re-read Enabled even when its value
                // did not change.
                RefreshEnabled(true);
            }
        }

        #region Override: CustomControl
        /// <summary>
        /// Overrides whenever the control is updated.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!IsInitialized) { Initialize(); }
        }

        /// <summary>
        /// Overrides whenever DropDownOfDistance on the GUI is open.
        /// </summary>
        protected override void OnDropDownOpened()
        {
            if (!IsInitialized) { Initialize(); }

            // NAContext may be updated from various entries: map document data, SEC, the others; all distance should be updated here to reflect the newest 
            RefreshDistanceComponentValues();
        }

        /// <summary>
        /// Overrides whenever DropDownOfDistance closed
        /// </summary>
        protected override void OnDropDownClosed()
        {
            if (IsInitialized)
            {
                // Before Initialize, no refresh has loaded values, so nothing is written back.
                ApplyDistanceValues(); // this property should be applied into NAContext (not a database) at closing DropDownOfDistance.
            }
        }
        #endregion

        /// <summary>
        /// Indicates whether this object is in the proper state to carry out the tasks that involve binding to the UI and network analysis context. 
        /// </summary>
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { SetProperty(ref _isInitialized, value, () => this.IsInitialized); }
        }
        #endregion

        #region Query Options: These side effect operations will be made to the related parts of host which encounters a change of status like an analysis property  during the life circle of this control.
        /// <summary>
        /// Applies distance values to application time as analysis properties after verifying source values.
        /// This operation has side effect methods between application time and network analysis context.
        /// </summary>
        protected internal void ApplyDistanceValues()
        {
            (bool result, double? nullable, string conversionErrorMsg) = TryQueryNullableMagnitude();
            // Text that fails validation is never written back. The bound text box already shows
            // the same error through the indexer.
            if (!result) { return; } // in-violation of input values, the result values are not able to apply.

            bool magnitudeIsNullable = nullable.HasValue;
            // verify the request for change
            bool dirtyForChange = false;
            // If exactly one side of the text and the loaded Magnitude is empty, that counts as a
            // change.
            if (magnitudeIsNullable != Magnitude.HasValue)
            {
                dirtyForChange = true;
            }
            else
            {
                if (magnitudeIsNullable)
                {   // who cares is the 'Distance' null or value, comparing double value
                    if (Magnitude.HasValue)
                    {
                        // Two values count as different only beyond CompareTolerance. For example,
                        // with a tolerance of 0.001, loaded 5 and typed 5.0004 is not a change.
                        // Magnitude and Units hold what the last refresh loaded, so the comparison
                        // is against the stored setting.
                        dirtyForChange = Math.Abs(nullable.Value - Magnitude.Value) > CompareTolerance;
                    }
                }
            }

            // Only members declared in esriUnits pass, which excludes a raw cast left in
            // EditUnits.
            bool unitsHasValue = Enum.IsDefined(typeof(esriUnits), EditUnits);
            bool unitsHasNotValue = EditUnits != Units;

            // A write needs all three: a value, or an empty value where empty is allowed; a
            // declared unit; and a change in either magnitude or unit.
            bool mustApply = (magnitudeIsNullable || IsMagnitudeNullable) && unitsHasValue && (dirtyForChange || unitsHasNotValue);

            // compose it into corresponding analysis property and slave to the notifier
            string encodedValues = DistanceValuesUtility.Encode(nullable, EditUnits);
            if (string.IsNullOrWhiteSpace(encodedValues)) { return; }

            // Nothing is written while the context reports that it is refreshing solver
            // properties.
            if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps && mustApply)
            {
                AnalysisContext.SetSolverPropertyNotify(PropertyType, encodedValues, null);
            }
        }

        private void RefreshEnabled(bool forceNotify = false)
        {
            bool oldValue = this.Enabled;
            bool newValue = QueryCanShowDistanceValues();
            bool go2Notify = oldValue != newValue;
            if (go2Notify)
            {
                this.Enabled = newValue;
            }
            if (go2Notify || forceNotify)
            {
                // When forceNotify is set, listeners are told even if Enabled kept its value.
                this.NotifyPropertyChanged(() => this.Enabled);
            }
        }
        #region Overridden by derived class
        /// <summary>
        /// querys whether to show distance values on the UI namely entry into NA methods whether the analysis properties are undeclared 
        /// </summary>
        /// <returns></returns>
        public abstract bool QueryCanShowDistanceValues();

        /// <summary>
        /// Querys analysis encoded values from the network analysis context. 
        /// Returns null if querying failed.
        /// </summary>
        /// <returns></returns>
        protected abstract string QueryAnalysisEncodedValues();

        protected abstract esriUnits[] QueryDefaultCandidateUnits();
        #endregion

        /// <summary>
        /// Refreshes the distance values and candidate to enable their drop down list.
        /// </summary>
        protected void RefreshDistanceComponentValues()
        {
            double? cvtDistance = null;
            // This is a raw cast of -1. It stays in place when decoding fails, and is then added
            // to the candidates and selected like any other value.
            esriUnits units = unchecked((esriUnits)(-1));

            double? cvtMinimumSupportedDistance = DefaultMinimumSupportedMeters;
            double? cvtMaximumSupportedDistance = DefaultMaximumSupportedMeters;

            if (DistanceValuesUtility.Decode(QueryAnalysisEncodedValues(), out double? _distance, out esriUnits _units))
            {
                cvtDistance = _distance;
                units = _units;

                double? cvtMetersPerUnit = QueryMetersPerUnit(units);
                if (cvtDistance.HasValue && cvtMetersPerUnit.HasValue)
                {
                    // A stored distance outside the default limits widens them to include it, so
                    // the loaded value passes its own validation. For example, with a default
                    // maximum of 100000 m, a stored 200 km is 200000 m, and the maximum becomes
                    // 200000.
                    double cvtDistanceMeter = (double)cvtDistance * (double)cvtMetersPerUnit;

                    if (cvtMinimumSupportedDistance.HasValue && cvtDistanceMeter < cvtMinimumSupportedDistance.Value)
                    {
                        cvtMinimumSupportedDistance = cvtDistanceMeter;
                    }
                    if (cvtMaximumSupportedDistance.HasValue && cvtDistanceMeter > cvtMaximumSupportedDistance.Value)
                    {
                        cvtMaximumSupportedDistance = cvtDistanceMeter;
                    }
                }
            }

            MinimumSupportedMeters = cvtMinimumSupportedDistance;
            MaximumSupportedMeters = cvtMaximumSupportedDistance;

            try 
            {
                var cvtCandidateUnits = QueryDefaultCandidateUnits().ToList();
                // The loaded unit is always added to the list so MoveCurrentTo below can select
                // it, even when the defaults do not include it.
                if (!cvtCandidateUnits.Contains(units))
                {
                    cvtCandidateUnits.Add(units);
                }

                CandidateUnits = new ObservableCollection<esriUnits>(cvtCandidateUnits);
                CandidateUnitsItemsView = new CollectionViewSource { Source = CandidateUnits as ObservableCollection<esriUnits> }.View;
                // This selects the loaded unit as the current item of the new view bound to the
                // unit list.
                CandidateUnitsItemsView.MoveCurrentTo(units);
            }
            catch(Exception er) 
            {
                Console.WriteLine(er.Message);
            } //catch

            // An empty text box only validates when the loaded setting has no distance, so this
            // must be set before Magnitude pushes the text.
            IsMagnitudeNullable = cvtDistance == null ? true : false;

            // Order is important for allowing for the changes in the EditMagnitude in OnTextChanged to see the Units axis
            Magnitude = cvtDistance;
            Units = units;
        }

        /// <summary>
        /// Querys meters per unit in accordance with the given network analysis distance unit.
        /// Returns null if no linear unit is available for the given unit.
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        internal static double? QueryMetersPerUnit(esriUnits units)
        {
            // Units without a linear unit, such as decimal degrees or unknown codes, yield null.
            if (QueryLinearUnit(QueryUnitTypeCode(units)) is LinearUnit CandidateLinearUnit)
            {
                double? metersPerUnit = CandidateLinearUnit.MetersPerUnit;
                return metersPerUnit;
            }
            return null;
        }

        /// <summary>
        /// Convert CIM unit code (esriUnits) to Geometry.Unit code.
        /// Returns unknown unit if Geometry.Unit does not have a corresponding code of esriUnits in CIM.
        /// </summary>
        /// <param name="units"></param>
        /// <returns>network analysis type of distance unit</returns>
        internal static UnitTypeCode QueryUnitTypeCode(esriUnits units)
        {
            switch (units)
            {
                case esriUnits.esriInches: { return UnitTypeCode.Inch_US; }
                case esriUnits.esriPoints: { return UnitTypeCode.Points; }
                case esriUnits.esriFeet: { return UnitTypeCode.FeetUS; }
                case esriUnits.esriYards: { return UnitTypeCode.Yard; }
                case esriUnits.esriMiles: { return UnitTypeCode.Mile_US; }
                case esriUnits.esriNauticalMiles: { return UnitTypeCode.Nautical_Mile_US; }
                case esriUnits.esriMillimeters: { return UnitTypeCode.Millimeters; }
                case esriUnits.esriCentimeters: { return UnitTypeCode.Centimeter; }
                case esriUnits.esriMeters: { return UnitTypeCode.Meter; }
                case esriUnits.esriKilometers: { return UnitTypeCode.Kilometer; }
                case esriUnits.esriDecimalDegrees: { return UnitTypeCode.DecimalDegree; }
                case esriUnits.esriDecimeters: { return UnitTypeCode.Decimeters; }
                case esriUnits.esriIntInches: { return UnitTypeCode.Inch; }
                case esriUnits.esriIntFeet: { return UnitTypeCode.Foot; }
                case esriUnits.esriIntYards: { return UnitTypeCode.InternationalYard; }
                case esriUnits.esriIntMiles: { return UnitTypeCode.Mile; }
                case esriUnits.esriIntNauticalMiles: { return UnitTypeCode.NauticalMiles; }
                case esriUnits.esriUnknownUnits: { return default; }
                // Values not listed here, including raw casts, map to 0, which names no unit.
                default: { return default; }
            } //switch
        }

        internal static LinearUnit QueryLinearUnit(UnitTypeCode unitTypeCode)
        {
            LinearUnit linearUnit = null;
            try
            {
                // circumvent the non-linear unit code 909003 i.e., decimal degrees
                if (((int)unitTypeCode) >= 0 && (int)unitTypeCode != 909003)
                {
                    linearUnit = LinearUnit.CreateLinearUnit((int)unitTypeCode);
                }
            }
            catch
            {
                linearUnit = null;
            }
            return linearUnit;
        }

        /// <summary>
        /// Querys the current parsed magnitude value.
        /// </summary>
        /// <returns>
        /// Returns result parsing for unavailable change. If the string cannot be represented as numeric, returns null.</returns>
        private (bool, double?, string) TryQueryNullableMagnitude()
        {
            bool result = ConvertStringToNumber(this.EditMagnitudeText, System.Globalization.CultureInfo.CurrentCulture, out double? nullable, out string conversionErrorMsg, IsMagnitudeNullable, false, false, MinimumSupportedMagnitude, MaximumSupportedMagnitude);
            return (result, nullable, conversionErrorMsg);
        }

        #region Static UI globalization utilities
        /// <summary>
        /// Converts the given string to a number.
        /// Check to see if the string represents an empty string, 'NaN', or zero.
        /// Returns false if the string does represent these cases or the string cannot be represented as a number.
        /// </summary>
        /// <param name="numberText"></param>
        /// <param name="formatProvider"></param>
        /// <param name="nullableNumericValue"></param>
        /// <param name="conversionErrorMsg"></param>
        /// <returns></returns>
        private static bool ConvertStringToNumber(string numberText, IFormatProvider formatProvider, out double? nullableNumericValue, out string conversionErrorMsg, bool allowNullValue = false, bool allowZeroValue = false, bool allowNegativeValue = false, double? minValue = null, double? maxValue = null)
        {
            conversionErrorMsg = string.Empty;

            double? cvtDouble;
            if (!string.IsNullOrWhiteSpace(numberText))
            {
                // These styles allow parentheses and trailing signs, so "(5)" and "5-" both parse
                // as -5. The negative-value rule then rejects them. Thousands separators follow
                // the given culture.
                System.Globalization.NumberStyles affirmTensions = (System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowParentheses | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent);
                if (double.TryParse(numberText, affirmTensions, formatProvider, out double _nullable) && !double.IsNaN(_nullable))
                {
                    cvtDouble = _nullable;
                }
                else
                {
                    nullableNumericValue = null;

                    conversionErrorMsg = LocalResources.CommandsRes.Error_NumberConversion_InvalidFormat;
                    return false;
                }
            }
            else
            {
                cvtDouble = null;
            }

            // Empty or whitespace text is valid only when allowNullValue is set. Otherwise it
            // fails with the empty-value message.
            if (!cvtDouble.HasValue)
            {
                if (!allowNullValue)
                {
                    conversionErrorMsg = LocalResources.CommandsRes.Error_NumberConversion_EmptyValue;
                }
                nullableNumericValue = cvtDouble;
                return allowNullValue;
            }

            double _pickup = (double)cvtDouble;
            // Only an exact zero, positive or negative, trips this rule. Any nonzero parsed value,
            // however small, goes on to the other checks.
            if (Math.Abs(_pickup - 0) < double.Epsilon && !allowZeroValue)
            {
                conversionErrorMsg = LocalResources.CommandsRes.Error_NumberConversion_ZeroValue;
            }
            else if (_pickup < 0 && !allowNegativeValue)
            {
                conversionErrorMsg = LocalResources.CommandsRes.Error_NumberConversion_NegativeValue;
            }
            else if (minValue.HasValue && _pickup < minValue)
            {
                conversionErrorMsg = string.Format(LocalResources.CommandsRes.Error_NumberConversion_BelowMinValueFormat1Arg, minValue);
            }
            else if (maxValue.HasValue)
            {
                if (_pickup > maxValue)
                {
                    conversionErrorMsg = string.Format(LocalResources.CommandsRes.Error_NumberConversion_AboveMaxValueFormat1Arg, maxValue);
                }
            }

            // The parsed value is returned even when a rule failed. Callers must check the
            // returned bool before using it.
            nullableNumericValue = cvtDouble;
            return string.IsNullOrWhiteSpace(conversionErrorMsg);
        }

        /// <summary>
        /// Converts the number value to a string.
        /// </summary>
        /// <param name="nullabDouble"></param>
        /// <returns></returns>
        private static string ConvertNumberToString(double? nullabDouble, IFormatProvider formatProvider)
        {
            if (nullabDouble.HasValue)
                return ((double)nullabDouble).ToString(formatProvider);
            return string.Empty;
        }
        #endregion
        #endregion
    }
}
