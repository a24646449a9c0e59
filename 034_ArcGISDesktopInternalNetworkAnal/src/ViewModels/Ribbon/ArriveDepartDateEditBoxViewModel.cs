/*
 * Keeps a ribbon edit box in step with the solver's arrive/depart date and writes user edits back
 * to it. On the first update the box reads the analysis generic properties to decide whether it
 * edits a calendar date or a day-of-week value, fills its text, and subscribes to context changes;
 * later changes to those properties refresh it again on the UI thread. When the user presses Enter
 * or leaves the box, the text is parsed for the current mode and either written to the solver
 * property or dropped by reloading the stored value. Disposing removes the subscription.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.ComponentModel;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class ArriveDepartDateEditBoxViewModel : EditBox, IDisposable
    {
        /// <summary>
        /// Set by Dispose so the unsubscribe runs at most once, whether Dispose is reached directly
        /// or from the finalizer.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// True once Initialize has subscribed; OnUpdate uses it to run Initialize lazily a single
        /// time, and Dispose unsubscribes only when it is set.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Solver property the text maps to; None disables the box and makes OnEnter reject any
        /// input.
        /// </summary>
        private NAPropertyType _solverPropertyType = NAPropertyType.None;
        /// <summary>
        /// Last text OnEnter acted on, used to skip committing the same text twice; Refresh empties
        /// it so the next commit is always processed.
        /// </summary>
        private string _enteredText = string.Empty;

        #region constructor and destructor

        internal ArriveDepartDateEditBoxViewModel() { }

        ~ArriveDepartDateEditBoxViewModel()
        {
            if (!_disposed)
                Dispose();
        }

        #endregion constructor and destructor

        #region IDisposable

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                if (_initialized)
                    NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }

        #endregion IDisposable

        #region methods

        internal void Initialize()
        {
            Refresh();
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
            _initialized = true;
        }

        #endregion methods

        #region event handlers

        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may arrive off the UI thread, so the handler re-invokes itself
            // synchronously on the application dispatcher before Refresh touches Text; in test
            // mode this hop is skipped.
            if (!FrameworkApplication.TestMode && !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
                return;
            }

            if (e.PropertyName == "NAGenericProperties")
                Refresh();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Losing focus commits the text exactly as pressing Enter does.
            OnEnter();
        }

        protected override void OnEnter()
        {
            var editboxText = Text;
            if (string.IsNullOrEmpty(editboxText))
                editboxText = string.Empty;
            // A repeated non-empty commit returns here, but empty text never counts as a repeat,
            // so an empty commit always goes on to be rejected and reset.
            if (!string.IsNullOrEmpty(_enteredText) && editboxText == _enteredText)
                return;
            _enteredText = editboxText;

            var isOk = false;
            object value = null;
            switch (_solverPropertyType)
            {
                case NAPropertyType.FloatingDayType:
                    {
                        // Text that does not parse yields None, which is treated as invalid.
                        var dayType = NAEnumConverter.ParseFloatingDayType(editboxText);
                        value = dayType;
                        isOk = NAFloatingDayType.None != dayType;
                        break;
                    }
                case NAPropertyType.CalendarDate:
                    if (!string.IsNullOrEmpty(editboxText))
                    {
                        DateTime dateTime;
                        // Parsed with the current culture; a valid result is passed to the solver
                        // as an OLE Automation date, a double.
                        isOk = DateTime.TryParse(editboxText, out dateTime);
                        if (isOk)
                            value = dateTime.ToOADate();
                    }
                    break;
                default:
                    isOk = false;
                    break;
            }

            // Rejected input is not kept: Refresh reloads the text from the current properties, so
            // after a bad edit the box shows the stored value again.
            if (isOk)
            {
                AnalysisContext.SetSolverPropertyNotify(_solverPropertyType, value);
            }
            else
            {
                // Reset editbox
                Refresh();
            }
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize();

            // Enabled only while the synchronize usage type maps to a date or day property.
            Enabled = NAPropertyType.None != _solverPropertyType;
            base.OnUpdate();
        }

        #endregion event handlers

        #region private methods

        private void Refresh()
        {
            var genericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;
            // Custom date and time selects CalendarDate, day of week selects FloatingDayType, and
            // every other usage type leaves None, which disables the box.
            _solverPropertyType = NAPropertyType.None;
            switch (genericProperties.SynchronizeUsageType)
            {
                case NASynchronizeUsageType.CustomDateAndTimeOfDay:
                    _solverPropertyType = NAPropertyType.CalendarDate;
                    break;
                case NASynchronizeUsageType.DayOfWeek:
                    _solverPropertyType = NAPropertyType.FloatingDayType;
                    break;
            }
            var dateTimeStr = NAEnumConverter.GetSolveDateString(genericProperties);
            // Emptied before Text is set so the next commit is not mistaken for a repeat of older
            // input.
            _enteredText = string.Empty;
            Text = dateTimeStr;
        }

        #endregion private methods
    }
}
