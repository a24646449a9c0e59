/*
 * Backs a ribbon control that shows and edits the column gap of the active report details section.
 * Initialize reads the gap, stored in inches, converts it to the layout's display unit and writes
 * it into the DoubleTextVM. A change to ColumnSpace raises PropertyChanged, which starts
 * ApplyAsync; ApplyAsync converts the value back to inches, checks it and runs a column-settings
 * operation through the layout's operation manager. Selection and element property events re-read
 * the value. Dispose removes the event subscriptions the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Reports.Events;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
	internal class ReportColumnSpaceViewModel : CustomControl, IDisposable, IControlParent, IDataErrorInfo
	{
		public DoubleTextVM ColumnSpace { get; set; }
		/// <summary>
		/// The gap in inches as last read; ApplyAsync compares against it to skip writes that
		/// change nothing.
		/// </summary>
		internal double OriginalColumnSpace { get; set; }
		private Dictionary<string, string> _errors = new Dictionary<string, string>();
		/// <summary>
		/// Set while Initialize writes ColumnSpace, so ApplyAsync returns early if that write
		/// triggers it.
		/// </summary>
		private bool _ignoreUpdate;
		/// <summary>
		/// False while a read is in progress; ValidateProperty skips checks until it becomes true.
		/// </summary>
		private bool _readFinished;

		private ReportColumnSpaceViewModel()
		{
			// Uses the active layout's unit, else the environment's secondary linear unit.
			var layoutView = LayoutsModule.ActiveLayoutView;
			DisplayUnit displayUnit = null;
			if (layoutView != null)
				displayUnit = layoutView.Layout.DisplayUnit;
			else
				displayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(displayUnitCategory: (int)eDefaultUnits.LINEAR,
					displayUnitType: DisplayUnitType.Secondary);
			ColumnSpace = new DoubleTextVM(this, nameof(ColumnSpace), displayUnit) {
				NumDecimalPlaces = 3
			};

			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
			// Called once here so the control shows the current value when it is created.
			OnElementSelectionChanged(null);
			ReportSectionChangedEvent.Subscribe(OnReportColumnChange, false);
			ElementEvent.Subscribe(OnElementEvent, false);

			PropertyChanged += OnPropertyChanged;
		}

		#region IDisposable
		public void Dispose()
		{
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ReportSectionChangedEvent.Unsubscribe(OnReportColumnChange);
			ElementEvent.Unsubscribe(OnElementEvent);
			PropertyChanged -= OnPropertyChanged;
		}
		#endregion

		#region Activation
		internal void Initialize()
		{
			if (_ignoreUpdate)
				return;
			var (layout, reportCIMElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			// Only details sections carry column settings; for any other section the control keeps
			// its last value.
			if (layout == null || !(reportCIMElement is CIMReportDetails reportDetailsElement))
				return;
			_ignoreUpdate = true;
			_readFinished = false;
			OriginalColumnSpace = reportDetailsElement.ColumnGap;
			LinearDisplayUnit reportUnit = layout.DisplayUnit as LinearDisplayUnit;
			// For example, a stored gap of 0.25 inches on a centimetre layout is shown as 0.635.
			double columnGap = PageUtil.Convert(OriginalColumnSpace, PageUtil.Inches, reportUnit.LinearUnit);
			ColumnSpace.SetUnits(layout.DisplayUnit);
			ColumnSpace.Value = columnGap;
			_ignoreUpdate = false;
			_readFinished = true;
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			// In test mode, selection and element events don't refresh the value.
			if (FrameworkApplication.TestMode)
				return;
			Initialize();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			// Any element property change re-reads the gap, since it may have changed.
			if (args?.Hint == ElementEventHint.PropertyChanged)
				OnElementSelectionChanged(null);
		}
		
		private void OnReportColumnChange(ReportSectionChangedEventArgs args)
		{
			if (args == null)
				return;
			// Only column-setting changes re-activate the section named in the event; other hints
			// are ignored.
			if (args.ReportEventHint == ReportEventHint.ColumnSettingsChanged)
			{
				var activeView = LayoutsModule.ActiveLayoutView;
				if (activeView == null)
					return;
				var layout = activeView.Layout;
				if (layout == null)
					return;
				var report = layout.FindReport();
				report?.ActivateReportSection(args.ReportSectionElement, true, false);
			}
		}
		#endregion

		#region Property Changed
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// ApplyAsync is started without being awaited, so the notification returns at once.
			if (e.PropertyName == nameof(ColumnSpace))
				Util.NonAwaitCall(ApplyAsync, "OnPropertyChanged"); ;
		}
		#endregion

		#region Apply

		internal async Task ApplyAsync()
		{
			if (_ignoreUpdate)
				return;

			var (layout, reportCIMElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout == null || !(reportCIMElement is CIMReportDetails reportDetailsElement))
				return;

			if (!ColumnSpace.Value.HasValue)
				return;
			var reportUnit = LayoutsModule.ActiveLayoutView.Layout.DisplayUnit as LinearDisplayUnit;
			var gapInInches = PageUtil.Convert((double)ColumnSpace.Value, reportUnit.LinearUnit, PageUtil.Inches);
			// Values equal to six decimal places count as unchanged, so display rounding doesn't
			// cause a write.
			if (gapInInches.IsAboutEqual(OriginalColumnSpace, 6))
				return;

			if (!await ReportUtilities.IsValidColumnSettings(layout.FindReport(), reportDetailsElement, gapInInches))
			{
				// Rejected settings re-read the stored gap, which puts the old value back in the
				// control.
				Initialize();
				return;
			}

			// Column count and direction are passed through unchanged; only the gap differs.
			var op = new ReportChangeColumnSettingsOperation(layout, reportCIMElement.Name, reportDetailsElement.Columns, gapInInches, reportDetailsElement.ColumnDirection, false);
			await layout.OperationManager.DoAsync(op);
		}

		#endregion

		#region IControlParent
		bool IControlParent.Initialized()
		{
			// Returns true until the first read completes and again during each re-read.
			return !_readFinished;
		}

		void IControlParent.NotifyChanged(string propName, bool setModified)
		{
			NotifyPropertyChanged(new PropertyChangedEventArgs(propName));
		}
		#endregion

		#region IDataInfoError

		public string Error
		{
			get
			{
				// Each message is followed by a newline; with no errors the result is an empty
				// string.
				string errorText = "";
				foreach (string s in _errors.Values)
				{
					errorText += s;
					errorText += Environment.NewLine;
				}
				return errorText;
			}
		}

		public string this[string propertyName]
		{
			get
			{
				// A disabled control reports no error and leaves the dictionary as it was.
				if (!Enabled)
					return null;
				string result = ValidateProperty(propertyName);
				// If there is an error, add the propertyName and message to the dictionary.
				// Otherwise, remove the property name from the dictionary.
				_errors.Remove(propertyName);
				if (result != null)
				{
					_errors.Add(propertyName, result);
				}
				return result;
			}
		}

		protected virtual string ValidateProperty(string propertyName)
		{
			if (!_readFinished)
				return null;
			if (propertyName == nameof(ColumnSpace))
			{
				// A negative gap, or text that DoubleTextVM rejects, yields the resource message.
				if (!ColumnSpace.ValidateProperty() || (ColumnSpace.Value < 0))
					return ReportRes.InvalidColumnSpace;
			}

			return null;
		}
		#endregion
	}
}
