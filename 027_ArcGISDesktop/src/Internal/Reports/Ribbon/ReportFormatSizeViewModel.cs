/*
 * Shows the height of the selected report section element and applies a typed height as a
 * section-height operation. Selection changes and element property or placement events call
 * Initialize, which reads the placement and sets the layout's units. Initialize then stores the
 * height both in the edit box and as OriginalHeight. _ignoreUpdate stops that read from being
 * written back, and _readFinished gates validation. The DoubleTextVM reports edits through
 * IControlParent.NotifyChanged, which routes them to ApplyAsync. ApplyAsync skips unchanged values
 * and queues ReportChangeSectionHeightOperation on the layout's operation manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
    internal class ReportFormatSizeViewModel : CustomControl, IDisposable, IControlParent, IDataErrorInfo
    {
        /// <summary>
        /// True while Initialize writes Height, so the change notification this causes is not
        /// applied as an edit.
        /// </summary>
        private bool _ignoreUpdate = false;
        /// <summary>
        /// False until a read completes and again during each reread. While it is false, validation
        /// reports no error and IControlParent.Initialized returns true.
        /// </summary>
        private bool _readFinished = false;

        public DoubleTextVM Height { get; set; }
        /// <summary>
        /// Height last read from the element; ApplyAsync skips a typed value equal to it.
        /// </summary>
        internal double OriginalHeight { get; set; }

        private Dictionary<string, string> _errors = new Dictionary<string, string>();

        private ReportFormatSizeViewModel()
        {
            LayoutViewInternal lyt = LayoutsModule.ActiveLayoutView;

            // Without an active layout view, units come from the display unit environment;
            // Initialize later switches them to the layout's unit.
            DisplayUnit displayUnit = (lyt != null) ? lyt.Layout.DisplayUnit : DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109008);

            Height = new DoubleTextVM(this, nameof(Height), displayUnit);
            Height.NumDecimalPlaces = 3;
            ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
            // Calling the handler once after subscribing loads whatever is selected when the
            // control is created.
            OnElementSelectionChanged(null);
            ElementEvent.Subscribe(OnElementEvent, false);
            this.PropertyChanged += OnPropertyChanged;
            
        }

        public void Dispose()
        {
            ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
            ElementEvent.Unsubscribe(OnElementEvent);
            this.PropertyChanged -= OnPropertyChanged;
        }

        internal async Task Initialize()
        {
            if (_ignoreUpdate)
                return;

            if (LayoutsModule.ActiveLayoutView == null)
                return;

            LayoutViewInternal lyt = LayoutsModule.ActiveLayoutView;

            var selectedElements = lyt.Layout.SelectedElements;

            if (selectedElements == null || !selectedElements.Any())
                return;

            Element ele = lyt.Layout.FindElement(selectedElements[0].Name);

            var cimReportSectionElement = ele?.CIMElement as CIMReportSectionElement;
            // Report, related report and page sections are excluded; only other section elements
            // get a height read here.
            if (cimReportSectionElement == null || cimReportSectionElement is CIMReportSection || cimReportSectionElement is CIMRelatedReportSection || cimReportSectionElement is CIMReportPageSection)
                return;
            _ignoreUpdate = true;
            _readFinished = false;
            // Placement is queried for the whole selection, not just the first element; the box
            // shows the height that query returns for the set.
            Placement placement = await ElementUtil.QueryElementPlacementAsync(selectedElements);

            Height.SetUnits(lyt.Layout.DisplayUnit);
            // The same value becomes the baseline, so the read itself never counts as a change.
            Height.Value = OriginalHeight = placement.height;

            _ignoreUpdate = false;
            _readFinished = true;
        }

        private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
        {
            if (FrameworkApplication.TestMode)
				return;

            _ = this.Initialize();
        }

        private void OnElementEvent(ElementEventArgs args)
        {
            // Property and placement changes to elements trigger a reread, so resizes made
            // elsewhere appear in the box.
            if (args?.Hint == ElementEventHint.PropertyChanged || args?.Hint == ElementEventHint.PlacementChanged)
                OnElementSelectionChanged(null);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (new Func<Task>(() => { return ApplyAsync(e.PropertyName); })).NonAwaitCall("OnPropertyChanged");
        }

        internal async Task ApplyAsync(string propertyName)
        {
            if (_ignoreUpdate)
                return;

            if (LayoutsModule.ActiveLayoutView == null ||
                LayoutsModule.ActiveLayoutView.Layout == null)
                return;

            // Only Height notifications proceed, and only when the value differs from the one
            // read; reading 1.5 and leaving 1.5 returns here.
            if (propertyName != nameof(Height) || (Height.Value != null && Height.Value == OriginalHeight))
                return;

            LayoutViewInternal lyt = LayoutsModule.ActiveLayoutView;

            var selectedElements = lyt.Layout.SelectedElements;

            // Only the first selected element's section is resized.
            Element ele = lyt.Layout.FindElement(selectedElements[0].Name);

            var cimReportElement = ele?.CIMElement as CIMReportSectionElement;

            if (cimReportElement == null)
                return;

            // The operation is built on the QueuedTask thread and then run through the layout's
            // operation manager.
            var reportChangeHeightOs = await QueuedTask.Run(() => new ReportChangeSectionHeightOperation(lyt.Layout, cimReportElement.Name, Height.Value.Value, -1), TaskCreationOptions.None);
            await lyt.Layout.OperationManager.DoAsync(reportChangeHeightOs);
        }

        #region IControlParent

        bool IControlParent.Initialized()
        {
            // Returns the inverse of _readFinished, so it is true while a read is pending or in
            // progress.
            return !_readFinished;
        }

        void IControlParent.NotifyChanged(string propName, bool setModified)
        {
            // Child control changes surface as this control's property change, which
            // OnPropertyChanged passes to ApplyAsync; setModified is not used.
            NotifyPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        #endregion IControlParent

        #region IDataErrorInfo

        public string Error
        {
            // Joins every stored error message, each followed by a newline; gives an empty string
            // when there are none.
            get { string resultString = ""; foreach (string value in _errors.Values) { resultString += value; resultString += Environment.NewLine; } return resultString; }
        }

        public string this[string propertyName]
        {
            // Each lookup reruns validation and replaces that property's stored entry, so Error
            // reflects the latest result per property. A disabled control returns null and leaves
            // stored errors as they were.
            get
            {
                // if not enabled, don't run validation
                if (!this.Enabled)
                    return null;

                string resultString = ValidateProperty(propertyName);

                _errors.Remove(propertyName);
                if (resultString != null)
                    _errors.Add(propertyName, resultString);

                return resultString;
            }
        }

        protected virtual String ValidateProperty(string propertyName)
        {
            if (!_readFinished)
                return null;

            if (propertyName == nameof(Height))
            {
                // Unparsable text, or a height of zero or less such as 0 or -2, yields
                // InvalidHeight.
                if (!Height.ValidateProperty() || Height.Value <= 0)
                    return ReportRes.InvalidHeight;
            }
            return null;
        }

        #endregion IDataErrorInfo
    }
}
