using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System.Linq;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
	/// <summary>
	/// This class is meant to be a base for all ribbon checkboxes related to reports. It provides basic methods for updating,
	/// but should have overrides used in most cases.
	/// </summary>
	internal class ReportRibbonCheckBox : CheckBox, IDisposable
	{
		/// <summary>
		/// Set the first time Initialize runs; OnUpdate calls Initialize only until then.
		/// </summary>
		internal bool _initialized;
		/// <summary>
		/// True while values are read in Initialize; OnClick returns early while it is set, so a
		/// programmatic IsChecked change is not applied.
		/// </summary>
		internal bool _ignoreUpdate;

		internal bool _showSection;
		internal bool _startOnNewPage;
		internal bool _coverPage;
		internal bool _repeatOnEveryPage;
		internal bool _autoGrowTextElements;
		internal bool _keepRecordTogether;
		internal bool _alignToBottom;
		internal bool _isGroup;
		internal bool _isDetails;
		internal bool _applyColumn;
		internal bool _keepSubsectionTogether;

		public ReportRibbonCheckBox()
		{
			// These subscriptions are removed only in Dispose.
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
			ElementEvent.Subscribe(OnElementEvent, false);
		}

		public virtual void Dispose()
		{
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		protected override void OnUpdate()
		{
			if (!_initialized)
			{
				Initialize();
			}			
		}

		/// <summary>
		/// Reads the values for the active section; subclasses call this and then set IsChecked
		/// from the field they own.
		/// </summary>
		internal virtual void Initialize()
		{
			if (_ignoreUpdate)
				return;

			_initialized = true;
			_ignoreUpdate = true;
			GetCurrentValues();
			_ignoreUpdate = false;
		}

		/// <summary>
		/// Every flag is reset first, so a section without a property, a missing section or a
		/// failed read all leave the flag false.
		/// </summary>
		internal void GetCurrentValues()
		{
			// init all vars to false.
			_showSection = false;
			_startOnNewPage = false;
			_coverPage = false;
			_repeatOnEveryPage = false;
			_autoGrowTextElements = false;
			_keepRecordTogether = false;
			_alignToBottom = false;
			_isGroup = false;
			_isDetails = false;
			_applyColumn = false;
			_keepSubsectionTogether = false;

			try
			{
				var (layout, cimSection) = ReportUtilities.GetLayoutAndActiveCIMSection();
				if (cimSection == null)
					return;

				// the 'container' sections do not have these properties. (relativereportsection, report, page header/footer)
				if (cimSection is CIMReportSection || cimSection is CIMRelatedReportSection || cimSection is CIMReportPageSection)
					return;

				_showSection = cimSection.Visible;
				_startOnNewPage = cimSection.StartOnNewPage;
				_keepSubsectionTogether = cimSection.KeepSubsectionTogether;

				// Only the matching section types set their own flags; sections of other types
				// keep them at false.
				if (cimSection is CIMReportHeader coverPageHeader)
				{
					_coverPage = coverPageHeader.CoverPage;
				}

				if (cimSection is CIMGroupHeader groupHeader)
				{
					_repeatOnEveryPage = groupHeader.RepeatOnEveryPage;
					_applyColumn = groupHeader.HonorColumns;
					_isGroup = true;
				}

				if (cimSection is CIMReportDetails details)
				{
					_autoGrowTextElements = details.AutoGrowTextElements;
					_keepRecordTogether = details.KeepRecordTogether;
					_isDetails = true;
				}

				if (cimSection is CIMReportFooter reportFooter)
				{
					_alignToBottom = reportFooter.AlignSubsectionToBottom;
				}

				if (cimSection is CIMGroupFooter groupFooter)
				{
					_alignToBottom = groupFooter.AlignSubsectionToBottom;
				}
			}
			catch
			{				
			}
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			if (FrameworkApplication.TestMode)
				return;

			Initialize();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			var hint = args?.Hint;
			// Only property changes refresh the values; other element hints are ignored.
			if (hint.HasValue && hint.Value == ElementEventHint.PropertyChanged)
				OnElementSelectionChanged(null); // reuse element selection changed event
		}

		/// <summary>
		/// Sends all general settings in one operation, so each subclass sets only its own field
		/// after GetCurrentValues has filled the rest.
		/// </summary>
		internal virtual async Task ApplyAsync()
		{
			var (layout, cimSection) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout == null || cimSection == null)
				return;

			await layout.OperationManager.DoAsync(new ReportElementGeneralSettingsOperation(layout, cimSection.Name, _startOnNewPage, _repeatOnEveryPage,
				_coverPage, _autoGrowTextElements, _keepRecordTogether, _alignToBottom, _keepSubsectionTogether));
		}
	}

	/// <summary>
	/// Used to toggle on/off the visibility of the current selected report section.
	/// </summary>
	internal class ReportShowSectionCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _showSection;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			// Values are read again before the click is applied so the other settings reflect the
			// section as it is now, not an earlier state.
			GetCurrentValues();
			_showSection = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}

		/// <summary>
		/// Visibility uses a separate operation that carries only the show flag.
		/// </summary>
		internal override async Task ApplyAsync()
		{
			var (layout, cimSection) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout == null || cimSection == null)
				return;

			await layout.OperationManager.DoAsync(new ReportElementToggleShowOperation(layout, cimSection.Name, _showSection));
		}
	}

	/// <summary>
	/// Used to toggle on/off the cover page setting of the current selected report section.
	/// </summary>
	internal class ReportCoverPageCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _coverPage;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_coverPage = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}
	}

	/// <summary>
	/// Used to toggle on/off starting the current selected report section on a new page.
	/// </summary>
	internal class ReportStartNewPageCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _startOnNewPage;
			// update tooltip
			Tooltip = LocalResources.ReportRes.NewPageTooltipFooter;
			if (_isGroup)
				Tooltip = LocalResources.ReportRes.NewPageTooltip;
			else if (_isDetails)
				Tooltip = LocalResources.ReportRes.NewPageTooltipDetails;

			TooltipHeading = LocalResources.ReportRes.NewPageTooltipHeaderFooter;
			if (_isGroup)
				TooltipHeading = LocalResources.ReportRes.NewPageTooltipHeader;
			else if (_isDetails)
				TooltipHeading = LocalResources.ReportRes.NewPageTooltipHeaderDetails;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_startOnNewPage = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}
	}

	/// <summary>
	/// Used to toggle on/off auto grow for the currently selected details section.
	/// </summary>
	internal class ReportAutoGrowCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _autoGrowTextElements;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_autoGrowTextElements = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}
	}

	/// <summary>
	/// Used to toggle on/off repeatOnEveryPage for the current group header.
	/// </summary>
	internal class ReportRepeatEveryPageCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _repeatOnEveryPage;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_repeatOnEveryPage = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}
	}

	/// <summary>
	/// Used to toggle on/off keeping the currently selected details section frame together.
	/// </summary>
	internal class ReportKeepTogetherCheckBox : ReportRibbonCheckBox
	{
		/// <summary>
		/// Set when an element event concerns the active layout; the enabled state is then worked
		/// out again on the next update.
		/// </summary>
		private bool _needsUpdate = true;

		public ReportKeepTogetherCheckBox()
		{
			ElementEvent.Subscribe(OnElementEvent, false);
		}

		public override void Dispose()
		{
			ElementEvent.Unsubscribe(OnElementEvent);
			base.Dispose();
		}

		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _keepRecordTogether;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (!_needsUpdate)
				return;

			try
			{
				var (layout, cimSection) = ReportUtilities.GetLayoutAndActiveCIMSection();
				if (layout == null || cimSection == null)
					return;

				// These containers will not want for keepRecordsTogether
				if (cimSection is CIMReportSection || cimSection is CIMRelatedReportSection || cimSection is CIMReportPageSection)
					return;

				var report = layout.FindReport();
				if (report == null)
					return;

				var ds = report.ActiveDataSourceSection;
				if (ds == null)
					return;

				// Usable height is the page height minus the top and bottom margins and then minus
				// each visible page header and footer. For example, 11 − 0.5 − 0.5 − 1 − 1 = 8.
				var maxHeight = report.Page?.Margin == null ? report.PageHeight :
					report.PageHeight - report.Page.Margin.Top - report.Page.Margin.Bottom;

				foreach (var header in ds.Elements.Where(e => (e is ReportPageHeader || e is ReportPageFooter) && e.IsVisible).ToArray())
				{
					// subtract off the combine height of all visible page header and footer elements.
					maxHeight -= header.GetHeight();
				}

				// Enabled only when the section is shorter than the usable height; a null frame or
				// extent gives false, which disables it.
				Enabled = cimSection.Frame?.Extent?.Height < maxHeight;

				if (!Enabled)
					IsChecked = false;

				// Stays set after any early return or exception, so the check runs again on the
				// next update.
				_needsUpdate = false;
			}
			catch
			{
			}
		}		

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_keepRecordTogether = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			// they don't match the updated element, need to ask for a self update when activation changes.
			if (args == null || !(args.Container is Layout) || args.Elements?.Length == 0 ||
				(args.Hint != ElementEventHint.PropertyChanged && args.Hint != ElementEventHint.SelectionChanged))
				return;

			if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
				return;

			// Only events from the layout in the active view set the flag.
			if ((args.Container as Layout).URI != LayoutsModule.ActiveLayoutView.Layout.URI)
				return;

			// either mouse move/resize, crop, or property change updates
			_needsUpdate = true;
			OnUpdate();
		}
	}

	/// <summary>
	/// Used to toggle on/off the alignSubsectionToBottom of the currently selected footer.
	/// </summary>
	internal class ReportAlignToBottomCheckBox : ReportRibbonCheckBox
	{
		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _alignToBottom;
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_alignToBottom = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}
	}	

	/// <summary>
	/// Used to toggle on/off keeping subsections of the currently selected report section together.
	/// </summary>
	internal class ReportKeepSubsectionTogetherCheckBox : ReportRibbonCheckBox
	{
		/// <summary>
		/// Works like the keep-record-together box, except that a disabled box keeps its checked
		/// state.
		/// </summary>
		private bool _needsUpdate = true;

		public ReportKeepSubsectionTogetherCheckBox()
		{
			ElementEvent.Subscribe(OnElementEvent, false);
		}

		public override void Dispose()
		{
			ElementEvent.Unsubscribe(OnElementEvent);
			base.Dispose();
		}

		internal override void Initialize()
		{
			base.Initialize();

			IsChecked = _keepSubsectionTogether;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (!_needsUpdate)
				return;

			try
			{
				var (layout, cimSection) = ReportUtilities.GetLayoutAndActiveCIMSection();
				if (layout == null || cimSection == null)
					return;

				// These containers will not want for keepRecordsTogether
				if (cimSection is CIMReportSection || cimSection is CIMRelatedReportSection || cimSection is CIMReportPageSection)
					return;

				var report = layout.FindReport();
				if (report == null)
					return;

				var ds = report.ActiveDataSourceSection;
				if (ds == null)
					return;

				var maxHeight = report.Page?.Margin == null ? report.PageHeight :
					report.PageHeight - report.Page.Margin.Top - report.Page.Margin.Bottom;

				foreach (var header in ds.Elements.Where(e => (e is ReportPageHeader || e is ReportPageFooter) && e.IsVisible).ToArray())
				{
					// subtract off the combine height of all visible page header and footer elements.
					maxHeight -= header.GetHeight();
				}

				// Same height rule as keep-record-together: the frame must be shorter than the
				// page height minus margins and visible page headers and footers.
				Enabled = cimSection.Frame?.Extent?.Height < maxHeight;
				_needsUpdate = false;
			}
			catch
			{
			}
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			GetCurrentValues();
			_keepSubsectionTogether = IsChecked.GetValueOrDefault();
			await ApplyAsync();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			// they don't match the updated element, need to ask for a self update when activation changes.
			if (args == null || !(args.Container is Layout) || args.Elements?.Length == 0 ||
				(args.Hint != ElementEventHint.PropertyChanged && args.Hint != ElementEventHint.SelectionChanged))
				return;

			if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
				return;

			if ((args.Container as Layout).URI != LayoutsModule.ActiveLayoutView.Layout.URI)
				return;

			// either mouse move/resize, crop, or property change updates
			_needsUpdate = true;
			OnUpdate();
		}
	}
}
